using System;
using UnityEngine;

/// <summary>
/// Lazily loads and caches the skill registry from Resources.
/// </summary>
public class SkillRegistryHelper
{
    static SkillRegistry registry;

    public static SkillRegistry Registry()
    {
        if (registry == null)
        {
            registry = Resources.Load("Configs/Skills/SkillRegistry") as SkillRegistry;
        }

        return registry;
    }

    /// <summary>
    /// The type name must resolve through Type.GetType, as SpellRegistryHelper.CreateSpell does.
    /// </summary>
    public static Skill CreateSkill(SkillConfig config)
    {
        return Activator.CreateInstance(Type.GetType(config.skillType), new object[] { config }) as Skill;
    }
}
