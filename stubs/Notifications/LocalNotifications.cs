// Stand-in for the device's local notifications: scheduling and cancelling go to Host.Log.
using System;
using UnityEngine;

namespace Notifications
{
    public static class LocalNotifications
    {
        public static void Schedule(string title, string text, DateTime when)
        {
            Host.Log.Add("Notification " + title + " at " + when.ToString("yyyy-MM-dd HH:mm"));
        }

        public static void CancelAll()
        {
            Host.Log.Add("Notifications cancelled");
        }
    }
}
