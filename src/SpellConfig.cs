/*
 * Asset describing one spell; spellType names the Spell subclass that
 * SpellRegistryHelper.CreateSpell builds by reflection, passing this config to its constructor.
 */
using System;
using UnityEngine;
using QuataVik;

public class SpellConfig : ScriptableObject
{
    [UniqueIdentifier]
    public string id;

    [Type(typeof(Spell))]
    public string spellType;

    public string spellName;
    
    public string description;

    public Sprite icon;

    [SerializeField]
    public int unlockLevel;

    [SerializeField]
    public int baseLevel;

    [SerializeField]
    public float castTime;

    public float baseDamage;

    public SpellSchoolUpgradeConfig school;

    public SpellUpgradeConfig[] upgradeConfigs;

    public GameObject[] fxEffects;
}
