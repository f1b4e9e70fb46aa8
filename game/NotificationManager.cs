/*
 * Forwards to the Android notification plugin, which Main uses to cancel pending alerts on open
 * and schedule one on close.
 */
using System;
using UnityEngine;
using Assets.SimpleAndroidNotifications;
using Assets.SimpleAndroidNotifications.Enums;

public static class NotificationManager {
    public static void Initialize () {
    }

    public static void CancelAll () {
        Assets.SimpleAndroidNotifications.NotificationManager.CancelAll ();
    }
    public static void Send (float delay, string title, string message, string action) {
        // The delay is in seconds, so 3600 becomes a one-hour TimeSpan.
        Assets.SimpleAndroidNotifications.NotificationManager.SendWithAppIcon (TimeSpan.FromSeconds (delay), title, message, Color.white, NotificationIcon.Microtap, false);
    }
}
