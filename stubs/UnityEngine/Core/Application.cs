// Engine stand-in: UnityEngine.Application. The paths come from the host (Engine.SetPaths); the
// copy is not installed from a store, so installerName is empty.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

    public enum ApplicationInstallMode
    {
        Unknown,
        Store,
        DeveloperBuild,
        Adhoc,
        Enterprise,
        Editor
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum SystemLanguage
    {
        English = 10,
        French = 14,
        German = 15,
        Italian = 21,
        Portuguese = 28,
        Russian = 30,
        Spanish = 34,
        Turkish = 37,
        Ukrainian = 38,
        Unknown = 42
    }

    public static class Application
    {
        static string s_PersistentDataPath;
        static string s_DataPath;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }

        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null)
                    SetPaths(Path.Combine(Path.GetTempPath(), "game-persistent"), null);
                return s_PersistentDataPath;
            }
        }

        public static string dataPath
        {
            get { return s_DataPath ?? AppContext.BaseDirectory; }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(dataPath, "StreamingAssets"); }
        }

        public static string temporaryCachePath
        {
            get { return Path.Combine(persistentDataPath, "cache"); }
        }

        internal static void SetPaths(string persistent, string data)
        {
            s_PersistentDataPath = persistent;
            if (persistent != null)
                Directory.CreateDirectory(persistent);
            if (data != null)
                s_DataPath = data;
        }

        public static string identifier { get; internal set; } = "org.standin.player";

        public static string installerName
        {
            get { return ""; }
        }

        public static ApplicationInstallMode installMode
        {
            get { return ApplicationInstallMode.Unknown; }
        }

        public static string version { get; internal set; } = "1.0";

        public static string productName { get; internal set; } = "Game";

        public static string companyName { get; internal set; } = "";

        public static string unityVersion
        {
            get { return "2019.4.0f1"; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static bool isMobilePlatform
        {
            get { return false; }
        }

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static SystemLanguage systemLanguage { get; internal set; } = SystemLanguage.English;

        public static NetworkReachability internetReachability { get; internal set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static int targetFrameRate { get; set; } = -1;

        public static bool runInBackground { get; set; }

        public static void Quit()
        {
            if (Engine.QuitRequested)
                return;
            Engine.QuitRequested = true;
            Engine.SendApplicationMessage("OnApplicationQuit");
        }

        public static void Quit(int exitCode)
        {
            Quit();
        }

        public static void OpenURL(string url)
        {
            Debug.Log("[Application] OpenURL " + url);
        }
    }
}
