/*
 * Schedules a time window kept in PlayerPrefs. The start is Wait minutes after TimeManager's
 * current time and the end is Duration minutes after the start; both are saved as
 * invariant-culture strings under SaveKey and SaveKey + "_END". Initialization drops any pending
 * delayed creation, then loads saved times or creates new ones. If TimeManager's clock is not
 * ready, creation waits for OnTimeInited and then stores only the start. Until that clock is
 * initialised, the query methods return -1, "Error." or false.
 */
using System;
using System.Globalization;
using UnityEngine;

public class TimeEvent
{
    public const string EndPostFix = "_END";
    public const int DAY_LONG = 1440;
    public string SaveKey;
    public float Wait;
    public float Duration;

    /// <summary>
    /// A negative Duration, which is the default -1, means IsEnded never reports the event as
    /// ended.
    /// </summary>
    public TimeEvent(string saveKey, float wait = 0, float eventDuration = -1)
    {
        SaveKey = saveKey;
        Wait = wait;
        Duration = eventDuration;
    }

    public string EndSaveKey => SaveKey + EndPostFix;

    public DateTime StartTime { get; private set; }
    public DateTime EndTime { get; private set; }

    public bool IsInited => StartTime != default(DateTime);

    public void Initialization(bool notify = false)
    {
        Dispose();
        if (!Load())
            Create(notify);
    }

    /// <summary>
    /// Returns true whenever the start key exists; if the end key is missing, EndTime keeps its
    /// previous value.
    /// </summary>
    public bool Load()
    {
        if (PlayerPrefs.HasKey(SaveKey))
        {
            StartTime = DateTime.Parse(PlayerPrefs.GetString(SaveKey), CultureInfo.InvariantCulture);
            if (PlayerPrefs.HasKey(EndSaveKey))
            {
                EndTime = DateTime.Parse(PlayerPrefs.GetString(EndSaveKey), CultureInfo.InvariantCulture);
            }

            return true;
        }

        return false;
    }

    public void Create(bool notify)
    {
        if (TimeManager.IsInited)
        {
            StartTime = TimeManager.CurrentDateTime.AddMinutes(Wait);
            EndTime = StartTime.AddMinutes(Duration);
            PlayerPrefs.SetString(SaveKey, StartTime.ToString(CultureInfo.InvariantCulture));
            PlayerPrefs.SetString(EndSaveKey, EndTime.ToString(CultureInfo.InvariantCulture));
        }
        else
        {
            TimeManager.OnTimeInited += DelayedTimerInitialization;
        }
    }

    private void DelayedTimerInitialization()
    {
        // Unsubscribing first makes the handler run once per subscription.
        TimeManager.OnTimeInited -= DelayedTimerInitialization;
        StartTime = TimeManager.CurrentDateTime.AddMinutes(Wait);
        PlayerPrefs.SetString(SaveKey, StartTime.ToString(CultureInfo.InvariantCulture));
    }

    public void Dispose()
    {
        TimeManager.OnTimeInited -= DelayedTimerInitialization;
    }

    public void Delete()
    {
        PlayerPrefs.DeleteKey(SaveKey);
    }

    public float SecondsFromStart()
    {
        if (TimeManager.IsInited)
        {
            return (StartTime - TimeManager.CurrentDateTime).Seconds;
        }
        return -1;
    }

    public int SecondsToStart()
    {
        if (TimeManager.IsInited)
        {
            // Positive before the start and negative after it; for example, a start 90 seconds
            // ahead gives 90.
            return (int)(StartTime - TimeManager.CurrentDateTime).TotalSeconds;
        }
        return -1;
    }

    public int SecondsToEnd()
    {
        if (TimeManager.IsInited)
        {
            // The end is recomputed from StartTime and Duration rather than read from EndTime.
            return (int)(StartTime.AddMinutes(Duration) - TimeManager.CurrentDateTime).TotalSeconds;
        }
        return -1;
    }

    public int MinutesFromStart()
    {
        // The value is truncated toward zero, so 59 seconds after the start still counts as 0
        // minutes.
        if (TimeManager.IsInited)
            return (int)(TimeManager.CurrentDateTime - StartTime).TotalMinutes;
        else
            return -1;
    }

    public string SecondsToEndString()
    {
        if (TimeManager.IsInited)
        {
            TimeSpan t = StartTime.AddMinutes(Duration) - TimeManager.CurrentDateTime;
            // Hours leaves out whole days, and the fields are not zero-padded; for example, 1 h 5
            // min 3 s formats as "1:5:3".
            return string.Format("{0}:{1}:{2}", t.Hours, t.Minutes, t.Seconds);
        }
        return "Error.";
    }

    public bool IsStarted()
    {
        return TimeManager.IsInited && DateTime.Compare(TimeManager.CurrentDateTime, StartTime) >= 0;
    }

    public bool IsEnded()
    {
        // With Duration 60 the event ends only once 61 whole minutes have passed, because the
        // comparison is strict on truncated minutes.
        return (TimeManager.IsInited && ((Duration > 0) && MinutesFromStart() > Duration));
    }

    public bool IsActive()
    {
        return IsStarted() && !IsEnded();
    }
}
