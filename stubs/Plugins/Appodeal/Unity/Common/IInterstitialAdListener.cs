// Stand-in for the Appodeal SDK's IInterstitialAdListener: callbacks for an interstitial ad's load, display and close.
namespace AppodealAds.Unity.Common
{
    public interface IInterstitialAdListener
    {
        void onInterstitialLoaded(bool isPrecache);

        void onInterstitialShown();

        void onInterstitialClosed();
    }
}
