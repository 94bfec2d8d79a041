using QuataVik;
using UnityEngine;

public class CalendarPanel : MonoBehaviour
{
    [SerializeField] NotificationPanel notification;
    // Start is called before the first frame update
    void Start()
    {
        // The notification is shown only after the first played day and while today's gift has not
        // been taken.
        if (PersistentDataSync.Instance.GameData().playerData.daysPlayed > 0 && !PersistentDataSync.Instance.GameData().playerData.dailyGiftTaken)
        {
            notification.Activate();
        }
    }
}
