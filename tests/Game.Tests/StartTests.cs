/*
 * Drives the game's start through the Player harness, which taps named buttons, waits on
 * conditions and reports which scenes are loaded. Each test builds a fresh Player. Passing
 * run.Folder to a second Player reuses the first run's folder, so that run sees the earlier saves,
 * slot choice and accepted policy. The server-down test points ServerManager._activeServer at a
 * dead local port, then restores Player.Server. The download test hides the gamecore bundle and
 * then retries.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Person;
using GALMEZA.Game.SaveLoadModule;
using UnityEngine;
using Xunit;

// The start as the host runs it: the licence check, the slot choice, the downloads, the privacy
// policy, the menu and the game, and the saves a next run continues from.
public class StartTests
{
    [Fact]
    public void ACopyFromNoStoreQuitsInTheFirstScene()
    {
        // With licence: true a quit is expected at once, and later taps must neither store a
        // default server key nor reach the menu.
        var run = new Player(licence: true);
        Assert.True(Engine.QuitRequested);
        run.Do("tap Slot2", "tap Connect");
        Assert.False(PlayerPrefs.HasKey(ServerChooseUIController.DEFAULT_SERVER_KEY));
        Assert.False(Player.Loaded("MenuScene"));
    }

    [Fact]
    public void FromTheSlotChoiceToTheGameAndBackThenTheNextRunContinues()
    {
        var run = new Player();
        run.Do("tap Slot2", "tap Connect", "tap Close");
        Assert.NotNull(GameObject.Find("Read"));
        run.Do("tap Read", "tap Close");
        Assert.True(run.WaitFor(() => Player.Loaded("MenuScene")));
        Assert.Equal(11000001, DataBaseManager.ToId("Wood"));
        Assert.True(GlobalGameManager.IsNewGame);
        run.ToGame();
        Assert.True(Player.Loaded("GameScene"));
        // Health 42 and seven Wood are set just before exiting, so the save written on Exit must
        // carry both into the next run.
        PlayerStats.Instance.Health.CurrentValue = 42;
        DataBaseManager.GameDataBase.InsertOrReplaceCache(new InventoryRecord { Id = 11000001, Name = "Wood", Count = 7 });
        run.Do("tap Pause", "tap Exit");
        Assert.True(run.WaitFor(() => Player.Loaded("MenuScene") && !Player.Loaded("GameScene")));
        Assert.NotNull(SaveController.GetKey<string>("EAGGR", 2));

        // Reusing the folder makes this a continued run: only Connect is tapped, and IsNewGame
        // must now be false.
        var next = new Player(run.Folder);
        next.Do("tap Connect");
        Assert.True(next.WaitFor(() => Player.Loaded("MenuScene")));
        Assert.False(GlobalGameManager.IsNewGame);
        next.ToGame();
        // The range accepts health from the saved 42 up to 2 above it after loading.
        Assert.InRange(PlayerStats.Instance.Health.CurrentValue, 42f, 44f);
        Assert.Equal(7, DataBaseManager.GameDataBase.GetRecord<InventoryRecord>(r => r.Id == 11000001).Count);
    }

    [Fact]
    public void TheSlotScreenShowsNoOfflinePanelAndThePrivacyPolicyOnceAcceptedStaysAwayInALaterRun()
    {
        var run = new Player();
        Assert.DoesNotContain("Play offline", run.Print());
        run.ToMenu();

        var next = new Player(run.Folder);
        next.Do("tap Connect");
        Assert.True(next.WaitFor(() => Player.Loaded("MenuScene")));
        Assert.DoesNotContain("Privacy Policy", next.Print());
    }

    [Fact]
    public void WhileTheServerIsDownTheLoaderShowsTheErrorAndRetriesUntilItAnswers()
    {
        // Port 0 lets the system pick a free port. Stopping the listener at once leaves an address
        // where nothing listens, so the loader's request fails.
        var closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        string down = "http://127.0.0.1:" + ((IPEndPoint)closed.LocalEndpoint).Port;
        closed.Stop();

        var run = new Player();
        ServerManager._activeServer = down;
        run.Do("tap Connect");
        Assert.True(run.WaitFor(() => run.Print().Contains("ERROR CODE: BA1")));
        Assert.False(Player.Loaded("MenuScene"));
        Assert.Contains("ERROR CODE: BA1", File.ReadAllText(Application.persistentDataPath + "/missedLocalizationKeys.txt"));

        // No tap follows the restore, so the loader must retry by itself until the Read button
        // appears.
        ServerManager._activeServer = Player.Server;
        Assert.True(run.WaitFor(() => GameObject.Find("Read") != null));
        run.Do("tap Read", "tap Close");
        Assert.True(run.WaitFor(() => Player.Loaded("MenuScene")));
    }

    [Fact]
    public void ABasePackageThatFailsToDownloadKeepsItsVersionUnstoredUntilARetryGetsIt()
    {
        string gamecore = Path.Combine(System.AppContext.BaseDirectory, "Data", "Bundles", "gamecore");
        // The finally block puts the bundle back even when an assert throws, so later tests still
        // find it.
        File.Move(gamecore, gamecore + ".away");
        Player run;
        try
        {
            run = new Player();
            run.Do("tap Slot2", "tap Connect");
            Assert.True(run.WaitFor(() => GameObject.Find("Retry") != null));
            // -1 is the default passed to GetInt, so this proves the failed download never wrote
            // the version key.
            Assert.Equal(-1, PlayerPrefs.GetInt(BundlesLoader.DOWNLOADED_CONFIG_VERSION_KEY, -1));
        }
        finally
        {
            File.Move(gamecore + ".away", gamecore);
        }
        run.Do("tap Retry");
        Assert.True(run.WaitFor(() => PlayerPrefs.GetInt(BundlesLoader.DOWNLOADED_CONFIG_VERSION_KEY, -1) == 1));
    }
}
