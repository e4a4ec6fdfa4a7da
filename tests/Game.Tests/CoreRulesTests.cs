/*
 * Checks the small value helpers directly, without starting a game: a range's percents, string and
 * vector conversions, rounding to a step and a jagged array's bounds check.
 */
using GALMEZA.Patterns;
using GALMEZA.Reusable;
using UnityEngine;
using Xunit;

// The first commit's own small rules that the game's code calls: ranges and Base's helpers.
public class CoreRulesTests
{
    [Fact]
    public void RangesGivePercentsClampedToTheirBounds()
    {
        var range = new RangedFloat(10, 20);
        // (15 - 10) / (20 - 10) gives 0.5, and the values below and above the range clamp to 0 and
        // 1.
        Assert.Equal(0.5f, range.Percents(15));
        Assert.Equal(1f, range.Percents(25));
        Assert.Equal(0f, range.Percents(5));
    }

    [Fact]
    public void BaseHelpersFormatParseAndRound()
    {
        // An underscore goes before each capital letter, so "MaxValue" gives "_Max_Value", and an
        // empty string stays empty.
        Assert.Equal("_Max_Value", "MaxValue".InsertSymbol('_'));
        Assert.Equal("", "".InsertSymbol(' '));

        Assert.Equal(new Vector3(1.5f, -2f, 3f), "(1.5, -2, 3)".ToVector());
        Assert.Equal(Vector3.one, ((string)null).ToVector(Vector3.one));

        Assert.Equal(0.5f, 25f.Percents(0, 50));
        Assert.Equal(1f, 120f.Percents());

        Assert.Equal(15, 17.Round(5));
        Assert.Equal(-15, (-17).Round(5));
        // Rounding counts whole steps: 1.25 / 0.5 is 2.5 steps and comes to 2, so 1, while in the
        // vector 1.26 is 2.52 steps and comes to 3, so 1.5.
        Assert.Equal(1f, 1.25f.Round(0.5f));
        Assert.Equal(new Vector3(1.5f, 0f, 2f), new Vector3(1.26f, 0.2f, 2.1f).Round(0.5f));

        // Index 3 lies past the end of both inner dimensions, whose lengths are 1 and 3, so the
        // check reports true.
        Assert.True(new int[2][][] { new[] { new int[3] }, new[] { new int[3] } }.CheckOutOfRange(0, 3, 0));
    }
}
