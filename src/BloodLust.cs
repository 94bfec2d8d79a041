using QuataVik;

/// <summary>
/// Skill that a critical hit may trigger; while it lasts every spell and tap does more damage.
/// </summary>
public class BloodLust : Skill
{
    public BloodLust(SkillConfig s)
    {
        config = s;
    }

    public override string Description()
    {
        return $"Critical Hits have a <color=#FF4500FF><b>{ChanceToActivate()}%</b></color> chance to trigger Blood Lust: <color=#FF4500FF><b>+{BigNumberHelper.ToString(DamageIncrease())}%</b></color> damage for {Duration()} seconds.";
    }
}
