/*
 * Skill describing its damage increase as extra crit damage, which Spell.CritDamageMultiplier adds
 * to Focus's.
 */
using QuataVik;

public class MightyBlow : Skill
{
    public MightyBlow(SkillConfig s)
    {
        config = s;
    }

    public override string Description()
    {
        return $"Your Critical Hits do <color=#FF4500FF><b>+{DamageIncrease()}%</b></color> more damage.";
    }
}
