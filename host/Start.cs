using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using UnityEngine;

namespace Host
{
    // What the player sets up before the first scene: the data folders, the game server setting and the
    // scenes of the build.
    public static class Start
    {
        public const string DefaultServer = "http://127.0.0.1:5080";

        public static string DefaultDataFolder
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "survival-island"); }
        }

        // server: the game server stand-in. It is the active server, and every http request to another
        // host (the addresses the code names) goes to it as to a proxy.
        public static void Configure(string dataFolder, string server)
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Engine.SetPaths(Path.Combine(dataFolder, "persistent"), Path.Combine(dataFolder, "data"));
            ServerManager._activeServer = server;
            HttpClient.DefaultProxy = new WebProxy(server) { BypassProxyOnLocal = true };
            // the cross-promo statistics socket: the stand-in takes it on the same address
            Uri statistics = new Uri(server);
            GALMEZA.CrossPromo.BannerController.StatisticsIP = statistics.Host;
            GALMEZA.CrossPromo.BannerController.StatisticsPort = statistics.Port;
        }

        // The first scene and the side scenes are in the build; the menu and the game come with the base bundle.
        public static void RegisterScenes()
        {
            Engine.RegisterScene(FirstScene.Name, FirstScene.Build);
            Engine.RegisterScene(MenuScene.Name, MenuScene.Build, false);
            Engine.RegisterScene(GameScene.Name, GameScene.Build, false);
            SideScenes.Register();
            Engine.RegisterScene(GlobalMapScene.Name, GlobalMapScene.Build);
            Engine.RegisterScene(Creatures.Island, Creatures.BuildIsland);
            UIScenes.Register();
            Engine.RegisterScene(Cutscene.Name, Cutscene.Build);
        }
    }
}
