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
		serializer.Serialize(stream, seriatlSettings);
		stream.Close();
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
			return default(SettingsSerializable);
		}

		var stream = new FileStream(fullPath, FileMode.Open);
		SettingsSerializable settingsSerializable = (SettingsSerializable)serializer.Deserialize(stream);
		stream.Close();
		return settingsSerializable;
	}

	public static bool Load()
	{
		if (!File.Exists(fullPath))
		{
			return false;
		}

		var stream = new FileStream(fullPath, FileMode.Open);
		XmlSerializer serializer = new XmlSerializer(typeof(SettingsSerializable));
		SettingsSerializable settingsSerializable = (SettingsSerializable)serializer.Deserialize(stream);
		SettingsController.Instance.SetupSettings(settingsSerializable);
		Debug.Log("[SaveLoadSetting] Deserialization..." + settingsSerializable);
		stream.Close();

		return true;
	}

	public static SettingsSerializable GetSettings()
	{
		XmlSerializer serializer = new XmlSerializer(typeof(SettingsSerializable));

		if (!File.Exists(fullPath))
		{
			return default(SettingsSerializable);
		}

		var stream = new FileStream(fullPath, FileMode.Open);
		SettingsSerializable settingsSerializable = (SettingsSerializable)serializer.Deserialize(stream);
		stream.Close();
		return settingsSerializable;
	}
}
