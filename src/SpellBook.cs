using System.Collections.Generic;
using QuataVik;

/// <summary>
/// A Spell for every spell config; levels stay in the saved data.
/// </summary>
public class SpellBook
{
    /// <summary>
    /// Levels bought per purchase (x1, x10, x100), switched in the spell list.
    /// </summary>
    public static int spellUpgradeMultiplier = 1;

    public delegate void OnSpellbookUpdated();
    public event OnSpellbookUpdated onSpellbookUpdated;

    public delegate void OnUnlockedSchool();
    public event OnUnlockedSchool onUnlockedSchool;

    public List<Spell> spells = new List<Spell>();

    public void Initialize()
    {
        foreach (SpellConfig config in SpellRegistryHelper.SpellRegistry().spells)
        {
            spells.Add(SpellRegistryHelper.CreateSpell(config.id));
        }
    }

    public Spell GetSpell(string id)
    {
        return spells.Find(spell => spell.config.id == id);
    }

    public bool IsSpellLocked(SpellConfig config)
    {
        return PersistentDataSync.Instance.GameData().playerData.highestLevelReached < config.unlockLevel;
    }

    /// <summary>
    /// Coins paid for every upgrade level owned, priced as the spell prices them today: each
    /// upgrade is set back to 0 for the quote and then restored.
    /// </summary>
    public double TotalUpgradeCosts()
    {
        double total = 0;
        foreach (Spell spell in spells)
        {
            foreach (SpellUpgradeConfig upgrade in spell.config.upgradeConfigs)
            {
                int level = spell.GetLevel(upgrade.id);
                if (level > 0)
                {
                    spell.SetLevel(upgrade.id, 0);
                    total += spell.CostNextUpgrade(upgrade, level);
                    spell.SetLevel(upgrade.id, level);
                }
            }
        }
        return total;
    }

    public void OnSpellbookUpdate()
    {
        if (onSpellbookUpdated != null) onSpellbookUpdated();
    }

    public void OnSchoolUnlocked()
    {
        if (onUnlockedSchool != null) onUnlockedSchool();
    }
}
