using System;
using QuataVik;
using UnityEngine;

/// <summary>
/// Asset for one potion: bought with activationCost, active for its Duration, upgraded with runes.
/// </summary>
public class PotionConfig : ScriptableObject
{
    [UniqueIdentifier]
    public string id;
    public string potionName;
    public string description;
    public string upgradeDescription;
    public Sprite icon;
    public string timer_name;
    public string scheduled_notification_name;

    public CurrencyType activationCostCurrency;
    public double activationCost;

    /// <summary>
    /// Active time at level 0, and what each upgrade level adds.
    /// </summary>
    public int baseDurationMinutes;
    public int durationMinutesPerLevel;

    /// <summary>
    /// Runes for the first upgrade; each level multiplies it by upgradeCostMultiplier.
    /// </summary>
    public double baseUpgradeCost;
    public float upgradeCostMultiplier;

    public Powerup CreatePowerup()
    {
        return new Powerup(this);
    }
}

/// <summary>
/// The effect of a potion on the saved game: switched off when its timer is gone.
/// </summary>
public class Powerup
{
    private PotionConfig config;

    public Powerup(PotionConfig c)
    {
        config = c;
    }

    public void DeactivatePowerup()
    {
        PersistentDataSync.Instance.GameData().potionsData.potions[config.id].isActive = false;
    }
}
