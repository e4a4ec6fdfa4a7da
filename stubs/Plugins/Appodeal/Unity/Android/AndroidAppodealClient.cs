// Stand-in for the Appodeal SDK's AndroidAppodealClient: ads that load at once when initialized or
// cached, and that, shown, are watched to the end at once, reporting to the registered listeners.
// Ad type bits: 3 interstitial, 4/8/16 banners, 128 rewarded and non-skippable video.
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Android
{
    public class AndroidAppodealClient : IAppodealAdsClient
    {
        const int INTERSTITIAL = 3;
        const int BANNERS = 4 | 8 | 16;
        const int VIDEO = 128;
        const int ALL = INTERSTITIAL | BANNERS | VIDEO;

        // what a finished rewarded video grants
        const int REWARD_AMOUNT = 1;
        const string REWARD_NAME = "reward";

        bool _initialized;
        int _loaded;
        IInterstitialAdListener _interstitialListener;
        INonSkippableVideoAdListener _nonSkippableVideoListener;
        IRewardedVideoAdListener _rewardedVideoListener;

        public void initialize(string appKey, int adTypes)
        {
            _initialized = true;
            Load(adTypes);
        }

        public void cache(int adTypes)
        {
            if (_initialized)
            {
                Load(adTypes);
            }
        }

        /// <summary>
        /// Unlike the SDK, which fetches ads over the network and reports later, loads succeed at
        /// once, and only types not yet loaded notify: cache(128) after initialize(key, 128)
        /// reports nothing.
        /// </summary>
        void Load(int adTypes)
        {
            int fresh = adTypes & ALL & ~_loaded;
            _loaded |= adTypes & ALL;

            if ((fresh & INTERSTITIAL) != 0)
            {
                _interstitialListener?.onInterstitialLoaded(false);
            }

            if ((fresh & VIDEO) != 0)
            {
                _rewardedVideoListener?.onRewardedVideoLoaded();
                _nonSkippableVideoListener?.onNonSkippableVideoLoaded();
            }
        }

        public bool canShow(int adTypes)
        {
            return _initialized && (adTypes & _loaded) != 0;
        }

        public void show(int adTypes)
        {
            if (!canShow(adTypes))
            {
                return;
            }

            // No ad is displayed: the callbacks run at once, a video bit wins over the
            // interstitial, banners do nothing, and the type stays loaded for the next show.
            int shown = adTypes & _loaded;
            if ((shown & VIDEO) != 0)
            {
                if (_rewardedVideoListener != null)
                {
                    _rewardedVideoListener.onRewardedVideoShown();
                    _rewardedVideoListener.onRewardedVideoFinished(REWARD_AMOUNT, REWARD_NAME);
                    _rewardedVideoListener.onRewardedVideoClosed(true);
                }

                if (_nonSkippableVideoListener != null)
                {
                    _nonSkippableVideoListener.onNonSkippableVideoShown();
                    _nonSkippableVideoListener.onNonSkippableVideoFinished();
                    _nonSkippableVideoListener.onNonSkippableVideoClosed(true);
                }
            }
            else if ((shown & INTERSTITIAL) != 0)
            {
                if (_interstitialListener != null)
                {
                    _interstitialListener.onInterstitialShown();
                    _interstitialListener.onInterstitialClosed();
                }
            }
        }

        public void onResume()
        {
        }

        public void setInterstitialCallbacks(IInterstitialAdListener listener)
        {
            _interstitialListener = listener;
        }

        public void setNonSkippableVideoCallbacks(INonSkippableVideoAdListener listener)
        {
            _nonSkippableVideoListener = listener;
        }

        public void setRewardedVideoCallbacks(IRewardedVideoAdListener listener)
        {
            _rewardedVideoListener = listener;
        }
    }
}
