/*
 * Fetches balance settings from the active server and keeps local copies under the persistent data
 * path. CallInitialize runs Initialize, which raises OnBalanceLoad and then waits in
 * WaitForConfig. WaitForConfig repeats InitializeConfig until the shared _balanceConfig field is
 * set, either from the download or from the saved copy. When the config version differs from the
 * version stored in PlayerPrefs, each listed file is downloaded and saved, and the new version is
 * stored. OnBalanceLoaded then reports the result. Connected only checks that _balanceConfig is
 * set.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using GALMEZA.Patterns;
using UnityEngine;

public class BalanceLoader : MonoBehaviour
{
    [SerializeField]
    private UpdateDataUIController _uiController;
    /// <summary>
    /// Editor context-menu helper that writes a sample config to a separate test file in the
    /// persistent data folder and logs its path.
    /// </summary>
    [ContextMenu("Create Test Config")]
    public void CreateConfig()
    {
        var sampleConfig = new BalanceConfig {
            version = 1,
            BalanceFiles = new string[]
            {
                "BalanceUltimate.db"
            }
        };
        var dataAsJson = JsonUtility.ToJson(sampleConfig);
        var bytes = System.Text.Encoding.Default.GetBytes(dataAsJson);
        var configFilePath = Application.persistentDataPath + "/ContentManagerConfigTEST.txt";
        if (File.Exists(configFilePath))
        {
            File.Delete(configFilePath);
        }

        Debug.Log(configFilePath);

        var fileStream = File.Create(configFilePath);
        fileStream.Write(bytes, 0, bytes.Length);
        fileStream.Dispose();
    }
    private BalanceConfig _balanceConfig;

    public const string BALANCE_FOLDER = "Balance";

    public const string BALANCE_VERSION = "1";

    private const string CONFIG = "BalanceConfig.txt";

    public const string CONFIG_SAVE_NAME = "_config.txt";

    public const string DOWNLOADED_CONFIG_VERSION_KEY = "BALANCE_CONFIG_VERSION";

    public const string DirectorySeparatorChar = "/";
    public static string SERVER_PATH
    {
        get { return ServerManager.ActiveServer; }
    }

    /// <summary>
    /// Persisted through PlayerPrefs and defaults to -1, so on a first run any config version
    /// counts as new and every listed file is downloaded.
    /// </summary>
    public int CachedVersion
    {
        get
        {
            return PlayerPrefs.GetInt(DOWNLOADED_CONFIG_VERSION_KEY, -1);
        }
        set
        {
            PlayerPrefs.SetInt(DOWNLOADED_CONFIG_VERSION_KEY, value);
        }
    }
    public static string FINAL_BALANCE_PATH
    {
        get
        {
            return ServerManager.ActiveServer + "/Android/com.torbedex.survival.clans/Balance/1/";
        }
    }

    private IEnumerator _initialize;

    /// <summary>
    /// Reuses one enumerator, so a call made after Initialize has started does nothing.
    /// </summary>
    public void CallInitialize()
    {
        if (_initialize == null)
        {
            _initialize = Initialize();
            StartCoroutine(_initialize);
        }
    }
    /// <summary>
    /// Also true when the config was read back from the saved local copy.
    /// </summary>
    public bool Connected
    {
        get
        {
            return _balanceConfig != null;
        }
    }

    public static event Action<string> OnBalanceLoad;
    public IEnumerator Initialize()
    {
        // Clearing the config first makes WaitForConfig fetch it again on every run.
        _balanceConfig = null;
        _uiController.SetTitle("Checking internet connection.");
        _uiController.SetMessage(string.Empty);

        OnBalanceLoad?.Invoke(BALANCE_VERSION);

        yield return WaitForConfig();

        if (Connected && _balanceConfig.version != CachedVersion)
        {
            bool downloadFailed = false;
            for (int i = 0; i < _balanceConfig.BalanceFiles.Length; i++)
            {
                string key = _balanceConfig.BalanceFiles[i];
                if (key == null)
                {
                    Debug.LogError("[BalanceLoader] -> Incredable strange thing. Balance data.");
                    continue;
                }

                // File names come from the server config, so the resolved path is checked before
                // anything is written.
                string savePath = Application.persistentDataPath + Path.DirectorySeparatorChar + key;
                if (!IsInsideFolder(Application.persistentDataPath, savePath))
                {
                    Debug.LogError("[BalanceLoader] -> Invalid balance file name: " + key);
                    continue;
                }

                yield return Base.WWWLoad(FINAL_BALANCE_PATH + key,
                    (progress) =>
                    {
                        _uiController.UpdateProgress(((float)i + progress) / _balanceConfig.BalanceFiles.Length);
                    },
                    (error) =>
                    {
                        downloadFailed = true;
                        _uiController.SetErrorMessage(error);
                        Debug.LogError("[BalanceLoader] -> LoadingBundleError: " + key + " Error: " + error);
                    },
                    (byte[] data) =>
                    {
                        Debug.Log("[BalanceLoader] -> Loaded: " + key);
                        Base.SaveFile(data, savePath, Base.SaveMode.Rewrite);
                    });
            }
            // Stored after the loop only when every download succeeded, so the files are not
            // fetched again until the server's version number changes.
            if (!downloadFailed)
            {
                CachedVersion = _balanceConfig.version;
            }
        }
        _uiController.SetTitle(Connected ? "Data Recived!" : "Unable to connect to the internet");
        // The panel stays visible only when no config could be obtained, which leaves its title
        // showing the failure.
        _uiController.gameObject.SetActive(!Connected);

        OnBalanceLoaded?.Invoke(Connected);
    }
    public static event Action<bool> OnBalanceLoaded;

    /// <summary>
    /// Resolves both paths and requires the file path to begin with the base path plus a separator.
    /// A key of "../x.db" resolves outside the base and is rejected. The added separator stops a
    /// sibling such as "/dataX/a" from matching a base of "/data".
    /// </summary>
    private static bool IsInsideFolder(string baseFolder, string path)
    {
        string fullBase = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        string fullPath = Path.GetFullPath(path);
        return fullPath.StartsWith(fullBase, StringComparison.Ordinal);
    }

    /// <summary>
    /// Holds the config attempt that is currently running. It is null when no attempt is running,
    /// and WaitForConfig starts a new attempt only then.
    /// </summary>
    public IEnumerator _initializeConfig;
    private IEnumerator InitializeConfig()
    {
        _uiController.SetActive(true);
        _uiController.SetTitle("Waiting for config data...");
        {
            // Any data that fails to parse is logged, and _balanceConfig stays null so the saved
            // copy below is tried.
            yield return Base.WWWLoad(FINAL_BALANCE_PATH + CONFIG,
                (progress) =>
                {
                    _uiController.UpdateProgress(progress);
                },
                (error) =>
                {
                    _uiController.SetActive(true);
                    var head = "ERROR CODE: BA1 ";
                    var tail = "\n";
                    // A 403 response gets an extra hint appended to the on-screen error.
                    if (error.Contains("403 Forbidden"))
                    {
                        tail = tail + "Try to update from Google Play";
                    }
                    _uiController.SetErrorMessage(head + error + tail);
                },
                (string data) =>
                {
                    try
                    {
                        _balanceConfig = JsonUtility.FromJson<BalanceConfig>(data);
                    }
                    catch
                    {
                        if (string.IsNullOrEmpty(data))
                        {
                            Debug.LogError("[BalanceLoader] -> Data Lost!");
                        }
                        else
                        {
                            Debug.LogError("[BalanceLoader] -> Data damaged! \n" + data);
                        }
                    }
                });

        }
        {
            if (_balanceConfig != null)
            {
                string json = JsonUtility.ToJson(_balanceConfig);
                Base.SaveFile(System.Text.Encoding.UTF8.GetBytes(json), Application.persistentDataPath + "/BalanceConfig.txt", Base.SaveMode.Rewrite);
            }
        }

        // Falls back to the last config saved by a successful download.
        if (_balanceConfig == null)
        {
            try
            {
                string local = Base.LoadFile(Application.persistentDataPath + "/BalanceConfig.txt");
                _balanceConfig = JsonUtility.FromJson<BalanceConfig>(local);
            }
            catch (System.Exception e)
            {
                _balanceConfig = null;
                Debug.LogError($"[BalanceLoader] -> Cached config damaged! \n{e.Message}");
            }
        }

        if (_balanceConfig == null)
        {
            _uiController.SetTitle("Config not recived!");
            Debug.LogError("[BalanceLoader] -> Config loading failed!");
        }
        // Clearing the handle lets WaitForConfig start a fresh attempt on its next pass.
        _initializeConfig = null;
    }

    /// <summary>
    /// Retries indefinitely. Every pass waits 3 seconds, including the pass in which the config
    /// arrived.
    /// </summary>
    private IEnumerator WaitForConfig()
    {
        while (_balanceConfig == null)
        {
            if (_initializeConfig == null)
            {
                _initializeConfig = InitializeConfig();
                yield return _initializeConfig;
            }
            yield return new WaitForSeconds(3);
        }

    }
    /// <summary>
    /// Polls the request once per frame until it finishes. On error it only logs and writes no
    /// file. savePath and saveName are joined directly, so savePath must end with a separator.
    /// </summary>
    public IEnumerator DownloadProjectProperties(string finalUrl, string savePath, string saveName)
    {
        Debug.Log(string.Format("[BalanceLoader] Download {0} started", finalUrl));
        WWW download = new WWW(finalUrl);
        while (!download.isDone)
        {
            yield return null;
        }
        if (download.error != null)
        {
            Debug.LogError("[BalanceLoader] ERROR " + finalUrl + " " + download.error);
            download.Dispose();
            yield break;
        }

        Base.SaveFile(download.bytes, savePath + saveName, Base.SaveMode.Rewrite);

        download.Dispose();
        Debug.Log(string.Format("[BalanceLoader] Download {0} finished", finalUrl));
    }
}
