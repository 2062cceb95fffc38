// Stand-in for Assets.SimpleAndroidNotifications (Android local-notification plugin): NotificationManager records what is scheduled instead of asking the phone.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    /// <summary>A notification waiting to be shown.</summary>
    public class ScheduledNotification
    {
        public int Id;
        public TimeSpan Delay;
        /// <summary>Machine clock (UTC) when it was scheduled plus Delay.</summary>
        public DateTime DueUtc;
        public string Title;
        public string Message;
        public Color SmallIconColor;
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

        private static int _lastId;

        /// <summary>Schedules a notification shown with the application's icon; returns its id.</summary>
        public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor)
        {
            var notification = new ScheduledNotification
            {
                Id = ++_lastId,
                Delay = delay,
                DueUtc = DateTime.UtcNow + delay,
                Title = title,
                Message = message,
                SmallIconColor = smallIconColor
            };
            Scheduled.Add(notification);
            Console.Error.WriteLine("[Notification] in " + delay + ": " + title + " " + message);
            return notification.Id;
        }

        public static void Cancel(int id)
        {
            Scheduled.RemoveAll(n => n.Id == id);
        }

        public static void CancelAll()
        {
            Scheduled.Clear();
        }
    }
}
