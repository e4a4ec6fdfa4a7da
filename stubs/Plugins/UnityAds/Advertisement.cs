// Stand-in for Unity Ads' UnityEngine.Advertisements.Advertisement: once initialized, an ad shown is
// watched to the end at once (Finished); before that, showing fails.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        static bool s_Initialized;

        static Advertisement()
        {
            Engine.ResetHooks += () => s_Initialized = false;
        }

        public static void Initialize(string gameId)
        {
            s_Initialized = true;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            if (showOptions != null && showOptions.resultCallback != null)
            {
                showOptions.resultCallback(s_Initialized ? ShowResult.Finished : ShowResult.Failed);
            }
        }
    }
}
