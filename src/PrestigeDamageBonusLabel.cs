/*
 * Shows the damage bonus that the prestige handler derives from the Type_1 balance, worked out
 * once at Start and again on each Type_1 update.
 */
using UnityEngine;
using TMPro;
using QuataVik;

public class PrestigeDamageBonusLabel : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI bonusLabel;

    private void Start()
    {
        Wallet.Instance.onCurrencyType1Update += OnCurrencyUpdated;
        OnCurrencyUpdated();
    }

    private void OnDestroy()
    {
        Wallet.Instance.onCurrencyType1Update -= OnCurrencyUpdated;
    }

    private void OnCurrencyUpdated()
    {
        var bonus = GameController.Instance.prestigeHandler.Percentage(Wallet.Instance.GetCurrencyAmount(CurrencyType.Type_1));
        // Two lines: the bonus with a plus sign and a percent sign, then "Damage".
        bonusLabel.text = "+" + BigNumberHelper.ToString(bonus) + "%" + "\nDamage";
    }
}
