/*
 * Offers the player the currency earned while offline, either as is or doubled (plus any offline
 * gems) after a rewarded video. Initialize supplies the number of levels beaten offline before
 * Start computes the amounts and labels. The double button waits on a coroutine that polls ad
 * readiness every frame. Each path credits the wallet before a countdown animation plays on a
 * label, and then the popup is popped through NavigationPopup. Update redraws the doubled label
 * every frame from doubleCoinsString and gemsString, so the animations change only those strings.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using QuataVik;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class WelcomeBackPopup : Popup {
    [SerializeField] private TextMeshProUGUI coinsLabel;
    [SerializeField] private TextMeshProUGUI doubleCoinsLabel;
    [SerializeField] private TextMeshProUGUI offlineLabel;
    [SerializeField] private Color offlineLabelColor_Maxed;
    [SerializeField] private Color offlineLabelColor_NotMaxed;
    [SerializeField] private ScaleDownButton buttonDontDouble;
    [SerializeField] private ScaleDownButton buttonDouble;

    [SerializeField] private GameObject getPanel;
    [SerializeField] private GameObject notAvailablePanel;

    private double offlineFarm;
    private double doubleOfflineFarm;


    private string doubleCoinsString = string.Empty;
    private string gemsString = string.Empty;

    private int gems = 0;

    private int levelsFarmedOffline;

    public void Initialize(int levels) {
        this.levelsFarmedOffline = levels;
    }

    void Start() {

        offlineFarm = CurrencyCalculatorHelper.CalculateCurrencyFarmedSinceLastTime();

        doubleOfflineFarm = offlineFarm * 2;

        gems = CurrencyCalculatorHelper.CalculateGemsFarmedOffline();

        this.coinsLabel.text = Wallet.Instance.GetCurrencyIconAssets100ToString(CurrencyType.Type_0) + " " + BigNumberHelper.ToString(offlineFarm);
        this.doubleCoinsString = Wallet.Instance.GetCurrencyIconAssets100ToString(CurrencyType.Type_0) + " " + BigNumberHelper.ToString(doubleOfflineFarm);

        if (gems > 0) {
            this.gemsString = Wallet.Instance.GetCurrencyIconAssets100ToString(CurrencyType.Type_2) + " " + gems.ToString();
        }

        System.TimeSpan timeOfflineFarm = PersistentDataSync.Instance.TimeSpanSinceLastLogout();

        // More than 480 minutes (8 hours) shows the capped message; exactly 480 minutes still gets
        // the elapsed-time text.
        if (timeOfflineFarm.TotalMinutes > 480) {
            offlineLabel.text = "Max offline farming 8h, you beat " + levelsFarmedOffline.ToString() + " levels";
            offlineLabel.color = offlineLabelColor_Maxed;
        } else {            
            offlineLabel.text = "You have been offline for " + PersistentDataSync.Instance.TimerToString(timeOfflineFarm) +  ", beating " + levelsFarmedOffline.ToString() + " levels";
            offlineLabel.color = offlineLabelColor_NotMaxed;
        }

        // The double button starts disabled and is enabled only once AdIsReadyRoutine sees that an
        // ad is ready.
        this.buttonDouble.interactable = false;
        StartCoroutine("AdIsReadyRoutine");
    }

    IEnumerator AdIsReadyRoutine() {
        // Polls every frame, showing the not-available panel until the ad is ready; it then
        // switches the panels once and ends.
        while (!AdsDispenser.Instance.IsReady()) {
            this.buttonDouble.interactable = false;
            this.getPanel.SetActive(false);
            this.notAvailablePanel.SetActive(true);
            yield return new WaitForEndOfFrame();
        }
        this.buttonDouble.interactable = true;
        this.getPanel.SetActive(true);
        this.notAvailablePanel.SetActive(false);
    }

    void Update() {
        this.doubleCoinsLabel.text = this.doubleCoinsString;    

        if (gems > 0) {
            this.doubleCoinsLabel.text += "\n" + gemsString;
        }
    }

    public void DontDouble() {
        buttonDontDouble.interactable = false;
        buttonDouble.interactable = false;
        // Credits the single amount at once; the countdown that follows is only visual.
        Wallet.Instance.AddCurrency(CurrencyType.Type_0, offlineFarm);
        StartCoroutine("AnimationRoutine");
        TrackingSystem.Instance.SendEvent(EventNames.WelcomeBackDontDouble);
    }

    public void Double() {
      
        buttonDontDouble.interactable = false;
        buttonDouble.interactable = false;

        AdsDispenser.Instance.ShowIronsourceRewardedVideo();
        // Callbacks are set on the shared AdsDispenser: a reward runs the doubled path, and a
        // failure falls back to the single amount.
        AdsDispenser.Instance.onRewardPlayer = OnIronsourceReward;
        AdsDispenser.Instance.onVideoAdFailed = VideoFailed;

        TrackingSystem.Instance.SendEvent(EventNames.WelcomeBackDouble);
    }

    private void VideoFailed() {
        Wallet.Instance.AddCurrency(CurrencyType.Type_0, offlineFarm);
        StartCoroutine("AnimationRoutine");
    }

    private void OnIronsourceReward() {
        GameController.Instance.vipSystem.Fill();
        StartCoroutine("DoubleAnimationRoutine");

        if (gems > 0) {
            StartCoroutine("GemsAnimationRoutine");
        }
    }

    /// <summary>
    /// ShowResult.Finished counts as rewarded; any other result credits only the single amount.
    /// </summary>
    private void OnReward(ShowResult result) {

        if (result == ShowResult.Finished) {
            GameController.Instance.vipSystem.Fill();
            StartCoroutine("DoubleAnimationRoutine");

            if (gems > 0) {
                StartCoroutine("GemsAnimationRoutine");
            }

        } else {
            Wallet.Instance.AddCurrency(CurrencyType.Type_0, offlineFarm);
            StartCoroutine("AnimationRoutine");
        }
    }

    IEnumerator GemsAnimationRoutine() {
        // Counts the displayed gem figure down from gems to 0 at 40 ms per step; for example, 5
        // gems take 5 steps, or 0.2 s. The gems themselves are credited in DoubleAnimationRoutine.
        int gemsAmount = gems;

        while (gemsAmount > 0) {
            gemsAmount--;
            this.gemsString = Wallet.Instance.GetCurrencyIconAssets100ToString(CurrencyType.Type_2) + " " + gemsAmount.ToString();
            yield return new WaitForSeconds(40f / 1000);
        }

    }

    IEnumerator DoubleAnimationRoutine() {

        buttonDontDouble.interactable = false;
        buttonDouble.interactable = false;

        // The doubled coins and the gems are added before the animation, so the balance does not
        // depend on the coroutine finishing.
        Wallet.Instance.AddCurrency(CurrencyType.Type_0, doubleOfflineFarm);

        if (gems > 0) {
            Wallet.Instance.AddCurrency(CurrencyType.Type_2, gems);
        }

        double amount = doubleOfflineFarm;
        // The step count grows with the amount: under 10,000 gives 10, under 100,000 gives 20,
        // under 1,000,000 gives 30, and anything larger gives 50. For example, 50,000 gives 20
        // steps of 2,500, showing amounts from 47,500 down to 2,500 over 19 waits of .02 s.
        int steps = amount < 10000 ? 10 : amount < 100000 ? 20 : amount < 1000000 ? 30 : 50;
        double amountPerStep = doubleOfflineFarm / steps;
        // Runs steps - 1 times; the last step is written as an exact 0 to avoid a rounding
        // remainder.
        for (int i = 0; i < steps - 1; i++) {
            amount -= amountPerStep;
            doubleCoinsString = Wallet.Instance.GetCurrencyIconAssets100ToString(CurrencyType.Type_0) + " " + BigNumberHelper.ToString(amount);
            yield return new WaitForSeconds(.02f);
        }

        doubleCoinsString = Wallet.Instance.GetCurrencyIconAssets100ToString(CurrencyType.Type_0) + " " + 0;
        yield return new WaitForSeconds(.3f);

        // Closes the popup after holding on 0 for .3 s.
        NavigationPopup.Instance.Pop();
    }

    IEnumerator AnimationRoutine() {

        buttonDontDouble.interactable = false;
        buttonDouble.interactable = false;

        // Same countdown as the doubled path, but on coinsLabel, which Update does not overwrite;
        // the caller has already credited the wallet.
        double amount = offlineFarm;
        int steps = amount < 10000 ? 10 : amount < 100000 ? 20 : amount < 1000000 ? 30 : 50;
        double amountPerStep = offlineFarm / steps;
        for (int i = 0; i < steps - 1; i++) {
            amount -= amountPerStep;
            coinsLabel.text = Wallet.Instance.GetCurrencyIconAssets100ToString(CurrencyType.Type_0) + " " + BigNumberHelper.ToString(amount);
            yield return new WaitForSeconds(.02f);
        }

        coinsLabel.text = Wallet.Instance.GetCurrencyIconAssets100ToString(CurrencyType.Type_0) + " " + 0;
        yield return new WaitForSeconds(.3f);

        NavigationPopup.Instance.Pop();
    }

}
