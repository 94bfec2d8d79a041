using UnityEngine;

/// <summary>
/// Item configs by rarity, and the item property matching a spell school.
/// </summary>
public class ItemsHelper
{
    /// <summary>
    /// Loads the asset named after the rarity; null for a type without one (None: an empty slot).
    /// </summary>
    public static ItemConfig GetConfigForType(ItemType type)
    {
        return Resources.Load("Configs/Items/" + type.ToString()) as ItemConfig;
    }

    /// <summary>
    /// The item property that boosts damage of this school.
    /// </summary>
    public static ItemPropertyType PropertyTypeForSchool(SpellSchoolType school)
    {
        switch (school)
        {
            case SpellSchoolType.Phyisical:
                return ItemPropertyType.PhysicalSchoolDamage;
            case SpellSchoolType.Arcane:
                return ItemPropertyType.ArcaneSchoolDamage;
            case SpellSchoolType.Fire:
                return ItemPropertyType.FireSchoolDamage;
            case SpellSchoolType.Cold:
                return ItemPropertyType.ColdSchoolDamage;
            case SpellSchoolType.Lightning:
                return ItemPropertyType.LightningSchoolDamage;
            case SpellSchoolType.Poison:
                return ItemPropertyType.PoisonSchoolDamage;
            default:
                return ItemPropertyType.None;
        }
    }
}
