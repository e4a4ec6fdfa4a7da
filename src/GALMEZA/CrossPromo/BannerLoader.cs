/*
 * Downloads the banner images listed in a BannersConfig into BannersCache and records, per
 * Banner_ID, whether each load succeeded. Load starts UpdateBanners as a coroutine. If
 * ConfigurationVerify reports that the stored version matches the config's Version and
 * Application_ID, only images missing from the cache are fetched; otherwise every image is fetched
 * and the version is stored afterwards. When done it sets IsLoadComplete and calls the callback.
 * CleanObsloleteChache deletes cached images the current config no longer lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GALMEZA.Portable;
using GALMEZA.Portable.Singletons;
using UnityEngine;
using UnityEngine.Networking;

namespace GALMEZA.CrossPromo
{
    public class BannerLoader
    {
        private string _serverIP;
        
        public BannerLoader(string serverIP)
        {
            _serverIP = serverIP;
        }

        public bool IsLoadComplete { get; private set; }
        public BannersConfig Config { get; set; }

        /// <summary>
        /// Returns false both for IDs never attempted and for failed downloads.
        /// </summary>
        public bool IsBannerLoaded(string ID) => _loadResults.ContainsKey(ID) && _loadResults[ID];

        private Action _completeUpdateCallback;

        private readonly Dictionary<string, bool> _loadResults = new Dictionary<string, bool>();

       
        public void Load(Action completeUpdateCallback = null)
        {
            // The callback is stored before the config check, so a call made with no Config leaves
            // it uncalled.
            _completeUpdateCallback = completeUpdateCallback;
            if (Config == null)
            {
                Debug.LogWarning("[BannerLoader] Cant Load banner; Initialize config first;");
                return;
            }

            StaticCoroutine.DoCoroutine(UpdateBanners());
        }
        
        public void CleanObsloleteChache()
        {
            if(Config != null)
            {
                foreach (var bannerKey in BannersCache.GetCachedFilesNames())
                {
                    // Cached file names are compared directly against Banner_IDs.
                    if (IsBannerUnused(bannerKey))
                    {
                        BannersCache.RemoveImageFromCache(bannerKey);
                    }
                }
            }
            else
            {
                Debug.LogWarning("[BannerLoader] Cant CleanObsloleteChache(); Initialize config first;");
            }
            
        }   

        private bool IsBannerUnused(string bannerID)
        {
            return !Config.Banners.Exists(x => x.Banner_ID == bannerID);
        }

        IEnumerator UpdateBanners()
        {
            var sameVersion = ConfigurationVerify.CompareVersion(Config.Version, Config.Application_ID);
        
        
            if (sameVersion)
            {
                yield return LoadUncachedBanners();
            }
            else
            {
                // The version is saved only after every download has been tried, failures
                // included, so a later run with the same version fetches only the images still
                // absent from the cache.
                yield return LoadBanners();
                ConfigurationVerify.SaveConfiguration(Config.Version, Config.Application_ID);
            }

            IsLoadComplete = true;

            _completeUpdateCallback?.Invoke();
        }
    
        IEnumerator LoadUncachedBanners()
        {
            foreach (var bannerData in Config.Banners)
            {
                // A cached image counts as loaded without any network request.
                if (BannersCache.IsImageCached(bannerData.Banner_ID))
                {
                    AddToResultStorage(bannerData, true);
                    continue;
                }
                yield return Load(bannerData);
            }
        }

        IEnumerator LoadBanners()
        {
            foreach (var bannerData in Config.Banners)
            {
                yield return Load(bannerData);
            }
        }
        IEnumerator Load(BannerInfo bannerData)
        {
            // The URL is built from the server address and Banner_File, while the result is stored
            // under Banner_ID.
            yield return Load(WebLoadingConstants.GetLoadFileURL(_serverIP, bannerData.Banner_File), bannerData.Banner_ID,(bool isLoaded) => { AddToResultStorage(bannerData, isLoaded);});
        }

        IEnumerator Load(string downloadURL, string bannerID, Action<bool> loadResult)
        {
            Debug.Log("[BannerLoader] Start load banner :" + downloadURL);
            var www = UnityWebRequestTexture.GetTexture(downloadURL);
		
            while (!www.isDone) {
                yield return www.SendWebRequest();
            }
		
            // On a network or HTTP error, the banner is recorded as failed and nothing is cached.
            if (www.isNetworkError || www.isHttpError) {
                Debug.Log(string.Format("Banner {0} download failed: {1}", bannerID, www.error));
                loadResult(false);
                www.Dispose();
                yield break;
            }

            var texture = DownloadHandlerTexture.GetContent(www);
            www.Dispose();

            if (texture)
            {
                // Only a non-null texture is cached and counted as loaded.
                BannersCache.CacheImage(bannerID, texture);
                loadResult(true);
            }
            else
            {
                Debug.Log("Banner {0} download failed: no banner texture");
                loadResult(false);
            }
        }
        
        private void AddToResultStorage(BannerInfo bannerData, bool isLoaded)
        {
            // Dictionary.Add throws ArgumentException on a repeated key. Each Banner_ID may
            // therefore appear only once in the config, and UpdateBanners may run only once per
            // loader.
            _loadResults.Add(bannerData.Banner_ID, isLoaded);
        }
    }
}
