// Stand-in for the Android local-notification plugin (global LocalNotification): keeps the scheduled list in memory and logs each call; nothing is shown.
using System.Collections.Generic;
using UnityEngine;

public class LocalNotification
{
    public class Notification
    {
        public int Id;
        public long DelayMs;
        public string Title;
        public string Message;
    }

    static readonly List<Notification> scheduled = new List<Notification>();

    static LocalNotification()
    {
        StandIns.Player.OnReset += () => scheduled.Clear();
    }

    /// <summary>For tests: what is scheduled now.</summary>
    public static IReadOnlyList<Notification> Scheduled => scheduled;

    /// <summary>
    /// This stub keeps only the id, delay, title and message, and ignores the colour, sound,
    /// vibration, lights, icon, sound name and channel arguments, which the plugin applies to the
    /// notification it shows.
    /// </summary>
    public static void SendNotification(int id, long delayMs, string title, string message, Color32 bgColor, bool sound = true, bool vibrate = true, bool lights = true, string bigIcon = "", string soundName = null, string channel = "default")
    {
        scheduled.RemoveAll(n => n.Id == id);
        scheduled.Add(new Notification { Id = id, DelayMs = delayMs, Title = title, Message = message });
        Debug.Log("[Notification] scheduled " + id + " in " + delayMs / 1000 + " s: " + title + " / " + message);
    }

    public static void CancelNotification(int id)
    {
        scheduled.RemoveAll(n => n.Id == id);
        Debug.Log("[Notification] cancelled " + id);
    }

    public static void ClearNotifications()
    {
        scheduled.Clear();
        Debug.Log("[Notification] cleared");
    }
}
