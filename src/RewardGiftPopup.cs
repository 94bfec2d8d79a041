/*
 * Popup that shows a currency reward and credits it to the wallet when it starts. Initialize must
 * run before Start, since Start adds the stored currency and amount; it also sets
 * dismissAfterDelay to 2. The background keeps turning a further half turn every 3 seconds.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using QuataVik;
using DG.Tweening;

public class RewardGiftPopup : AutoPopup
{
    [SerializeField] private TextMeshProUGUI rewardLabel;
    [SerializeField] private Image background;
    private double rewardAmount;
    private CurrencyType currency;

    public void Initialize(CurrencyType curr, double amount)
    {
        currency = curr;
        dismissAfterDelay = 2.0f;
        rewardAmount = amount;
        rewardLabel.text = Wallet.Instance.GetCurrencyIconAssets60ToString(currency) + " " + BigNumberHelper.ToString(amount);
    }

    private void Start()
    {
        background.transform.DORotate(new Vector3(0f, 0f, -180f), 3f, RotateMode.Fast).SetLoops(-1, LoopType.Incremental);
        Wallet.Instance.AddCurrency(currency, rewardAmount);
    }
}
