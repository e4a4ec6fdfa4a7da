// Stand-in for the Appodeal SDK's static AppodealAds.Unity.Api.Appodeal: forwards to the platform
// client that AppodealAdsClientFactory makes.
using AppodealAds.Unity.Common;
using UnityEngine;

namespace AppodealAds.Unity.Api
{
    public class Appodeal
    {
        static IAppodealAdsClient s_Client;

        /// <summary>
        /// Engine.ResetHooks drops the client so the next call builds a new one through
        /// AppodealAdsClientFactory, whereas the SDK's class makes its client once and keeps it.
        /// </summary>
        static Appodeal()
        {
            Engine.ResetHooks += () => s_Client = null;
        }

        static IAppodealAdsClient getInstance()
        {
            return s_Client ?? (s_Client = AppodealAdsClientFactory.GetAppodealAdsClient());
        }

        public static void initialize(string appKey, int adTypes)
        {
            getInstance().initialize(appKey, adTypes);
        }

        public static void cache(int adTypes)
        {
            getInstance().cache(adTypes);
        }

        public static bool canShow(int adTypes)
        {
            return getInstance().canShow(adTypes);
        }

        public static void show(int adTypes)
        {
            getInstance().show(adTypes);
        }

        public static void onResume()
        {
            getInstance().onResume();
        }

        public static void setInterstitialCallbacks(IInterstitialAdListener listener)
        {
            getInstance().setInterstitialCallbacks(listener);
        }

        public static void setNonSkippableVideoCallbacks(INonSkippableVideoAdListener listener)
        {
            getInstance().setNonSkippableVideoCallbacks(listener);
        }

        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener)
        {
            getInstance().setRewardedVideoCallbacks(listener);
        }
    }
}
