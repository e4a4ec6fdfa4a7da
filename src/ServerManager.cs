/*
 * Holds a fixed server address and platform constants; Initialize stores the chosen server id as
 * SaveController.GlobalSaveId. IsInited is true only when an address is set and the global save id
 * is not 99, so choosing id 99 leaves it false.
 */
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Portable.Singletons;
using UnityEngine;

public class ServerManager : SingletonMonoBehaviour<ServerManager>
{
    public static string _activeServer = "http://game-server.example";
    public const string OS = "Android";
    public const string BUNDLE_INDIFICATOR = "com.samplestudio.survival.clans";
    
    public static bool IsInited =>
        !string.IsNullOrEmpty(ActiveServer) &&
        !(SaveController.GlobalSaveId == 99);

    [ContextMenu("Debug")]
    public void ToConsole()
    {
        Debug.Log("[ServerManager] IsInitialized " + IsInited);
        Debug.Log("[ServerManager] ActiveServer " + ActiveServer);
    }

    public static string ActiveServer => _activeServer;

    public void Initialize(int id)
    {
        SaveController.GlobalSaveId = id;
    }
}
