using UnityEngine;

public class SafePlayerPrefs
{
    public const string CHECH_SUM_KEY = "CHECKSUM";
    #region Basic Methods
    public static int GenerateChecksum(string keyValue)
    {
        int hash = 0;
        foreach (char c in keyValue)
            hash = hash * 31 + c;
        return hash;
    }

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }
    public static void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(key);
        PlayerPrefs.DeleteKey(GenerateChecksum(CHECH_SUM_KEY + key).ToString());
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.SetInt(GenerateChecksum(CHECH_SUM_KEY+ key).ToString(), GenerateChecksum(value));
    }
    public static string GetString(string key, string defaultValue ="")
    {
        string value = defaultValue;
        value = PlayerPrefs.GetString(key, defaultValue);
        int checkSum = PlayerPrefs.GetInt(GenerateChecksum(CHECH_SUM_KEY + key).ToString());
        if (GenerateChecksum(value) != checkSum)
        {
            value = defaultValue;
        }
        return value;
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.SetInt(GenerateChecksum(CHECH_SUM_KEY + key).ToString(), value.GetHashCode());
    }
    public static int GetInt(string key, int defaultValue = 0)
    {
        int value = defaultValue;
        value = PlayerPrefs.GetInt(key, defaultValue);
        int checkSum = PlayerPrefs.GetInt(GenerateChecksum(CHECH_SUM_KEY + key).ToString());
        if (checkSum != defaultValue && value.GetHashCode() != checkSum)
        {
            Debug.LogError(key + " Has Been Modified");
            value = defaultValue;
        }
        return value;
    }

    public static void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
        PlayerPrefs.SetInt(GenerateChecksum(CHECH_SUM_KEY + key).ToString(), value.GetHashCode());
    }
    public static float GetFloat(string key, float defaultValue = 0)
    {
        float value = defaultValue;
        value = PlayerPrefs.GetFloat(key, defaultValue);
        int checkSum = PlayerPrefs.GetInt(GenerateChecksum(CHECH_SUM_KEY + key).ToString());
        if (checkSum != defaultValue && value.GetHashCode() != checkSum)
        {
            value = defaultValue;
#if UNITY_EDITOR
            Debug.LogError(key + " Has Been Modified");
#endif
        }
        return value;
    }
    #endregion
}
