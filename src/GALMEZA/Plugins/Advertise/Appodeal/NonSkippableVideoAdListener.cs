/*
 * Receives Appodeal non-skippable video callbacks under type 128, logging each one and showing a
 * queued video once one loads.
 */
using AppodealAds.Unity.Common;

namespace GALMEZA.Plugins.Advertise.Appodeal
{
	using Appodeal = AppodealAds.Unity.Api.Appodeal;

	public class NonSkippableVideoAdListener : AdListener, INonSkippableVideoAdListener
	{
		public override int ListenerType { get { return 128; } }

		public override void Init(bool state)
		{
			if (state)
			{
				Appodeal.setNonSkippableVideoCallbacks(this);
			}
			else
			{
				CountAdsToShow = 0;
			}
		}

		public void onNonSkippableVideoLoaded()
		{
			Print("Non Skippable Video Loaded " + CountAdsToShow);

			// Several pending requests produce one show: the counter is zeroed before showing,
			// then OnAdsShow is raised if anyone listens.
			if (CountAdsToShow > 0)
			{
				CountAdsToShow = 0;
				Appodeal.show(ListenerType);

				if (OnAdsShow != null) OnAdsShow();
			}
		}

		public void onNonSkippableVideoFailedToLoad()
		{
			Print("Video failed");
		}

		public void onNonSkippableVideoShown()
		{
			Print("Video shown");
		}

		/// <summary>
		/// The finished flag is ignored; closing only logs.
		/// </summary>
		public void onNonSkippableVideoClosed(bool finished)
		{
			Print("Video closed");
		}

		public void onNonSkippableVideoFinished()
		{
			Print("Video Finished");
		}
	}
}
