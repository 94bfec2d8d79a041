using QuataVik;
using UnityEngine;

/// <summary>
/// Opens the rate-us popup when GameLevel asks at its level milestones, at most once every few days
/// so it does not nag.
/// </summary>
public class RateUsPopupScheduler : MonoBehaviour
{
    public static RateUsPopupScheduler Instance { get; private set; }

    private const string lastShownDateName = "rate_us_popup";
    private const int daysBetweenPopups = 3;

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

    public void TryToOpenScheduled()
    {
        if (PersistentDataSync.Instance.TimeSpanSinceDateTimeWithKey(lastShownDateName).TotalDays >= daysBetweenPopups)
        {
            PersistentDataSync.Instance.SetDateTimeNowWithName(lastShownDateName);
            NavigationPopup.Instance.AddPopupToQueue("RateUsPopup");
        }
    }
}
