// Stand-in for the Appodeal SDK's IRewardedVideoAdListener: callbacks for a rewarded video's load,
// display, reward (amount and name) and close.
namespace AppodealAds.Unity.Common
{
    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoLoaded();

        void onRewardedVideoShown();

        void onRewardedVideoFinished(int amount, string name);

        void onRewardedVideoClosed(bool finished);
    }
}
