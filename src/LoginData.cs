/*
 * Downloads a JSON login configuration from the active server's bundle path, caching it on disk
 * and falling back to the cached copy when the download fails or cannot be parsed. LoginData is
 * the deserialized shape; LoginManager, a singleton component, drives the sequence. CallInitialize
 * points the asset bundle manager at the bundle URL and starts Initialize, which waits until a
 * config is held and then raises OnLoginManagerInitialized. Progress and errors are reported
 * through the assigned UI controller.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GALMEZA.Patterns;
using GALMEZA.Portable.Singletons;
using GALMEZA.Reusable;

using UnityEngine;
using UnityEngine.Events;
using Debug = UnityEngine.Debug;

public class LoginData
{
    public int version;
    public float AppControl;
    public float[] AwalibleVersions;
    public string LoginInformation;
}

/// <summary>
/// Проверка версии игры
/// При необходимость обновление
/// Определение режима работы
/// </summary>
public class LoginManager : SingletonMonoBehaviour<LoginManager>
{
    #region Mehtods

    #region Properties

    /// <summary>
    /// Config version
    /// </summary>
    public int BundlesConfigVersion => _loginConfig == null ? 0 : _loginConfig.version;
    public bool Connected => _loginConfig != null;
    public bool ManifestInited => AssetBundles.AssetBundleManager.AssetBundleManifestObject != null;
    /// <summary>
    /// Joins the server, platform folder, application id, LOGIN_FOLDER and LOGIN_VERSION with '/',
    /// ending in a trailing separator so a file name such as LOGIN_CONFIG can be appended directly.
    /// </summary>
    public static string FINAL_BUNDLES_PATH => ServerManager.ActiveServer + DirectorySeparatorChar + "Android" + DirectorySeparatorChar + "com.brilavioltd.survival.clans" + DirectorySeparatorChar
                                               + LOGIN_FOLDER + DirectorySeparatorChar + LOGIN_VERSION + DirectorySeparatorChar;
    #endregion

    #region Editor

     [ContextMenu("Create Test Config")]
     public void CreateConfig()
     {
         // Encodes with the platform default encoding, while InitializeConfig writes UTF-8.
         var textToSave = System.Text.Encoding.Default.GetBytes(JsonUtility.ToJson(_loginConfig));

         var path = Application.persistentDataPath + DirectorySeparatorChar + LOGIN_CONFIG;
         if (File.Exists(path))
         {
             File.Delete(path);
         }
         Debug.Log(path);

         var stream = File.Create(path);
         stream.Write(textToSave, 0, textToSave.Length );
         stream.Dispose();
     }

     [ContextMenu("All Config")]
     public void DisposeConfig()
     {
         // Clearing the config makes Connected false and lets WaitForConfig download again on its
         // next run.
         _loginConfig = null;

     }

    #endregion

    #region ServerUpdate

    public static event System.Action<string> OnBundlesLoad;

    public void CallInitialize()
    {
        Debug.Log($"[BundleLoader] -> Initialize!");
        // Listeners get the login version before the bundle source URL is set.
        OnBundlesLoad?.Invoke(LOGIN_VERSION);
        
        AssetBundles.AssetBundleManager.SetSourceAssetBundleURL(FINAL_BUNDLES_PATH);
        // The coroutine handle is never cleared, so repeated calls start Initialize only once per
        // instance.
        if (_initialize == null)
        {
            _initialize = Initialize();
            StartCoroutine(_initialize);
        }
    }

    public bool IsUpdateRequared => false;

    IEnumerator _initialize;

    public IEnumerator Initialize()
    {
        yield return WaitForConfig();
        OnLoginManagerInitialized?.Invoke(Connected);
        
    }

    public static event System.Action<bool> OnLoginManagerInitialized;

    #endregion

    #region Singleton

    #region DownloadConfig

    public IEnumerator _initializeConfig;
    IEnumerator InitializeConfig()
    {
            // Progress goes to the UI; on a download error or unparsable data the config is set to
            // null.
            yield return GALMEZA.Patterns.Base.WWWLoad(
                LoginManager.FINAL_BUNDLES_PATH + LOGIN_CONFIG,
                delegate(float progress)
                {
                    _uiController.UpdateProgress(progress);
                },
                error =>
                {
                    _uiController.SetErrorMessage(error);
                    Debug.LogError($"[BulanceLoader] -> LoadingConfigError: {error}");
                    _loginConfig = null;
                },
                data =>
                {
                    try
                    {
                        _loginConfig = JsonUtility.FromJson<LoginData>(data);
                    }
                    catch
                    {
                        _loginConfig = null;
                        if (string.IsNullOrEmpty(data))
                        {
                            Debug.LogError("[BundlesLoader] -> Data Lost!");
                        }
                        else
                        {
                            Debug.LogError($"[BundlesLoader] -> Data damaged! \n{data}");
                        }
                    }
                });

            // A freshly downloaded config is saved back as UTF-8 JSON, overwriting the cache, so a
            // later start without a connection can use it.
            if (_loginConfig != null)
            {
                var json = JsonUtility.ToJson(_loginConfig);
                Base.SaveFile(System.Text.Encoding.UTF8.GetBytes(json),
                    Application.persistentDataPath + DirectorySeparatorChar + LOGIN_CONFIG, Base.SaveMode.Rewrite);
            }

            // Fallback to the cached file; any read or parse exception leaves the config null.
            if (_loginConfig == null)
            {
                try
                {
                    var json = Base.LoadFile((Application.persistentDataPath + DirectorySeparatorChar + LOGIN_CONFIG));

                    _loginConfig = JsonUtility.FromJson<LoginData>(json);
                }
                catch (System.Exception e)
                {
                    _loginConfig = null;
                    Debug.LogError($"[BundlesLoader] -> Cached config damaged! \n{e.Message}");
                }
            }

            if (_loginConfig == null)
            {
                _uiController.SetMessage("Cant Load Config.");
                Debug.LogError($"[BundlesLoader] -> Cant Load Config! ");
            }
     
        // Clearing the handle lets WaitForConfig start a fresh attempt.
        _initializeConfig = null;
    }

    IEnumerator WaitForConfig()
    {
        // Keeps retrying until a config is held: when no attempt is running, one is started and
        // awaited; otherwise it waits a frame. With no download and no usable cache, this retries
        // without limit.
        while (_loginConfig == null)
        {
            if (_initializeConfig == null)
            {
                _initializeConfig = InitializeConfig();
                yield return _initializeConfig;
                continue;
            }

            yield return null;
        }
    }
    #endregion


    /// <summary>
    /// Must be assigned; the download callbacks and the failure path call it directly.
    /// </summary>
    [SerializeField]
    private UpdateDataUIController _uiController;

 
    #endregion

    #endregion

    #region Fields

    const string LOGIN_CONFIG = "LoginConfig.txt";

    /// <summary>
    /// Null until a config is downloaded or loaded from cache; Connected and BundlesConfigVersion
    /// read it.
    /// </summary>
    LoginData _loginConfig;

    public const string LOGIN_FOLDER = "Login";
    
    public const string LOGIN_VERSION = "1";

    public const string DirectorySeparatorChar = "/";

    #endregion
}
