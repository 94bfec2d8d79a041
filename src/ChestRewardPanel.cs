/*
 * Shows one currency reward with its icon and can drain the amount to zero. CountDown reduces the
 * amount in steps while Update redraws the label every frame.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ChestRewardPanel : MonoBehaviour
{
    [SerializeField] private Image icon;
    [SerializeField] private TextMeshProUGUI amountLabel;
    public QuataVik.CurrencyType type;
    public double amount;

    public void Initialize(QuataVik.CurrencyType t, double a)
    {
        type = t;
        amount = a;
        icon.sprite = QuataVik.Wallet.Instance.GetIconForCurrency(type);
    }

    public void CountDown()
    {
        StartCoroutine(CountDownRoutine());
    }

    private IEnumerator CountDownRoutine()
    {
        // The step is one fiftieth of the amount at call time. For example, 1000 drops by 20 every
        // 0.05 seconds and reaches zero after about 2.5 seconds.
        double amountToSubtract = amount / 50;
        while (amount > 0)
        {
            amount -= amountToSubtract;
            // This clamp stops rounding in the last step from leaving a negative value on the
            // label.
            if (amount < 0)
                amount = 0;
            yield return new WaitForSeconds(0.05f);
        }
    }

    void Update()
    {
        amountLabel.text = QuataVik.BigNumberHelper.ToString(amount);
    }
}
