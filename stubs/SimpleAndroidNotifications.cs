// Stand-in for Assets.SimpleAndroidNotifications (Android local-notification plugin): NotificationManager records what is scheduled instead of asking the phone.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    /// <summary>A notification waiting to be shown.</summary>
    public class ScheduledNotification
    {
        public TimeSpan Delay;
        public string Title;
    }

    /// <summary>
    /// The plugin's enums (NotificationIcon, NotificationExecuteMode) ship in the game's own
    /// folder (src/Assets/SimpleAndroidNotifications/Enums.cs), which this library cannot see, so
    /// the calls here take none of them.
    /// </summary>
    public static class NotificationManager
    {
        /// <summary>The notifications scheduled and not cancelled, in the order they were sent.</summary>
        public static readonly List<ScheduledNotification> Scheduled = new List<ScheduledNotification>();

        /// <summary>Schedules a notification shown with the application's icon.</summary>
        public static void SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor)
        {
            Scheduled.Add(new ScheduledNotification { Delay = delay, Title = title });
            Console.Error.WriteLine("[Notification] in " + delay + ": " + title + " " + message);
        }

        public static void CancelAll()
        {
            Scheduled.Clear();
        }
    }
}
