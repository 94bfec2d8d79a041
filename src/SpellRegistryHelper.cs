/*
 * Static access to the spell and spell school registries, each loaded from Resources on first use
 * and kept in a static field. Lookups scan the lists linearly and return null when nothing
 * matches. GetSpellConfig matches spellName, while the ById methods match id.
 */
using System;
using QuataVik;
using UnityEngine;

public class SpellRegistryHelper
{
    static SpellRegistry spellRegistry;
    static SpellSchoolRegistry schoolRegistry;

    public static SpellRegistry SpellRegistry()
    {
        if (spellRegistry == null)
        {
            spellRegistry = Resources.Load(Paths.SPELL_CONFIGS_PATH + "SpellRegistry") as SpellRegistry;
        }

        return spellRegistry;
    }

    public static SpellSchoolRegistry SchoolRegistry()
    {
        if (schoolRegistry == null)
        {
            schoolRegistry = Resources.Load(Paths.SPELLSCHOOL_CONFIGS_PATH + "SpellSchoolRegistry") as SpellSchoolRegistry;
        }
        return schoolRegistry;
    }

    public static Spell CreateSpell(string id)
    {
        foreach (SpellConfig config in SpellRegistry().spells)
        {
            if (config.id == id)
            {
                // spellType must be a name Type.GetType can resolve, naming a type with a public
                // constructor that takes a SpellConfig, as each Spell subclass here has.
                return Activator.CreateInstance(Type.GetType(config.spellType), new object[] { config }) as Spell;
            }
        }
        return null;
    }

    public static SpellConfig GetSpellConfigById(string id)
    {
        foreach (SpellConfig config in SpellRegistry().spells)
        {
            if (config.id.Equals(id))
            {
                return config;
            }
        }
        return null;
    }

    public static SpellSchoolUpgradeConfig GetSchoolConfigById(string id)
    {
        foreach (SpellSchoolUpgradeConfig config in SchoolRegistry().schools)
        {
            if (config.id.Equals(id))
            {
                return config;
            }
        }
        return null;
    }

    /// <summary>
    /// If several schools share a type, the first one in the list is returned.
    /// </summary>
    public static SpellSchoolUpgradeConfig GetSchoolConfigByType(SpellSchoolType type)
    {
        foreach (SpellSchoolUpgradeConfig config in SchoolRegistry().schools)
        {
            if (config.type.Equals(type))
            {
                return config;
            }
        }
        return null;
    }

    public static SpellConfig GetSpellConfig(string name)
    {
        foreach (SpellConfig config in SpellRegistry().spells)
        {
            if (config.spellName.Equals(name))
            {
                return config;
            }
        }
        return null;
    }
}
