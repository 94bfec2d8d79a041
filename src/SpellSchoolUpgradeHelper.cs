/*
 * Reads and writes saved spell school progress keyed by school id: unlock state, level, and the
 * price of the next level.
 */
using QuataVik;
using UnityEngine;

public static class SpellSchoolUpgradeHelper
{

    public static bool IsUnlocked(SpellSchoolUpgradeConfig school)
    {
        return PersistentDataSync.Instance.GameData().spellSchoolData.schoolProgressData[school.id].unlocked;
    }

    /// <summary>
    /// Returns true only on the call that flips the school to unlocked; a missing school or
    /// requirement, an already unlocked school, or a total spell level below the requirement all
    /// return false.
    /// </summary>
    public static bool UnlockSpellSchoolForSpell(Spell spell)
    {
        if (spell.config.school != null && spell.config.school.requirement != null)
        {
            SpellSchoolUpgradeConfig spellSchoolConfig = spell.config.school;
            if (IsUnlocked(spellSchoolConfig))
            {
                return false;
            }

            if (spell.GetTotalLevel() >= spell.config.school.requirement.level)
            {
                if (!PersistentDataSync.Instance.GameData().spellSchoolData.schoolProgressData[spellSchoolConfig.id].unlocked)
                {
                    PersistentDataSync.Instance.GameData().spellSchoolData.schoolProgressData[spellSchoolConfig.id].unlocked = true;
                    return true;
                }   
            }
        }

        return false;
    }

    public static int GetLevel(SpellSchoolUpgradeConfig school)
    {
        return PersistentDataSync.Instance.GameData().spellSchoolData.GetLevelForSchool(school.id);
    }

    public static void IncreaseLevelForSchool(SpellSchoolUpgradeConfig school)
    {
        PersistentDataSync.Instance.GameData().spellSchoolData.SetLevelForSchool(school.id,GetLevel(school) + 1);
    }
    
    /// <summary>
    /// Each level adds 20 more than the one before: 100 + 20 + 40 + … = 100 + 10 × level × (level +
    /// 1), so level 3 costs 220.
    /// </summary>
    public static double CostNextUpgrade(SpellSchoolUpgradeConfig school)
    {
        int level = GetLevel(school);
        int extraCost = 20;
        int costModifier = 0;
        double value = 100; // initial value
        
        for (int i = 0; i < level; i++)
        {
            costModifier += extraCost;
            value += costModifier;
        }
        
        return value;
    }
}
