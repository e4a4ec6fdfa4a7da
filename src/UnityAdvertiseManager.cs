/*
 * Unity Ads provider for AdvertisementManager: it initializes with ProjectId unless ads are
 * disabled, and shows only rewarded video and interstitial requests. Rewarded requests are wired
 * to HandleShowResult, so a finished view runs the stored reward callback once.
 */
using System;

using GALMEZA.Plugins.Advertise.Common;

using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdvertiseManager : AdvertisementManager
{
	public const string ProjectId = "YOUR_UNITY_ADS_GAME_ID";

	const string VideoPlacementsId = "video";
	const string RewardedVideoPlacementsId = "rewardedVideo";

	private static event Action RewardCallback;


	void Start()
	{
		Initialize();
	}

	internal override void Initialize()
	{
		if (IsAdsDisabled) return;

		Advertisement.Initialize(ProjectId);
	}

	public override void RequestAdvertise(AdvertiseTypes type)
	{
		if (IsAdsDisabled) return;

		// These defaults apply when the switch leaves them alone: no options and the video
		// placement, which an interstitial request shows after logging its warning.
		ShowOptions options = null;
		string placementId = VideoPlacementsId;

		switch (type)
		{
			case AdvertiseTypes.NONE:
				break;
			case AdvertiseTypes.INTERSTITIAL:
				Debug.LogWarning(string.Format("AdvertiseTypes {0} Unsupported by Unity Ads", type));
				break;
			case AdvertiseTypes.BANNER:
				Debug.LogWarning(string.Format("AdvertiseTypes {0} Unsupported by Unity Ads", type));
				break;
			case AdvertiseTypes.BANNER_BOTTOM:
				Debug.LogWarning(string.Format("AdvertiseTypes {0} Unsupported by Unity Ads", type));
				break;
			case AdvertiseTypes.BANNER_TOP:
				Debug.LogWarning(string.Format("AdvertiseTypes {0} Unsupported by Unity Ads", type));
				break;
			case AdvertiseTypes.REWARDED_VIDEO:
				options = new ShowOptions();
				options.resultCallback += HandleShowResult;
				placementId = RewardedVideoPlacementsId;
				break;
			default:
				Debug.LogWarning(string.Format("AdvertiseTypes {0} Unsupported!", type));
				break;
		}

		if (type == AdvertiseTypes.REWARDED_VIDEO || type == AdvertiseTypes.INTERSTITIAL)
			Advertisement.Show(placementId, options);
	}

	void HandleShowResult(ShowResult result)
	{
		Debug.LogWarning("[AdvertiseManager] HandleShowResult " + result);

		// Only Finished pays out and then clears the callback; Failed and Skipped keep it for the
		// next rewarded view.
		switch (result)
		{
			case ShowResult.Failed:
				break;
			case ShowResult.Skipped:
				break;
			case ShowResult.Finished:
				if (RewardCallback != null)
				{
					RewardCallback();
				}
				else
				{
					Debug.LogWarning("[AdvertiseManager] Reward Callback is null;");
				}
				RewardCallback = null;
				break;
		}
	}

	public override void SetRewardCallback(Action onSucceed)
	{
		// Plain assignment, so each call replaces any earlier callback.
		RewardCallback = onSucceed;
	}
}
