// Stand-in for the game's wrapper over the phone's local-notification service (there is no device
// here): it logs what it would cancel or schedule.
using System;
using System.Globalization;
using UnityEngine;

public class NotificationManager
{
    static NotificationManager s_Instance;

    NotificationManager() { }

    public static NotificationManager GetInstance() { return s_Instance ?? (s_Instance = new NotificationManager()); }

    public void notification_cancel(int id)
    {
        Debug.Log("NotificationManager (stand-in): would cancel notification " + id);
    }

    public void notification_free_spin(DateTime when)
    {
        Debug.Log("NotificationManager (stand-in): would schedule the free-spin notification at "
            + when.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
    }
}
