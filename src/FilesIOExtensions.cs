/*
 * Static file helpers for cached images. They list file names without extensions, write a texture
 * as PNG, and read an image file back into a texture or a centered sprite.
 */
using System;
using System.IO;
using UnityEngine;

//Additinal class for read and write images
public static class FilesIOExtensions
{
	public const string PNG_KEY = ".png";
	public const string RIGHT_SLASH = "/";
	public const char ASTERISK_SYMBOL = '*';

	//Загружаем имена кешированных файлов из папки baners
	public static string[] GetCachedFilesNames(string directory, string searchPattern)
	{
		// Directory.GetFiles throws DirectoryNotFoundException when the directory is missing.
		var files = Directory.GetFiles(directory, searchPattern);
		string[] fileNames = new string[files.Length];
		for(int i =0; i != files.Length; i++)
		{
			fileNames[i] = Path.GetFileNameWithoutExtension(files[i]);
		}
		return fileNames;
	}

	//Convert image to bytes
	public static void WriteTexture2DToPng (string filename, Texture2D img)
	{
		var bytes = img.EncodeToPNG();
		File.WriteAllBytes(filename, bytes);
	}

	//Read bytes
	public static Texture2D ReadTexture2D(string path, string imageID, int width, int height)
	{
		byte[] bytes = File.ReadAllBytes(path);
		Texture2D texture = new Texture2D(width, height);
		// LoadImage resizes the texture to the decoded image, so width and height only set its
		// initial size.
		texture.LoadImage(bytes);
		return texture;
	}

	//Convert bytes to sprites
	public static bool ReadSprite(string path, string imageID, int width, int height, out Sprite sprite)
	{
		// Any failure, such as a missing file, is logged and reported as false with a null sprite
		// instead of being thrown.
		try
		{
			Texture2D texture = ReadTexture2D(path, imageID, width, height);
			// The pivot (0.5, 0.5) centers the sprite on the whole texture.
			sprite = Sprite.Create(texture, new Rect(0f,0f,texture.width, texture.height), new Vector2(0.5f,0.5f));
			return true;
		}
		catch(Exception e)
		{
			Debug.Log("Failed to load sprite : " + e.ToString());
			sprite = null;
			return false;
		}
	}
	//Create directory
	public static void CreateDirectoryIfNotExists(string dirPath)
	{
		DirectoryInfo folder = new DirectoryInfo(dirPath);
		if(!folder.Exists)
		{
			folder.Create();
		}
	}
}
