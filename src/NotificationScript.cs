using System;
using UnityEngine;
using Notifications;

/// <summary>
/// Schedules and cancels the device's local reminders.
/// </summary>
public class NotificationScript : MonoBehaviour
{
    /// <summary>
    /// Daily reminders 1, 3 and 7 days from now.
    /// </summary>
    public void AllNotif()
    {
        LocalNotifications.Schedule("Reminder", "Your daily gift is waiting!", DateTime.Now.AddDays(1));
        LocalNotifications.Schedule("Reminder", "New records are waiting for you!", DateTime.Now.AddDays(3));
        LocalNotifications.Schedule("Reminder", "We miss you! Come back and play!", DateTime.Now.AddDays(7));
    }

    /// <summary>
    /// One reminder when the lives are refilled, 30 minutes from now.
    /// </summary>
    public void LifeNotifications()
    {
        LocalNotifications.Schedule("Reminder", "Your lives are refilled!", DateTime.Now.AddMinutes(30));
    }

    public void CancelALL()
    {
        LocalNotifications.CancelAll();
    }
}
