/*
 * Skill whose damage increase both Spell.Damage and Skill.Damage read as a percentage that scales
 * their damage.
 */
using QuataVik;

public class Overpower : Skill
{
    public Overpower(SkillConfig s)
    {
        config = s;
    }

    public override string Description()
    {
        return $"Damage of ALL Spells is increased by <color=#FF4500FF><b>+{BigNumberHelper.ToString(DamageIncrease())}%</b></color>";
    }
}
