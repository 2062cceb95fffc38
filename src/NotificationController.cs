using System;
using Assets.SimpleAndroidNotifications;
using UnityEngine;

/// <summary>
/// Schedules the phone's local notifications.
/// </summary>
public class NotificationController : MonoBehaviour
{
    public static NotificationController instance { get; private set; }

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Shows the notification delaySec seconds from now, with the application's icon tinted by
    /// color.
    /// </summary>
    public void SendNotification(double delaySec, string title, string message, Color color)
    {
        NotificationManager.SendWithAppIcon(TimeSpan.FromSeconds(delaySec), title, message, color);
    }
}
