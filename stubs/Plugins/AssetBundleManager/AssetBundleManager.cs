// Stand-in for the AssetBundles.AssetBundleManager of the asset-bundle manager library (the game's
// variant with download events): downloads bundles from BaseDownloadingURL + name through WWW in a
// coroutine on a manager object it makes (kept across scene loads), with their dependencies from
// AssetBundleManifestObject, and keeps them loaded by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace AssetBundles
{
    public class AssetBundleManager : MonoBehaviour
    {
        static AssetBundleManager s_Host;
        static bool s_Pumping;
        static readonly Dictionary<string, AssetBundle> s_Loaded = new Dictionary<string, AssetBundle>();
        static readonly Dictionary<string, WWW> s_Downloading = new Dictionary<string, WWW>();
        static readonly List<string> s_Failed = new List<string>();
        static int s_Finished;

        static AssetBundleManager()
        {
            Engine.ResetHooks += () =>
            {
                s_Host = null;
                s_Pumping = false;
                s_Loaded.Clear();
                s_Downloading.Clear();
                s_Failed.Clear();
                s_Finished = 0;
                BaseDownloadingURL = null;
                AssetBundleManifestObject = null;
                OnDownloadProgress = null;
                OnDownloadError = null;
                OnDownloadsDone = null;
            };
        }

        /// <summary>0..1 over the downloads running since the last OnDownloadsDone; raised each frame while any runs.</summary>
        public static event Action<float> OnDownloadProgress;

        /// <summary>The URL and error of each download that failed.</summary>
        public static event Action<string> OnDownloadError;

        /// <summary>Raised when no download is left running: true when none has failed.</summary>
        public static event Action<bool> OnDownloadsDone;

        public static string BaseDownloadingURL { get; private set; }

        public static AssetBundleManifest AssetBundleManifestObject { get; set; }

        public static bool IsDownloadedAndSucsessfull
        {
            get { return s_Downloading.Count == 0 && s_Failed.Count == 0; }
        }

        public static void SetSourceAssetBundleURL(string absolutePath)
        {
            if (!absolutePath.EndsWith("/"))
            {
                absolutePath += "/";
            }
            BaseDownloadingURL = absolutePath;
        }

        /// <summary>Downloads the bundle and its dependencies unless loaded or on the way.</summary>
        public static void LoadAssetBundle(string assetBundleName)
        {
            if (AssetBundleManifestObject != null)
            {
                foreach (string dependency in AssetBundleManifestObject.GetAllDependencies(assetBundleName))
                {
                    Download(dependency);
                }
            }
            Download(assetBundleName);
        }

        /// <summary>Downloads again the bundles whose download failed.</summary>
        public static void RetryErrors()
        {
            foreach (string name in s_Failed.ToArray())
            {
                Download(name);
            }
        }

        public static void DebugLoadedBundles()
        {
            foreach (string name in s_Loaded.Keys)
            {
                Debug.Log("[AssetBundleManager] Loaded: " + name);
            }
        }

        /// <summary>Calls back with the asset once its bundle is loaded (a failed bundle waits for RetryErrors).</summary>
        public static void LoadAssetAsync<T>(string assetBundleName, string assetName, Action<T> callback) where T : UnityEngine.Object
        {
            LoadAssetBundle(assetBundleName);
            Host.StartCoroutine(LoadingAsset(assetBundleName, assetName, callback));
        }

        /// <summary>Loads the scene once its bundle is loaded (a failed bundle waits for RetryErrors).</summary>
        public static void LoadLevelAsync(string assetBundleName, string levelName, bool isAdditive)
        {
            LoadAssetBundle(assetBundleName);
            Host.StartCoroutine(LoadingLevel(assetBundleName, levelName, isAdditive));
        }

        static AssetBundleManager Host
        {
            get
            {
                if (s_Host == null)
                {
                    GameObject go = new GameObject("AssetBundleManager");
                    DontDestroyOnLoad(go);
                    s_Host = go.AddComponent<AssetBundleManager>();
                }
                return s_Host;
            }
        }

        static void Download(string name)
        {
            if (s_Loaded.ContainsKey(name) || s_Downloading.ContainsKey(name))
            {
                return;
            }
            s_Failed.Remove(name);
            s_Downloading[name] = new WWW(BaseDownloadingURL + name);
            if (!s_Pumping)
            {
                s_Pumping = true;
                Host.StartCoroutine(Pump());
            }
        }

        // from the next frame on, each frame: takes in the finished downloads and reports progress,
        // until none is running
        static IEnumerator Pump()
        {
            while (true)
            {
                yield return null;
                foreach (KeyValuePair<string, WWW> d in s_Downloading.ToArray())
                {
                    if (d.Value.isDone)
                    {
                        s_Downloading.Remove(d.Key);
                        s_Finished++;
                        TakeIn(d.Key, d.Value);
                    }
                }
                if (OnDownloadProgress != null)
                {
                    float running = s_Downloading.Values.Sum(w => w.progress);
                    OnDownloadProgress((s_Finished + running) / (s_Finished + s_Downloading.Count));
                }
                if (s_Downloading.Count == 0)
                {
                    break;
                }
            }
            s_Pumping = false;
            s_Finished = 0;
            if (OnDownloadsDone != null)
            {
                OnDownloadsDone(s_Failed.Count == 0);
            }
        }

        static void TakeIn(string name, WWW www)
        {
            string error = www.error;
            AssetBundle bundle = error == null ? www.assetBundle : null;
            www.Dispose();
            if (bundle == null)
            {
                s_Failed.Add(name);
                if (OnDownloadError != null)
                {
                    OnDownloadError(www.url + ": " + (error ?? "not an asset bundle"));
                }
                return;
            }
            s_Loaded[name] = bundle;
        }

        static IEnumerator LoadingAsset<T>(string assetBundleName, string assetName, Action<T> callback) where T : UnityEngine.Object
        {
            while (!s_Loaded.ContainsKey(assetBundleName))
            {
                yield return null;
            }
            AssetBundleRequest request = s_Loaded[assetBundleName].LoadAssetAsync<T>(assetName);
            yield return request;
            callback(request.asset as T);
        }

        static IEnumerator LoadingLevel(string assetBundleName, string levelName, bool isAdditive)
        {
            while (!s_Loaded.ContainsKey(assetBundleName))
            {
                yield return null;
            }
            SceneManager.LoadSceneAsync(levelName, isAdditive ? LoadSceneMode.Additive : LoadSceneMode.Single);
        }
    }
}
