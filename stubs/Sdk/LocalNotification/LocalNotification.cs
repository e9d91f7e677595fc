// Stand-in for the local notification plug-in (LocalNotification): a device has no notification
// centre here, so the pending notifications are only kept, by id, until cancelled.
using System.Collections.Generic;

public static class LocalNotification
{
    class Pending
    {
        public string title;
        public string message;
        public int seconds;
    }

    static readonly Dictionary<int, Pending> pending = new Dictionary<int, Pending>();

    /// <summary>Schedules a notification in the given number of seconds; the same id replaces the earlier one.</summary>
    public static void SetLocalNotificationInterval(int id, string title, string message, int seconds)
    {
        pending[id] = new Pending { title = title, message = message, seconds = seconds };
    }

    public static void CancelLocalNotification(int id)
    {
        pending.Remove(id);
    }
}
