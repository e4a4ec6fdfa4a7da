using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GALMEZA.Game.SaveLoadModule;
using Host;
using UnityEngine;

// The program as the host starts it, begun behind the licence check: the first scene is built, its
// ApplicationLicence is destroyed before the first frame, and the host's command reader takes the taps.
public class Player
{
    static readonly Lazy<string> s_Server = new Lazy<string>(() => GameServer.Server.Start(0).Urls.First());

    public readonly string Folder;
    public readonly StringWriter Screen = new StringWriter();
    public readonly Commands Commands;

    // A new run of the program on folder (a new folder when null).
    public Player(string folder = null, bool licence = false)
    {
        Folder = folder ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Engine.Reset();
        // the statics a new process starts without
        typeof(SaveController).GetField("_globalSaveId", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 99);
        SaveController.DropCache();
        typeof(GALMEZA.Plugins.Advertise.Common.AdvertisementManager).GetField("_isAdsDisabledInited", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        typeof(GALMEZA.Game.Interact.ScreenUseController).GetField("_pickup", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        GALMEZA.Game.DataBase.DataBaseManager.DropDataServiceCache();
        typeof(GameDialog).GetField("_loading", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        GALMEZA.Game.GameOver.GameOverManager.DisableGameOver = false;
        GALMEZA.Game.Craft.CraftManager.TestMode = false;
        TimeManager.setTime = 0;
        TimeManager.IsInited = false;
        typeof(TimeManager).GetField("m_currentDateTime", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, default(DateTime));
        UnityEngine.Screen.SetResolution(1920, 1080, true);
        Start.Configure(Folder, s_Server.Value);
        Start.RegisterScenes();
        // the new-game cutscene was seen in an earlier run; HelperTests plays it
        GALMEZA.Game.Cutscenes.NewGameCutscene.IsDone = true;
        Engine.LoadFirstScene(FirstScene.Name);
        if (!licence)
            UnityEngine.Object.DestroyImmediate(GameObject.Find("ApplicationLicence"));
        Commands = new Commands(Screen);
        Engine.Step(Commands.FrameTime);
    }

    public static string Server
    {
        get { return s_Server.Value; }
    }

    // From the slot choice to the menu, as a player goes on a first run.
    public Player ToMenu(int slot = 2)
    {
        Do("tap Slot" + slot, "tap Connect");
        WaitFor(() => GameObject.Find("Read") != null);
        Do("tap Read", "tap Close");
        WaitFor(() => Loaded("MenuScene"));
        return this;
    }

    public Player ToGame()
    {
        Do("tap Play");
        WaitFor(() => Loaded("GameScene"));
        return this;
    }

    public Player Do(params string[] lines)
    {
        foreach (string line in lines)
            Commands.Execute(line);
        return this;
    }

    // Waits up to seconds of game time for the condition, a second at a time. A download runs in real
    // time: each frame first waits for those under way, up to ten real seconds in all, so the game
    // takes a result on the frame after the download began whatever the load.
    public bool WaitFor(Func<bool> condition, int seconds = 30)
    {
        var real = System.Diagnostics.Stopwatch.StartNew();
        int frames = (int)Math.Round(1f / Commands.FrameTime);
        for (int i = 0; i < seconds && !condition(); i++)
            for (int frame = 0; frame < frames; frame++)
            {
                while (Engine.Downloading && real.Elapsed.TotalSeconds < 10)
                    System.Threading.Thread.Sleep(1);
                Engine.Step(Commands.FrameTime);
            }
        return condition();
    }

    public string Print()
    {
        Screen.GetStringBuilder().Clear();
        Do("print");
        return Screen.ToString();
    }

    public static bool Loaded(string scene)
    {
        return UnityEngine.SceneManagement.SceneManager.GetSceneByName(scene).isLoaded;
    }
}
