using QuataVik;

/// <summary>
/// Skill that adds damage once the level timer is down to the skill's duration.
/// </summary>
public class FinalRage : Skill
{
    public FinalRage(SkillConfig s)
    {
        config = s;
    }

    public override string Description()
    {
        return $"In the last {Duration()} seconds of a level you do <color=#FF4500FF><b>+{BigNumberHelper.ToString(DamageIncrease())}%</b></color> damage.";
    }
}
