/*
 * Schedules one local notification through ELAN, cancelling all pending ones first.
 * SetGiftNotification converts a target time into a delay in seconds.
 */
using UnityEngine;

public static class NotificationManager
{
	private static ELANNotification notification;

	public static void SetNotification(string title, string message, int delay)
	{
		CancelLocalNotifcations ();
		notification = new ELANNotification ();

		notification.useSound = true;
		notification.useVibration = true;
		notification.title = title;
		notification.message = message;
		notification.delay = delay;
		notification.send ();
	}

	public static void CancelLocalNotifcations()
	{
		ELANManager.CancelAllNotifications ();
	}

	public static void ResetGiftNotification(string title, string message, int delay)
	{
		CancelLocalNotifcations();
		SetNotification(title, message, delay);
	}
	
	public static void SetGiftNotification(System.DateTime time)
	{
		// The time is compared with UtcNow, so it should be a UTC time; a past or current time
		// schedules nothing.
		var diff = time - System.DateTime.UtcNow;
		if(diff.TotalSeconds <= 0) return;
		
		// Truncates the fraction, e.g. 90.7 seconds becomes a delay of 90.
		int seconds = (int) diff.TotalSeconds;
		if(Settings.Reminders)
		{
			ResetGiftNotification("Free Gift Ready!", "Return to Hammer Time to claim your free gift!", seconds);
		}
	}
}
