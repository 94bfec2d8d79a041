/*
 * Shows a potion's status on a panel and refreshes on each timer update from the potions manager.
 * It subscribes in Start, unsubscribes in OnDestroy, and opens the potion popup for its serialized
 * config on demand.
 */
using System;
using QuataVik;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PotionActiveScript : MonoBehaviour
{
    [SerializeField] private PotionConfig config;
    [SerializeField] private CanvasGroup canvas;
    [SerializeField] private ScaleDownButton button;
    [SerializeField] private TextMeshProUGUI description;
    [SerializeField] private TextMeshProUGUI activeLabel;

    [SerializeField] private Color activeColor;
    [SerializeField] private Color inactiveColor;
    
    private void Start()
    {
        GameController.Instance.potionsManager.onTimerUpdate += UpdateTimer;
        // Called once directly so the labels are correct before the first timer event arrives.
        UpdateTimer();
    }

    private void OnDestroy()
    {
        GameController.Instance.potionsManager.onTimerUpdate -= UpdateTimer;
    }
    
    private void UpdateTimer()
    {
        // While the potion is active, the description shows the remaining time of its named timer;
        // otherwise it shows the fixed "X2 COINS" text.
        if (PotionsUpgradeHelper.IsActive(config))
        {
            activeLabel.text = "Active";
            activeLabel.color = activeColor;
            TimeSpan time   = PersistentDataSync.Instance.GetTimeSpanWithName(config.timer_name);
            description.text  = PersistentDataSync.Instance.TimerToString(time);
        }
        else
        {
            description.text = "X2 COINS";
            activeLabel.text = "Inactive";
            activeLabel.color = inactiveColor;
        }
    }

    public void OpenPotionPopup()
    {
        PotionPopup popup = (PotionPopup)NavigationPopup.Instance.AddPopupToQueue("PotionPopup", Priority.ForceShow);
        popup.Initialize(config);
    }
}
