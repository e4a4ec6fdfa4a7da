/*
 * Remembers the last banner config version per application id in PlayerPrefs, under the key prefix
 * plus the id, such as "BannerConfigurationVersion7" for id 7.
 */
using UnityEngine;

namespace GALMEZA.CrossPromo
{
	public static class ConfigurationVerify
	{
        private const string KEY = "BannerConfigurationVersion";

		private static bool HasVersion(int appID)
		{
			return PlayerPrefs.HasKey(GetFullKey(appID));
		}

		private static int GetBannerConfigurationVersion(int appID)
		{
			return PlayerPrefs.GetInt(GetFullKey(appID));
		}

		private static void SetBannerConfigurationVersion(int appID, int value)
		{
			PlayerPrefs.SetInt(GetFullKey(appID), value);
		}

		public static void SaveConfiguration(int version, int appID)
		{
			SetBannerConfigurationVersion(appID, version);
		}

		public static bool CompareVersion(int compared, int appID)
		{
			// HasVersion is checked first because PlayerPrefs.GetInt returns 0 for a missing key,
			// so version 0 would otherwise match when nothing is stored.
			return HasVersion(appID) && GetBannerConfigurationVersion(appID) == compared;
		}

		public static void CleanConfiguration(int appID)
		{
			if (HasVersion(appID))
			{
				PlayerPrefs.DeleteKey(GetFullKey(appID));
			}
		}

		private static string GetFullKey(int appID)
		{
			return KEY + appID;
		}
	}
}
