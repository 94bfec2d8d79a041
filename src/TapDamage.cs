/*
 * Skill whose description presents its Skill.Damage value as the damage of a tap or swipe on an
 * enemy.
 */
using QuataVik;

public class TapDamage : Skill
{
    public TapDamage(SkillConfig s)
    {
        config = s;
    }

    public override string Description()
    {
        return $"When you Tap or Swipe on an enemy you do <color=#FF4500FF><b>{BigNumberHelper.ToString(Damage())}</b></color> damage";
    }
}
