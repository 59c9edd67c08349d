// Stand-in for the ELAN local-notifications plugin (ELANNotification, ELANManager): nothing reaches
// the phone; scheduled notifications are kept in ELANManager.Scheduled and printed when set or
// cancelled.
using System;
using System.Collections.Generic;

public class ELANNotification
{
    public bool useSound;
    public bool useVibration;
    public string title;
    public string message;
    // Seconds from now.
    public int delay;

    public void send()
    {
        ELANManager.Scheduled.Add(this);
        Console.WriteLine("Notification set in " + delay + " s: " + title + " - " + message);
    }
}

public static class ELANManager
{
    public static readonly List<ELANNotification> Scheduled = new List<ELANNotification>();

    public static void CancelAllNotifications()
    {
        Console.WriteLine("Notifications cancelled: " + Scheduled.Count);
        Scheduled.Clear();
    }
}
