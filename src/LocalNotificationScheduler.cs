using System;
using System.Collections.Generic;
using Assets.SimpleAndroidNotifications;
using UnityEngine;

/// <summary>
/// Schedules the device's local notifications by name, each name with its own title and text.
/// </summary>
public class LocalNotificationScheduler : MonoBehaviour
{
    public static LocalNotificationScheduler Instance { get; private set; }

    /// <summary>
    /// Title and text per notification name: GameController's reminders and the potions'
    /// scheduled_notification_name.
    /// </summary>
    private static readonly Dictionary<string, string[]> texts = new Dictionary<string, string[]>
    {
        { "max_offline_time_reached", new[] { "Your mages are tired", "Offline farming is full, come back to collect your coins!" } },
        { "come_back_next_day", new[] { "A new day has begun", "Your mages are waiting, come back and keep fighting!" } },
        { "potion_coins_ended", new[] { "Coins Potion is over", "Drink another one to keep doubling your coins!" } },
        { "potion_mage_staff_ended", new[] { "Mage Staff Potion is over", "Drink another one to power up your staff again!" } },
    };

    private int nextId;

    private void Awake()
    {
        if (Instance != null)
        {
            DestroyImmediate(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void ScheduleNotification(string name, DateTime when)
    {
        NotificationManager.Send(++nextId, when - DateTime.Now, texts[name][0], texts[name][1]);
    }

    public void CancelAllNotifications()
    {
        NotificationManager.CancelAll();
    }
}
