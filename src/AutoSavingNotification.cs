/*
 * Wraps one scheduled Android local notification whose id is kept in PlayerPrefs under SaveKey, so
 * the id survives restarts. The NotificationId getter reads the stored id when the cached value is
 * zero. Create schedules a notification and stores the returned id. Delete cancels the
 * notification when an id is known, then clears both the key and the cache.
 */
using UnityEngine;
using SA.Common.Pattern;

public class AutoSavingNotification
{
    public const int DAY_LONG_SECONDS = 60 * 1440;
    public string SaveKey;
    private int _notificationId;

    public AutoSavingNotification(string saveKey)
    {
        Debug.Log("[AutoSavingTime] Create Event " + saveKey);
        SaveKey = saveKey;
    }

    public int NotificationId
    {
        set
        {
            _notificationId = value;
            PlayerPrefs.SetInt(SaveKey, value);
        }
        get
        {
            if (_notificationId == 0 && PlayerPrefs.HasKey(SaveKey))
            {
                _notificationId = PlayerPrefs.GetInt(SaveKey);
            }

            return _notificationId;
        }
    }

    public void Create(string title, string message, int seconds)
    {
        NotificationId = AndroidNotificationManager.Instance.ScheduleLocalNotification(title, message, seconds);
    }

    /// <summary>
    /// Zero means no notification, so an id of zero from the scheduler reads as not loaded.
    /// </summary>
    public bool IsLoaded => NotificationId != 0;

    public void Delete()
    {
        Debug.LogWarning("[TimeEvent] Timer Delete " + SaveKey);
        if (IsLoaded)
        {
            AndroidNotificationManager.Instance.CancelLocalNotification(NotificationId, true);
        }

        PlayerPrefs.DeleteKey(SaveKey);
        _notificationId = 0;
    }
}
