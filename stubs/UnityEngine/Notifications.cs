// Stand-in for the Unity engine's local notifications (NotificationServices, LocalNotification): there is
// no device to show them, so each scheduled, cleared or cancelled notification is logged.
using System;

namespace UnityEngine
{
	// The repeat intervals the scripts name, with Unity's values.
	public enum CalendarUnit
	{
		Month = 8,
		Day = 16,
		Week = 256,
	}

	public class LocalNotification
	{
		public DateTime fireDate { get; set; }
		public string alertBody { get; set; }
		public CalendarUnit repeatInterval { get; set; }
	}

	public static class NotificationServices
	{
		public static void ScheduleLocalNotification(LocalNotification notification)
		{
			Debug.Log("Notification scheduled: \"" + notification.alertBody + "\" at " + notification.fireDate.ToString("yyyy-MM-dd HH:mm")
				+ (notification.repeatInterval != 0 ? ", every " + notification.repeatInterval : ""));
		}

		public static void ClearLocalNotifications()
		{
			Debug.Log("Notifications cleared");
		}

		public static void CancelAllLocalNotifications()
		{
			Debug.Log("Notifications cancelled");
		}
	}
}
