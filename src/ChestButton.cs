/*
 * Shows one chest as a button: Initialize stores the config, subscribes to chest timer ticks and,
 * when the level requirement is unmet, shows the lock label and waits for level-ups. UpdateView
 * reveals the timer and button once the requirement holds, and UpdateTimer sets the labels and
 * notification from the saved timer and lootable flag. Tapping opens the chest popup with the same
 * config.
 */
using DG.Tweening;
using QuataVik;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ChestButton : MonoBehaviour
{
    [SerializeField] Image icon;
    [SerializeField] TextMeshProUGUI chestName;
    [SerializeField] ScaleDownButton button;
    [SerializeField] Image buttonImage;
    [SerializeField] TextMeshProUGUI buttonLabel;
    [SerializeField] TextMeshProUGUI lockedLabel;
    [SerializeField] TextMeshProUGUI timerLabel;
    [SerializeField] NotificationPanel notification;
    ChestConfig config;
    public void Initialize(ChestConfig chestConfig)
    {
        config = chestConfig;
        // Subscribes on every Initialize and unsubscribes only in OnDestroy, so calling Initialize
        // again adds a duplicate handler.
        GameController.Instance.chestManager.onChestTimerUpdate += UpdateTimer;
        icon.sprite = config.closedIcon;
        chestName.text = config.chestName;
        // For a requirement of 5 the label reads "Require level" and "5" on two lines.
        lockedLabel.text = "Require level\n" + config.levelRequirement.ToString();

        if (!RequirementMet())
        {
            button.interactable = false;
            buttonImage.gameObject.SetActive(false);
            lockedLabel.gameObject.SetActive(true);
            GameController.Instance.player.onLevelUp += UpdateView;
        }
        UpdateView();
    }

    private void OnDestroy()
    {
        GameController.Instance.chestManager.onChestTimerUpdate -= UpdateTimer;
        GameController.Instance.player.onLevelUp -= UpdateView;
    }

    public void OpenChestPopup()
    {
        ChestPopupScript popup = NavigationPopup.Instance.AddPopupToQueue("ChestPopup", Priority.ForceShow) as ChestPopupScript;
        
        popup.Initialize(config);
    }

    void UpdateView()
    {
        if (RequirementMet())
        {
            timerLabel.gameObject.SetActive(true);
            button.interactable = true;
            buttonImage.gameObject.SetActive(true);
            lockedLabel.gameObject.SetActive(false);
        }
        else
        {
            // Only the timer is hidden here; the locked look comes from Initialize.
            timerLabel.gameObject.SetActive(false);
        }
    }

    bool RequirementMet()
    {
        return GameController.Instance.player.data.highestLevelReached >= config.levelRequirement;
    }
    void UpdateTimer()
    {
        // Locked chests ignore timer ticks until a level-up meets the requirement.
        if (!RequirementMet())
        {
            return;
        }

        if (PersistentDataSync.Instance.ContainsTimeSpanWithName(config.timer_name))
        {
            TimeSpan timer = PersistentDataSync.Instance.GetTimeSpanWithName(config.timer_name);
            // A negative remainder leaves the labels and notification as they were.
            if (timer.TotalSeconds >= 0)
            {

                timerLabel.text = PersistentDataSync.Instance.TimerToString(timer);
                buttonLabel.text = "Skip";
                notification.DeActivate();
            }
        }
        else
        {
            timerLabel.text = string.Empty;
            // With no timer saved, the chest is either ready to collect or not yet started; both
            // states light the notification.
            if (PersistentDataSync.Instance.GameData().chestsProgressData.chests[config.id].lootable)
            {
                buttonLabel.text = "Collect";
                notification.Activate();
            }
            else
            {
                buttonLabel.text = "Open";
                notification.Activate();

            }
        }
    }
}
