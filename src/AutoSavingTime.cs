/*
 * Keeps one DateTime in PlayerPrefs under SaveKey as an invariant-culture string, and parses it
 * back on the first read of StartTime while the cached value is default. IsLoaded treats
 * default(DateTime) as not set. Delete clears both the key and the cache. IsStarted compares the
 * stored time with TimeManager's clock once that clock is initialised.
 */
using UnityEngine;
using System;
using System.Globalization;

public class AutoSavingTime
{
    public string SaveKey;
    private DateTime _startTime;

    public AutoSavingTime(string saveKey)
    {
        Debug.Log("[AutoSavingTime] Create Event " + saveKey);
        SaveKey = saveKey;
    }

    public DateTime StartTime
    {
        set
        {
            _startTime = value;
            PlayerPrefs.SetString(SaveKey, value.ToString(CultureInfo.InvariantCulture));
        }
        get
        {
            if (_startTime == default(DateTime) && PlayerPrefs.HasKey(SaveKey))
            {
                _startTime = DateTime.Parse(PlayerPrefs.GetString(SaveKey), CultureInfo.InvariantCulture);
            }

            return _startTime;
        }
    }

    public bool IsLoaded => StartTime != default(DateTime);

    public void Delete()
    {
        Debug.LogError("[TimeEvent] Timer Delete " + SaveKey);
        PlayerPrefs.DeleteKey(SaveKey);
        _startTime = default(DateTime);
    }

    public bool IsStarted =>
        TimeManager.IsInited && DateTime.Compare(TimeManager.CurrentDateTime, StartTime) >= 0;
}
