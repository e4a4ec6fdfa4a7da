/*
 * Base singleton for ad providers. It holds the persisted ads-disabled flag that all of them share
 * and announces its changes through OnAdsDisableChange, which starts with an empty handler so
 * raising it never meets null.
 */
namespace GALMEZA.Plugins.Advertise.Common
{
	using System;

	using Portable.Singletons;

	public abstract class AdvertisementManager : AutoSingletonMonoBehaviour<AdvertisementManager>
	{
		public const string IS_ADS_DISABLED_KEY = "IS_ADS_DISABLED_KEY";

		public static event Action<bool> OnAdsDisableChange = (state) => { };

		private static bool _isAdsDisabledInited;
		private static bool _isAdsDisabled;

		public static bool IsAdsDisabled
		{
			get
			{
				if (!_isAdsDisabledInited)
				{
					// Read from storage once per run; any stored value above zero means disabled.
					_isAdsDisabled = SafePlayerPrefs.GetInt(IS_ADS_DISABLED_KEY) > 0;
					_isAdsDisabledInited = true;
				}
				return _isAdsDisabled;
			}
			set
			{
				// The event fires only on a real change, and before the cached value is updated,
				// so handlers reading IsAdsDisabled still see the old value.
				if (value != IsAdsDisabled) OnAdsDisableChange(value);

				SafePlayerPrefs.SetInt(IS_ADS_DISABLED_KEY, value ? 1 : 0);
				_isAdsDisabled = value;
			}
		}

		internal abstract void Initialize();

		public abstract void RequestAdvertise(AdvertiseTypes type);

		public abstract void SetRewardCallback(Action onSucceed);


		protected AdvertisementManager() { }
	}
}
