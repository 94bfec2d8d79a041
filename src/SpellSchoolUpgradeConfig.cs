/*
 * Asset for one spell school; its id keys the saved unlock and level data, and its requirement
 * gates unlocking.
 */
using UnityEngine;

public class SpellSchoolUpgradeConfig : ScriptableObject
{
    [UniqueIdentifier]
    public string id;
    public SpellSchoolType type;
    public Sprite sprite;
    public string description;
    public SpellSchoolUnlockRequirement requirement;
}
