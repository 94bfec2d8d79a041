/*
 * Shows one upgrade slot for an enemy: its level, a description chosen by the slot index, and
 * whether the upgrade can be bought. UpdateView stores the enemy config and upgrade record, and it
 * must run before Affordability, which reads the upgrade level. The price check uses the shared
 * EnemiesPanelScript.upgradePrice in Type_2 currency.
 */
using QuataVik;
using TMPro;
using UnityEngine;

public class WeaknessPanel : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI levelLabel = null;
    [SerializeField]
    private TextMeshProUGUI descriptionLabel = null;
    [SerializeField]
    private TextMeshProUGUI priceLabel = null;
    [SerializeField]
    private ScaleDownButton button = null;
    [SerializeField]
    private CanvasGroup canvas = null;
    [HideInInspector]
    public int index;
    private EnemyConfig config;
    private EnemyUpgrade enemyUpgrade;

    public void UpdateView(EnemyConfig c, EnemyUpgrade e)
    {
        config = c;
        enemyUpgrade = e;
        levelLabel.text = enemyUpgrade.level > 0 ? enemyUpgrade.level.ToString() : string.Empty;
        // Level 0 shows what the upgrade does, and higher levels show its current bonus.
        if (enemyUpgrade.level == 0)
        {
            descriptionLabel.text = BaseDescription(config, index);
        }
        else
        {
            descriptionLabel.text = LevelDescription(config, index);
        }
        Affordability();
    }

    public void Affordability()
    {
        // Alpha 0.5 and a disabled button mark an unaffordable upgrade.
        if (Wallet.Instance.CanAfford(CurrencyType.Type_2, EnemiesPanelScript.upgradePrice))
        {
            canvas.alpha = 1f;
            button.interactable = true;
        }
        else
        {
            canvas.alpha = 0.5f;
            button.interactable = false;
        }
        // Slot 1 caps at level 50; this check runs last, so it overrides the affordability result
        // and shows MAX.
        if (index == 1 && enemyUpgrade.level >= 50)
        {
            canvas.alpha = 0.6f;
            button.interactable = false;
            priceLabel.text = "MAX";
        }
    }

    private string LevelDescription(EnemyConfig config, int index)
    {
        string value = string.Empty;
        switch (index)
        {
            case 0:
                // Multipliers are fractions shown as whole percents, so 0.25 * 100 formats as 25.
                value = Wallet.Instance.GetCurrencyIconAssets100ToString(CurrencyType.Type_0) + " +" +
                    (EnemyUpgradeHelper.GetCoinsMultiplierForEnemyUpgrade(config) * 100).ToString("0") + "% ON HIT";
                break;
            case 1:
                // The gem chance is already a percent, so it is shown with one decimal and no
                // scaling.
                value = Wallet.Instance.GetCurrencyIconAssets100ToString(CurrencyType.Type_2) + " +" +
                    EnemyUpgradeHelper.GetGemsDropChanceForEnemyUpgrade(config).ToString("0.0") + "%" + " ON KILL";
                break;
            case 2:
                value = "All damage taken  +" + (EnemyUpgradeHelper.GetAllDamageMultiplierForEnemyUpgrade(config) * 100).ToString("0") + "%";
                break;
            case 3:
                // Slots 3 to 5 read schoolWeaknesses entries 0 to 2, so the config needs three
                // entries; the cast truncates, so 0.159 * 100 = 15.9 shows as 15.
                value = config.schoolWeaknesses[0] + " damage taken \n" + "+" + (int)(EnemyUpgradeHelper.GetSchoolMultiplierForEnemyUpgrade(config, config.schoolWeaknesses[0]) * 100) + "%";
                break;
            case 4:
                value = config.schoolWeaknesses[1] + " damage taken \n" + "+" + (int)(EnemyUpgradeHelper.GetSchoolMultiplierForEnemyUpgrade(config, config.schoolWeaknesses[1]) * 100) + "%";
                break;
            case 5:
                value = config.schoolWeaknesses[2] + " damage taken \n" + "+" + (int)(EnemyUpgradeHelper.GetSchoolMultiplierForEnemyUpgrade(config, config.schoolWeaknesses[2]) * 100) + "%";
                break;
            // Any other index leaves the text empty.
            default:
                break;
        }
        return value;
    }

    /// <summary>
    /// Uses the same slot mapping as LevelDescription but shows no numbers.
    /// </summary>
    private string BaseDescription(EnemyConfig config, int index)
    {
        string value = string.Empty;

        switch (index)
        {
            case 0:
                value = "More " + Wallet.Instance.GetCurrencyIconAssets100ToString(CurrencyType.Type_0) + " ON HIT";
                break;
            case 1:
                value = "More " + Wallet.Instance.GetCurrencyIconAssets100ToString(CurrencyType.Type_2) + " ON KILL";
                break;
            case 2:
                value = "Increase All damage taken";
                break;
            case 3:
                value = "Increse " + config.schoolWeaknesses[0] + " damage taken";
                break;
            case 4:
                value = "Increse " + config.schoolWeaknesses[1] + " damage taken";
                break;
            case 5:
                value = "Increse " + config.schoolWeaknesses[2] + " damage taken";
                break;
            default:
                break;
        }
        return value;
    }
}
