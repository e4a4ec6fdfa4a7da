using System.Collections.Generic;
using GALMEZA;
using GALMEZA.Patterns;
using GALMEZA.Reusable;
using UnityEngine;
using Xunit;

// The first commit's own small rules: byte conversions, ranges, weighted lists and Base's helpers.
public class CoreRulesTests
{
    [Fact]
    public void ConversionRulesAreBigEndianAndReadFieldsInTurn()
    {
        Assert.Equal(new byte[] { 0, 0, 1, 2 }, ConversionRules.IntToBytes(258));
        Assert.Equal(-5, ConversionRules.BytesToInt(ConversionRules.IntToBytes(-5)));
        Assert.Equal(-1234567890123L, ConversionRules.BytesToLong(ConversionRules.LongToBytes(-1234567890123L)));
        Assert.Equal((short)-300, ConversionRules.BytesToShort(ConversionRules.ShortToBytes(-300)));

        var name = System.Text.Encoding.UTF8.GetBytes("Ann");
        var buffer = new List<byte> { 9 };
        buffer.AddRange(ConversionRules.IntToBytes(70000));
        buffer.Add((byte)name.Length);
        buffer.AddRange(name);
        buffer.AddRange(ConversionRules.ShortToBytes(42));
        var bytes = buffer.ToArray();

        Assert.Equal(70000, ConversionRules.GetIntFromBytes(bytes, 1));
        int offset = 5;
        Assert.Equal("Ann", ConversionRules.GetShortStringFromBytes(bytes, ref offset));
        Assert.Equal(9, offset);
        Assert.Equal((short)42, ConversionRules.GetShortFromBytes(bytes, offset));
    }

    [Fact]
    public void RangesContainTheirBoundsAndClampPositions()
    {
        var range = new RangedFloat(10, 20);
        Assert.True(range.RangeContains(10));
        Assert.True(range.RangeContains(20));
        Assert.False(range.RangeContains(20.01f));
        Assert.Equal(0.5f, range.Percents(15));
        Assert.Equal(1f, range.Percents(25));
        Assert.Equal(0f, range.Percents(5));
        Assert.True(new RangedFloat().RangeContains(1e30f));

        var minMax = new MinMaxRange(2, 3);
        UnityEngine.Random.InitState(7);
        for (int i = 0; i < 50; i++)
        {
            float v = minMax.GetRandomValue();
            Assert.InRange(v, 2f, 3f);
        }
        Assert.Equal("MinMaxRange: [MinValue = 2; MaxValue = 3]", minMax.ToString());
    }

    [Fact]
    public void WeightedListsSortPickByWeightAndRedistribute()
    {
        var list = WeightedListExtensions.CreateWeightedList(new Dictionary<string, float> { { "b", 70 }, { "a", 30 }, { "never", 0 } });
        Assert.Equal(new[] { "never", "a", "b" }, list.ConvertAll(p => p.Key));

        UnityEngine.Random.InitState(1);
        var picks = new Dictionary<string, int> { { "a", 0 }, { "b", 0 }, { "never", 0 } };
        for (int i = 0; i < 2000; i++)
            picks[list.PeekRandomKey()]++;
        Assert.Equal(0, picks["never"]);
        Assert.InRange(picks["a"], 450, 750);
        Assert.InRange(picks["b"], 1250, 1550);

        list.RedistributeWeights(list.GetPair("b"), 40);
        Assert.Equal(40, list.GetPair("b").Value);
        Assert.Equal(45, list.GetPair("a").Value);
        Assert.Equal(15, list.GetPair("never").Value);
        Assert.Equal(new[] { "never", "b", "a" }, list.ConvertAll(p => p.Key));

        Assert.Null(new List<WeightPair<string>>().PeekRandomKey());
    }

    [Fact]
    public void BaseHelpersFormatParseAndRound()
    {
        Assert.Equal("_Max_Value", "MaxValue".InsertSymbol('_'));
        Assert.Equal("", "".InsertSymbol(' '));

        Assert.Equal(new Vector3(1.5f, -2f, 3f), "(1.5, -2, 3)".ToVector());
        Assert.Equal(Vector3.one, ((string)null).ToVector(Vector3.one));

        Assert.Equal(0.5f, 25f.Percents(0, 50));
        Assert.Equal(1f, 120f.Percents());
        Assert.Equal(300f, Base.ClampAngle(280, 300, 60));
        Assert.Equal(30f, Base.ClampAngle(30, 300, 60));

        Assert.Equal(15, 17.Round(5));
        Assert.Equal(-15, (-17).Round(5));
        Assert.Equal(1f, 1.25f.Round(0.5f));
        Assert.Equal(new Vector3(1.5f, 0f, 2f), new Vector3(1.26f, 0.2f, 2.1f).Round(0.5f));

        Assert.Equal(LogType.Warning, Base.StringToEnum<LogType>("Warn"));
        Assert.True(new int[2][][] { new[] { new int[3] }, new[] { new int[3] } }.CheckOutOfRange(0, 3, 0));
    }
}
