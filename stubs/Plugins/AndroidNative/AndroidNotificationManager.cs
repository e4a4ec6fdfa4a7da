// Stand-in for the Android native plugin's AndroidNotificationManager: local notifications are kept
// (id, title, message, due time) until cancelled; each schedule, cancel and toast is written to the log.
using System;
using System.Collections.Generic;
using SA.Common.Pattern;
using UnityEngine;

public class AndroidNotificationManager : Singleton<AndroidNotificationManager>
{
    struct LocalNotification
    {
        public string Title;
        public string Message;
        public DateTime Due;
    }

    readonly Dictionary<int, LocalNotification> _scheduled = new Dictionary<int, LocalNotification>();
    int _lastId;

    public int ScheduleLocalNotification(string title, string message, int seconds)
    {
        _lastId++;
        _scheduled[_lastId] = new LocalNotification { Title = title, Message = message, Due = DateTime.Now.AddSeconds(seconds) };
        Debug.Log("[Notification] scheduled " + _lastId + " in " + seconds + " s: " + title + " / " + message);
        return _lastId;
    }

    public void CancelLocalNotification(int id, bool clearFromPrefs)
    {
        _scheduled.Remove(id);
        Debug.Log("[Notification] cancelled " + id);
    }

    public void CancelAllLocalNotifications()
    {
        _scheduled.Clear();
        Debug.Log("[Notification] cancelled all");
    }

    public void ShowToastNotification(string text)
    {
        Debug.Log("[Toast] " + text);
    }
}
