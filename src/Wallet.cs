/*
 * Keeps currency balances in SafePlayerPrefs under string codes, and notifies listeners through
 * OnCurrencyChanged after each change. Spend and AddCurrency reject amounts that are not positive.
 * Save pushes the gold and soft balances to cloud storage. Load pulls each balance from the cloud
 * only when its local value is zero.
 */
using System;
using GALMEZA.Portable.Singletons;
using UnityEngine;

public static class Wallet
{
    public const string GOLD_PREFS_NAME = "GOLD";
    public const string SOFT_PREFS_NAME = "SOFT";
    public const string SLOT_KEY = "SLOT";

    /// <summary>
    /// Returns false and changes nothing when value is not positive or exceeds the balance. For
    /// example, with a balance of 5, Spend 7 returns false and leaves 5, while Spend 5 leaves 0.
    /// </summary>
    public static bool Spend(string currencyCode, int value)
    {
        if (value <= 0)
        {
            Debug.Log("Wallet Spend <= 0 " + value);
            return false;
        }

        var currency = SafePlayerPrefs.GetInt(currencyCode);
        var enoughCount = currency >= value;
        if (enoughCount)
        {
            currency -= value;

            SafePlayerPrefs.SetInt(currencyCode, currency);

            RaiseOnCurrencyChanged(currencyCode);
        }

        return enoughCount;
    }

    public static void AddCurrency(string currencyCode, int value)
    {
        // Zero or negative amounts return without a log or an event.
        if (value <= 0)
        {
            return;
        }
       
        Debug.LogWarning("[Wallet] -> Add: " + currencyCode + " " + value);
        
        var currency = SafePlayerPrefs.GetInt(currencyCode) + value;
        SafePlayerPrefs.SetInt(currencyCode, currency);

        RaiseOnCurrencyChanged(currencyCode);
    }

    public static int GetCurrency(string currencyCode)
    {
        return SafePlayerPrefs.GetInt(currencyCode);
    }

    public static event Action<string> OnCurrencyChanged;

    public static void RaiseOnCurrencyChanged(string currencyCode)
    {
        OnCurrencyChanged?.Invoke(currencyCode);
    }

    public static void Save()
    {
        CloudServicesManager.Instance.SaveData(GOLD_PREFS_NAME, GetCurrency(GOLD_PREFS_NAME));
        CloudServicesManager.Instance.SaveData(SOFT_PREFS_NAME, GetCurrency(SOFT_PREFS_NAME));
    }

    public static void Load()
    {
        // Only a zero local balance triggers a cloud load; any nonzero local value wins.
        if (SafePlayerPrefs.GetInt(GOLD_PREFS_NAME) == 0)
        {
            CloudServicesManager.Instance.LoadData(GOLD_PREFS_NAME, SetGold);
        }

        if (SafePlayerPrefs.GetInt(SOFT_PREFS_NAME) == 0)
        {
            CloudServicesManager.Instance.LoadData(SOFT_PREFS_NAME, SetSoft);
        }
    }

    private static void SetSoft(GP_Snapshot Snapshot)
    {
        Debug.Log("Cris " + FormatBytes(Snapshot.bytes));
        // An empty snapshot changes nothing; otherwise the first four bytes become the value.
        if (Snapshot.bytes.Length == 0)
            return;

        int value = BitConverter.ToInt32(Snapshot.bytes, 0);
        // Rechecked here so that a nonzero local balance present when the snapshot arrives is
        // kept.
        if (SafePlayerPrefs.GetInt((SOFT_PREFS_NAME)) == 0)
            SafePlayerPrefs.SetInt(SOFT_PREFS_NAME, value);
    }

    private static string FormatBytes(byte[] bytes)
    {
        // Builds a hex dump for logging; for example, bytes 0x0A and 0xFF give "|0A FF ".
        string value = "|";
        foreach (byte b in bytes)
        {
            value += String.Format("{0:X2} ", b);
        }

        return value;
    }

    /// <summary>
    /// Works the same as SetSoft, for the gold code.
    /// </summary>
    private static void SetGold(GP_Snapshot Snapshot)
    {
        Debug.Log("Gold " + FormatBytes(Snapshot.bytes));
        if (Snapshot.bytes.Length == 0)
            return;

        int value = BitConverter.ToInt32(Snapshot.bytes, 0);
        if (SafePlayerPrefs.GetInt(GOLD_PREFS_NAME) == 0)
            SafePlayerPrefs.SetInt(GOLD_PREFS_NAME, value);
    }
}
