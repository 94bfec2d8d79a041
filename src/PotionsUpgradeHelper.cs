using System;
using QuataVik;

/// <summary>
/// A potion's saved state: whether it is active, and its upgrade level that lengthens it.
/// </summary>
public static class PotionsUpgradeHelper
{
    /// <summary>
    /// Callers name a potion by its asset name ("PotionCoins") or its display name ("Coins Potion").
    /// </summary>
    public static bool IsActive(string name)
    {
        foreach (PotionConfig config in PotionsRegistryHelper.Registry().potions)
        {
            if (config.name.Equals(name) || config.potionName.Equals(name))
            {
                return IsActive(config);
            }
        }

        return false;
    }

    public static bool IsActive(PotionConfig config)
    {
        return PersistentDataSync.Instance.GameData().potionsData.potions[config.id].isActive;
    }

    public static void SetActive(PotionConfig config)
    {
        PersistentDataSync.Instance.GameData().potionsData.potions[config.id].isActive = true;
    }

    public static TimeSpan Duration(PotionConfig config)
    {
        return TimeSpan.FromMinutes(config.baseDurationMinutes + config.durationMinutesPerLevel * GetLevel(config));
    }

    public static int GetLevel(PotionConfig config)
    {
        return PersistentDataSync.Instance.GameData().potionsData.potions[config.id].level;
    }

    public static void IncreaseLevel(PotionConfig config)
    {
        PersistentDataSync.Instance.GameData().potionsData.potions[config.id].level++;
    }

    /// <summary>
    /// In runes (Type_1).
    /// </summary>
    public static double CostNextUpgrade(PotionConfig config)
    {
        return config.baseUpgradeCost * Math.Pow(config.upgradeCostMultiplier, GetLevel(config));
    }
}
