/*
 * Plays the game by taps on named objects and checks what the inventory, equipment and craft
 * screens show against the inventory records in the game database. The static helpers here start a
 * game in the game scene, hand items over as a drop does, and read texts and pooled slots by path;
 * the creature and game-over tests use them too. Tests that span two runs exit to the menu and
 * start the next run on the same folder, so its saved data is loaded back.
 */
using System.Collections.Generic;
using System.Linq;
using GALMEZA.Game.Craft;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Inventory;
using GALMEZA.Game.Person;
using GALMEZA.Game.Person.Equip;
using GALMEZA.Game.Person.Level;
using GALMEZA.Game.QuestSystem.Rewards;
using GALMEZA.Game.Shop;
using GALMEZA.Portable.Singletons;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Gameplay in the game scene by the player's taps: inventory, survival stats, equipment, quick slots, crafting.
public class GameplayTests
{
    // a new game (or the next run of last's game), in the game scene
    internal static Player InGame(Player last = null)
    {
        // Passing the last run's folder makes the new run continue that run's saved game.
        var run = new Player(last == null ? null : last.Folder);
        if (last == null)
        {
            // A new game first picks Slot2, connects and goes past the Read panel; a following run
            // only connects.
            run.Do("tap Slot2", "tap Connect");
            Assert.True(run.WaitFor(() => GameObject.Find("Read") != null));
            run.Do("tap Read", "tap Close");
        }
        else
            run.Do("tap Connect");
        Assert.True(run.WaitFor(() => Player.Loaded("MenuScene")));
        run.Do("tap Play");
        Assert.True(run.WaitFor(() => Player.Loaded("GameScene")));
        // A second lets the game scene start before the test acts.
        return run.Do("wait 1");
    }

    // items picked up from the world, as a drop hands them on
    internal static List<InventoryRecord> Drop(params (string name, int count)[] items)
    {
        // Each record's Id is made from its name; the returned list holds the records that did not
        // fit in the inventory, as the limit test shows.
        return InventoryManager.Instance.AddInventoryRecords(items.Select(i => new InventoryRecord { Id = DataBaseManager.ToId(i.name), Name = i.name, Count = i.count }).ToList());
    }

    internal static InventoryRecord Item(string name)
    {
        return DataBaseManager.GameDataBase.GetRecord<InventoryRecord>(x => x.Name == name);
    }

    // the text on an object, found as a tap finds it
    internal static string Text(string path)
    {
        // The first Text on the object or under it, so a slot's count is read without naming its
        // label.
        return Host.Commands.Find(path).GetComponentInChildren<Text>().text;
    }

    // PARENT/NAME: the active children so named (pooled slots), their texts or their number
    internal static IEnumerable<Transform> Children(string path)
    {
        string[] parts = path.Split('/');
        // Takes only two path parts: the parent is found by GameObject.Find, which sees only
        // active objects, and only its direct children are matched, leaving out inactive pooled
        // ones.
        return GameObject.Find(parts[0]).transform.Cast<Transform>().Where(t => t.name == parts[1] && t.gameObject.activeInHierarchy);
    }

    internal static string[] Slots(string path)
    {
        // Blank texts are left out, so slots whose label is empty don't count.
        return Children(path).Select(t => t.GetComponentInChildren<Text>().text).Where(t => t != "").ToArray();
    }

    [Fact]
    public void ItemsFromDropsRewardsAndPurchasesShowInTheInventoryWithTheirInfo()
    {
        var run = InGame();
        Drop(("Wood", 4));
        // The reward's id, 11000002, is Stone's (as in the limit test), so this gives 3 Stone, and
        // the shop adds 10 Wood.
        new ItemReward("11000002|3").ApplyReward();
        ShopManager.Activate(new[] { new ShopBalance { ItemName = "Wood", ItemCount = 10, ShopKey = "ADD_ITEM" } });
        Assert.Equal("1", Text("Inventory/Badge/Count"));

        run.Do("tap Inventory");
        // Stone 3, Wood 4 + 10 = 14 in Slot#2, and the last entry counts 2 used slots of 11.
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
        // With Wood gone, Stone's 2 is left and 1 of 11 slots is used.
        Assert.Equal(new[] { "2", "1/11" }, Slots("Slots/Slot"));
    }

    [Fact]
    public void ItemsAreUsedByTheirTypeFromTheirInfoOrByDoubleTap()
    {
        var run = InGame();
        Drop(("Wood", 4), ("StoneAxe", 1), ("Fish", 2));
        run.Do("tap Inventory", "tap Slots/Slot#1");
        // Wood offers no Use action at all.
        Assert.Null(Host.Commands.Find("Info/Actions/Use"));
        run.Do("tap Slots/Slot#2");
        Assert.Equal("Equip Weapon", Text("Info/Actions/Use"));
        run.Do("tap Info/Actions/Use");
        Assert.Equal(1, Item("StoneAxe").EquipedCount);
        Assert.True(Host.Commands.Find("WeaponSlot/Icon").GetComponent<Image>().enabled);

        // a third tap within the double tap's time uses no more
        run.Do("wait 1", "tap Slots/Slot#2", "tap Slots/Slot#2", "tap Slots/Slot#2");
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
        // One fish adds about 100 hunger, the water about 220 thirst, and health gains 5; the
        // ranges allow for the stats' own tick.
        Assert.InRange(stats.Hunger.CurrentValue - hunger, 99f, 100f);
        Assert.InRange(stats.Thirst.CurrentValue - thirst, 219.5f, 220f);
        Assert.InRange(stats.Health.CurrentValue - health, 5f, 5.5f);
        // The water's record stays with a count of 0 but takes no slot, so 1 of 11 slots is used.
        Assert.Equal(new[] { "1", "1/11" }, Slots("Slots/Slot"));
    }

    [Fact]
    public void SurvivalStatsTickDownAndComeBackInTheNextRun()
    {
        var run = InGame();
        PlayerStats stats = PlayerStats.Instance;
        float hunger = stats.Hunger.CurrentValue, thirst = stats.Thirst.CurrentValue;
        run.Do("wait 12");
        // Twelve seconds cost between 9 and 11 hunger and between 3 and 3.7 thirst.
        Assert.InRange(hunger - stats.Hunger.CurrentValue, 9f, 11f);
        Assert.InRange(thirst - stats.Thirst.CurrentValue, 3f, 3.7f);
        hunger = stats.Hunger.CurrentValue;
        run.Do("tap Pause", "tap Exit");
        Assert.True(run.WaitFor(() => !Player.Loaded("GameScene")));

        InGame(run);
        // The next run starts from the saved hunger, less at most 5 for the time spent leaving and
        // loading.
        Assert.InRange(PlayerStats.Instance.Hunger.CurrentValue, hunger - 5f, hunger);
    }

    [Fact]
    public void ArmourWeaponAndSupplyAreEquippedAndUnequippedAndArmourWidensTheLimits()
    {
        var run = InGame();
        Drop(("LeatherVest", 1), ("FishingRod", 1), ("Bait", 5));
        run.Do("tap Inventory", "tap Slots/Slot#1", "tap Info/Actions/Use", "wait 1");
        // The worn vest leaves the list and widens the limit from 11 to 13 slots and the quick
        // slots from 2 to 3.
        Assert.Equal(13, InventoryManager.INVENTORY_LIMIT);
        Assert.Equal(new[] { "1", "5", "2/13" }, Slots("Slots/Slot"));
        Assert.Equal(3, Children("InventoryQuickSlots/QuickSlot").Count());

        run.Do("tap Slots/Slot#1", "tap Info/Actions/Use");
        Assert.True(Host.Commands.Find("WeaponSlot/Icon").GetComponent<Image>().enabled);
        // Equipping the rod also puts all 5 bait in the supply slot, so no slot is used.
        Assert.Equal("5", Text("SupplySlot"));
        Assert.Equal(5, Item("Bait").EquipedCount);
        Assert.Equal(new[] { "0/13" }, Slots("Slots/Slot"));

        // Tapping the chest and supply slots takes the vest and the bait off, back to 11 slots and
        // 2 quick slots.
        run.Do("tap ChestSlot", "tap SupplySlot");
        Assert.Equal(11, InventoryManager.INVENTORY_LIMIT);
        Assert.Equal(2, Children("InventoryQuickSlots/QuickSlot").Count());
        Assert.Equal(new[] { "1", "5", "2/11" }, Slots("Slots/Slot"));
    }

    [Fact]
    public void QuickSlotsAreSetByDragUsedFromTheHudAndKeptInTheNextRun()
    {
        var run = InGame();
        Drop(("Fish", 3));
        run.Do("tap Inventory", "drag Slots/Slot#1 InventoryQuickSlots/QuickSlot#2");
        // A dragged item shows its count in the quick slot, and the Hud's quick slot uses it
        // through the context menu, 3 down to 2.
        Assert.Equal("3", Text("InventoryQuickSlots/QuickSlot#2"));
        run.Do("tap Close", "tap QuickSlots/QuickSlot#2");
        Assert.Equal("Eat / Drink", Text("ContextMenu/Actions/Action"));
        run.Do("tap ContextMenu/Actions/Action");
        Assert.Equal(2, Item("Fish").Count);
        Assert.Equal("2", Text("QuickSlots/QuickSlot#2"));
        run.Do("tap Pause", "tap Exit");
        Assert.True(run.WaitFor(() => !Player.Loaded("GameScene")));

        InGame(run);
        // The quick slot's item and count come back in the next run.
        Assert.Equal("2", Text("QuickSlots/QuickSlot#2"));
    }

    [Fact]
    public void CraftingByHandAndAtTheFireTakesTheResourcesAndGivesTheItemWhenDone()
    {
        var run = InGame();
        Drop(("Wood", 7), ("Stone", 2), ("Fish", 1));
        run.Do("tap Craft", "tap List/Recipe#1");
        // Each line is have/need: 7 wood for 3 and 2 stone for 2.
        Assert.Equal(new[] { "7/3", "2/2" }, Slots("Resources/Resource"));
        run.Do("tap Start");
        // Starting takes the resources at once, 7 - 3 = 4 wood, and the craft takes 5 s, so it is
        // taken after 6.
        Assert.Equal(4, Item("Wood").Count);
        Assert.Equal(0, Item("Stone").Count);
        Assert.Equal("5", Text("Progress/Time"));
        run.Do("wait 6", "tap Take");
        Assert.Equal(1, Item("StoneAxe").Count);

        run.Do("tap Close");
        GameObject.Find("CookingFire").GetComponent<GameWorkbench>().Use();
        run.Do("wait 1");
        Assert.Equal("CookedFish", Text("List/Recipe#1"));
        // Cooked fish needs level 2 and the player has not reached it; 39 experience is enough
        // here to reach it.
        Assert.Equal("Level 2", Text("NotEnough"));
        SingletonMonoBehaviour<PlayerLevelManager>.Instance.AddExperience(39);
        run.Do("tap Start", "wait 11", "tap Take");
        Assert.Equal(0, Item("Fish").Count);
        Assert.Equal(1, Item("CookedFish").Count);
    }

    [Fact]
    public void CraftIsSpedUpWithCrystalsAndWithoutThemTheShopIsOffered()
    {
        var run = InGame();
        Drop(("Wood", 6), ("Stone", 4));
        Wallet.AddCurrency("SOFT", 3);
        run.Do("tap Craft", "tap List/Recipe#1", "tap Start", "tap SpeedUp");
        // The 3 crystals go on the speed-up, leaving about 2 s of the craft.
        Assert.Equal(0, Wallet.GetCurrency("SOFT"));
        Assert.InRange(CraftManager.Instance.ActiveCraftingData.CurrentTime.TotalSeconds, 1.5, 2.1);
        // The resources are enough for two crafts of 3 wood and 2 stone, but with no crystals left
        // the second speed-up brings up the shop offer instead.
        run.Do("wait 2", "tap Take", "tap List/Recipe#1", "tap Start", "tap SpeedUp");
        Assert.True(run.WaitFor(() => GameObject.Find("Confirm") != null));
        Assert.Equal("You have not enought crystalls!", Text("Title"));
        Assert.Equal(1, Item("StoneAxe").Count);
    }

    [Fact]
    public void NewItemsPastTheInventoryLimitAreDroppedWhileKnownOnesStack()
    {
        var run = InGame();
        // Eleven different items fill the 11 slots.
        Drop(new[] { "Seeds", "Wood", "Stone", "LeatherVest", "StoneAxe", "FishingRod", "Fish", "FreshWater", "CookedFish", "WoodenFoundation", "StoneFoundation" }
            .Select(name => (name, 1)).ToArray());
        // Bait is new and has no slot left, so it is dropped and logged, while Wood stacks onto
        // its slot to 2001.
        List<InventoryRecord> lost = Drop(("Bait", 5), ("Wood", 2000));
        Assert.Equal("Bait", Assert.Single(lost).Name);
        Assert.Null(Item("Bait"));
        Assert.Equal(2001, Item("Wood").Count);
        Assert.Contains("Bait x5 dropped.", Slots("ItemsLog/LogLine"));
        run.Do("tap Inventory");
        Assert.Equal("11/11", Slots("Slots/Slot").Last());

        // A SLOT currency adds a slot, so the bait now fits.
        Wallet.AddCurrency("SLOT", 1);
        Assert.Empty(Drop(("Bait", 5)));
        // The limited add caps Stone's stack: 1 + 1200 = 1201, and the 201 over the stack limit
        // come back.
        InventoryRecord rest = InventoryManager.Instance.AddInventoryRecordLimited(new InventoryRecord { Id = 11000002, Name = "Stone", Count = 1200 });
        Assert.Equal(InventoryManager.SLOT_STACK_LIMIT, Item("Stone").Count);
        Assert.Equal(201, rest.Count);
    }

    [Fact]
    public void CraftingWithoutEnoughResourcesIsRefusedAndTakesNothing()
    {
        var run = InGame();
        Drop(("Wood", 5), ("Stone", 2));
        run.Do("tap Craft", "tap List/Recipe#1", "tap More");
        // More asks for two crafts, 6 wood and 4 stone, which 5 and 2 don't cover, so Start is not
        // shown.
        Assert.Equal(new[] { "5/6", "2/4" }, Slots("Resources/Resource"));
        Assert.Equal("Not enought resources.", Text("NotEnough"));
        Assert.Null(Host.Commands.Find("Check/Start"));

        // Starting the craft directly is still refused: a tip shows and no wood is taken.
        CraftManager.Instance.PanelUiController.StartCraft();
        run.Do("tap Close");
        Assert.Equal("Not enough resources!", Text("Tip/Panel"));
        Assert.Equal(5, Item("Wood").Count);
        Assert.False(CraftManager.Instance.HasActiveCraft);
    }

    [Fact]
    public void ArmourTakesOffDamageAndBreaksWhenWornOut()
    {
        var run = InGame();
        Drop(("LeatherVest", 1));
        run.Do("tap Inventory", "tap Slots/Slot#1", "tap Info/Actions/Use", "tap Close");
        PlayerStats stats = PlayerStats.Instance;
        float health = stats.Health.CurrentValue;
        stats.GetDamage(10, 5);
        // Ten damage with 5 as its second argument takes 4 with the vest worn, and the next two
        // hits take 10 between them.
        Assert.Equal(health - 4, stats.Health.CurrentValue);
        stats.GetDamage(10, 0);
        stats.GetDamage(10, -1);
        Assert.Equal(health - 14, stats.Health.CurrentValue);
        Assert.Equal(99, Item("LeatherVest").Durability);

        // Hits of 2 with 20 as the second argument wear the vest out; it breaks, leaves the
        // equipment, is logged, and the limit falls back to 11.
        for (int i = 0; i < 99; i++)
            stats.GetDamage(2, 20);
        Assert.Equal(0, Item("LeatherVest").Count);
        Assert.Equal(11, InventoryManager.INVENTORY_LIMIT);
        Assert.Empty(PlayerEquipManager.Instance.EquipedItems);
        Assert.Contains("LeatherVest broken.", Slots("ItemsLog/LogLine"));
    }

    [Fact]
    public void EatingAConsumableWithNoFoodRowLeavesIt()
    {
        var run = InGame();
        // Berries, with this id, have no food row: using them takes none and raises no hunger.
        InventoryManager.Instance.AddInventoryRecords(new List<InventoryRecord> { new InventoryRecord { Id = 14000099, Name = "Berries", Count = 2 } });
        float hunger = PlayerStats.Instance.Hunger.CurrentValue;
        run.Do("tap Inventory", "tap Slots/Slot#1", "tap Info/Actions/Use");
        Assert.Equal(2, Item("Berries").Count);
        Assert.True(PlayerStats.Instance.Hunger.CurrentValue <= hunger);
    }
}
