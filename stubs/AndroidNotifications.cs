// Stand-in for the notification service (Unity's mobile notifications, Unity.Notifications.Android):
// nothing is scheduled on a device; a sent notification is printed.
using System;

namespace Unity.Notifications.Android {

	public class AndroidNotification {
		public string Text;
		public DateTime FireTime;
		public TimeSpan RepeatInterval;
	}

	public static class AndroidNotificationCenter {
		public static void CancelAllNotifications () {
			Console.WriteLine ("Notifications: all cancelled");
		}

		public static void SendNotification (AndroidNotification notification, string channelId) {
			Console.WriteLine ("Notifications: fires " + notification.FireTime + ", repeats every " + notification.RepeatInterval + ": " + notification.Text);
		}
	}
}
