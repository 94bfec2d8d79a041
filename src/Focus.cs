/*
 * Skill whose description shows its activation chance as the crit chance and its damage increase
 * as bonus crit damage; Spell reads both values when resolving crits.
 */
using QuataVik;

public class Focus : Skill
{
    public Focus(SkillConfig s)
    {
        config = s;
    }


    public override string Description()
    {
        return $"Critical Hit Chance <color=#FF4500FF><b>{ChanceToActivate()}%</b></color>. When you perform a Critical Hit you do <color=#FF4500FF><b>+{BigNumberHelper.ToString(DamageIncrease())}%</b></color> damage.";
    }
}
