/*
 * Presents the prestige offer: how many runes a reset would give, the level required, and a button
 * that performs the prestige. Start caches the prestige handler and draws the view. It also
 * redraws the view on every level start, through a subscription that OnDestroy removes. UpdateView
 * computes the rune amount and stores it, and Prestige later pays exactly that stored amount, so
 * the shown and paid figures match. OnIronsourceReward is the callback WatchToPrestige registers;
 * it fills the VIP system and then runs the same Prestige step.
 */
using DG.Tweening;
using QuataVik;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class PrestigePopup : Popup {
    [SerializeField] private ScaleDownButton button;
    [SerializeField] private TextMeshProUGUI prestigeDescription2;
    [SerializeField] private TextMeshProUGUI prestigeDescription3;
    [SerializeField] private TextMeshProUGUI prestigeLabel;
    [SerializeField] private TextMeshProUGUI prestigeRequirementLabel;

    [SerializeField] private PrestigePower prestigePowerPrefab;

    private PrestigeHandler prestigeHandler;
    private double prestigeCurrency;

    void Start() {
        prestigeHandler = GameController.Instance.prestigeHandler;
        UpdateView();

        GameController.Instance.gameLevel.onLevelStart += UpdateView;

        // Spawns one prestige power view under the popup's inherited canvas, set up from the first
        // progression config; refreshes do not create more.
        PrestigePower power = GameObject.Instantiate(prestigePowerPrefab);
        power.transform.SetParent(canvas.transform, false);
        PrestigePowerConfig powerConfig = GameController.Instance.prestigeHandler.Progression().configs[0];
        power.Initialize(powerConfig);
    }

    private void OnDestroy() {
        GameController.Instance.gameLevel.onLevelStart -= UpdateView;
    }

    private void UpdateView() {

        this.prestigeRequirementLabel.text = "Reach level " + GameController.Instance.prestigeHandler.GetRequiredLevel().ToString() + " to unlock";

        prestigeCurrency = prestigeHandler.CalculatePrestigeCurrency();

        // Listeners are cleared first because UpdateView runs on every level start; without this,
        // each run could add another Prestige listener.
        this.button.onClick.RemoveAllListeners();

        string runeCurrencyIcon = "<sprite=\"" + "currencies_60" + "\" name=\"rune\">";
        this.prestigeDescription2.text = "in return you will get " + runeCurrencyIcon + " " + BigNumberHelper.ToString(prestigeCurrency) + "\nyou can spend runes to buy permanent upgrades";
        this.prestigeLabel.text = "Prestige and get\n" + runeCurrencyIcon + " " + BigNumberHelper.ToString(prestigeCurrency);

        // The button is enabled only once the player's level reaches the requirement; for example,
        // level 50 against a required 50 unlocks it.
        if (GameController.Instance.player.data.Level >= prestigeHandler.GetRequiredLevel()) {
            
            this.button.interactable = true;
            this.prestigeRequirementLabel.gameObject.SetActive(false);
            this.prestigeLabel.gameObject.SetActive(true);
            this.button.onClick.AddListener(Prestige);            

            this.prestigeDescription3.text = "holding runes will gives you a " + BigNumberHelper.ToString(prestigeHandler.Percentage(prestigeCurrency)) + "% passive damage boost";


        } else {
            
            this.button.interactable = false;
            this.prestigeRequirementLabel.gameObject.SetActive(true);
            this.prestigeLabel.gameObject.SetActive(false);

            this.prestigeDescription3.text = "holding runes will gives you a passive damage boost";
        }
    }

    private void WatchToPrestige() {
        button.interactable = false;
        AdsDispenser.Instance.ShowIronsourceRewardedVideo();
        AdsDispenser.Instance.onRewardPlayer = OnIronsourceReward;
    }

    private void OnIronsourceReward() {

        GameController.Instance.vipSystem.Fill();
        Prestige();
    }

    private void OnReward(ShowResult result) {

        if (result == ShowResult.Finished) {
            GameController.Instance.vipSystem.Fill();
            Prestige();
        }
    }

    private void Prestige() {

        // Disables the button first, then starts a persistent timer of timeDurationHours hours
        // under the progression's timer name, before the reset itself.
        button.interactable = false;
        PersistentDataSync.Instance.SetTimeSpanWithName(prestigeHandler.Progression().timer_name, new System.TimeSpan(prestigeHandler.Progression().timeDurationHours, 0, 0));
        GameController.Instance.prestigeHandler.Prestige(prestigeCurrency);
        TrackingSystem.Instance.SendEvent(EventNames.AscendButtonPressed);
    }

}
