/*
 * Test buttons: one schedules an Android local notification with a delay argument of 10, the other
 * cancels all pending notifications.
 */
using SA.Common.Pattern;
using UnityEngine;

public class LocalNotificationUIController : MonoBehaviour {
	public void LocalNotify() {
		Singleton<AndroidNotificationManager>.Instance.ScheduleLocalNotification("Notification", "10 second", 10);
	}

	public void ClearAll() {
		Singleton<AndroidNotificationManager>.Instance.CancelAllLocalNotifications();
	}
}
