// Stands in for the Android local-notifications plug-in behind LocalNotificationScheduler (whose
// NotificationParams and NotificationIcon are in src/Assets/SimpleAndroidNotifications): it keeps
// and prints what is scheduled until a cancel. It takes plain values because this assembly cannot
// see the game's NotificationParams.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public class ScheduledNotification
    {
        public DateTime when;
        public string title;
        public string message;
    }

    public static class NotificationManager
    {
        /// <summary>
        /// Pending notifications, for tests to read.
        /// </summary>
        public static readonly List<ScheduledNotification> scheduled = new List<ScheduledNotification>();

        static NotificationManager()
        {
            Engine.onReset += scheduled.Clear;
        }

        public static void Send(int id, TimeSpan delay, string title, string message)
        {
            ScheduledNotification notification = new ScheduledNotification { when = DateTime.Now.Add(delay), title = title, message = message };
            scheduled.Add(notification);
            Debug.Log("[Notifications] scheduled #" + id + " at " + notification.when.ToString("yyyy-MM-dd HH:mm:ss") + ": " + title + " - " + message);
        }

        public static void CancelAll()
        {
            Debug.Log("[Notifications] cancelled all (" + scheduled.Count + ")");
            scheduled.Clear();
        }
    }
}
