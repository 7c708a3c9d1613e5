using UnityEngine;
using System;
using Unity.Notifications.Android;

/// <summary>
/// The weekly reminder that asks the player to come back.
/// </summary>
public class PhoenixNotification : MonoBehaviour {

	public static PhoenixNotification Instance;

	const string ChannelId = "reminder";

	private void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Cancels the scheduled reminder and, when isOn, schedules one a week from now, repeating weekly.
	/// </summary>
	public void SetWeeklyNotification(bool isOn)
	{
		AndroidNotificationCenter.CancelAllNotifications ();
		if (isOn) {
			AndroidNotification notification = new AndroidNotification ();
			notification.Text = PlayerManagment.LocalNotiLeaveMsg;
			notification.FireTime = DateTime.Now.AddDays (7);
			notification.RepeatInterval = TimeSpan.FromDays (7);
			AndroidNotificationCenter.SendNotification (notification, ChannelId);
		}
	}
}
