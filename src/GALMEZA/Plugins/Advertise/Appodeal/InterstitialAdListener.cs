/*
 * Receives Appodeal interstitial callbacks, logs each event and shows a queued interstitial as
 * soon as one loads.
 */
using AppodealAds.Unity.Common;

namespace GALMEZA.Plugins.Advertise.Appodeal
{
	using Appodeal = AppodealAds.Unity.Api.Appodeal;

	public class InterstitialAdListener : AdListener, IInterstitialAdListener
	{
		public override int ListenerType { get { return 3; } }

		/// <summary>
		/// True registers this instance with Appodeal; false only drops pending shows and leaves
		/// the callbacks registered.
		/// </summary>
		public override void Init(bool state)
		{
			if (state)
			{
				Appodeal.setInterstitialCallbacks(this);
			}
			else
			{
				CountAdsToShow = 0;
			}
		}

		public void onInterstitialLoaded(bool isPrecache)
		{
			if (isPrecache) Print("Interstitial loaded isPrecache" + isPrecache);

			Print("Interstitial loaded " + CountAdsToShow);

			// Any number of queued requests collapses into a single show, because the counter is
			// reset to zero rather than decremented.
			if (CountAdsToShow > 0)
			{
				CountAdsToShow = 0;
				Appodeal.show(ListenerType);

				if (OnAdsShow != null) OnAdsShow();
			}
		}

		public void onInterstitialFailedToLoad()
		{
			Print("Interstitial failed");
		}

		public void onInterstitialShown()
		{
			Print("Interstitial opened");
		}

		public void onInterstitialClosed()
		{
			Print("Interstitial closed. ");
		}

		public void onInterstitialClicked()
		{
			Print("Interstitial clicked");
		}
	}
}
