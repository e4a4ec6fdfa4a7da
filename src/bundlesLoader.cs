/*
 * Drives startup content loading as a singleton component. Initialize shows the update panel,
 * waits for the package configuration, loads the package manifest and, when the configuration
 * version differs from the one stored in PlayerPrefs, starts loading the base packages and records
 * the new version. WaitForConfig and WaitForManifest poll every three seconds and reuse the
 * coroutine stored in _initializeConfig or _initManifest, so a second waiter does not start
 * another fetch while one is stored. InitializeConfig downloads the configuration, saves a copy
 * under persistentDataPath and falls back to that copy when the download or parse fails.
 */
using System;
using System.Collections;
using System.Linq;
using AssetBundles;
using GALMEZA.Portable.Singletons;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BundlesLoader : SingletonMonoBehaviour<BundlesLoader>
{

    [SerializeField] private UpdateDataUIController _uiController;

    /// <summary>
    /// Null means no configuration was received or read from the saved copy; Connected,
    /// IsUpdateRequared and the wait loops all test it.
    /// </summary>
    private BundlesConfig _bundlesConfig;

    public const string BUNDLES_FOLDER = "Bundles";
    public const string BUNDLES_VERSION = "7";

    private const string BUDNLES_CONFIG = "BundlesConfig.txt";
    public const string CONFIG_SAVE_NAME = "_config.txt";

    public const string DOWNLOADED_CONFIG_VERSION_KEY = "BUNDLES_CONFIG_VERSION";
    public const string DirectorySeparatorChar = "/";

    public int BundlesConfigVersion
    {
        get
        {
            // Reports 0 until a configuration exists.
            if(_bundlesConfig == null)
            {
                return 0;
            }

            return _bundlesConfig.version;
        }
    }

    public bool Connected
    {
        get
        {
            // True whenever any configuration exists, including one read back from the saved copy
            // after a failed download, so it does not by itself show that the server was reached.
            return _bundlesConfig != null;
        }
    }

    public static string FINAL_BUNDLES_PATH
    {
        get
        {
            // Recomputed from ServerManager.ActiveServer on every read.
            return ServerManager.ActiveServer + "/Android/com.torbedex.survival.clans/Bundles/7/";
        }
    }

    [ContextMenu("Create Test Config")]
    public void CreateConfig()
    {
        // Writes the current configuration as JSON over the same file that InitializeConfig saves
        // and reads as its fallback.
        var data = System.Text.Encoding.Default.GetBytes(JsonUtility.ToJson(_bundlesConfig));
        string pathA = Application.persistentDataPath + @"/BundlesConfig.txt";
        if(System.IO.File.Exists(pathA))
        {
            System.IO.File.Delete(pathA);
        }

        Debug.Log(pathA);
        var fileStreamA = System.IO.File.Create(pathA);
        fileStreamA.Write(data, 0, data.Length);
        fileStreamA.Dispose();

    }
    [ContextMenu("All Config")]
    public void DisposeConfig()
    {
        // Clearing the configuration makes Connected false and sends the next WaitForConfig back
        // to the server.
        _bundlesConfig = null;
    }

    public static event Action<string> OnBundlesLoad;

    public void CallInitialize()
    {
        Debug.Log("[BundleLoader] -> Initialize!");
        if(OnBundlesLoad != null)
        {
            // Listeners receive the BUNDLES_VERSION constant before any request is made.
            OnBundlesLoad(BUNDLES_VERSION);
        }

        // Points the package manager at the package folder before any manifest or package request.
        AssetBundleManager.SetSourceAssetBundleURL(FINAL_BUNDLES_PATH);

        // Leaves an unfinished Initialize run to continue; Initialize clears _initialize when it completes, so
        // a later call starts a fresh run.
        if(_initialize == null)
        {
            _initialize = Initialize();
            StartCoroutine(_initialize);
        }
    }


    public int CachedVersion
    {
        get
        {
            // Returns -1 when nothing was stored, so on a first run any configuration version
            // other than -1 reports an update.
            return PlayerPrefs.GetInt(DOWNLOADED_CONFIG_VERSION_KEY, -1);
        }
        set
        {
            PlayerPrefs.SetInt(DOWNLOADED_CONFIG_VERSION_KEY, value);
        }
    }


    public bool IsUpdateRequared
    {
        get
        {
            // With no configuration it reports no update instead of throwing; otherwise, for
            // example, configuration 12 against stored 11 returns true.
            if(_bundlesConfig == null)
            {
                Debug.LogWarning("Requare Bundles Congfig First");
                return false;
            }
            Debug.Log(_bundlesConfig.version + " " + CachedVersion);
            return _bundlesConfig.version != CachedVersion;
        }
    }

    void OnEnable()
    {
        // Subscribed only while enabled; a successful download stores the configuration version so
        // the next start skips the base-package load.
        AssetBundleManager.OnDownloadsDone += OnBundlesDownloaded;
    }

    void OnDisable()
    {
        AssetBundleManager.OnDownloadsDone -= OnBundlesDownloaded;
    }

    private void OnBundlesDownloaded(bool isSucsess)
    {
        if(isSucsess)
        {
            CachedVersion = _bundlesConfig.version;
        }
    }

    void InitializeBaseBundles()
    {
        // Requests each base package by name; null entries are logged and skipped so the others
        // still load.
        for(int i = 0; i < _bundlesConfig.BaseBundles.Length; i++)
        {
            string bundle = _bundlesConfig.BaseBundles[i];
            if(bundle == null)
            {
                Debug.LogError("[BundlesLoader] -> Incredable strange thing. Balance data.");
                continue;
            }
            AssetBundleManager.LoadAssetBundle(bundle);
        }

        Debug.LogError("[BundlesLoader] -> InitializeBaseBundles Finite  ");
    }


    private IEnumerator _initialize;

    public IEnumerator Initialize()
    {

        // The panel is shown in online state first, since the configuration wait below may loop
        // until the server or the saved copy yields a configuration.
        _uiController.SetActive(true);
        _uiController.SetStateOffline(false);

        _uiController.SetTitle("Checking internet connection.");
        _uiController.SetMessage(string.Empty);

        yield return WaitForConfig();

        // use this to initialize the AssetBundle system
        if(Connected && _initManifest == null)
        {
            // WaitForConfig returns only once a configuration exists, so Connected holds here; the
            // _initManifest check avoids starting a second manifest load.
            _initManifest = InitializeManifest();
            yield return _initManifest;
        }

        // With configuration 12, stored 11 and a loaded manifest, base packages are requested; 12 is
        // stored once they are all downloaded (OnBundlesDownloaded). If the manifest failed, the
        // panel stays up with its error and the stored version is unchanged, so the next start
        // tries again.
        if(IsUpdateRequared)
        {
            if(ManifestInited)
            {
                InitializeBaseBundles();
            }
            else
            {
                _uiController.SetActive(true);
            }
        }
        // Cleared before notifying, so a handler can call CallInitialize again.
        _initialize = null;

        if(OnBundleLoaderInitialized != null)
        {
            OnBundleLoaderInitialized(Connected);

        }
        yield break;
    }

    public static event Action<bool> OnBundleLoaderInitialized;
    /// <summary>
    /// Polls for a configuration without fetching one, then maps the scene to a package through
    /// PossibleScenes; an unlisted scene uses its own lower-cased name, so "Forest" loads from
    /// "forest". The coroutine ends once the load is requested, not when the scene finishes
    /// loading.
    /// </summary>
    public IEnumerator LoadSceneAnync(string sceneName, LoadSceneMode mode)
    {
        while(_bundlesConfig == null)
        {
            yield return null;
        }

        string bundle = string.Empty;
        PairStringString scenePair = _bundlesConfig.PossibleScenes.FirstOrDefault(x => x.key == sceneName);
        if(scenePair != null)
        {
            bundle = scenePair.value;
        }
        else
        {
            bundle = sceneName.ToLower();
        }

        bundle = bundle.ToLower();
        AssetBundleManager.LoadLevelAsync(bundle, sceneName, mode == LoadSceneMode.Additive);
    }

    public IEnumerator _initManifest;

    public bool ManifestInited
    {
        get
        {
            return AssetBundleManager.AssetBundleManifestObject != null;
        }
    }

    private IEnumerator InitializeManifest()
    {
        // The manifest name and cache version both come from the configuration.
        yield return WaitForConfig();

        _uiController.SetActive(true);
        _uiController.SetMessage("Loading manifest.");

        string manifestName = _bundlesConfig.ManifestBundlesName;
        string fullURL = AssetBundleManager.BaseDownloadingURL + manifestName;

        // The configuration version is the cache version: version 12 reuses the manifest cached
        // under 12, while 13 downloads it again.
        var readCache = WWW.LoadFromCacheOrDownload(fullURL, _bundlesConfig.version);

        // Reports progress after each frame until the request is done or reports an error.
        while(!readCache.isDone && string.IsNullOrEmpty(readCache.error))
        {
            yield return null;
            _uiController.UpdateProgress(readCache.progress);
        }

        // Clearing _initManifest here lets WaitForManifest or a later Initialize retry.
        if(!string.IsNullOrEmpty(readCache.error))
        {
            Debug.LogError("[BundlesLoader] -> InitializeManifest Error " + readCache.error + " " + readCache.url);
            _uiController.SetErrorMessage(readCache.error);
            _uiController.UpdateProgress(0f);
            readCache.Dispose();
            _initManifest = null;
            yield break;
        }
        AssetBundle assetBundle = readCache.assetBundle;

        if(assetBundle == null)
        {
            Debug.LogError("[BundlesLoader] -> AssetBundle Not Found!" + fullURL);
            readCache.Dispose();
            _initManifest = null;
            yield break;
        }

        // Loads the manifest asset by its fixed name from the downloaded package.
        var requestAsync = assetBundle.LoadAssetAsync("assetbundlemanifest", typeof(AssetBundleManifest));

        while(!requestAsync.isDone)
        {
            yield return null;
        }

        if(!(requestAsync.asset is AssetBundleManifest))
        {
            Debug.LogError("[BundlesLoader] -> :" + fullURL + ": Manifest not foung in bunle " + assetBundle.name);
        }

        // The as cast stores null when the asset has another type, leaving ManifestInited false.
        AssetBundleManager.AssetBundleManifestObject = requestAsync.asset as AssetBundleManifest;

        _uiController.SetActive(false);
        _uiController.SetTitle("Loading manifest finished.");
        readCache.Dispose();

        // Cleared last, so waiters see the manifest already assigned.
        _initManifest = null;
    }

    private IEnumerator WaitForManifest()
    {
        // Polls every three seconds, starting InitializeManifest only when none is stored in
        // _initManifest.
        while(AssetBundleManager.AssetBundleManifestObject == null)
        {
            if(_initManifest == null)
            {
                Debug.LogWarning("[BundleLoader] -> Try to get manifest;");
                _initManifest = InitializeManifest();
                yield return _initManifest;
            }

            yield return new WaitForSeconds(3f);
        }
    }

    public IEnumerator _initializeConfig;

    private IEnumerator InitializeConfig()
    {

        _uiController.SetActive(true);
        _uiController.SetTitle("Waiting for config data...");

        // WWWLoad reports through three callbacks in order: progress, error, data. Afterwards a
        // parsed result is saved locally, and a missing one is replaced by the saved copy.
        yield return GALMEZA.Patterns.Base.WWWLoad(FINAL_BUNDLES_PATH + BUDNLES_CONFIG, (progress) =>
        {
            _uiController.UpdateProgress(progress);

        }, (error) =>
        {
            string head = "ERROR CODE: BU7 ";
            string bodyPostifx = "\n";
            // A 403 response adds a hint to update the app from the store.
            if(error.Contains("403 Forbidden"))
            {
                bodyPostifx += "Try to update from Google Play";
            }
            _uiController.SetErrorMessage(head + error + bodyPostifx);

            Debug.LogError("[BundlesLoader] -> Loading Config Error: " + error);

            Debug.LogError("[BundlesLoader] -> Path : " + FINAL_BUNDLES_PATH);
            _bundlesConfig = null;

        }, (data) =>
        {
            // Empty data leaves _bundlesConfig null, so the saved copy is tried below.
            if(string.IsNullOrEmpty(data))
            {
                Debug.LogError("[BundlesLoader] -> Data Lost!");
                return;
            }
            try
            {
                _bundlesConfig = JsonUtility.FromJson<BundlesConfig>(data);

            }
            catch
            {
                // A body that is not JSON is parsed as an XML error document only for logging;
                // _bundlesConfig stays null.
                _bundlesConfig = null;
                Debug.LogError("[BundlesLoader] -> Cant Parce! \n" + data);

                try
                {
                    var asset = GALMEZA.Patterns.Base.XmlSerial.ParceXML<AmazonError>(data);
                    Debug.Log("[BundlesLoader] -> Error Parced! \n" + asset.Message);
                }
                catch(Exception exception)
                {
                    Debug.LogError("[BundlesLoader] -> Cant Parce Error! \n" + exception);
                }


            }
        });
        if(_bundlesConfig != null)
        {
            // Saves the re-serialized configuration rather than the raw response, overwriting the
            // fallback copy.
            var jsonData = JsonUtility.ToJson(_bundlesConfig);
            GALMEZA.Patterns.Base.SaveFile(System.Text.Encoding.UTF8.GetBytes(jsonData), Application.persistentDataPath + "/BundlesConfig.txt", GALMEZA.Patterns.Base.SaveMode.Rewrite);
            _uiController.SetSizeText(_bundlesConfig.Size);

        }

        if(_bundlesConfig == null)
        {
            // Falls back to the last saved copy when the download or parse produced nothing.
            try
            {
                _bundlesConfig = JsonUtility.FromJson<BundlesConfig>(GALMEZA.Patterns.Base.LoadFile(Application.persistentDataPath + "/BundlesConfig.txt"));
            }
            catch (Exception e)
            {
                _bundlesConfig = null;
                Debug.LogError($"[BundlesLoader] -> Cached config damaged! \n{e.Message}");
            }
        }
        if(_bundlesConfig == null)
        {
            // If this is still null, WaitForConfig tries again after three seconds.
            _uiController.SetTitle("Config not recived!");

            Debug.LogError("[BundlesLoader] -> Cant Load Config! ");
        }

        // Cleared so the next WaitForConfig pass can start a new attempt.
        _initializeConfig = null;

    }

    private IEnumerator WaitForConfig()
    {
        // Each attempt is followed by a three-second wait, even after a success, before the loop
        // checks again.
        while(_bundlesConfig == null)
        {
            if(_initializeConfig == null)
            {
                _initializeConfig = InitializeConfig();
                yield return _initializeConfig;
            }


            yield return new WaitForSeconds(3f);
        }
    }


    public bool IsEqual(byte[] a, byte[] b)
    {
        // Different lengths return false without logging; otherwise the index of the first
        // mismatch is logged.
        if(a.Length != b.Length)
        {
            return false;
        }
        for(int i = 0; i < a.Length; i++)
        {
            if(a[i] != b[i])
            {
                Debug.Log("IT ISNT OK " + i);
                return false;
            }
        }
        Debug.Log("ITS OK");
        return true;
    }

}
