/*
 * Popup that shows a VIP reward of coins and gems and credits it to the wallet. It then counts
 * both labels down to zero, fades them out, tells the VIP system the reward is done and dismisses
 * itself.
 */
using DG.Tweening;
using QuataVik;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class VIPRewardPopup : Popup
{
    private double coins;
    private double gems;
    [SerializeField]
    private TextMeshProUGUI rewardCoinsLabel = null;
    [SerializeField]
    private TextMeshProUGUI rewardGemsLabel = null;

    /// <summary>
    /// Must be called before Start runs, since Start formats these amounts.
    /// </summary>
    public void Initialize(double c, double g)
    {
        coins = c;
        gems = g;
    }

    private void Start()
    {
        var coinsImageTag = Wallet.Instance.GetCurrencyIconAssets100ToString(CurrencyType.Type_0);
        var gemsImageTag = Wallet.Instance.GetCurrencyIconAssets100ToString(CurrencyType.Type_2);
        rewardCoinsLabel.text = coinsImageTag + BigNumberHelper.ToString(coins);
        rewardGemsLabel.text = gemsImageTag + BigNumberHelper.ToString(gems);
        StartCoroutine("AnimationRoutine");
    }

    private IEnumerator AnimationRoutine()
    {
        yield return new WaitForSeconds(.3f);
        // The wallet is credited in full before the countdown, so the countdown is only visual.
        Wallet.Instance.AddCurrency(CurrencyType.Type_0, coins);
        Wallet.Instance.AddCurrency(CurrencyType.Type_2, gems);
        yield return new WaitForEndOfFrame();
        var coinsIcon = Wallet.Instance.GetCurrencyIconAssets100ToString(CurrencyType.Type_0);
        var gemsIcon = Wallet.Instance.GetCurrencyIconAssets100ToString(CurrencyType.Type_2);
        double coinsCountDown = coins;
        double gemsCountDown = gems;
        // Each step removes a fiftieth, which gives about 50 steps of 0.02 seconds; a zero amount
        // gives a zero step and stays at zero.
        var subCoins = coins / 50;
        var subGems = gems / 50;
        while (coinsCountDown > 0 || gemsCountDown > 0)
        {
            // Clamped at zero so the last step cannot show a negative amount; the loop ends once
            // both reach zero.
            coinsCountDown = coinsCountDown - subCoins < 0 ? 0 : coinsCountDown - subCoins;
            gemsCountDown = gemsCountDown - subGems < 0 ? 0 : gemsCountDown - subGems;
            rewardCoinsLabel.text = coinsIcon + BigNumberHelper.ToString(coinsCountDown);
            rewardGemsLabel.text = gemsIcon + BigNumberHelper.ToString(gemsCountDown);
            yield return new WaitForSeconds(.02f);
        }
        yield return new WaitForSeconds(.2f);
        // Both labels fade to the coins label's colour with zero alpha.
        var fullColor = new Color(rewardCoinsLabel.color.r, rewardCoinsLabel.color.g, rewardCoinsLabel.color.b, 1);
        rewardCoinsLabel.DOColor(new Color(fullColor.r, fullColor.g, fullColor.b, 0), .2f);
        rewardGemsLabel.DOColor(new Color(fullColor.r, fullColor.g, fullColor.b, 0), .2f);
        yield return new WaitForSeconds(.2f);
        GameController.Instance.vipSystem.OnVipRewardDone();
        Dismiss();
    }
}
