// Engine stand-in: UnityEngine.Application. The paths come from the host (Engine.SetPaths); the
// copy is not installed from a store, so installerName is empty.
using System;
using System.IO;

namespace UnityEngine
{
    public enum ApplicationInstallMode
    {
        Unknown
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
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

        public static bool isPlaying
        {
            get { return true; }
        }

        /// <summary>
        /// Starts as reachable by local network and changes only when the host sets it, where Unity
        /// reports the device's current connection.
        /// </summary>
        public static NetworkReachability internetReachability { get; internal set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static int targetFrameRate { get; set; } = -1;

        public static void Quit()
        {
            if (Engine.QuitRequested)
                return;
            Engine.QuitRequested = true;
            Engine.SendApplicationMessage("OnApplicationQuit");
            Engine.DestroyAll();
        }

        public static void OpenURL(string url)
        {
            // Only logs the address, where Unity hands it to the system to open.
            Debug.Log("[Application] OpenURL " + url);
        }
    }
}
