using System.Collections.Generic;

/// <summary>
/// A Skill for every skill config, of the class the config names; levels stay in the saved data.
/// </summary>
public class SkillBook
{
    /// <summary>
    /// Levels bought per purchase on the skill buttons.
    /// </summary>
    public static int skillUpgradeMultiplier = 1;

    public delegate void OnSkillbookUpdated();
    public event OnSkillbookUpdated onSkillbookUpdated;

    public List<Skill> skills = new List<Skill>();

    public SkillBook()
    {
        foreach (SkillConfig config in SkillRegistryHelper.Registry().skills)
        {
            skills.Add(SkillRegistryHelper.CreateSkill(config));
        }
    }

    public Skill GetSkill(string id)
    {
        return skills.Find(skill => skill.config.id == id);
    }

    public Skill GetSkillByName(string name)
    {
        return skills.Find(skill => skill.config.skillName == name);
    }

    public void OnSkillbookUpdate()
    {
        if (onSkillbookUpdated != null) onSkillbookUpdated();
    }
}
