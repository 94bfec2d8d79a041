using UnityEngine;

/// <summary>
/// Asset for one skill. skillType names the Skill class to create; its levels live in the save.
/// </summary>
public class SkillConfig : ScriptableObject
{
    [UniqueIdentifier]
    public string id;

    /// <summary>
    /// The named type must have a constructor taking a SkillConfig.
    /// </summary>
    [Type(typeof(Skill))]
    public string skillType;

    public string skillName;
    public Sprite icon;
    public bool isUpgradable;
    public int baseLevel;

    public double baseUpgradeCost;
    public float upgradeCostMultiplier;

    /// <summary>
    /// Percent chances; the level adds upgradeChanceToActivate up to maxChanceToActivate.
    /// </summary>
    public float baseChanceToActivate;
    public float upgradeChanceToActivate;
    public float maxChanceToActivate;

    /// <summary>
    /// Seconds.
    /// </summary>
    public float baseDuration;

    public double baseDamage;

    /// <summary>
    /// Percent bonus at level 0 and per level.
    /// </summary>
    public double baseDamageIncrease;
    public double upgradeDamageIncrease;

    /// <summary>
    /// Fractions of the cost taken off (0.1 is 10%).
    /// </summary>
    public float baseCostReduction;
    public float upgradeCostReduction;

    public GameObject[] fxEffects;
}
