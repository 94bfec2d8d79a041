/*
 * Shows one chest's contents and drives its single button through three states: start an unlock,
 * pay to skip while the unlock timer runs, and collect once the chest is lootable. Initialize must
 * run before Start, because Start reads the stored config straight away. Start subscribes
 * UpdateTimer to the chest manager's timer event. UpdateTimer removes that subscription once no
 * timer is stored. Collect queues the reward popup and then restarts the unlock cycle through
 * StartUnlock.
 */
using System;
using System.Collections.Generic;
using QuataVik;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ChestPopupScript : Popup
{
    [SerializeField] private RectTransform scrollContent;
    [SerializeField] private ChestPanel chestPanel;
    [SerializeField] private Image icon;
    [SerializeField] private TextMeshProUGUI chestNameLabel;
    [SerializeField] private TextMeshProUGUI chestDescriptionLabel;
    [SerializeField] private TextMeshProUGUI timerLabel;
    [SerializeField] private ScaleDownButton button;
    [SerializeField] private Image buttonImage;
    [SerializeField] private TextMeshProUGUI priceLabel;

    private ChestConfig config;

    public void Initialize(ChestConfig chestConfig)
    {
        config = chestConfig;
    }

    // Start is called before the first frame update
    void Start()
    {
        GameController.Instance.chestManager.onChestTimerUpdate += UpdateTimer;
        icon.sprite = config.closedIcon;
        chestNameLabel.text = config.chestName;
        chestDescriptionLabel.text = "Contains:";
        // The first reward entry is shown as a coin-generation range in hours and the second as a
        // rune amount. For example, minHoursWorth 2 and maxHoursWorth 4 give "2 to 4 hours worth
        // of coins generation".
        if (config.rewards.Count > 0)
            chestDescriptionLabel.text += "\n" + config.rewards[0].minHoursWorth.ToString() + " to " + config.rewards[0].maxHoursWorth.ToString() + " hours worth of coins generation";
        if (config.rewards.Count > 1)
            chestDescriptionLabel.text += "\n" + config.rewards[1].minAmount.ToString() + " to " + config.rewards[1].maxAmount.ToString() + " Runes";
        chestDescriptionLabel.text += "\n" + "1 " + config.itemReward.ToString() + " Item";
        UpdateTimer();
    }

    void OnDestroy()
    {
        GameController.Instance.chestManager.onChestTimerUpdate -= UpdateTimer;
    }

    void Affordability()
    {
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
        // Only the alpha changes, with full opacity for affordable and 0.65 for dimmed, so the
        // button keeps its tint.
        buttonImage.color = new Color(buttonImage.color.r, buttonImage.color.g, buttonImage.color.b, 1f);
    }

    void SetNotAffordable()
    {
        button.interactable = false;
        buttonImage.color = new Color(buttonImage.color.r, buttonImage.color.g, buttonImage.color.b, 0.65f);
    }

    void UpdateTimer()
    {
        // While a timer is stored, the button offers a paid skip. When the remaining time is
        // negative, the labels and listener stay as they were, and only affordability is
        // refreshed.
        if (PersistentDataSync.Instance.ContainsTimeSpanWithName(config.timer_name))
        {
            TimeSpan remainTime = PersistentDataSync.Instance.GetTimeSpanWithName(config.timer_name);
            if (remainTime.TotalSeconds >= 0)
            {
                timerLabel.text = PersistentDataSync.Instance.TimerToString(remainTime);
                priceLabel.text = "<sprite=\"currencies_100\" name=\"" + Wallet.Instance.CurrencyConfig(config.price.type).currencyName + "\"> " + config.price.amount + " TO SKIP";
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(Skip);
            }
            Affordability();
        }
        else
        {
            // Once no timer is stored, the saved lootable flag decides whether the button collects
            // or starts a new unlock.
            if (PersistentDataSync.Instance.GameData().chestsProgressData.chests[config.id].lootable)
            {
                SetLootable();
            }
            else
            {
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(StartUnlock);
                timerLabel.text = "It will take " + config.timerHours + " hours to unlock.";
            }
            //Turn off update listener
            GameController.Instance.chestManager.onChestTimerUpdate -= UpdateTimer;
        }
    }

    public void SetLootable()
    {
        timerLabel.gameObject.SetActive(false);
        priceLabel.text = "COLLECT";
        button.interactable = true;
        buttonImage.color = new Color(buttonImage.color.r, buttonImage.color.g, buttonImage.color.b, 1f);
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(Collect);
    }

    void StartUnlock()
    {
        // The stored timer runs for timerHours whole hours, so 8 gives 08:00:00.
        PersistentDataSync.Instance.SetTimeSpanWithName(config.timer_name, new TimeSpan(config.timerHours, 0, 0));
        timerLabel.gameObject.SetActive(true);
        priceLabel.text = "Start Unlock";
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(Skip);
        // Removed first, so a collect straight after a skip does not subscribe a second time.
        GameController.Instance.chestManager.onChestTimerUpdate -= UpdateTimer;
        GameController.Instance.chestManager.onChestTimerUpdate += UpdateTimer;
        // Because the timer now exists, this call replaces the "Start Unlock" text with the skip
        // price. It also sets the button's interactable state through Affordability.
        UpdateTimer();
        TrackingSystem.Instance.SendEvent(config.name + "_Unlock", config.name + "_Unlock");
    }

    void Collect()
    {
        // Disabling the button at once stops a second click from collecting twice. Affordability
        // turns the button back on once StartUnlock triggers UpdateTimer.
        button.interactable = false;
        TrackingSystem.Instance.SendEvent(config.name + "_Collect", config.name + "_Collect");
        // The lootable flag is cleared before the reward is generated, so the saved state no
        // longer offers this chest for collection.
        PersistentDataSync.Instance.GameData().chestsProgressData.chests[config.id].lootable = false;
        ChestRewardPopup popup = (ChestRewardPopup)NavigationPopup.Instance.AddPopupToQueue("ChestRewardPopup", Priority.ForceShow);
        Dictionary<CurrencyType, double> reward = GameController.Instance.chestManager.GenerateCurrencyRewards(config);
        popup.Initialize(reward, config.itemReward);
        StartUnlock();
    }

    void Skip()
    {
        // If the purchase fails, nothing changes and the timer keeps running.
        if (Wallet.Instance.TryPurchase(config.price.type, config.price.amount))
        {
            PersistentDataSync.Instance.GameData().chestsProgressData.chests[config.id].lootable = true;
            // Removing the timer sends the next UpdateTimer to its no-timer branch, which shows
            // Collect and unsubscribes.
            PersistentDataSync.Instance.RemoveTimeSpanWithName(config.timer_name);
            SetLootable();
            TrackingSystem.Instance.SendEvent(config.name + "_Skip", config.name + "_Skip");
        }
    }
}
