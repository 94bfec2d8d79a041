/*
 * Skill read by Spell.CostNextUpgrade; its description shows the percentage saved on spell costs.
 */
using QuataVik;

public class SpellMastery : Skill
{
    public SpellMastery(SkillConfig s)
    {
        config = s;
    }

    public override string Description()
    {
        return $"Reduce the cost of all Spells by <color=red>{BigNumberHelper.ToString((1 - CostReduction()) * 100f)}%</color>.";
    }
}
