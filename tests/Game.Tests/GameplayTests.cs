using System.Collections.Generic;
using System.Linq;
using GALMEZA.Game.Craft;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Inventory;
using GALMEZA.Game.Person;
using GALMEZA.Game.Person.Equip;
using GALMEZA.Game.QuestSystem.Rewards;
using GALMEZA.Game.QuickSlots;
using GALMEZA.Game.Shop;
using GALMEZA.Game.Tips;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Gameplay in the game scene by the player's taps: inventory, survival stats, equipment, quick slots, crafting.
public class GameplayTests
{
    // a new game (or the next run of last's game), in the game scene
    static Player InGame(Player last = null)
    {
        var run = new Player(last == null ? null : last.Folder);
        if (last == null)
        {
            run.Do("tap Slot2", "tap Connect");
            Assert.True(run.WaitFor(() => GameObject.Find("Read") != null));
            run.Do("tap Read", "tap Close");
        }
        else
            run.Do("tap Connect");
        Assert.True(run.WaitFor(() => Player.Loaded("MenuScene")));
        run.Do("tap Play");
        Assert.True(run.WaitFor(() => Player.Loaded("GameScene")));
        return run.Do("wait 1");
    }

    // items picked up from the world, as a drop hands them on
    static List<InventoryRecord> Drop(params (string name, int count)[] items)
    {
        return InventoryManager.Instance.AddInventoryRecords(items.Select(i => new InventoryRecord { Id = DataBaseManager.ToId(i.name), Name = i.name, Count = i.count }).ToList());
    }

    static InventoryRecord Item(string name)
    {
        return DataBaseManager.GameDataBase.GetRecord<InventoryRecord>(x => x.Name == name);
    }

    // the text on an object, found as a tap finds it
    static string Text(string path)
    {
        return Host.Commands.Find(path).GetComponentInChildren<Text>().text;
    }

    [Fact]
    public void ItemsFromDropsRewardsAndPurchasesShowInTheInventoryWithTheirInfo()
    {
        var run = InGame();
        Drop(("Wood", 4));
        new ItemReward("11000002|3").ApplyReward();
        ShopManager.Activate(new[] { new ShopBalance { ItemName = "Wood", ItemCount = 10, ShopKey = "ADD_ITEM" } });
        Assert.Equal("1", Text("Inventory/Badge/Count"));

        run.Do("tap Inventory");
        Assert.Equal(new[] { "3", "14", "2/11" }, Slots("Slots/Slot"));
        run.Do("tap Slots/Slot#2");
        Assert.Contains("Wood", Text("Slots/Info"));
    }

    [Fact]
    public void DestroyingAnItemAsksFirstThenRemovesIt()
    {
        var run = InGame();
        Drop(("Wood", 4), ("Stone", 2));
        run.Do("tap Inventory", "tap Slots/Slot#1", "tap Destroy");
        Assert.True(run.WaitFor(() => GameObject.Find("Confirm") != null));
        Assert.Equal("Are you sure to destroy item?", Text("Message"));
        run.Do("tap Confirm");
        Assert.Null(Item("Wood"));
        Assert.Equal(new[] { "2", "1/11" }, Slots("Slots/Slot"));
    }

    static string[] Slots(string path)
    {
        return GameObject.Find(path.Split('/')[0]).transform.Cast<Transform>().Where(t => t.name == path.Split('/')[1] && t.gameObject.activeInHierarchy)
            .Select(t => t.GetComponentInChildren<Text>().text).Where(t => t != "").ToArray();
    }

    [Fact]
    public void ItemsAreUsedByTheirTypeFromTheirInfoOrByDoubleTap()
    {
        var run = InGame();
        Drop(("Wood", 4), ("StoneAxe", 1), ("Fish", 2));
        run.Do("tap Inventory", "tap Slots/Slot#1");
        Assert.Null(Host.Commands.Find("Info/Actions/Use"));
        run.Do("tap Slots/Slot#2");
        Assert.Equal("Equip Weapon", Text("Info/Actions/Use"));
        run.Do("tap Info/Actions/Use");
        Assert.Equal(1, Item("StoneAxe").EquipedCount);
        Assert.True(Host.Commands.Find("WeaponSlot/Icon").GetComponent<Image>().enabled);

        run.Do("wait 1", "tap Slots/Slot#2", "tap Slots/Slot#2");
        Assert.Equal(1, Item("Fish").Count);
    }

    [Fact]
    public void EatingAndDrinkingRestoreTheStatsByTheFoodRow()
    {
        var run = InGame();
        Drop(("Fish", 2), ("FreshWater", 1));
        PlayerStats stats = PlayerStats.Instance;
        float hunger = stats.Hunger.CurrentValue, thirst = stats.Thirst.CurrentValue, health = stats.Health.CurrentValue;
        run.Do("tap Inventory", "tap Slots/Slot#1");
        Assert.Equal("Eat / Drink", Text("Info/Actions/Use"));
        run.Do("tap Info/Actions/Use", "tap Slots/Slot#2", "tap Info/Actions/Use");
        Assert.Equal(1, Item("Fish").Count);
        Assert.Equal(0, Item("FreshWater").Count);
        Assert.InRange(stats.Hunger.CurrentValue - hunger, 99f, 100f);
        Assert.InRange(stats.Thirst.CurrentValue - thirst, 219.5f, 220f);
        Assert.InRange(stats.Health.CurrentValue - health, 5f, 5.5f);
        Assert.Equal(new[] { "1", "1/11" }, Slots("Slots/Slot"));
    }
}
