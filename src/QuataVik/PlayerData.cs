using System;
using System.Collections.Generic;

namespace QuataVik
{
    /// <summary>
    /// Saved progress of the player; spellInventory holds one spell id per spell slot.
    /// </summary>
    [Serializable]
    public class PlayerData
    {
        public int Level = 1;
        public int highestLevelReached = 1;
        public int ascensionCount;
        public bool x2CoinsPurchased;
        public int daysPlayed;
        public bool dailyGiftTaken;
        public List<string> spellInventory = new List<string>();

        /// <summary>
        /// Every spell slot starts with the EmptySpell.
        /// </summary>
        public void Initialize()
        {
            string emptySpellId = SpellRegistryHelper.GetSpellConfig("EmptySpell").id;
            while (spellInventory.Count < SpellSlotsProgressionHelper.Progression().levelRequirements.Count)
            {
                spellInventory.Add(emptySpellId);
            }
        }

        public string GetSpellIdAtIndex(int index)
        {
            return spellInventory[index];
        }

        public void SetSpell(int index, string id)
        {
            spellInventory[index] = id;
        }

        public bool ContainSpell(string id)
        {
            return spellInventory.Contains(id);
        }

        /// <summary>
        /// Both bounds are inclusive.
        /// </summary>
        public bool IsHighestLevelBetween(int min, int max)
        {
            return highestLevelReached >= min && highestLevelReached <= max;
        }
    }
}
