/*
 * Supplies the ads client, always the Android implementation, to its callers.
 */
namespace AppodealAds.Unity
{
	using Android;
	using Common;

	internal class AppodealAdsClientFactory
	{
		internal static IAppodealAdsClient GetAppodealAdsClient()
		{
			return new AndroidAppodealClient();
		}
	}
}
