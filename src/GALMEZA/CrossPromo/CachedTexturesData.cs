using UnityEngine;
using Newtonsoft.Json;


namespace GALMEZA.CrossPromo
{
	public static class CachedTexturesData
	{
		public const string BANNERS_CACHE_DATA_SAVE_KEY = "BannersCacheData";

		//Saved key name in player prefs for width and height
		private static string GetDataKey(string imageID)
		{
			return BANNERS_CACHE_DATA_SAVE_KEY + imageID;
		}

		//Remove saved key from player prefs
		private static void RemovePlayerPrefsKey(string key)
		{
			if (PlayerPrefs.HasKey(key))
			{
				PlayerPrefs.DeleteKey(key);
			}
		}

		//Update width and height for banners image
		public static void UpdateTextureData(string imageID, Texture2D img)
		{
			TextureData data = new TextureData();
			data.Width = img.width;
			data.Height = img.height;

			PlayerPrefs.SetString(GetDataKey(imageID), TextureDataToJson(data));
		}

		//Get banners image width and height
		public static TextureData GetTextureData(string imageID)
		{
			string dataKey = GetDataKey(imageID);
			if (PlayerPrefs.HasKey(dataKey))
			{
				return TextureDataFromJson(PlayerPrefs.GetString(dataKey));
			}

			return new TextureData();
		}

		//Remove width and height from player prefs
		public static void RemoveTextureData(string imageID)
		{
			RemovePlayerPrefsKey(GetDataKey(imageID));
		}

		private static string TextureDataToJson(TextureData data)
		{
			return JsonConvert.SerializeObject(data);
		}

		private static TextureData TextureDataFromJson(string data)
		{
			return JsonConvert.DeserializeObject<TextureData>(data);
		}
	}
}
