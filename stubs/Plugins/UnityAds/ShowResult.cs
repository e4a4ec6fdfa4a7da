// Stand-in for Unity Ads' UnityEngine.Advertisements.ShowResult: how an ad's showing ended.
namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }
}
