using UnityEngine;

/// <summary>
/// Asset for one mage: the spell and skill its popup upgrades, unlocked at levelRequired.
/// </summary>
public class MageConfig : ScriptableObject
{
    public string mageName;
    public Sprite mageSprite;
    public int levelRequired;
    public SpellConfig spell;
    public SkillConfig skill;
}
