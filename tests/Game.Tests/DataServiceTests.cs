using GALMEZA.Game.DataBase;
using Xunit;

// UltimateDataService over the SQLite4Unity3d stand-in, on a real SQLite file.
public class DataServiceTests
{
    static InventoryRecord Item(int id, int count)
    {
        return new InventoryRecord { Id = id, Name = "Wood", Count = count };
    }

    static InventoryRecord AddCounts(InventoryRecord stored, InventoryRecord added)
    {
        stored.Count += added.Count;
        return stored;
    }

    [Fact]
    public void RecordsAreWrittenReadRewrittenAndFormatted()
    {
        string dir = TestWorld.Start() + "/";
        var db = new UltimateDataService(dir, "Game.db");
        db.AddRecord(Item(11000001, 3), x => x.Id == 11000001, AddCounts);
        db.AddRecord(Item(11000001, 2), x => x.Id == 11000001, AddCounts);
        db.AddRecord(Item(11000002, 7), x => x.Id == 11000002, AddCounts);
        db.Write<InventoryRecord>();
        db.CloseConnection();

        db = new UltimateDataService(dir, "Game.db");
        Assert.Equal(5, db.GetRecord<InventoryRecord>(x => x.Id == 11000001).Count);
        Assert.True(db.IsTableExist<InventoryRecord>());
        Assert.True(db.IsColumnExist<InventoryRecord>("Count", "EquipedCount"));
        Assert.False(db.IsColumnExist<InventoryRecord>("Missing"));

        db.RemoveRecord(db.GetRecord<InventoryRecord>(x => x.Id == 11000002));
        db.Write<InventoryRecord>();
        db.CloseConnection();
        db = new UltimateDataService(dir, "Game.db");
        Assert.Single(db.GetCachedTableOrCreate<InventoryRecord>());

        db.Rewrite(new[] { Item(11000003, 1), Item(11000004, 2) });
        db.CloseConnection();
        db = new UltimateDataService(dir, "Game.db");
        Assert.Equal(new[] { 11000003, 11000004 }, db.GetCachedTableOrCreate<InventoryRecord>().ConvertAll(x => x.Id).ToArray());

        db.FormatTable<InventoryRecord>();
        db.CloseConnection();
        db = new UltimateDataService(dir, "Game.db");
        Assert.Empty(db.GetCachedTableOrCreate<InventoryRecord>());
        Assert.Null(db.GetRecords<InventoryRecord>(x => true));
        db.CloseConnection();
    }
}
