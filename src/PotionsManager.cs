/*
 * Counts down each potion's remaining time, kept as a named TimeSpan in persistent data, and
 * switches a potion off when its time runs out. On start and on resume it first subtracts the time
 * since the last logout. A coroutine then takes one second off every stored timer per tick and
 * raises onTimerUpdate. A timer at or below zero clears the potion's isActive flag and is removed,
 * so only running potions keep an entry.
 */
using System.Collections;
using System.Collections.Generic;
using QuataVik;
using UnityEngine;

public class PotionsManager : MonoBehaviour
{
    public delegate void OnTimerUpdate();
    public OnTimerUpdate onTimerUpdate;

    private void Start()
    {
        CalculateOfflineTime();
        StartCoroutine("PotionsTimerRoutine");
        // Runs after the offline adjustment, so each notification is set for the time left after
        // the absence, and only for potions with more than ten minutes remaining.
        ScheduleNotifications();
    }

    /// <summary>
    /// Potions run on in the background as they do while the game is closed; the controller has
    /// already made the pause the last logout.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            CalculateOfflineTime();
        }
    }

    private void ScheduleNotifications()
    {
        foreach (PotionConfig pc in PotionsRegistryHelper.Registry().potions)
        {
            var span = PersistentDataSync.Instance.GetTimeSpanWithName(pc.timer_name);

            if (span.TotalMinutes > 10)
            {
                LocalNotificationScheduler.Instance.ScheduleNotification(pc.scheduled_notification_name, System.DateTime.Now.Add(span));
            }
        }
    }

    private void CalculateOfflineTime()
    {
        foreach (PotionConfig pc in PotionsRegistryHelper.Registry().potions)
        {
            if (PersistentDataSync.Instance.ContainsTimeSpanWithName(pc.timer_name))
            {
                var span = PersistentDataSync.Instance.GetTimeSpanWithName(pc.timer_name);

                // Example: 30 minutes stored and 45 minutes since logout give -15 minutes, so the
                // potion ends; after 10 minutes away, 20 remain.
                var newSpan = span - PersistentDataSync.Instance.TimeSpanSinceLastLogout();

                if (newSpan.TotalSeconds <= 0)
                {
                    PersistentDataSync.Instance.GameData().potionsData.potions[pc.id].isActive = false;
                    PersistentDataSync.Instance.RemoveTimeSpanWithName(pc.timer_name);
                } else
                {
                    PersistentDataSync.Instance.SetTimeSpanWithName(pc.timer_name, newSpan);
                }
            }
        }
    }

    IEnumerator PotionsTimerRoutine()
    {
        while(true)
        {
            foreach (PotionConfig pc in PotionsRegistryHelper.Registry().potions)
            {
                if (PersistentDataSync.Instance.ContainsTimeSpanWithName(pc.timer_name))
                {
                    // Checked before subtracting, so a timer that reaches exactly zero is cleared
                    // on the next tick rather than this one.
                    if (PersistentDataSync.Instance.GetTimeSpanWithName(pc.timer_name).TotalSeconds > 0)
                    {
                        var newSpan = PersistentDataSync.Instance.GetTimeSpanWithName(pc.timer_name).Subtract(new System.TimeSpan(0, 0, 1));
                        PersistentDataSync.Instance.SetTimeSpanWithName(pc.timer_name, newSpan);
                    }
                    else
                    {
                        PersistentDataSync.Instance.GameData().potionsData.potions[pc.id].isActive = false;
                        PersistentDataSync.Instance.RemoveTimeSpanWithName(pc.timer_name);
                    }
                }
            }

            if (onTimerUpdate != null) onTimerUpdate();

            yield return new WaitForSeconds(1.0f);
        }
    }
}
