/*
 * Potion activation popup. Initialize must set the config before Start, which fills the icon and
 * title and subscribes to potions-manager timer updates. Each update either shows the remaining
 * active time with only an OK button, or shows the potion's duration with buy and watch options
 * and rechecks affordability. Activation, paid with currency or earned by a rewarded video, marks
 * the potion active and stores its duration under the potion's timer name. It then notifies the
 * level, sends a tracking event and schedules a local notification.
 */
using System;
using QuataVik;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Image=UnityEngine.UI.Image;

public class PotionPopup : QuataVik.Popup
{
    [SerializeField] private Image        icon;
    [SerializeField] private TextMeshProUGUI      title;
    [SerializeField] private TextMeshProUGUI descriptionLabel;
    [SerializeField] private ScaleDownButton      okButton;
    [SerializeField] private ScaleDownButton      buyButton;
    [SerializeField] private ScaleDownButton      watchButton;
    [SerializeField] private TextMeshProUGUI  priceLabel;
    [SerializeField] private Image        buttonImage;

    private PotionConfig config;
    
    public void Initialize(PotionConfig pc)
    {
        config = pc;
    }
    
    private void Start()
    {
        icon.sprite = config.icon;
        title.text = config.potionName;
        GameController.Instance.potionsManager.onTimerUpdate += UpdateTimer;
        UpdateTimer();
    }

    private void OnDestroy()
    {
        GameController.Instance.potionsManager.onTimerUpdate -= UpdateTimer;
    }

    private void UpdateTimer()
    {
        if (PotionsUpgradeHelper.IsActive(config))
        {
            TimeSpan time   = PersistentDataSync.Instance.GetTimeSpanWithName(config.timer_name);
            descriptionLabel.text  = config.description + "\n\nActive for " + PersistentDataSync.Instance.TimerToString(time);
            buyButton.gameObject.SetActive(false);
            watchButton.gameObject.SetActive(false);
            okButton.gameObject.SetActive(true);
        }
        else
        {
            descriptionLabel.text = config.description + "\n\n Lasts " + PersistentDataSync.Instance.TimerToString(PotionsUpgradeHelper.Duration(config)) +", Activate Now!";
            buyButton.gameObject.SetActive(true);
            watchButton.gameObject.SetActive(true);
            okButton.gameObject.SetActive(false);
            // Affordability is rechecked on every timer update, so the buy button follows wallet
            // changes while the popup stays open.
            Affordability();
        }
    }
    
    private void Affordability()
    {
        priceLabel.text = "<sprite=\"currencies_60\" name=\"gem\"> "+ config.activationCost;
        if (Wallet.Instance.CanAfford(config.activationCostCurrency, config.activationCost))
        {
            SetAffordable();
        }
        else
        {
            SetNotAffordable();
        }
    }
    
    private void SetAffordable()
    {
        // Only the alpha changes, 1.0 when affordable and a dimmed 0.65 when not, and the button's
        // own RGB is kept.
        buttonImage.color = new Color(buttonImage.color.r, buttonImage.color.g, buttonImage.color.b, 1.0f);
        buyButton.interactable = true;
    }
    
    private void SetNotAffordable()
    {
        buttonImage.color = new Color(buttonImage.color.r, buttonImage.color.g, buttonImage.color.b, 0.65f);
        buyButton.interactable = false;
    }

    public void Buy()
    {
        // TryPurchase gates activation, so when it fails the popup stays open and nothing is
        // activated.
        if (Wallet.Instance.TryPurchase(config.activationCostCurrency,config.activationCost))
        {
            ActivatePotion();
            Dismiss();
        }    
    }

    private void ActivatePotion()
    {
        PotionsUpgradeHelper.SetActive(config);
        TimeSpan t = PotionsUpgradeHelper.Duration(config);
        PersistentDataSync.Instance.SetTimeSpanWithName(config.timer_name, t);
        GameController.Instance.gameLevel.PowerupActivated();
        TrackingSystem.Instance.SendEvent(config.name, config.name);
        // The notification is scheduled for now plus the same duration that was just stored for
        // the potion's timer.
        LocalNotificationScheduler.Instance.ScheduleNotification(config.scheduled_notification_name, System.DateTime.Now.Add(t));
    }

    public void Watch()
    {
        AdsDispenser.Instance.ShowIronsourceRewardedVideo();
        // The callback is assigned after the video is requested, and it replaces any earlier
        // handler on the dispenser.
        AdsDispenser.Instance.onRewardPlayer = OnIronsourceReward;

    }

    private void OnIronsourceReward()
    {
        // The reward path fills the VIP system, activates the potion and saves data before
        // closing, while Buy does no save of its own here.
        GameController.Instance.vipSystem.Fill();
        ActivatePotion();
        PersistentDataSync.Instance.SaveData();
        AdsDispenser.Instance.OnAdShown();
        Dismiss();
    }

    private void OnReward(UnityEngine.Advertisements.ShowResult result)
    {
        if (result == UnityEngine.Advertisements.ShowResult.Finished)
        {
            GameController.Instance.vipSystem.Fill();
            ActivatePotion();
            PersistentDataSync.Instance.SaveData();
            AdsDispenser.Instance.OnAdShown();
            Dismiss();
        }  
    }
}
