using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asset listing every skill config; the player's SkillBook holds one Skill per entry.
/// </summary>
public class SkillRegistry : ScriptableObject
{
    public List<SkillConfig> skills;
}
