/*
 * Defines upgrade data assets for spells. Each carries stat increases, a cost, three cost
 * multipliers and a requirement pairing a level with another upgrade config.
 */
using System;
using UnityEngine;

namespace QuataVik
{
    /// <summary>
    /// Serializable, so Unity can store and edit it as a nested field of the asset.
    /// </summary>
    [Serializable]
    public class UpgradeRequirement
    {
        public int level;
        public SpellUpgradeConfig upgradeConfig;
    }

    public class SpellUpgradeConfig : ScriptableObject
    {
        [UniqueIdentifier]
        public string id;
        public string upgradeName;
        public Sprite upgradeIcon;
        public double damageIncrease;
        public double upgradeCost;
        public float critChanceIncrease;
        public float critDamageIncrease;
        public float upgradeCostMultiplier;
        public float upgradeCostMultiplier2;
        public float upgradeCostMultiplier3;
        public UpgradeRequirement requirement;
    }
}
