/*
 * Schedules a test local notification ten hours and ten seconds from now.
 */
using QuataVik;
using UnityEngine;
using TMPro;

public class NotifTest : MonoBehaviour
{

    public void NotificationTest()
    {
        LocalNotificationScheduler.Instance.ScheduleNotification("ciao", System.DateTime.Now.Add(new System.TimeSpan(10, 0, 10)));
    }
}
