/*
 * Downloads the banner config once at startup and hands out random banners from it. The Start
 * coroutine fetches JSON from a path under the active server and parses it into _bannerConfig.
 * GetBanner returns null until that succeeds, so callers such as the banner UI poll it until a
 * banner appears.
 */
using System.Collections;
using System.Collections.Generic;
using GALMEZA.Patterns;
using UnityEngine;
using UnityEngine.Networking;

namespace GALMEZA.Portable.CrossPromo
{
    public class BannerManager : Singleton<BannerManager>
    {
        public string MarketPrefix
        {
            get { return "https://play.google.com/store/apps/details?id="; }
        }

        public static string FINAL_BANNER_PATH
        {
            get { return ServerManager.ActiveServer + "/Android/com.brilavioltd.survival.clans/"; }
        }

        public const string DirectorySeparatorChar = "/";

        private BannerConfig _bannerConfig;

        private IEnumerator Start()
        {
            yield return Base.WWWLoad(FINAL_BANNER_PATH + string.Empty, null, (error) =>
            {
                Debug.LogError("[BulanceLoader] -> LoadingConfigError: " + error);
                _bannerConfig = null;
            }, (data) =>
            {
                // Empty data returns without assigning, so the field keeps its earlier value,
                // which is null on the first load.
                if (string.IsNullOrEmpty(data))
                {
                    Debug.LogError("[BundlesLoader] -> Data Lost!");
                    return;
                }


                try
                {
                    _bannerConfig = JsonUtility.FromJson<BannerConfig>(data);
                }
                catch
                {
                    _bannerConfig = null;
                    Debug.LogError("[BundlesLoader] -> Data damaged! \n" + data);
                }
            });
        }

        public BannerConfig.Banner GetBanner()
        {
            if (_bannerConfig == null)
                return null;

            // A null or empty Banners array also yields null through PeekRandom. Each call picks
            // on its own, so two calls in a row can return different banners.
            return _bannerConfig.Banners.PeekRandom();
        }
    }
}
