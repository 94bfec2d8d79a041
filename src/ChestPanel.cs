/*
 * Shows one chest card with a locked, free, counting-down or collectable state. Initialize starts
 * locked and unlocks once the highest level reaches the requirement; unlocking subscribes to timer
 * ticks and wires the button to start the countdown or to skip it. UpdateTimer refreshes the
 * countdown text, skip price and affordability, or switches to collect when the saved chest is
 * lootable. Skip pays to end the countdown, and CollectChest queues the reward popup and starts a
 * new countdown.
 */
using DG.Tweening;
using QuataVik;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.Purchasing.Security;
using UnityEngine.UI;
using TMPro;

public class ChestPanel : MonoBehaviour
{
    [SerializeField] Image icon;
    [SerializeField] GameObject lockPanel;
    [SerializeField] TextMeshProUGUI levelUnlockLabel;
    [SerializeField] Image background;
    [SerializeField] ScaleDownButton button;
    [SerializeField] TextMeshProUGUI descriptionLabel;
    [SerializeField] TextMeshProUGUI timer;
    [SerializeField] TextMeshProUGUI price;
    [SerializeField] CanvasGroup descriptionCanvas;
    [SerializeField] CanvasGroup lootCanvas;
    [SerializeField] Image backgroundButton;
    [SerializeField] List<ChestRewardPanel> chestRewardPanels;
    ChestConfig config;
    bool unlocked;
    /// <summary>
    /// Background alpha while locked; unlocking restores it to 1.
    /// </summary>
    private const float lockedBackgroundAlpha = 0.4f;

    public void Initialize(ChestConfig c)
    {
        GameController.Instance.player.onLevelUp += UpdateView;

        SetLocked();
        config = c;
        icon.sprite = config.closedIcon;
        levelUnlockLabel.text = "Reach level " + config.levelRequirement.ToString();
        UpdateView();
    }

    private void OnDestroy()
    {
        GameController.Instance.player.onLevelUp -= UpdateView;
        GameController.Instance.chestManager.onChestTimerUpdate -= UpdateTimer;
    }

    public void UpdateView()
    {
        // The unlocked flag keeps this from unlocking twice, and the handler is removed once
        // unlocked so later level-ups do nothing.
        if (!unlocked && GameController.Instance.player.data.highestLevelReached >= config.levelRequirement)
        {
            SetUnlocked();
            GameController.Instance.player.onLevelUp -= UpdateView;
        }
    }

    void Affordability()
    {
        // Locked cards keep their hidden button untouched.
        if (!unlocked)
            return;

        if (Wallet.Instance.CanAfford(config.price.type, config.price.amount))
        {
            SetAffordable();
        }
        else
        {
            SetNotAffordable();
        }
    }

    void SetAffordable()
    {
        button.interactable = true;
        // Uses the background's RGB so only the alpha differs: 1 here, 0.65 when the price can't
        // be paid.
        backgroundButton.color = new Color(background.color.r, background.color.g, background.color.b, 1);
    }

    void SetNotAffordable()
    {
        button.interactable = false;
        backgroundButton.color = new Color(background.color.r, background.color.g, background.color.b, 0.65f);
    }

    void SetUnlocked()
    {
        timer.gameObject.SetActive(true);
        unlocked = true;

        background.color = new Color(background.color.r, background.color.g, background.color.b, 1);
        button.gameObject.SetActive(true);
        icon.gameObject.SetActive(true);
        descriptionLabel.gameObject.SetActive(true);
        lockPanel.SetActive(false);

        GameController.Instance.chestManager.onChestTimerUpdate += UpdateTimer;

        // A saved timer means a countdown is already running, so the button skips; otherwise it
        // starts the free countdown.
        if (PersistentDataSync.Instance.ContainsTimeSpanWithName(config.timer_name))
        {
            SetSkippable();
        }
        else
        {
            SetFree();
        }

        UpdateTimer();
    }
    void SetLocked()
    {
        background.color = new Color(background.color.r, background.color.g, background.color.b, lockedBackgroundAlpha);
        button.gameObject.SetActive(false);
        icon.gameObject.SetActive(false);
        descriptionLabel.gameObject.SetActive(false);
        lockPanel.SetActive(true);
    }

    void UpdateTimer()
    {
        if (PersistentDataSync.Instance.ContainsTimeSpanWithName(config.timer_name))
        {
            TimeSpan timer = PersistentDataSync.Instance.GetTimeSpanWithName(config.timer_name);
            // The price line is only refreshed while time remains; Affordability still runs either
            // way. The button follows a countdown started or restarted from the chest popup.
            this.timer.gameObject.SetActive(true);
            SetSkippable();
            if (timer.TotalSeconds >= 0)
            {
                this.timer.text = PersistentDataSync.Instance.TimerToString(timer);
                price.text = "<sprite=\"currencies_100\" name=\"" + QuataVik.Wallet.Instance.CurrencyConfig(config.price.type).currencyName + "\"> " + config.price.amount + " TO SKIP";
            }

            Affordability();
        }
        else if (PersistentDataSync.Instance.GameData().chestsProgressData.chests[config.id].lootable)
        {
            SetLootable();
        }
    }

    void SetFree()
    {
        timer.gameObject.SetActive(true);
        // With timerHours 4 the label shows "4h".
        timer.text = config.timerHours.ToString() + "h";
        price.text = "FREE";
        // Chest name in the chest colour as an RGBA hex tag at size 26, then the description on
        // the next line.
        descriptionLabel.text = "<color=#" + ColorUtility.ToHtmlStringRGBA(config.chestColor) + "><size=26>" + config.chestName + "</size></color>\n" + config.description;

        // Clearing first keeps exactly one handler on the button as it switches between free, skip
        // and collect.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(FreeButton);
    }
    public void SetLootable()
    {
        timer.gameObject.SetActive(false);
        price.text = "COLLECT";
        // Set directly, bypassing Affordability, since collecting costs nothing.
        button.interactable = true;
        backgroundButton.color = new Color(background.color.r, background.color.g, background.color.b, 1);
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(CollectChest);
    }

    public void FreeButton()
    {
        timer.gameObject.SetActive(true);
        // For timerHours 8 this saves a TimeSpan of 8:00:00 under the chest's timer name.
        PersistentDataSync.Instance.SetTimeSpanWithName(config.timer_name, new TimeSpan(config.timerHours, 0, 0));
        SetSkippable();
        UpdateTimer();

        TrackingSystem.Instance.SendEvent($"{config.name}_Unlock", $"{config.name}_Unlock");
    }

    void SetSkippable()
    {
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(Skip);
    }

    void Skip()
    {
        // On a failed purchase nothing changes and the countdown continues.
        if (Wallet.Instance.TryPurchase(config.price.type, config.price.amount))
        {
            // The lootable flag is set before the timer is removed, so the next tick's UpdateTimer
            // finds no timer and keeps the collect state.
            PersistentDataSync.Instance.GameData().chestsProgressData.chests[config.id].lootable = true;
            PersistentDataSync.Instance.RemoveTimeSpanWithName(config.timer_name);
            SetLootable();

            TrackingSystem.Instance.SendEvent($"{config.name}_Skip", $"{config.name}_Skip");
        }
    }

    public void CollectChest()
    {
        TrackingSystem.Instance.SendEvent($"{config.name}_Collect", $"{config.name}_Collect");
        PersistentDataSync.Instance.GameData().chestsProgressData.chests[config.id].lootable = false;

        ChestRewardPopup popup = (ChestRewardPopup)NavigationPopup.Instance.AddPopupToQueue("ChestRewardPopup", Priority.ForceShow);
        // Rewards are rolled from this config and handed, with the item reward, to the popup.
        Dictionary<CurrencyType, double> rewards = GameController.Instance.chestManager.GenerateCurrencyRewards(config);
        popup.Initialize(rewards, config.itemReward);

        // Restarts the chest's countdown immediately, so the card returns to the skip state after
        // each collection.
        FreeButton();
    }
}
