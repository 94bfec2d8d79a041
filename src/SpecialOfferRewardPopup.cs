/*
 * Auto-dismissing popup that shows a currency reward and credits it. Initialize sets the currency,
 * the amount, a dismiss delay of 2 and the label. Start spins the background endlessly and adds
 * the amount to the wallet once.
 */
using DG.Tweening;
using QuataVik;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SpecialOfferRewardPopup : AutoPopup {
    
	[SerializeField] TextMeshProUGUI rewardLabel;
	[SerializeField] Image background;
	
	double rewardAmount;
	CurrencyType currency;

	public void Initialize(CurrencyType curr, double amount) {
		currency = curr;
		dismissAfterDelay = 2;
		rewardAmount = amount;

		rewardLabel.text = Wallet.Instance.GetCurrencyIconAssets60ToString(currency) + " " + BigNumberHelper.ToString(amount);
	}

	void Start() {
		background.transform.DORotate(new Vector3(0, 0, -180), 3f, RotateMode.Fast).SetLoops(-1, LoopType.Incremental);

		Wallet.Instance.AddCurrency(currency, rewardAmount);
	}
}
