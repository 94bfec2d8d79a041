using System;
using System.Collections.Generic;
using QuataVik;
using UnityEngine;

/// <summary>
/// What skipping a chest's timer costs.
/// </summary>
[Serializable]
public class ChestPrice
{
    public CurrencyType type;
    public double amount;
}

/// <summary>
/// One currency a chest gives: coins as hours of farming (min/maxHoursWorth), others as a plain
/// amount (min/maxAmount).
/// </summary>
[Serializable]
public class ChestReward
{
    public CurrencyType type;
    public int minHoursWorth;
    public int maxHoursWorth;
    public int minAmount;
    public int maxAmount;
}

/// <summary>
/// Asset for one chest: unlocked at levelRequirement, opens timerHours after it is started.
/// </summary>
public class ChestConfig : ScriptableObject
{
    [UniqueIdentifier]
    public string id;
    public string chestName;
    public string description;
    public Sprite closedIcon;
    public Color chestColor;
    public int levelRequirement;
    public int timerHours;
    public string timer_name;
    public ChestPrice price;

    /// <summary>
    /// Element 0 is coins in hours of farming, element 1 runes.
    /// </summary>
    public List<ChestReward> rewards;

    /// <summary>
    /// Rarity of the item the chest gives.
    /// </summary>
    public ItemType itemReward;
}
