/*
 * Offers gems in exchange for a rewarded ad. The coroutine keeps the button hidden and disabled,
 * and shows the "not available" label, until the ad dispenser reports an ad is ready, then
 * switches everything to available. Once available, this component does not check readiness again.
 * Watch starts the video and hands the dispenser a reward callback. The callback fills the VIP
 * system, adds 50 of currency Type_2, saves, and tells the dispenser the ad was shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using QuataVik;

public class GemsAdButton : MonoBehaviour
{
    [SerializeField]
    ScaleDownButton button;
    [SerializeField]
    TextMeshProUGUI gemsAmountLabel;
    [SerializeField]
    TextMeshProUGUI adsNotAvailableLabel;
    [SerializeField]
    GameObject getButton;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(AdIsReadyRoutine());
    }

    IEnumerator AdIsReadyRoutine()
    {
        // Readiness is polled once per frame. If an ad is ready on the first check, SetUnavailable
        // never runs and the button goes straight to available.
        while (!AdsDispenser.Instance.IsReady())
        {
            SetUnavailable();
            yield return new WaitForEndOfFrame();
        }

        SetAvailable();
    }

    void SetAvailable()
    {
        getButton.SetActive(true);

        button.interactable = true;
        gemsAmountLabel.gameObject.SetActive(true);
        adsNotAvailableLabel.gameObject.SetActive(false);
    }

    void SetUnavailable()
    {
        getButton.SetActive(false);

        button.interactable = false;
        gemsAmountLabel.gameObject.SetActive(false);
        adsNotAvailableLabel.gameObject.SetActive(true);
    }

    public void Watch()
    {
        AdsDispenser.Instance.ShowIronsourceRewardedVideo();
        // This is an assignment, not a subscription, so it replaces any callback the dispenser
        // held before.
        AdsDispenser.Instance.onRewardPlayer = OnIronsourceReward;
        TrackingSystem.Instance.SendEvent(EventNames.GemAdsBuy);
    }

    private void OnIronsourceReward()
    {
        GameController.Instance.vipSystem.Fill();
        Wallet.Instance.AddCurrency(CurrencyType.Type_2, 50d);
        // Saving right after the grant writes the new balance and VIP state to persistent data.
        QuataVik.PersistentDataSync.Instance.SaveData();
        AdsDispenser.Instance.OnAdShown();
    }

    /// <summary>
    /// This grants the same reward as OnIronsourceReward, but only when the result is Finished; any
    /// other result grants nothing.
    /// </summary>
    private void OnReward(UnityEngine.Advertisements.ShowResult result)
    {
        if (result == UnityEngine.Advertisements.ShowResult.Finished)
        {
            GameController.Instance.vipSystem.Fill();
            Wallet.Instance.AddCurrency(CurrencyType.Type_2, 50d);
            QuataVik.PersistentDataSync.Instance.SaveData();
            AdsDispenser.Instance.OnAdShown();
        }
    }
}
