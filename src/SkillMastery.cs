/*
 * Skill whose description turns CostReduction into the percentage saved, so 0.912 shows as about
 * 8.8%.
 */
using QuataVik;

public class SkillMastery : Skill
{
    public SkillMastery(SkillConfig s)
    {
        config = s;
    }

    public override string Description()
    {
        return $"Reduce the cost of all Skills by <color=red>{BigNumberHelper.ToString((1 - CostReduction()) * 100f)}%</color>.";
    }
}
