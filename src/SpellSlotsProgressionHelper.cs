/*
 * Static access to the spell slot asset, loaded from Resources on first use and cached. An index
 * past the list gives a requirement of 0 but is never met. Example: with requirements [5, 20],
 * level 10 meets index 0 but not index 1.
 */
using UnityEngine;

public class SpellSlotsProgressionHelper : MonoBehaviour
{
    private static SpellSlotsProgression progression;

    public static SpellSlotsProgression Progression()
    {
        if (progression == null)
        {
            progression = Resources.Load("Configs/SpellSlotsProgression") as SpellSlotsProgression;
        }

        return progression;
    }

    public static int LevelRequirementForSlotAtIndex(int index)
    {
        if(index < Progression().levelRequirements.Count)
        {
            return Progression().levelRequirements[index];
        }

        return 0;
    }

    public static bool IsLevelRequirementMetForIndex(int level, int index)
    {
        if (index > Progression().levelRequirements.Count - 1)
        {
            return false;
        }

        if (level >= Progression().levelRequirements[index])
        {
            return true;
        }

        return false;
    }
}
