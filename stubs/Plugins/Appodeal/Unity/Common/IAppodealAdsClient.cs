// Stand-in for the Appodeal SDK's IAppodealAdsClient: the platform client behind the static Appodeal API.
namespace AppodealAds.Unity.Common
{
    public interface IAppodealAdsClient
    {
        void initialize(string appKey, int adTypes);

        void cache(int adTypes);

        bool canShow(int adTypes);

        void show(int adTypes);

        void onResume();

        void setInterstitialCallbacks(IInterstitialAdListener listener);

        void setNonSkippableVideoCallbacks(INonSkippableVideoAdListener listener);

        void setRewardedVideoCallbacks(IRewardedVideoAdListener listener);
    }
}
