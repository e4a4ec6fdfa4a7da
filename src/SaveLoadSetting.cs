/*
 * Stores game settings as an XML file named settings.xml in the platform's persistent data folder.
 * Save overwrites the file, and LoadSettings and GetSettings read it back. Load reads the file and
 * hands the result to the settings controller.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using GALMEZA.Portable.Singletons;
using UnityEngine;

internal static class SaveLoadSetting
{
	private static readonly String filename = "settings.xml";

	private static string fullPath => Application.persistentDataPath + Path.DirectorySeparatorChar + filename;

	public static void Save(SettingsSerializable seriatlSettings)
	{
		Debug.Log("[SaveLoadSetting] Serialization..." + seriatlSettings);
		XmlSerializer serializer = new XmlSerializer(typeof(SettingsSerializable));
		var stream = new FileStream(fullPath, FileMode.Create);
		try
		{
			using (stream)
			{
				serializer.Serialize(stream, seriatlSettings);
			}
		}
		catch
		{
			// The using block has already closed the stream, so a file left half written by a
			// failed serialization can be deleted before the exception is rethrown.
			File.Delete(fullPath);
			throw;
		}
	}
	

	public static bool IsExist()
	{
		return File.Exists(fullPath);
	}


	public static SettingsSerializable LoadSettings()
	{
		XmlSerializer serializer = new XmlSerializer(typeof(SettingsSerializable));

		if (!File.Exists(fullPath))
		{
			// A missing file yields the type's default value instead of an exception.
			return default(SettingsSerializable);
		}

		using (var stream = new FileStream(fullPath, FileMode.Open))
		{
			SettingsSerializable settingsSerializable = (SettingsSerializable)serializer.Deserialize(stream);
			return settingsSerializable;
		}
	}

	public static bool Load()
	{
		if (!File.Exists(fullPath))
		{
			return false;
		}

		SettingsSerializable settingsSerializable;
		using (var stream = new FileStream(fullPath, FileMode.Open))
		{
			XmlSerializer serializer = new XmlSerializer(typeof(SettingsSerializable));
			try
			{
				settingsSerializable = (SettingsSerializable)serializer.Deserialize(stream);
			}
			catch (InvalidOperationException)
			{
				return false;
			}
		}
		// The controller is updated only after the file has been read and closed without error.
		SettingsController.Instance.SetupSettings(settingsSerializable);
		Debug.Log("[SaveLoadSetting] Deserialization..." + settingsSerializable);

		return true;
	}

	public static SettingsSerializable GetSettings()
	{
		XmlSerializer serializer = new XmlSerializer(typeof(SettingsSerializable));

		if (!File.Exists(fullPath))
		{
			return default(SettingsSerializable);
		}

		using (var stream = new FileStream(fullPath, FileMode.Open))
		{
			SettingsSerializable settingsSerializable = (SettingsSerializable)serializer.Deserialize(stream);
			return settingsSerializable;
		}
	}
}
