/*
 * Skill whose only added behaviour is a description quoting its activation chance as the per-hit
 * chance of one gem.
 */
using QuataVik;

public class GemsAffinity : Skill
{
    public GemsAffinity(SkillConfig s)
    {
        config = s;
    }

    public override string Description()
    {
        return $"Every time you hit an enemy you have <color=red>{ChanceToActivate()}%</color> chance to drop 1 Gem.";
    }
}
