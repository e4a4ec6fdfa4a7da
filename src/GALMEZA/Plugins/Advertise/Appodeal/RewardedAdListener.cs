/*
 * Handles Appodeal rewarded video callbacks and pays out through the static OnRewardSuccess event.
 * That event is one-shot: it is cleared after a reward is delivered or when loading fails.
 */
using System;

using AppodealAds.Unity.Common;

namespace GALMEZA.Plugins.Advertise.Appodeal
{
	using Appodeal = AppodealAds.Unity.Api.Appodeal;

	public class RewardedAdListener : AdListener, IRewardedVideoAdListener
	{
		public static event Action OnRewardSuccess;

		public override int ListenerType { get { return 128; } }

		public override void Init(bool state)
		{
			if (state)
			{
				Appodeal.setRewardedVideoCallbacks(this);
			}
			else
			{
				CountAdsToShow = 0;
			}
		}

		/// <summary>
		/// AppodealAdvertiseManager uses this to let rewarded requests through when ads are
		/// disabled.
		/// </summary>
		public static bool HaveRewardCallback()
		{
			return OnRewardSuccess != null;
		}

		public void onRewardedVideoLoaded()
		{
			Print("Rewarded Video Loaded " + CountAdsToShow);

			if (CountAdsToShow > 0)
			{
				CountAdsToShow = 0;
				Appodeal.show(ListenerType);

				if (OnAdsShow != null) OnAdsShow();
			}
		}

		public void onRewardedVideoFailedToLoad()
		{
			Print("Video failed. Clearing all Callbacks");
			// With all subscribers dropped here, a later successful video pays nothing unless a
			// callback is set again.
			OnRewardSuccess = null;
		}

		public void onRewardedVideoShown()
		{
			Print("Video shown");
		}

		public void onRewardedVideoFinished(int amount, string name)
		{
			Print("Reward: " + amount + " " + name);

			if (OnRewardSuccess != null)
			{
				OnRewardSuccess();
				OnRewardSuccess = null;
			}

			if (OnAdsShow != null) OnAdsShow();
		}

		public void onRewardedVideoClosed(bool finished)
		{
			Print("Video closed");
		}
	}
}
