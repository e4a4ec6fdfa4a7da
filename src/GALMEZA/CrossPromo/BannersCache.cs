/*
 * Keeps banner images as PNG files under the app's persistent data folder, named by image id. It
 * also stores each image's size through CachedTexturesData so a sprite can be rebuilt later. The
 * GetSprite overloads narrow step by step: from id to stored size, from size to width and height,
 * then to FilesIOExtensions.ReadSprite.
 */
using System.IO;
using UnityEngine;
namespace GALMEZA.CrossPromo
{
	//Class for caching banners
	public static class BannersCache
	{
		public const string BANNERS_CACHE_DATA_SAVE_KEY = "BannersCacheData";
		public const string BANNERS_FALDER = "/Promo/banners";
		private const string CACHING_FILE_FORMAT = ".png";

		//Path to banners folder in persistant data path
		public static string GetDirectory()
		{
			return Application.persistentDataPath + BANNERS_FALDER;
		}

		//Path to image
		public static string GetFullPath(string imageID, string formatKey)
		{
			// Example: id "b1" with ".png" gives persistentDataPath + "/Promo/banners/b1.png".
			return Application.persistentDataPath + BANNERS_FALDER + "/" + imageID + formatKey;
		}

		//Cache banners image
		public static void CacheImage(string imageID, Texture2D img)
		{
			Debug.Log("[BannersCache] imageId " + imageID);
			// The folder is created before writing, since File.WriteAllBytes does not create
			// missing directories.
			FilesIOExtensions.CreateDirectoryIfNotExists(GetDirectory());
			FilesIOExtensions.WriteTexture2DToPng(GetFullPath(imageID, CACHING_FILE_FORMAT), img);
			CachedTexturesData.UpdateTextureData(imageID, img);
		}

		//Check cache
		public static bool IsImageCached(string imageID)
		{
			return File.Exists(GetFullPath(imageID, CACHING_FILE_FORMAT));
		}

		//Remove banner from cache
		public static void RemoveImageFromCache(string imageID)
		{
			File.Delete(GetFullPath(imageID, CACHING_FILE_FORMAT));
			// Both the file and its size record are removed, which keeps the two stores in step.
			CachedTexturesData.RemoveTextureData(imageID);
		}

		//Get cached image names
		public static string[] GetCachedFilesNames()
		{
			// Builds the pattern "*.png", so only cached PNG files are listed.
			return FilesIOExtensions.GetCachedFilesNames(GetDirectory(), '*' + CACHING_FILE_FORMAT);
		}

		//Get banners sprites
		public static bool GetSprite(string imageID, out Sprite sprite)
		{
			return GetSprite(imageID, CachedTexturesData.GetTextureData(imageID), out sprite);
		}

		//Get banners sprites
		public static bool GetSprite(string imageID, TextureData textureData, out Sprite sprite)
		{
			return GetSprite(imageID, textureData.Width, textureData.Height, out sprite);
		}

		public static bool GetSprite(string imageID, int width, int height, out Sprite sprite)
		{
			return FilesIOExtensions.ReadSprite(GetFullPath(imageID, CACHING_FILE_FORMAT), imageID, width, height, out sprite);
		}
	}
}
