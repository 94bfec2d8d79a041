/*
 * Offers a lump of Type_0 currency for watching a rewarded video after a level is completed. The
 * panel rests off-screen to the left and slides in when the player is at least level 5 and five
 * minutes have passed since it was last shown. It slides out on close, on ad failure or after the
 * reward countdown. Get starts the ad and sets the callbacks, and the reward callback credits the
 * wallet and runs the countdown.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using TMPro;
using DG.Tweening;
using QuataVik;
using System.Collections;

public class CurrencyOfferPanel : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI amountLabel;
    [SerializeField] private RectTransform rt;
    [SerializeField] private ScaleDownButton button;
    private Vector2 shownPosition;
    private double amount;
    private System.TimeSpan timer = new System.TimeSpan(0, 5, 0); // 5 minutes
    private int unlockLevelRequired = 5;
    private float animDuration = 0.6f;

    private void Start()
    {
        GameController.Instance.gameLevel.onLevelComplete += ShouldShow;
        shownPosition = rt.anchoredPosition;
        // Parks the panel 110% of its width left of its shown position, so a 200-wide panel shown
        // at x 0 starts at x -220.
        rt.anchoredPosition = new Vector2(shownPosition.x - (rt.sizeDelta.x * 1.1f), shownPosition.y);
    }

    private void OnDestroy()
    {
        GameController.Instance.gameLevel.onLevelComplete -= ShouldShow;
    }

    private double CalculateAmount()
    {
        // Fifteen minutes of farming income: at 2 per second this is 2 * 15 * 60 = 1800.
        return GameController.Instance.gameLevel.world.FarmingPerSecond() * 15d * 60;
    }

    private void ShouldShow()
    {
        var timeSinceLastShown = PersistentDataSync.Instance.TimeSpanSinceDateTimeWithKey("side_coins_timer");
        if (GameController.Instance.player.data.Level >= unlockLevelRequired && timeSinceLastShown.TotalMinutes >= timer.TotalMinutes)
        {
            Show();
        }
    }

    private void Show()
    {

        // The timestamp is stored first, so the five-minute wait in ShouldShow counts from this
        // showing.
        PersistentDataSync.Instance.SetDateTimeNowWithName("side_coins_timer");
        amount = CalculateAmount();
        amountLabel.text = BigNumberHelper.ToString(amount);
        rt.DOAnchorPosX(shownPosition.x, animDuration);
    }

    public void CloseButton()
    {
        Hide();
        TrackingSystem.Instance.SendEvent(EventNames.CurrencyOfferClose);
    }

    private void Hide()
    {
        // The button stays disabled from Get until this slide-out finishes.
        rt.DOAnchorPosX(shownPosition.x - (rt.sizeDelta.x * 1.1f), animDuration).OnComplete(() => { button.interactable = true; });
    }

    public void Get()
    {
        button.interactable = false;

     AdsDispenser.Instance.ShowIronsourceRewardedVideo();
        // Plain assignment replaces any callbacks set on the dispenser before, so only this
        // panel's handlers run.
        AdsDispenser.Instance.onRewardPlayer = OnIronsourceReward;
        AdsDispenser.Instance.onVideoAdFailed = VideoFailed;
        TrackingSystem.Instance.SendEvent(EventNames.CurrencyOfferGet);
    }

    void VideoFailed()
    {
        Hide();
    }

    void OnIronsourceReward()
    {
        GameController.Instance.vipSystem.Fill();
        Wallet.Instance.AddCurrency(CurrencyType.Type_0, amount);
        StartCoroutine("AnimationRoutine");
    }

    void OnReward(ShowResult result)
    {
        if(result == ShowResult.Finished)
        {
            GameController.Instance.vipSystem.Fill();
            Wallet.Instance.AddCurrency(CurrencyType.Type_0, amount);
            StartCoroutine("AnimationRoutine");
        }
        else
        {
            Hide();
        }
    }

    private IEnumerator AnimationRoutine()
    {
        yield return new WaitForSeconds(0.4f);

        int iterations = 30;
        double animationAmount = amount;
        double amountPerStep = amount / iterations;

        // Twenty-nine steps of amount / 30 leave one step over, and the line after the loop shows
        // that as 0. For 300 the label runs 290, 280 and on down to 10, then shows 0.
        for(int i = 0; i < iterations - 1; i++)
        {
            animationAmount -= amountPerStep;
            amountLabel.text = BigNumberHelper.ToString(animationAmount);
            yield return new WaitForSeconds(0.065f);
        }

        amountLabel.text = 0.ToString();
        yield return new WaitForSeconds(1.4f);
        Hide();
    }
}
