/*
 * Drives the Appodeal SDK behind AdvertisementManager. Unless ads are disabled, Start initializes
 * the SDK with the _avalibleTypes mask, pre-caches that mask and registers the three shared
 * listeners. RequestAds shows a ready ad; otherwise it caches one, and first either shows an error
 * dialog or counts a pending show that the matching listener performs once the ad loads. Reward
 * callbacks go to RewardedAdListener's static event.
 */
using System;

using GALMEZA.Plugins.Advertise.Common;

using UnityEngine;

namespace GALMEZA.Plugins.Advertise.Appodeal
{
	using Appodeal = AppodealAds.Unity.Api.Appodeal;

	public class AppodealAdvertiseManager : AdvertisementManager
	{
		/// <summary>
		/// ListenerByType searches these in this order, so for a mask containing 128 the
		/// non-skippable listener is found before the rewarded one.
		/// </summary>
		public static AdListener[] AdsListeners = new AdListener[]
												  {
													  new NonSkippableVideoAdListener(),
													  new RewardedAdListener(),
													  new InterstitialAdListener()
												  };

		public enum ShowFailBehavior : byte
		{
			JustCache,
			ShowOnLoad,
			ShowError
		}

		public event Action OnInitFinished = () => { };

		[SerializeField]
		string appKey = "PLACE KEY HERE";

		private int _avalibleTypes = 131;

		private Action _rewardCallback;

		public override bool DontDestroy { get { return true; } }


		public void Start()
		{
			Initialize();
		}

		internal override void Initialize()
		{
			if (IsAdsDisabled) return;

			// Initialize Appodeal SDK
			Appodeal.initialize(appKey, _avalibleTypes);

			// Cache advertisement
			Appodeal.cache(_avalibleTypes);

			SetActiveListeneers(!IsAdsDisabled);

			// Invoke finish event
			OnInitFinished();
		}

		public override void RequestAdvertise(AdvertiseTypes type)
		{
			if (IsAdsDisabled) return;

			RequestAds((int)type);
		}

		public override void SetRewardCallback(Action onSucceed)
		{
			// The previous callback is unsubscribed first, so repeated calls leave only the latest
			// one from this manager attached.
			RewardedAdListener.OnRewardSuccess -= _rewardCallback;
			_rewardCallback = onSucceed;
			RewardedAdListener.OnRewardSuccess += onSucceed;
		}

		public static void SetActiveListeneers(bool state)
		{
			for (var i = 0; i < AdsListeners.Length; i++)
			{
				AdsListeners[i].Init(state);
			}
		}


		void OnApplicationFocus(bool hasFocus)
		{
			if (hasFocus) Appodeal.onResume();
		}
		AdListener ListenerByType(int type)
		{
			for (int i = 0; i < AdsListeners.Length; i++)
			{
				// Returns the first listener whose type bits are all in the mask; for example, 3
				// matches only the interstitial listener, because 3 & 128 is 0. Returns null when
				// none match.
				if ((AdsListeners[i].ListenerType & type) == AdsListeners[i].ListenerType) return AdsListeners[i];
			}

			return null;
		}

		public void RequestAds(int adTypes, ShowFailBehavior showType = ShowFailBehavior.JustCache)
		{
			Debug.Log("[AppodealAdvertiseManager] Request Ads: " + adTypes + " " + showType);

			// A request with bit 128 set and a reward callback pending bypasses the ads-disabled
			// check, so such rewarded requests still show when ads are disabled.
			if ((adTypes & 128) == 0 || !RewardedAdListener.HaveRewardCallback())
			{
				if (IsAdsDisabled) return;
			}

			if (Appodeal.canShow(adTypes))
			{
				Appodeal.show(adTypes);
			}
			else
			{
				switch (showType)
				{
					case ShowFailBehavior.ShowError:
						if (!GameDialog.HasInstance)
						{
							GameDialog.CreateInstance(this, ShowError);
						}
						else ShowError();
						break;
					case ShowFailBehavior.ShowOnLoad:
						ListenerByType(adTypes).CountAdsToShow += 1;
						break;
					case ShowFailBehavior.JustCache:
						break;
				}

				// Caching runs after every failed show; with ShowOnLoad, the listener's loaded
				// callback then shows the ad.
				Appodeal.cache(adTypes);
			}
		}

		void ShowError()
		{
			var dialog = GameDialog.Instance.GetDialog(GameDialog.Size.Small);
			var title = GameDialog.Instance.GetTitle(GameDialog.ErrorType.RewardNotReady);
			var message = GameDialog.Instance.GetMessage(GameDialog.ErrorType.RewardNotReady);
			dialog.SetError(title, message);
			dialog.SetActions(null, null);
		}
	}
}
