/*
 * Shows one wallet currency balance in a label, and when the wallet reports a change it counts the
 * shown number toward the new balance instead of jumping to it. OnEnable snaps the label to the
 * current balance and subscribes to the update event for the configured type, and OnDisable
 * unsubscribes from it.
 */
using UnityEngine;
using TMPro;
using QuataVik;
using System.Collections;

public class CurrencyLabel : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI label;
    [SerializeField] private QuataVik.CurrencyType type;
    /// <summary>
    /// Value currently on the label, which lags behind the wallet balance while counting.
    /// </summary>
    private double currency = 0;
    bool isRunning = false;

    private void OnEnable()
    {
        currency = Wallet.Instance.GetCurrencyAmount(type);

        label.text = BigNumberHelper.ToString(currency);
        if (type == CurrencyType.Type_0) Wallet.Instance.onCurrencyType0Update += UpdateLabel;
        if (type == CurrencyType.Type_1) Wallet.Instance.onCurrencyType1Update += UpdateLabel;
        if (type == CurrencyType.Type_2) Wallet.Instance.onCurrencyType2Update += UpdateLabel;
    }

    private void OnDisable()
    {
        if (type == CurrencyType.Type_0) Wallet.Instance.onCurrencyType0Update -= UpdateLabel;
        if (type == CurrencyType.Type_1) Wallet.Instance.onCurrencyType1Update -= UpdateLabel;
        if (type == CurrencyType.Type_2) Wallet.Instance.onCurrencyType2Update -= UpdateLabel;
        // Disabling stops the counting coroutine.
        isRunning = false;
    }

    public void UpdateLabel()
    {
        // The flag keeps a single counting coroutine, and changes made during a count are still
        // followed because the loop rereads the balance each step.
        if (!isRunning)
        {
            StartCoroutine(UpdateOverTime());
        }
    }

    private IEnumerator UpdateOverTime()
    {
        isRunning = true;

        while(Wallet.Instance.GetCurrencyAmount(type) != currency)
        {
            var diff = Wallet.Instance.GetCurrencyAmount(type) - currency;

            // Large gaps close by a fifth per step and small ones at once, 0.1 seconds apart: from
            // 0 toward 1000 the label shows 200, 360, 488 and so on, then snaps to 1000 once the
            // gap is 10 or less.
            if(System.Math.Abs(diff) > 10)
            {
                diff = diff / 5;
                currency += diff;
            }
            else
            {
                currency += diff;
            }

            label.text = BigNumberHelper.ToString(currency);
           yield return new WaitForSeconds(0.1f);
        }

        isRunning = false;
    }
}
