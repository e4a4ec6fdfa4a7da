/*
 * Callbacks for a non-skippable video's load, load failure, display, finish and close; the close
 * callback gets a flag saying whether playback finished.
 */
namespace AppodealAds.Unity.Common
{
    public interface INonSkippableVideoAdListener
    {
        void onNonSkippableVideoLoaded();

        void onNonSkippableVideoFailedToLoad();

        void onNonSkippableVideoShown();

        void onNonSkippableVideoFinished();

        void onNonSkippableVideoClosed(bool finished);
    }
}
