using QuataVik;

/// <summary>
/// Skill that always adds to the damage of taps (the Mage Staff).
/// </summary>
public class DualWield : Skill
{
    public DualWield(SkillConfig s)
    {
        config = s;
    }

    public override string Description()
    {
        return $"Your Taps do <color=#FF4500FF><b>+{BigNumberHelper.ToString(DamageIncrease())}%</b></color> more damage.";
    }
}
