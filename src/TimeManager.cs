/*
 * Keeps a game clock taken from the Date header of an HTTP response, and uses the last saved value
 * until that request succeeds. The stored base time is paired with the unscaled game time at which
 * it was set, and CurrentDateTime adds the seconds elapsed since then. Awake loads the saved time
 * and starts a fetch; resuming from pause starts another fetch when none is running. A successful
 * fetch records the first launch, saves the time, sets IsInited and raises OnTimeInited.
 * SetTimeScale also decides between pause requests by priority.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Cache;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Portable.Singletons;
using UnityEngine;

public class TimeManager :  AutoSingletonMonoBehaviour<TimeManager>
{
    /// <summary>
    /// Setting the base also records Time.unscaledTime, so the clock advances in real time from
    /// then on; for example, a base set at unscaledTime 10 and read at 70 gives the base plus 60
    /// seconds.
    /// </summary>
    static DateTime _currentDateTime
    {
        get => m_currentDateTime;
        set
        {
            m_currentDateTime = value;
            setTime = Time.unscaledTime;
        }
    }

    public static  DateTime CurrentDateTime => _currentDateTime.AddSeconds(Time.unscaledTime - setTime);

    private static DateTime m_currentDateTime;
    public static bool IsInited;
    public static Action<DateTime> OnTimeUpdate = (time =>
    {
        Debug.Log(time);
    });

    public const string FIRST_LAUNCH_KEY = "FIRST_LAUNCH_KEY";

    public override  void Awake()
    {
        base.Awake();
        SetDefault();
        if (_getTime != null)
        {
            return;
        }
        _getTime = GetTime();
        StartCoroutine(GetTime());
    }

    public static void RegisterFirstLaunch()
    {
        // The first launch is stamped only when no save data and no recorded launch exist.
        if (!GALMEZA.Game.SaveLoadModule.SaveController.IsAnySaveExist() && !PlayerPrefs.HasKey(FIRST_LAUNCH_KEY))
        {
            PlayerPrefs.SetString(FIRST_LAUNCH_KEY, CurrentDateTime.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
    }

    public static DateTime GetFirstLaunchTime()
    {
        if (PlayerPrefs.HasKey(FIRST_LAUNCH_KEY))
            return DateTime.Parse(PlayerPrefs.GetString(FIRST_LAUNCH_KEY), System.Globalization.CultureInfo.InvariantCulture);

        // When no launch is stored, the current time is saved and returned, so later calls agree
        // with it.
        PlayerPrefs.SetString(FIRST_LAUNCH_KEY, CurrentDateTime.ToString(System.Globalization.CultureInfo.InvariantCulture));
        Debug.LogError("!HasKey(FIRST_LAUNCH_KEY)");
        
        return CurrentDateTime;
    }

    public void AddMinutes(int minutes)
    {
        // Moves the clock forward by setting a new base from the current time, which also resets
        // setTime.
        _currentDateTime = CurrentDateTime.AddMinutes(minutes);
    }

    private void OnApplicationPause(bool state)
    {
        // Going into pause does nothing; only resuming triggers a refetch.
        if (state)
        {
            return;
        }
        if (_getTime != null)
        {
            return;
        }
        _getTime = GetTime();
        StartCoroutine(GetTime());
    }

    public static event Action OnTimeInited;
    public static float setTime =0;

    public IEnumerator GetTime()
    {
        var myHttpWebRequest = (HttpWebRequest) WebRequest.Create("http://www.microsoft.com");
        
        IAsyncResult asyncResult;
        try
        {
            asyncResult = myHttpWebRequest.BeginGetResponse(null, null);
        }
        catch (Exception e)
        {
            _getTime = null;
            Debug.LogWarning("[TimeManager] Cant connect to time server; Message:" + e.Message);
            yield break;
        }
        var startTime = Time.realtimeSinceStartup;
        // Polls each frame until the response completes or the request's Timeout, in milliseconds,
        // has passed in real time.
        while (!asyncResult.IsCompleted && Time.realtimeSinceStartup - startTime < myHttpWebRequest.Timeout / 1000f)
            yield return null;
        if (!asyncResult.IsCompleted)
            myHttpWebRequest.Abort();
        WebResponse response=null;
        try
        {
            response = myHttpWebRequest.EndGetResponse(asyncResult);
        }
        catch (Exception e)
        {
            _getTime = null;
            Debug.LogWarning("[TimeManager] Cant connect to time server; Message:" + e.Message);
            yield break;
        }
        var todaysDates = response.Headers["date"];
        response.Close();
        // The header is parsed in the fixed GMT format of HTTP dates, and AssumeUniversal reads it
        // as UTC.
        _currentDateTime = DateTime.ParseExact(todaysDates,
            "ddd, dd MMM yyyy HH:mm:ss 'GMT'",
            System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat,
            System.Globalization.DateTimeStyles.AssumeUniversal);
        // These steps use the fetched time for the first-launch stamp and the saved value before
        // listeners hear OnTimeInited.
        RegisterFirstLaunch();
        Serrialize();
        IsInited = true;
        if (OnTimeInited != null)
            OnTimeInited();
        _getTime = null;
    }

    public const string TIME_KEY = "TIME_MANAGER";
    
    public void Serrialize()
    {
        Debug.Log("[TimeManager] -> Serrialize " + _currentDateTime);
        SafePlayerPrefs.SetString(TIME_KEY, _currentDateTime.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    public void SetDefault()
    {
        if (!IsInited)
        {
            // Before any fetch succeeds, the saved time is used; with nothing saved, the fallback
            // is CurrentDateTime, which on first use is DateTime's minimum plus the elapsed
            // unscaled seconds.
            _currentDateTime = DateTime.Parse(SafePlayerPrefs.GetString(TIME_KEY, CurrentDateTime.ToString(System.Globalization.CultureInfo.InvariantCulture)), System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    private IEnumerator _getTime;
    /// <summary>
    /// Holds one entry per outstanding pause; duplicate priorities are kept, and each resume
    /// removes one entry.
    /// </summary>
    private static List<int> PausePriority = new List<int>();

    public void SetTimeScale(float scale)
    {
        SetTimeScale(scale,0);
    }
    public static void SetTimeScale(float scale, int priority = 0)
    {

        // A scale of 0 adds a pause entry; any other scale removes one matching entry.
        if (scale == 0)
            PausePriority.Add(priority);
        else
            PausePriority.Remove(priority);
        
        // The request is ignored while a higher-priority pause is outstanding; for example, with
        // pauses at 1 and 5, a resume at priority 1 removes its entry but time stays stopped
        // because 5 is higher.
        if(PausePriority.Any(x => x>priority))
            return;
        
        Time.timeScale = scale;
    }
}
