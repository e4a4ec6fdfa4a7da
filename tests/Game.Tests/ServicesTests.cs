/*
 * Runs the game from the save-slot choice through its menu and game scenes and checks each
 * meta-game service by what it leaves behind: loaded scenes, UI objects and their texts, wallet
 * amounts, database records, files under the run's folder, and log lines caught through
 * Application.logMessageReceived. ToMenu and ToGame are the shared entry points; given an existing
 * folder they start a new run on the same saved data, so what one run persists can be checked in
 * the next. Admin steps that add minutes to the clock are how days pass in the daily bonus, sale,
 * experience bonus and rate-us tests.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Shop;
using GALMEZA.Plugins.AndroidNative.Push;
using GALMEZA.Plugins.AndroidNative.Push.Data;
using GALMEZA.Plugins.Advertise.Common;
using GALMEZA.Reusable.SceneLoader;
using GALMEZA.Reusable.Scriptable.Powerups;
using GALMEZA.Services.Billings;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The meta-game and its services as the start joins them: sign-in, cloud, store, ads, analytics,
// notifications, daily bonus, cross-promo, sale and web link, from the slot choice on.
public class ServicesTests
{
    public static Player ToMenu(string folder = null)
    {
        // Picks slot 2 and connects; the first wait accepts either a Read prompt or the menu
        // loading straight away, and the Read and Close taps follow in either case before the menu
        // itself is required.
        var run = new Player(folder);
        run.Do("tap Slot2", "tap Connect");
        Assert.True(run.WaitFor(() => GameObject.Find("Read") != null || Player.Loaded("MenuScene")));
        run.Do("tap Read", "tap Close");
        Assert.True(run.WaitFor(() => Player.Loaded("MenuScene")));
        return run;
    }

    public static Player ToGame(string folder = null)
    {
        // The folder is passed on to ToMenu, so a later run can reuse the same saved data.
        Player run = ToMenu(folder).Do("tap Play");
        Assert.True(run.WaitFor(() => Player.Loaded("GameScene")));
        return run;
    }

    // The log lines that start with prefix, from now on.
    public static List<string> Log(string prefix)
    {
        // The list fills as messages arrive after this call, so callers read it after their steps;
        // anything logged before the call is not in it.
        var lines = new List<string>();
        Application.logMessageReceived += (text, stack, type) =>
        {
            if (text.StartsWith(prefix))
                lines.Add(text);
        };
        return lines;
    }

    static string Text(string path)
    {
        return GameObject.Find(path).GetComponent<Text>().text;
    }

    static float BonusLeft()
    {
        // Takes the first active effect that is an ExperienceBonusEffect and returns its
        // LastExperience, the part of the bonus compared across runs.
        return ((ExperienceBonusEffect)GameEffectsManager.Instance.GetEffect(e => e is ExperienceBonusEffect)).LastExperience;
    }

    [Fact]
    public void SigningInFromThePromptShowsThePlayerAndTheConnection()
    {
        Player run = ToMenu();
        // The sign-in prompt opens after the menu loads; until it is confirmed there is no
        // IconPanel.
        Assert.True(run.WaitFor(() => GameObject.Find("Confirm") != null));
        Assert.Equal("Google Play Connection", Text("DialogCanvas/Dialog/Title"));
        Assert.Null(GameObject.Find("IconPanel"));

        // A short wait lets the connection result reach the menu's icon panel, the avatar sprite
        // and the status text.
        run.Do("tap Confirm", "wait 0.1");
        Assert.True(GooglePlayConnection.Instance.IsConnected);
        Assert.NotNull(GameObject.Find("IconPanel"));
        Assert.NotNull(GameObject.Find("MenuCanvas/Image").GetComponent<Image>().sprite);
        Assert.Equal("Connected!", Text("MenuCanvas/PlayState/Text"));
    }

    [Fact]
    public void FriendsSceneOpensFromTheAdminPanelSendsAGiftAndCloses()
    {
        Player run = ToGame().Do("tap OpenAdmin", "tap Friends", "wait 0.1");
        Assert.True(Player.Loaded("GoogleFriends"));
        run.Do("tap PlayConnection", "tap LoadFriends", "tap Gift", "wait 0.1");
        Assert.True(GooglePlayConnection.Instance.IsConnected);
        Assert.Empty(GooglePlayManager.Instance.friendsList);
        // No friends are loaded, so the first row's name stays empty.
        Assert.Equal("", Text("FriendsCanvas/Friends/Row1/Name"));
        run.Do("tap FriendsExit", "wait 0.1");
        Assert.False(Player.Loaded("GoogleFriends"));
    }

    [Fact]
    public void SaveSlotAndWalletBackedUpToTheCloudAreRestoredOnANewDevice()
    {
        // signed out, nothing goes to the cloud
        Player run = ToGame();
        run.Do("tap Pause", "tap Exit");
        Assert.True(run.WaitFor(() => Player.Loaded("MenuScene") && !Player.Loaded("GameScene")));
        // The cloud copy sits in snapshots under the run's persistent folder; with no sign-in the
        // slot file must not exist there.
        string cloud = Path.Combine(run.Folder, "persistent", "snapshots");
        Assert.False(File.Exists(Path.Combine(cloud, "SaveSlot2.bin")));

        // Confirm answers the sign-in prompt, so the next exit writes SaveSlot2.bin into
        // snapshots.
        run.Do("tap Confirm", "tap Play");
        Assert.True(run.WaitFor(() => Player.Loaded("GameScene")));
        Wallet.AddCurrency(Wallet.GOLD_PREFS_NAME, 50);
        run.Do("tap Pause", "tap Exit");
        Assert.True(run.WaitFor(() => Player.Loaded("MenuScene") && !Player.Loaded("GameScene")));
        Assert.True(File.Exists(Path.Combine(cloud, "SaveSlot2.bin")));

        // the same account on a new device: only the cloud is there
        string device = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(device, "persistent", "snapshots"));
        foreach (string file in Directory.GetFiles(cloud))
            File.Copy(file, Path.Combine(device, "persistent", "snapshots", Path.GetFileName(file)));
        Player next = ToMenu(device);
        // Before sign-in this run shows 0 gold; confirming writes the local SaveSlot2 from the
        // cloud file and brings back the 50 gold.
        Assert.Equal(0, Wallet.GetCurrency(Wallet.GOLD_PREFS_NAME));
        next.Do("tap Confirm", "wait 0.1");
        Assert.True(File.Exists(Path.Combine(device, "persistent", "SaveSlot2")));
        Assert.Equal(50, Wallet.GetCurrency(Wallet.GOLD_PREFS_NAME));

        // gold spent to nothing is backed up as nothing, and not given back by the cloud
        next.Do("tap Play");
        Assert.True(next.WaitFor(() => Player.Loaded("GameScene")));
        // Spend returns true when all 50 can be paid, leaving 0 to be backed up on exit.
        Assert.True(Wallet.Spend(Wallet.GOLD_PREFS_NAME, 50));
        next.Do("tap Pause", "tap Exit");
        Assert.True(next.WaitFor(() => Player.Loaded("MenuScene") && !Player.Loaded("GameScene")));
        // A third run on the same folder signs in again, and the cloud's 0 must win over the
        // earlier 50.
        ToMenu(device).Do("tap Confirm", "wait 0.1");
        Assert.Equal(0, Wallet.GetCurrency(Wallet.GOLD_PREFS_NAME));
    }

    // Taps the Buy button of the coin tab's slot of a store product.
    static void Buy(Player run, string product)
    {
        // The slot is found by its click data being the product with that id; First throws if the
        // coins tab shows no such product.
        GALMEZA.Portable.UI.SimpleUISlot slot = UnityEngine.Object.FindObjectsOfType<GALMEZA.Portable.UI.SimpleUISlot>().First(s => s.OnClickData is UM_InAppProduct p && p.id == product);
        // The assertion requires Taps.Tap to report that the button took the tap.
        Assert.True(Taps.Tap(slot._button.gameObject));
        run.Do("wait 0.1");
    }

    static Player ToCoinsTab()
    {
        // The store is connected and signed into from the admin panel before the shop opens on its
        // coins tab.
        Player run = ToGame().Do("tap OpenAdmin", "tap ConnectShop", "tap SignIn", "tap Shop", "tap CoinsTab");
        Assert.True(BillingManager.IsConected);
        return run;
    }

    [Fact]
    public void UnpaidStorePurchaseGrantsNothing()
    {
        Player run = ToCoinsTab();
        // TestPaid is not set, so neither purchase is paid: no coins, ads stay on and the shop
        // history stays empty.
        Buy(run, "coins100");
        Buy(run, "no_ads");
        Assert.Equal(0, Wallet.GetCurrency(Wallet.GOLD_PREFS_NAME));
        Assert.False(AdvertisementManager.IsAdsDisabled);
        Assert.Empty(DataBaseManager.GameDataBase.GetCachedTableOrCreate<ShopHistoryData>());
    }

    [Fact]
    public void PaidStorePurchasesGrantGoldNoAdsASlotAndPremium()
    {
        Player run = ToCoinsTab();
        // Subscribed before the purchases, so the payment line of each of the four products is
        // caught.
        List<string> payments = Log("[DevToDev] RealPayment");
        // Purchases count as paid from here on; TestPaid is a static member of the purchase
        // manager.
        UM_InAppPurchaseManager.TestPaid = true;
        foreach (string product in new[] { "coins100", "no_ads", "InventorySlot", "PremiumAccount" })
            Buy(run, product);
        Assert.Equal(100, Wallet.GetCurrency(Wallet.GOLD_PREFS_NAME));
        Assert.True(AdvertisementManager.IsAdsDisabled);
        // InventorySlot adds 1 to the SLOT_KEY currency, and a shop history record with ShopId
        // 1001 is expected after the four purchases.
        Assert.Equal(1, Wallet.GetCurrency(Wallet.SLOT_KEY));
        Assert.NotNull(DataBaseManager.GameDataBase.GetRecord<ShopHistoryData, ShopHistoryData>(x => x.ShopId == 1001));
        Assert.Equal(4, payments.Count);
    }

    [Fact]
    public void TheDailyExperienceBonusIsKeptWithTheGameAndCountsOnceOnTheGameBeingPlayed()
    {
        // Level-ups are counted through the static OnLevelUp event and every logged exception is
        // collected, so the test can check both after several runs.
        int levelUps = 0;
        Action<float> count = _ => levelUps++;
        GALMEZA.Game.Person.Level.PlayerLevelManager.OnLevelUp += count;
        var exceptions = new List<string>();
        Application.logMessageReceived += (text, stack, type) =>
        {
            if (type == LogType.Exception)
                exceptions.Add(text);
        };
        // the device's region is German while the first game starts and sets the next bonus's time
        Player run = ToMenu();
        // The culture is German only around the first Play and is set back to invariant as soon as
        // the game scene is loaded.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        run.Do("tap Play");
        Assert.True(run.WaitFor(() => Player.Loaded("GameScene")));
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // 25 single Wood drops bring the level text to 1 LVL; the bonus left over is noted before
        // exit.
        for (int i = 0; i < 25; i++)
            GameplayTests.Drop(("Wood", 1));
        Assert.Equal("1 LVL", GameplayTests.Text("Level/Text"));
        float pool = BonusLeft();
        run.Do("tap Pause", "tap Exit");
        Assert.True(run.WaitFor(() => Player.Loaded("MenuScene") && !Player.Loaded("GameScene")));
        run.Do("tap Play");
        Assert.True(run.WaitFor(() => Player.Loaded("GameScene")));
        // what is left of the bonus comes back with the game
        Assert.Equal(pool, BonusLeft());
        for (int i = 0; i < 3; i++)
            GameplayTests.Drop(("Wood", 1));
        // 25 and 3 drops with half again, and the first game's effect raises no second level-up
        Assert.Equal(42f, GALMEZA.Game.Person.Level.PlayerLevelManager.Instance.Experience);
        Assert.Equal("2 LVL", GameplayTests.Text("Level/Text"));
        // The handler ran once in total, for the level reached in the first game.
        Assert.Equal(1, levelUps);
        GALMEZA.Game.Person.Level.PlayerLevelManager.OnLevelUp -= count;
        run.Do("tap Pause", "tap Exit");
        Assert.True(run.WaitFor(() => Player.Loaded("MenuScene") && !Player.Loaded("GameScene")));

        // the next run the same day, then a later day's start, whose new bonus joins the kept one once
        run = ToGame(run.Folder);
        GameplayTests.Drop(("Wood", 1));
        // One more drop adds 1.5, from 42 to 43.5, so the kept bonus still applies in a same-day
        // run.
        Assert.Equal(43.5f, GALMEZA.Game.Person.Level.PlayerLevelManager.Instance.Experience);
        // 2880 minutes moves the clock two days on before the exit.
        run.Do("tap OpenAdmin", "type Minutes 2880", "tap AddTime", "tap Pause", "tap Exit");
        Assert.True(run.WaitFor(() => Player.Loaded("MenuScene") && !Player.Loaded("GameScene")));
        run.Do("tap Play");
        Assert.True(run.WaitFor(() => Player.Loaded("GameScene")));
        GameplayTests.Drop(("Wood", 1));
        // The later day's bonus and the kept one together still add half only once: one drop adds
        // 1.5 again, from 43.5 to 45.
        Assert.Equal(45f, GALMEZA.Game.Person.Level.PlayerLevelManager.Instance.Experience);
        // the bonus's time, written in the German form, is read after the region changed
        Assert.Empty(exceptions);
    }

    [Fact]
    public void PremiumAccountAddsHalfTheExperienceAgainAlsoInTheNextRun()
    {
        Player run = ToCoinsTab();
        var level = GALMEZA.Game.Person.Level.PlayerLevelManager.Instance;
        level.AddExperience(10);
        float daily = level.Experience;   // the daily experience bonus of the first start adds half
        // On the first start the daily bonus adds half, so 10 becomes 15.
        Assert.Equal(15f, daily);
        UM_InAppPurchaseManager.TestPaid = true;
        Buy(run, "PremiumAccount");
        level.AddExperience(10);
        // With premium adding another half, 10 becomes 20: 10 base, 5 from the daily bonus and 5
        // from premium.
        Assert.Equal(daily + 20f, level.Experience);
        run.Do("tap CloseShop", "tap Pause", "tap Exit");
        Assert.True(run.WaitFor(() => Player.Loaded("MenuScene") && !Player.Loaded("GameScene")));

        // A new run on the same folder, with a second's wait before experience is read.
        ToGame(run.Folder).Do("wait 1");
        level = GALMEZA.Game.Person.Level.PlayerLevelManager.Instance;
        float before = level.Experience;
        level.AddExperience(10);
        Assert.Equal(before + 20f, level.Experience);   // the kept daily bonus adds its half too
    }

    [Fact]
    public void RewardedAdGrantsCrystalsUntilAdsAreDisabledWhichHidesTheOffer()
    {
        ToMenu();
        // The crystal offer is read from the balance database and activated directly, not through
        // a store screen; it grants 10 soft currency.
        ShopBalance crystal = DataBaseManager.BalanceDataBase.GetRecord<ShopBalance, ShopBalance>(x => x.ShopId == 3002);
        ShopManager.Activate(new[] { crystal });
        Assert.Equal(10, Wallet.GetCurrency(Wallet.SOFT_PREFS_NAME));
        Assert.NotNull(GameObject.Find("NoAds"));

        // Activating an item whose ShopKey is NO_ADS removes the NoAds offer; the crystal offer
        // activated again afterwards adds nothing, leaving 10.
        ShopManager.Activate(new[] { new ShopBalance { ItemName = "NoAds", ShopKey = "NO_ADS" } });
        Assert.Null(GameObject.Find("NoAds"));
        ShopManager.Activate(new[] { crystal });
        Assert.Equal(10, Wallet.GetCurrency(Wallet.SOFT_PREFS_NAME));
    }

    [Fact]
    public void EveryEventTheGameSendsReachesTheAnalytics()
    {
        // The ToMenu steps are written out here so the log list exists before the first server
        // call, whose events are among those expected.
        var run = new Player();
        List<string> events = Log("[DevToDev]");
        run.Do("tap Slot2", "tap Connect");
        Assert.True(run.WaitFor(() => GameObject.Find("Read") != null));
        run.Do("tap Read", "tap Close");
        Assert.True(run.WaitFor(() => Player.Loaded("MenuScene")));
        // Picking ko in the dropdown sets the language, which must show up as SetLanguage=ko.
        run.Do("pick Dropdown ko", "tap Play");
        Assert.True(run.WaitFor(() => Player.Loaded("GameScene")));
        run.Do("tap Pause", "tap Exit");
        // Each expected event must match a whole log line, prefix included.
        foreach (string expected in new[] { "Server: Balance=1", "Server: Bundles=7", "Scene: Load=MenuScene", "DailyBonus: Day=0", "Language: SetLanguage=ko", "Scene: Load=GameScene", "Screen: Pause=Exit" })
            Assert.Contains("[DevToDev] CustomEvent " + expected, events);
        // the session ends when the game quits
        Assert.DoesNotContain("[DevToDev] EndSession", events);
        // EndSession is logged only on quit and must be the last analytics line.
        run.Do("quit");
        Assert.Equal("[DevToDev] EndSession", events.Last());
    }

    [Fact]
    public void DailyBonusIsTakenOnceOnItsButtonAndShownOnItsViews()
    {
        Player run = ToMenu();
        // On the first menu the daily bonus scene opens by itself; before the bonus is taken there
        // is no close button and Day1 is not marked received.
        Assert.True(run.WaitFor(() => Player.Loaded("DailyBonus")));
        Assert.Equal("5", Text("DailyBonusCanvas/Bonus/Day1/Cost"));
        Assert.Equal("2", Text("DailyBonusCanvas/Bonus/Day3/Cost"));
        Assert.Null(GameObject.Find("CloseBonus"));
        Assert.Null(GameObject.Find("DailyBonusCanvas/Bonus/Day1/Received"));

        // Two taps, but one grant: 5 Wood and no Stone, and Day1 is then marked received.
        run.Do("tap TakeBonus", "tap TakeBonus");
        Assert.Equal(5, DataBaseManager.GameDataBase.GetRecord<InventoryRecord>(r => r.Name == "Wood").Count);
        Assert.Null(DataBaseManager.GameDataBase.GetRecord<InventoryRecord>(r => r.Name == "Stone"));
        Assert.NotNull(GameObject.Find("DailyBonusCanvas/Bonus/Day1/Received"));
        run.Do("tap CloseBonus", "wait 0.1");
        Assert.False(Player.Loaded("DailyBonus"));
    }

    [Fact]
    public void OneDailyBonusADayThenTheNextDaysReward()
    {
        Player run = ToMenu().Do("tap TakeBonus", "tap CloseBonus");
        var next = ToMenu(run.Folder);
        // A second run on the same folder the same day does not open the bonus scene.
        Assert.False(Player.Loaded("DailyBonus"));

        next.Do("tap Play");
        Assert.True(next.WaitFor(() => Player.Loaded("GameScene")));
        // 1440 minutes is one day; exiting to the menu then opens the bonus again, and this time
        // it gives 5 Stone.
        next.Do("tap OpenAdmin", "type Minutes 1440", "tap AddTime", "tap Pause", "tap Exit");
        Assert.True(next.WaitFor(() => Player.Loaded("DailyBonus")));
        next.Do("tap TakeBonus");
        Assert.Equal(5, DataBaseManager.GameDataBase.GetRecord<InventoryRecord>(r => r.Name == "Stone").Count);
    }

    [Fact]
    public void LocalNotificationsAreScheduledAndCleared()
    {
        List<string> log = Log("[Notification]");
        Player run = ToGame();
        // 86400 s is one day, so a gift notification a day ahead is scheduled by the time the game
        // scene is up.
        Assert.Contains(log, l => l.EndsWith("in 86400 s: Take your gift! / There is something interesting for You!"));
        // Notify schedules a 10-second notification and ClearNotifications cancels all, which must
        // be the last line logged.
        run.Do("tap OpenAdmin", "tap Notify", "tap ClearNotifications");
        Assert.Contains(log, l => l.EndsWith("in 10 s: Notification / 10 second"));
        Assert.Equal("[Notification] cancelled all", log.Last());
    }

    // a push server's message to the device, through the game server stand-in
    static void Push(string message)
    {
        // Posts the message to the push path on Player.Server for a device token and requires a
        // success status.
        using (var client = new System.Net.Http.HttpClient())
            Assert.True(client.PostAsync(Player.Server + "/push/local-device-token", new System.Net.Http.StringContent(message)).Result.IsSuccessStatusCode);
    }

    [Fact]
    public void APushMessageSentFromOutsideReachesTheGameItsGoldKeyAddsABonusDayAndItsClearKeyClears()
    {
        Player run = ToMenu().Do("tap TakeBonus", "tap CloseBonus");
        List<RemoteData> received = null;
        // The handler keeps the last batch of messages received.
        FirebasePushUpdater.OnRemoteMessageRecievedEvent += data => received = data;
        // The title and body keys become Title and Message, and of the other keys only day is kept
        // in recievedData.
        Push("gcm.notification.title=Gift, gcm.notification.body=Come back, friend, from=123, day=1");
        Assert.True(run.WaitFor(() => received != null, 11));
        Assert.Equal("Gift", received.Single().Title);
        Assert.Equal("Come back, friend", received.Single().Message);
        Assert.Equal(new Dictionary<string, string> { { "day", "1" } }, received.Single().recievedData);

        // the day after next's bonus at once, in the next run
        run = ToMenu(run.Folder);
        Assert.True(run.WaitFor(() => Player.Loaded("DailyBonus")));
        run.Do("tap TakeBonus", "tap CloseBonus");
        // 2 Fish is the reward taken on this run.
        Assert.Equal(2, DataBaseManager.GameDataBase.GetRecord<InventoryRecord>(r => r.Name == "Fish").Count);

        // the next day's bonus at once, no day added
        Push("clr=1");
        // The clear message counts as handled once the bonus timer has started again.
        Assert.True(run.WaitFor(() => GALMEZA.Services.DailyBonus.DailyBonusData.time.IsStarted, 11));
        run = ToMenu(run.Folder);
        Assert.True(run.WaitFor(() => Player.Loaded("DailyBonus")));
        run.Do("tap TakeBonus");
        // 2 Seeds is the reward taken after the clear.
        Assert.Equal(2, DataBaseManager.GameDataBase.GetRecord<InventoryRecord>(r => r.Name == "Seeds").Count);
    }

    [Fact]
    public void CrossPromoBannerIsCachedShownCountedAndOpensItsLink()
    {
        List<string> opened = Log("[Application] OpenURL");
        Player run = ToMenu();
        Assert.True(run.WaitFor(() => GameObject.Find("PromoBanner") != null, 5));
        // The banner image is cached under Promo/banners in the run's persistent folder before it
        // is shown.
        Assert.True(File.Exists(Path.Combine(run.Folder, "persistent", "Promo", "banners", "promo1.png")));
        Assert.NotNull(GameObject.Find("PromoClick").GetComponent<Image>().sprite);
        run.Do("tap PromoClick", "tap PromoClose");
        Assert.Null(GameObject.Find("PromoBanner"));
        Assert.Contains("[Application] OpenURL https://example.com/promo1", opened);
        // The click is waited on as a statistics line with cmd 1, and a cmd 0 line for the same
        // app and banner must also be there.
        Assert.True(run.WaitFor(() => GameServer.Server.Statistics.Contains("version 1 cmd 1 app 5 banner promo1"), 5));
        Assert.Contains("version 1 cmd 0 app 5 banner promo1", GameServer.Server.Statistics);
    }

    [Fact]
    public void TheMenusBannerShowsTheFetchedImageAndItsTapOpensItsStoreLink()
    {
        List<string> opened = Log("[Application] OpenURL");
        Player run = ToMenu();
        // The close button is looked up through Host.Commands.Find; the other objects here go
        // through GameObject.Find.
        Assert.True(run.WaitFor(() => Host.Commands.Find("Banner/CloseButton") != null, 5));
        Assert.NotNull(GameObject.Find("BannerButton").GetComponent<Image>().sprite);
        run.Do("tap BannerButton");
        Assert.Contains("[Application] OpenURL https://example.com/store", opened);
        // The tap that opens the link also closes the banner.
        Assert.Null(GameObject.Find("Banner"));
    }

    [Fact]
    public void StoreSaleConfigIsKeptAndTheSaleCountdownEndsADayAfterTheFirstLaunch()
    {
        Player run = ToGame().Do("tap Shop");
        // The raw actionConfig text from the data folder is stored unchanged under SALE_CFG.
        Assert.Equal(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "Hosts", "203.0.113.10", "actionConfig")), PlayerPrefs.GetString("SALE_CFG"));
        Assert.Equal("-30%", Text("GameCanvas/ShopCanvas/ShopMenu/Sale/Percents"));
        // The countdown starts just under 24 hours; 1439 minutes later it reads 00:, and one more
        // minute ends the sale and removes it.
        Assert.StartsWith("23:59:", Text("GameCanvas/ShopCanvas/ShopMenu/Sale/Timer"));
        // the shop closes the admin panel as it closes the Hud
        run.Do("tap CloseShop", "tap OpenAdmin", "type Minutes 1439", "tap AddTime", "tap Shop");
        Assert.StartsWith("00:00:", Text("GameCanvas/ShopCanvas/ShopMenu/Sale/Timer"));
        run.Do("tap CloseShop", "tap OpenAdmin", "type Minutes 1", "tap AddTime", "tap Shop", "wait 0.1");
        Assert.Null(GameObject.Find("Sale"));
    }

    [Fact]
    public void RateUsWindowAnsweredNoIsNeverOfferedAgain()
    {
        // in the next run the tutorial is complete; five minutes on, the next scene loaded offers it
        Player first = ToGame().Do("tap Pause", "tap Exit");
        Assert.True(first.WaitFor(() => !Player.Loaded("GameScene")));
        // Six minutes passes the five-minute wait, and using the boat is what loads the next scene
        // here.
        Player run = GameplayTests.InGame(first).Do("tap OpenAdmin", "type Minutes 6", "tap AddTime");
        var rateUs = GALMEZA.Game.UI.RateUs.RateUsManager.Instance;
        Assert.True(rateUs.IsAvailable);
        UnityEngine.Object.FindObjectOfType<GALMEZA.Game.Interact.BoatController>().Use();
        Assert.True(run.WaitFor(() => Player.Loaded(Scenes.RATE_US), 5));
        // Answering No both closes the scene and turns IsAvailable off.
        run.Do("tap RateNo", "wait 0.1");
        Assert.False(Player.Loaded(Scenes.RATE_US));
        Assert.False(rateUs.IsAvailable);
    }

    [Fact]
    public void RateUsWaitsFiveMinutesAndALaterAnswerKeepsItOffered()
    {
        // Four minutes is under the five needed, so the offer is not yet available; two more make
        // six.
        Player run = ToGame().Do("tap OpenAdmin", "type Minutes 4", "tap AddTime");
        var rateUs = GALMEZA.Game.UI.RateUs.RateUsManager.Instance;
        Assert.False(rateUs.IsAvailable);
        run.Do("type Minutes 2", "tap AddTime");
        Assert.True(rateUs.IsAvailable);
        // The rate-us scene is loaded directly and additively, not through a scene change.
        SceneLoader.Instance.LoadScene(Scenes.RATE_US, UnityEngine.SceneManagement.LoadSceneMode.Additive);
        // Later closes the scene but leaves IsAvailable true.
        run.Do("wait 0.1", "tap RateLater", "wait 0.1");
        Assert.False(Player.Loaded(Scenes.RATE_US));
        Assert.True(rateUs.IsAvailable);
    }

    [Fact]
    public void SiteButtonOpensTheWebLink()
    {
        List<string> opened = Log("[Application] OpenURL");
        ToMenu().Do("tap Site");
        // Exactly one URL is opened.
        Assert.Equal(new[] { "[Application] OpenURL https://play.google.com/store" }, opened);
    }

    [Fact]
    public void AdminPanelOpensFromTheHudAndItsTogglesSetFogImmortalityAndCraftTestMode()
    {
        Player run = ToGame();
        Assert.Null(GameObject.Find("Admin"));
        // Fog, immortality and craft test mode are turned on together, then Immortal and CraftTest
        // are tapped again to turn them off.
        run.Do("tap OpenAdmin", "tap Fog", "tap Immortal", "tap CraftTest");
        Assert.True(RenderSettings.fog);
        // 10000 damage with a one-second wait shows no GameOver while immortal, and GameOver once
        // the toggle is off.
        GALMEZA.Game.Person.PlayerStats.Instance.GetDamage(10000);
        run.Do("wait 1");
        Assert.Null(GameObject.Find("GameOver"));
        Assert.True(GALMEZA.Game.Craft.CraftManager.TestMode);
        run.Do("tap Immortal", "tap CraftTest");
        GALMEZA.Game.Person.PlayerStats.Instance.GetDamage(10000);
        run.Do("wait 1");
        Assert.NotNull(GameObject.Find("GameOver"));
        Assert.False(GALMEZA.Game.Craft.CraftManager.TestMode);
    }

    [Fact]
    public void AdminTabsShowTheirSubPanelAloneAndCloseAdminHidesThePanel()
    {
        // the tabs are laid out when a kept game is loaded
        Player run = ToGame().Do("tap Pause", "tap Exit");
        Assert.True(run.WaitFor(() => Player.Loaded("MenuScene") && !Player.Loaded("GameScene")));
        run.Do("tap Play");
        Assert.True(run.WaitFor(() => Player.Loaded("GameScene")));
        run.Do("tap OpenAdmin");
        // Seven tabs after reloading a kept game; only the picked tab's sub-panel shows, so
        // ItemAdmin appears while GameAdmin and SaveAdmin are hidden.
        Assert.Equal(7, GameObject.Find("Tabs").transform.childCount);
        Assert.Equal("GameAdminUIController", GameplayTests.Text("Tabs/Tab#2/Text"));
        run.Do("tap Tabs/Tab#3");
        Assert.NotNull(GameObject.Find("ItemAdmin"));
        Assert.Null(GameObject.Find("GameAdmin"));
        Assert.Null(GameObject.Find("SaveAdmin"));
        run.Do("tap CloseAdmin");
        Assert.Null(GameObject.Find("Admin"));
        run.Do("tap OpenAdmin", "tap Tabs/Tab#2", "tap Immortal");
        Assert.Null(GameObject.Find("ItemAdmin"));
        // Pausing and resuming hides the admin panel too.
        run.Do("tap Pause", "tap Resume");
        Assert.Null(GameObject.Find("Admin"));
    }

    [Fact]
    public void AdminSlidersSetTheDayTimeShaderDetailResolutionAndFrameRateAndItsFlyToggleLetsThePlayerFly()
    {
        Player run = ToGame().Do("tap OpenAdmin", "slide DayTime 0.25");
        // The DayTime and GameTime sliders both set the same day-cycle percentage, checked within
        // 0.01.
        Assert.Equal(0.25f, DayCycleManager.Instance.DayCycle.Percents, 0.01f);
        run.Do("slide GameTime 0.75");
        Assert.Equal(0.75f, DayCycleManager.Instance.DayCycle.Percents, 0.01f);
        // ShaderLod sets both the global maximum LOD and the saved setting; GameShaderLod then
        // changes the global value.
        run.Do("slide ShaderLod 200");
        Assert.Equal(200, Shader.globalMaximumLOD);
        Assert.Equal(200, SettingsController.Instance.SettingsCurrent.ShaderLod);
        run.Do("slide GameShaderLod 150");
        Assert.Equal(150, Shader.globalMaximumLOD);
        run.Do("slide Resolution 0.5", "slide FrameRate 30", "tap Fly");
        // A resolution of 0.5 gives a width of 960, so the full width here is 1920.
        Assert.Equal(960, Screen.width);
        Assert.Equal(30, Application.targetFrameRate);
        Assert.True(GALMEZA.Game.Person.PersonInput.Instance._controller.flying.Enabled);
    }

    [Fact]
    public void TheAdminsAccountsDialogAnsweredSignsInWithTheLastAccountOrDoesNothing()
    {
        Player run = ToGame().Do("tap OpenAdmin", "tap Accounts");
        // Print returns the screen as path: text lines, in which the dialog's title and button
        // labels are matched.
        string screen = run.Print();
        Assert.Contains("AndroidDialog/Title: Accounts Loaded", screen);
        Assert.Contains("AndroidDialog/Yes: Sign With Last one", screen);
        Assert.Contains("AndroidDialog/No: Do Nothing", screen);
        run.Do("tap AndroidDialog/No");
        Assert.DoesNotContain("AndroidDialog", run.Print());
        Assert.False(GooglePlayConnection.Instance.IsConnected);

        // Yes signs in with the last account in the device's list.
        run.Do("tap Accounts", "tap AndroidDialog/Yes");
        Assert.DoesNotContain("AndroidDialog", run.Print());
        Assert.True(GooglePlayConnection.Instance.IsConnected);
        Assert.Equal(GooglePlayManager.Instance.deviceGoogleAccountList.Last(), GooglePlayManager.Instance.currentAccount);
    }

    [Fact]
    public void AdminGivesAnItemByName()
    {
        ToGame().Do("tap OpenAdmin", "type ItemName Stone", "type ItemCount 7", "tap Give");
        Assert.Equal(7, DataBaseManager.GameDataBase.GetRecord<InventoryRecord>(r => r.Name == "Stone").Count);
    }

    [Fact]
    public void AdminAddsGameMinutesToTheClock()
    {
        Player run = ToGame().Do("tap OpenAdmin");
        DateTime before = TimeManager.CurrentDateTime;
        run.Do("type Minutes 90", "tap AddTime");
        // 90 minutes are added, accepted within half a minute either way, since the clock keeps
        // running.
        Assert.InRange((TimeManager.CurrentDateTime - before).TotalMinutes, 89.5, 90.5);
    }

    [Fact]
    public void AdminSpawnerSpawnsTheChosenPrimitiveAndDespawnsTheRest()
    {
        Player run = ToGame().Do("tap OpenAdmin", "pick Primitive Barrel", "slide SpawnCount 3", "tap Spawn");
        // Barrel picked with count 3; the Spawned label and the spawner's list both show 3 active
        // barrels.
        Assert.Equal("3", Text("GameCanvas/Admin/SpawnerAdmin/Spawned"));
        List<GameObject> spawned = GALMEZA.Patterns.Singleton<GPUSpawner>.Instance._spawned;
        Assert.Equal(3, spawned.Count(go => go.activeSelf && go.name.StartsWith("Barrel")));
        // Spawning 1 next despawns the rest, leaving a single entry in _spawned.
        run.Do("slide SpawnCount 1", "tap Spawn");
        Assert.Single(spawned);
    }
}
