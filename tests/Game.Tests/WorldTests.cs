/*
 * Plays the game scene through the Player harness, using helpers such as InGame, Drop, Item, Text
 * and Slots from the static GameplayTests import, and GatheringTests for standing, facing, tapping
 * and equipping. Each test starts in the game, sets up items or gold directly, then drives taps,
 * drags, swipes and waits. It checks wallet values, database records, save keys, object positions
 * and UI texts. Timers are pushed forward with waits or the admin panel's AddTime. Persistence
 * tests exit through Pause and Exit, then call InGame(run) to load the same run again.
 */
using System;
using System.Linq;
using GALMEZA.Game.Boating.GlobalMap;
using GALMEZA.Game.Chests;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Fishing;
using GALMEZA.Game.Person.Attack;
using GALMEZA.Game.Interact;
using GALMEZA.Game.Packs;
using GALMEZA.Game.Person;
using GALMEZA.Game.Person.Level;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Game.Shop;
using GALMEZA.Portable.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static GameplayTests;

// In the game scene: shop and wallet, chest, packs, fishing, farm, tree, sleep, boat and
// global map, day and night, level, sound zones, item log, spawn and decor.
public class WorldTests
{
    // taps the Buy button of the shop's offer named name
    static void Offer(Player run, string name)
    {
        // First throws when no visible slot carries a ShopPivot with this ShopName, so the tab
        // holding the offer must be open. The short wait lets the confirmation appear.
        SimpleUISlot slot = UnityEngine.Object.FindObjectsOfType<SimpleUISlot>().First(s => s.OnClickData is ShopPivot p && p.ShopName == name);
        Assert.True(Taps.Tap(slot._button.gameObject));
        run.Do("wait 0.1");
    }

    /// <summary>
    /// GameObject.Find sees only active objects, so a hidden or missing object fails here with a
    /// null reference.
    /// </summary>
    static T World<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    [Fact]
    public void GoldBuysAnOfferAfterItsConfirmationAndTheWalletShowsIt()
    {
        var run = InGame();
        // Gold starts at 30 and the offer costs 10. One purchase leaves 20, shown in both the HUD
        // and the shop wallet, and adds ten Wood.
        Wallet.AddCurrency(Wallet.GOLD_PREFS_NAME, 30);
        Assert.Equal("30", Text("Hud/Wallet/GOLD"));
        run.Do("tap Shop", "tap PopularTab");
        Assert.Contains(" Wood x10", UnityEngine.Object.FindObjectsOfType<SimpleUISlot>().Where(s => s.name == "ShopSlot" && s.gameObject.activeInHierarchy).Select(s => s.GetComponentInChildren<Text>().text));
        Offer(run, "Wood");
        Assert.Equal("10", Text("Confirmation/Price"));
        run.Do("tap BuyOne");
        Assert.Equal(20, Wallet.GetCurrency(Wallet.GOLD_PREFS_NAME));
        Assert.Equal("20", Text("ShopCanvas/Wallet/GOLD"));
        Assert.Equal(10, Item("Wood").Count);
        Assert.Null(GameObject.Find("Confirmation"));
    }

    [Fact]
    public void BuyLimitsAndShortGoldRefuseThePurchaseAndGoldNeverGoesBelowZero()
    {
        var run = InGame();
        // 20 gold pays the SmallPack's 15, leaving 5. Its limit of 1 then reads 0, and BuyOne is
        // disabled.
        Wallet.AddCurrency(Wallet.GOLD_PREFS_NAME, 20);
        run.Do("tap Shop", "tap ConsumableTab");
        Offer(run, "SmallPack");
        Assert.Equal("1", Text("Confirmation/Limit"));
        run.Do("tap BuyOne");
        Assert.Equal(5, Wallet.GetCurrency(Wallet.GOLD_PREFS_NAME));
        Offer(run, "SmallPack");
        Assert.Equal("0", Text("Confirmation/Limit"));
        Assert.False(Host.Commands.Find("BuyOne").GetComponent<Button>().interactable);

        // The TimeCrystal is refused with 5 gold: gold stays 5 and the soft currency stays 0.
        // Spend(6) against 5 returns false and takes nothing.
        Offer(run, "TimeCrystal");
        run.Do("tap BuyOne");
        Assert.Equal(5, Wallet.GetCurrency(Wallet.GOLD_PREFS_NAME));
        Assert.Equal(0, Wallet.GetCurrency(Wallet.SOFT_PREFS_NAME));
        Assert.False(Wallet.Spend(Wallet.GOLD_PREFS_NAME, 6));
        Assert.Equal(5, Wallet.GetCurrency(Wallet.GOLD_PREFS_NAME));
        Assert.Equal(1, Item("SmallPack").Count);
    }

    // a tap on the chest, looking down at it
    static void OpenTheChest(Player run)
    {
        GatheringTests.Face(run, "WoodenChest", 1.2f, 50);
        GatheringTests.Tap(run);
        // The wait gives the chest's window time to open before its slots are tapped.
        run.Do("wait 1");
    }

    // a tap on the boat from beside it, not yet aboard
    static void Board(Player run)
    {
        GatheringTests.Stand(run, GameObject.Find("Boat").transform.position + new Vector3(1.9f, 0, 0), 60, -90);
        GatheringTests.Tap(run);
    }

    [Fact]
    public void ItemsAreStoredInTheChestAndTakenBack()
    {
        var run = InGame();
        Drop(("Wood", 4), ("Stone", 2));
        OpenTheChest(run);
        // Wood was dropped first, so it is in Slot#1. ToChest moves the whole stack of 4.
        run.Do("tap Slots/Slot#1", "tap ToChest");
        Assert.Equal(new[] { "4" }, Slots("ChestSlots/ChestSlot"));
        Assert.Null(Item("Wood"));
        run.Do("drag ChestSlots/ChestSlot#1 Slots/Slot#1");
        Assert.Equal(4, Item("Wood").Count);
        // Taking the last stack back leaves the ChestRecord table empty.
        Assert.Empty(DataBaseManager.GameDataBase.GetCachedTableOrCreate<ChestRecord>());
    }

    [Fact]
    public void AFullChestTakesNoMore()
    {
        var run = InGame();
        Drop(("Wood", 4), ("Stone", 2), ("Fish", 1));
        OpenTheChest(run);
        // Wood and then Fish go in. The third tap, on Stone, is refused, so the chest ends with
        // two stacks and Stone keeps its 2.
        run.Do("tap Slots/Slot#1", "tap ToChest", "tap Slots/Slot#2", "tap ToChest", "tap Slots/Slot#1", "tap ToChest");
        Assert.Equal(new[] { "4", "1" }, Slots("ChestSlots/ChestSlot"));
        Assert.Equal(2, Item("Stone").Count);
    }

    [Fact]
    public void APackOpensIntoItsRouletteAndGivesOneOfItsItems()
    {
        var run = InGame();
        Drop(("SmallPack", 1));
        run.Do("tap Inventory", "tap Slots/Slot#1", "tap Info/Actions/Use");
        Assert.Equal("x1", Text("OpenPack/Panel/Count"));
        Assert.Equal(" Small Pack", Text("OpenPack/Panel/Name"));
        // The roulette lays out 12 pack slots.
        Assert.Equal(12, Children("Roulette/PackSlot").Count());
        run.Do("tap Panel/OpenPack", "tap Faster");
        Assert.True(run.WaitFor(() => GameObject.Find("TakePack") != null));
        Assert.Equal(0, Item("SmallPack").Count);
        // Exactly one item is given, and it is either Wood or Stone.
        Assert.Equal(1, (Item("Wood")?.Count ?? 0) + (Item("Stone")?.Count ?? 0));
        // the roulette stopped on the item it gives
        Transform target = GameObject.Find("Target").transform;
        // The slot nearest the Target marker along x is where the roulette stopped. It must be
        // within 25 units and carry the given item's id.
        Transform stop = Children("Roulette/PackSlot").OrderBy(s => Mathf.Abs(s.position.x - target.position.x)).First();
        Assert.InRange(Mathf.Abs(stop.position.x - target.position.x), 0f, 25f);
        Assert.Equal(Item("Wood") != null ? 11000001 : 11000002, ((PairIntFloatArray.PairIntFloat)stop.GetComponent<SimpleUISlot>().OnClickData).itemId);
        run.Do("tap TakePack");
        Assert.Null(GameObject.Find("OpenPack/Panel"));
    }

    [Fact]
    public void APackPicksItsItemsByTheirChances()
    {
        InGame();
        Drop(("WoodPack", 1));
        OpenPackManager.Instance.Initialize(Item("WoodPack"));
        OpenPackUIController pack = GameObject.Find("OpenPack").GetComponent<OpenPackUIController>();
        // 260 to 340 of 400 picks is 65 to 85 percent, a band around 300 that allows for random
        // spread.
        int wood = Enumerable.Range(0, 400).Count(_ => pack.PickRandom().itemId == 11000001);
        Assert.InRange(wood, 260, 340);
    }

    [Fact]
    public void FishingWaitsForTheBiteAndAPullCatchesAFish()
    {
        var run = InGame();
        GatheringTests.Equip(("FishingRod", 1), ("Bait", 1));
        GatheringTests.Stand(run, new Vector3(0, 0, 98));
        // the cast's clip reaches its peak and the cork flies onto the water
        run.Do("tap TouchPad", "wait 2");
        Assert.Equal("Wait for the bite.", Text("Fishing/Title"));
        Button pull = GameObject.Find("Pull").GetComponent<Button>();
        Assert.False(pull.interactable);
        // Polls every quarter second, up to 100 times or 25 seconds, until the bite enables Pull.
        for (int i = 0; i < 100 && !pull.interactable; i++)
            run.Do("wait 0.25");
        run.Do("tap Pull");
        Assert.Equal(1, Item("Fish").Count);
        // Pause showing again means the fishing screen has closed.
        Assert.NotNull(GameObject.Find("Pause"));
    }

    [Fact]
    public void CancelledFishingCatchesNothingAndAMinuteEndsItWithoutAFish()
    {
        var run = InGame();
        GatheringTests.Equip(("FishingRod", 1), ("Bait", 2));
        GatheringTests.Stand(run, new Vector3(0, 0, 98));
        run.Do("tap TouchPad", "wait 2", "tap CancelFishing");
        Assert.Null(Item("Fish"));
        Assert.False(FishingSystem.Instance.IsActive);
        // The one-second wait comes before the recast. The second cast must make fishing active
        // again so the timeout can be checked.
        run.Do("wait 1", "tap TouchPad", "wait 2");
        Assert.True(FishingSystem.Instance.IsActive);
        // 61 seconds passes the minute, after which fishing ends by itself without a fish.
        run.Do("wait 61");
        Assert.False(FishingSystem.Instance.IsActive);
        Assert.Null(Item("Fish"));
    }

    [Fact]
    public void SeedsPlantedInTheFarmBedGrowInAnHourAndAreHarvested()
    {
        var run = InGame();
        Drop(("Seeds", 2));
        InteractableStateMachine bed = World<InteractableStateMachine>("FarmPlot");
        Assert.True(bed.IsActive);
        bed.Use();
        Assert.Equal("Place  Seeds here.", Text("Receiver/Tip"));
        // One of the two Seeds is planted, so one stays in the inventory. A second later the
        // hour's timer reads 00:59:.
        run.Do("drag Slots/Slot#1 ReceiverSlots/ReceiverSlot#1", "tap Close", "wait 1");
        Assert.Equal(1, Item("Seeds").Count);
        Text timer = bed.GetComponentInChildren<SimpleWorldCanvas>().GetComponentInChildren<Text>();
        Assert.StartsWith("00:59:", timer.text);
        // Adding 61 minutes passes the hour, so the timer shows Grown! and the bed is usable
        // again.
        run.Do("tap OpenAdmin", "type Minutes 61", "tap AddTime", "wait 1");
        Assert.Equal("Grown!", timer.text);
        Assert.True(bed.IsActive);
        bed.Use();
        // The harvest gives 3 Wood. Its timer key is removed, and the bed stays active for another
        // planting.
        Assert.Equal(3, Item("Wood").Count);
        Assert.True(bed.IsActive);
        Assert.False(SaveController.HasKey("FARMING_TIME12", SaveController.GlobalSaveId));
    }

    [Fact]
    public void TheFarmBedTakesOnlySeedsAndIsNotGrownBeforeAnHour()
    {
        var run = InGame();
        Drop(("Wood", 2), ("Seeds", 1));
        InteractableStateMachine bed = World<InteractableStateMachine>("FarmPlot");
        Assert.True(bed.IsActive);
        bed.Use();
        // Wood dragged in and placed is refused, since its count stays 2.
        run.Do("drag Slots/Slot#1 ReceiverSlots/ReceiverSlot#1", "tap Slots/Slot#1", "tap Place");
        Assert.Equal(2, Item("Wood").Count);
        // The Seeds are taken, so their count drops to 0. Yet 59 minutes is short of the hour, so
        // the plot cannot be picked up.
        run.Do("drag Slots/Slot#2 ReceiverSlots/ReceiverSlot#1", "tap Close", "tap OpenAdmin", "type Minutes 59", "tap AddTime", "wait 1");
        Assert.Equal(0, Item("Seeds").Count);
        Assert.False(World<DropBase>("FarmPlot").IsPickupAble);
    }

    [Fact]
    public void TheSeasonalTreeGivesItsGiftADayAfterItIsWoken()
    {
        var run = InGame();
        // looking ahead over the gift at the tree, then down at the gift
        GatheringTests.Face(run, "XMassTree", 1.2f);
        GatheringTests.Tap(run);
        run.Do("wait 0.5");
        // Waking the tree stores its timer key.
        Assert.True(SaveController.HasKey("XMAS_TREE_TIME13", SaveController.GlobalSaveId));
        // 1439 minutes is one short of a day's 1440, so the tap below gives nothing and the key
        // stays.
        run.Do("tap OpenAdmin", "type Minutes 1439", "tap AddTime", "wait 1");
        GatheringTests.Stand(run, PlayerStats.Instance.transform.position, 40);
        GatheringTests.Tap(run);
        run.Do("wait 1");
        Assert.Null(Item("SmallPack"));
        Assert.True(SaveController.HasKey("XMAS_TREE_TIME13", SaveController.GlobalSaveId));
        // Three more minutes make 1442, past the day, so the gift is given and the key removed.
        run.Do("type Minutes 3", "tap AddTime", "wait 1");
        GatheringTests.Tap(run);
        run.Do("wait 1");
        Assert.Equal(1, Item("SmallPack").Count);
        Assert.False(SaveController.HasKey("XMAS_TREE_TIME13", SaveController.GlobalSaveId));
    }

    [Fact]
    public void SleepingPassesAQuarterOfTheDayWithItsHungerAndSetsTheSpawnPoint()
    {
        var run = InGame();
        PlayerStats stats = PlayerStats.Instance;
        float hunger = stats.Hunger.CurrentValue, day = DayCycleManager.Instance.DayCycle.CurrentValue;
        World<SleepingPlaceInteractable>("Bed").Use();
        run.Do("wait 3");
        // Adding 2700 before the modulo keeps the difference positive when the cycle wraps. 675 is
        // a quarter of 2700, and the range allows 5 units over.
        Assert.InRange((DayCycleManager.Instance.DayCycle.CurrentValue - day + 2700) % 2700, 675f, 680f);
        Assert.True(hunger - stats.Hunger.CurrentValue > 100f);
        Assert.True(SaveController.HasKey("SPAWN_KEY", SaveController.GlobalSaveId));
        Assert.Null(GameObject.Find("Fade"));
    }

    [Fact]
    public void TheBoatOpensTheGlobalMapAndSailsToTheChosenIsland()
    {
        var run = InGame();
        Board(run);
        Assert.True(run.WaitFor(() => GameObject.Find("GameCanvas/GlobalMap/Panel") != null, 5));
        // the island's panel waits for a pick
        Assert.Null(GameObject.Find("IslandInfo"));
        // A tap at the map's start position picks Palm Island.
        run.Do("tap MapTouch", "wait 0.1");
        Assert.Equal("Palm Island", Text("IslandInfo/Name"));
        // a new game's wreck site, from the map's start over (300, 300) to (-60, -60)
        run.Do("swipe MapTouch 36 36", "tap MapTouch", "wait 0.1");
        Assert.Equal("Ship Wreck", Text("IslandInfo/Name"));
        IslandInfo.IslandData arrived = null;
        // Subscribing before Sail catches the arrival event, which is waited on for up to 40
        // seconds.
        PathManager.OnTravelFinished += data => arrived = data;
        run.Do("tap Sail");
        Assert.True(run.WaitFor(() => arrived != null, 40));
        Assert.Equal("Ship Wreck", arrived.DisplayName);
        Vector3 boat = GameObject.Find("Boat").transform.position;
        // Only x and z are compared, so the boat's height does not count.
        Assert.InRange(Vector2.Distance(new Vector2(boat.x, boat.z), new Vector2(-50, -50)), 0f, 2f);
        run.Do("tap BackToGame", "wait 0.1");
        Assert.NotNull(GameObject.Find("Pause"));
    }

    [Fact]
    public void DragsOnTheGlobalMapPanItsViewInsideTheClampAndThePlayerHasItsPointer()
    {
        var run = InGame();
        Board(run);
        Assert.True(run.WaitFor(() => GameObject.Find("GameCanvas/GlobalMap/Panel") != null, 5));
        Transform root = GameObject.Find("MapLookRoot").transform, camera = GameObject.Find("MapCamera").transform;
        // At 10 units per swipe unit, from (300, 300): x becomes 300 - 200 = 100, and z becomes
        // 300 + 100 = 400. The camera is 1200 above the root.
        run.Do("swipe MapTouch 20 -10", "wait 1");
        Assert.Equal(new Vector3(100, 0, 400), root.position);
        Assert.InRange(Vector3.Distance(camera.position, new Vector3(100, 1200, 400)), 0f, 0.01f);
        // The swipe would reach 100 - 3000 = -2900, but the clamp stops x at -200.
        run.Do("swipe MapTouch 300 0");
        Assert.Equal(-200f, root.position.x);
        Transform player = PlayerStats.Instance.transform;
        // The player's pointer floats 25 above the player and looks at the map camera.
        GameObject pointer = GlobalMapPointers.Instance.SpawnedPointers[player];
        Assert.Equal(player.position + Vector3.up * 25, pointer.transform.position);
        Assert.Same(camera, pointer.GetComponent<LookAt>().TargetTargetTransform);
    }

    [Fact]
    public void DayAndNightRunOnTheGameClockAndSetTheSkyAndTheLight()
    {
        var run = InGame();
        DayCycleManager day = DayCycleManager.Instance;
        float start = day.DayCycle.CurrentValue;
        DateTime now = TimeManager.CurrentDateTime;
        run.Do("wait 10");
        // Ten seconds advance the day cycle by about ten units and the game clock by about ten
        // seconds.
        Assert.InRange(day.DayCycle.CurrentValue - start, 9f, 11f);
        Assert.InRange((TimeManager.CurrentDateTime - now).TotalSeconds, 9.5, 10.5);
        // The sky's hour is 24 times the cycle's fraction, compared to one decimal place.
        Assert.Equal(24f * day.DayCycle.Percents, TOD_Sky.Instance.Cycle.Hour, 1);
        Assert.Equal(day.AmbientColor, RenderSettings.ambientLight);
    }

    [Fact]
    public void ExperienceRaisesTheLevelShownOnTheHud()
    {
        InGame();
        // 39 experience reaches level 2, as the thresholds below show.
        PlayerLevelManager.Instance.AddExperience(39);
        Assert.Equal("2 LVL", Text("Level/Text"));
        // Picking up Wood and Stone afterwards still leaves the level at 2.
        Drop(("Wood", 1), ("Stone", 1));
        Assert.Equal(2, (int)PlayerLevelManager.Instance.GetLevel());
    }

    [Fact]
    public void LevelThresholdsFollowTheExperienceCurve()
    {
        InGame();
        PlayerLevelManager level = PlayerLevelManager.Instance;
        // 38 stays at level 1, 39 and 95 give 2, 96 gives 3 and 171 gives 4.
        Assert.Equal(new[] { 1, 2, 2, 3, 4 }, new[] { 38f, 39f, 95f, 96f, 171f }.Select(xp => (int)level.GetLevel(xp)).ToArray());
    }

    [Fact]
    public void AmbientSoundFollowsTheSmallestZoneThePlayerStandsIn()
    {
        var run = InGame();
        // The start position is in the beach zone, x 70 is in the jungle, and z 400 is on the
        // ocean.
        Assert.Contains("Beach", Playing("Ambient"));
        PlayerStats.Instance.transform.position = new Vector3(70, 0, 0);
        run.Do("wait 1");
        Assert.Contains("Jungle", Playing("Ambient"));
        PlayerStats.Instance.transform.position = new Vector3(0, 0, 400);
        run.Do("wait 1");
        Assert.Contains("Ocean", Playing("Ambient"));
    }

    static string[] Playing(string machine)
    {
        // Only sources above half volume count, so quieter ones are ignored.
        return GameObject.Find(machine).GetComponentsInChildren<AudioSource>().Where(s => s.isPlaying && s.volume > 0.5f).Select(s => s.clip.name).ToArray();
    }

    [Fact]
    public void TheItemLogShowsEachDropForTwoSeconds()
    {
        var run = InGame();
        Drop(("Wood", 4));
        // The log line is gone 2.5 seconds after the drop.
        Assert.Contains("Wood x4", Slots("ItemsLog/LogLine"));
        run.Do("wait 2.5");
        Assert.Empty(Slots("ItemsLog/LogLine"));
    }

    [Fact]
    public void ThePlayerStartsTheNextRunWhereItWasAndIsNotSpawnedTwice()
    {
        var run = InGame();
        PlayerStats.Instance.transform.position = new Vector3(10, 0, 12);
        run.Do("tap Pause", "tap Exit");
        Assert.True(run.WaitFor(() => !Player.Loaded("GameScene")));
        InGame(run);
        Vector3 at = PlayerStats.Instance.transform.position;
        // x and z are rounded and height is ignored, so small settling on load does not matter.
        Assert.Equal((10f, 12f), (Mathf.Round(at.x), Mathf.Round(at.z)));
        // A single PersonInput shows the player was not spawned a second time.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<PersonInput>());
    }

    [Fact]
    public void WaterTilesFollowThePlayer()
    {
        var run = InGame();
        Transform tiles = GameObject.Find("WaterTiles").transform;
        // At the start every tile lies between x -100 and 0.
        Assert.All(tiles.Cast<Transform>(), t => Assert.InRange(t.position.x, -100f, 0f));
        PlayerStats.Instance.transform.position = new Vector3(400, 0, 0);
        run.Do("wait 1");
        Assert.Equal(4, tiles.Cast<Transform>().Count(t => t.name.StartsWith("WaterTile")));
        // After a move to x 400, four tiles follow, all between 300 and 400.
        Assert.All(tiles.Cast<Transform>(), t => Assert.InRange(t.position.x, 300f, 400f));
    }

    // the wrecks standing and the island the global map shows for them
    static Vector3[] Wrecks()
    {
        // Single throws unless the wreck's info lists exactly one island.
        Assert.Equal("Ship Wreck", World<IslandInfo>("WreckInfo").IslandDatas.Single().DisplayName);
        Transform generator = GameObject.Find("ShipWreck").transform;
        // Only active children whose names start with Wreck are counted.
        return generator.Cast<Transform>().Where(w => w.name.StartsWith("Wreck") && w.gameObject.activeInHierarchy).Select(w => w.position).ToArray();
    }

    [Fact]
    public void ShipWrecksStandOnANewGameAndAreThereAgainInTheNextRun()
    {
        var run = InGame();
        Vector3[] placed = Wrecks();
        Assert.Equal(3, placed.Length);
        // A new game places three wrecks within 10 units of (-60, 0, -60).
        Assert.All(placed, p => Assert.InRange(Vector3.Distance(p, new Vector3(-60, 0, -60)), 0f, 10f));
        run.Do("tap Pause", "tap Exit");
        Assert.True(run.WaitFor(() => !Player.Loaded("GameScene")));
        InGame(run);
        // The reloaded run must place the wrecks at the same positions, in the same order.
        Assert.Equal(placed, Wrecks());
    }
}
