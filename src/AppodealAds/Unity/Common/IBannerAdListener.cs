/*
 * Callbacks for banner ad events; onBannerLoaded also reports whether the load was a precache.
 */
namespace AppodealAds.Unity.Common
{
    public interface IBannerAdListener
    {
        void onBannerLoaded(bool isPrecache);

        void onBannerFailedToLoad();

        void onBannerShown();

        void onBannerClicked();
    }
}
