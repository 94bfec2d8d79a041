using System;
using QuataVik;
using UnityEngine;

/// <summary>
/// Application-wide actions: timing a pause and writing to the developers.
/// </summary>
public class AppSettings : MonoBehaviour
{
    public static AppSettings Instance { get; private set; }

    /// <summary>
    /// The pause instant is kept among the save's named dates, so it lives with the rest of the
    /// game's time data.
    /// </summary>
    private const string pauseDateName = "app_paused";

    [SerializeField] private string supportEmail = "support@example.com";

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

    public void PauseApp()
    {
        PersistentDataSync.Instance.SetDateTimeNowWithName(pauseDateName);
    }

    /// <summary>
    /// Returns how long the app stayed paused. The pause becomes the last logout, so the offline
    /// rules run after a long pause count the pause, not the launch's time away.
    /// </summary>
    public TimeSpan UnpauseApp()
    {
        GameData data = PersistentDataSync.Instance.GameData();
        data.lastLoginTime = DateTime.Now;
        data.lastLogoutTime = PersistentDataSync.Instance.GetDateTimeWithName(pauseDateName);
        return PersistentDataSync.Instance.TimeSpanSinceLastLogout();
    }

    public void SendEmailToUs()
    {
        Application.OpenURL("mailto:" + supportEmail + "?subject=Feedback");
    }
}
