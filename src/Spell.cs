/*
 * Base for castable spells: it holds a SpellConfig and computes damage, crits and upgrade costs
 * from per-upgrade levels saved under the spell's config id. Subclasses supply Execute and
 * HighLight, and their Execute calls Damage, IsCrit and CritDamage for each target. Several values
 * pull in skills looked up by name and equipped item properties, so results change as those
 * change.
 */
using System;
using QuataVik;
using PathologicalGames;
using UnityEngine;

[Serializable]
public abstract class Spell
{
    public SpellConfig config;
    public abstract void Execute(EnemiesPool pool, bool isSimulation=false);
    public abstract void HighLight();


    /// <summary>
    /// Spawns the first configured effect from the SpellEffects pool under the board; nothing
    /// happens when fxEffects is empty.
    /// </summary>
    public virtual void ShowVFX(Vector2 pos)
    {
        if (config.fxEffects.Length > 0)
        {
            var effect = PoolManager.Pools["SpellEffects"].Spawn(config.fxEffects[0].transform);
            effect.SetParent(GameController.Instance.board.transform, false);
            effect.SetPositionAndRotation(pos, Quaternion.identity);
            // Back to the pool once the longest effect animation (Giant Stomp's 0.7 s) has ended.
            PoolManager.Pools["SpellEffects"].Despawn(effect, 0.7f);
        }
    }

    public void SetLevel(string upgradeId, int level)
    {
        PersistentDataSync.Instance.GameData().spellsProgressData.spellProgressLevels[config.id].upgradeLevel[upgradeId] = level;
    }

    /// <summary>
    /// Sum of every upgrade level of this spell, which spell school unlocks compare against their
    /// requirement.
    /// </summary>
    public int GetTotalLevel()
    {
        int totalSpellLevels = 0;
        foreach (var pair in PersistentDataSync.Instance.GameData().spellsProgressData.spellProgressLevels[config.id].upgradeLevel)
        {
            totalSpellLevels += pair.Value;
        }

        return totalSpellLevels;
    }

    public int GetLevel(string upgradeId)
    {
        return PersistentDataSync.Instance.GameData().spellsProgressData.spellProgressLevels[config.id].upgradeLevel[upgradeId];
    }

    /// <summary>
    /// An upgrade with no linked requirement config is always unlocked; otherwise the required
    /// upgrade must have reached the stated level.
    /// </summary>
    public bool IsUpgradeUnlocked(SpellUpgradeConfig upgradeConfig)
    {
        SpellUpgradeConfig requirement = upgradeConfig.requirement.upgradeConfig;
        if (requirement != null)
        {
            return GetLevel(requirement.id) >= upgradeConfig.requirement.level;
        }

        return true;
    }

    /// <summary>
    /// The price per level depends on its band. Up to 299 it is upgradeCost × multiplier^level.
    /// From 300 to 999 it is upgradeCost × (298 + multiplier^298 × multiplier2^(level - 300)), so
    /// level 300 costs upgradeCost × (298 + multiplier^298). Past 999, multiplier3 grows the same
    /// way. Spell Mastery's factor scales the whole sum.
    /// </summary>
    public double CostNextUpgrade(SpellUpgradeConfig upgradeConfig, int amountOfLevels = 1)
    {
        double cost = 0;
        for (int i = 0; i < amountOfLevels; i++)
        {
            int currentLevel = GetLevel(upgradeConfig.id) + i;
            if (currentLevel > 999)
            {
                cost += upgradeConfig.upgradeCost * (298 + Math.Pow(upgradeConfig.upgradeCostMultiplier, 298) *
                        Math.Pow(upgradeConfig.upgradeCostMultiplier2, 700) *
                        Math.Pow(upgradeConfig.upgradeCostMultiplier3, currentLevel - 999));
            }
            else if (currentLevel > 299)
            {
                cost += upgradeConfig.upgradeCost * (298 + Math.Pow(upgradeConfig.upgradeCostMultiplier, 298) *
                        Math.Pow(upgradeConfig.upgradeCostMultiplier2, currentLevel - 1 - 299));
            }
            else
            {
                cost += upgradeConfig.upgradeCost * (Math.Pow(upgradeConfig.upgradeCostMultiplier, currentLevel));
            }
        }


        Skill skillMastery = GameController.Instance.player.skillBook.GetSkillByName("Spell Mastery");
        if (skillMastery.GetLevel() > 0)
        {
            cost *= skillMastery.CostReduction();
        }

        return cost;
    }

    public virtual bool IsCrit()
    {
        // The integer Range gives 0 to 99, so a CritChance of 25 crits on 25 of the 100 values;
        // only a crit can lead to a Blood Lust roll.
        if (UnityEngine.Random.Range(0, 100) < CritChance())
        {
            Skill skillBloodLust = GameController.Instance.player.skillBook.GetSkillByName("Blood Lust");
            if (skillBloodLust.GetLevel() > 0)
            {
                float roll = UnityEngine.Random.Range(0, 100);
                if (roll <= skillBloodLust.ChanceToActivate())
                {
                    GameController.Instance.ActivateBloodLust();
                }        
            }
            return true;           
        }
        return false;
    }

    /// <summary>
    /// level is added on top of the saved levels, so callers can preview damage before buying; only
    /// upgradeConfigs[0] feeds damage here.
    /// </summary>
    public virtual double Damage(int level = 0)
    {
        double damage = config.baseDamage;
        SpellUpgradeConfig spellUpgradeConfig = config.upgradeConfigs[0];
        damage += DamageIncreaseForUpgrade(spellUpgradeConfig, level);


        // Overpower
        Skill overpower = GameController.Instance.player.skillBook.GetSkillByName("Overpower");
        double overpowerIncrease = overpower.DamageIncrease();
        damage *= 1 + (overpowerIncrease / 100f);


        // Artifacts
        double propGlobal = GameController.Instance.inventory.GetPropertyFromEquippedItems(ItemPropertyType.Damage);
        damage *= 1 + propGlobal;

        // Besides the global damage property, items can add a separate bonus for this spell's
        // school.
        double propMagic = GameController.Instance.inventory.GetPropertyFromEquippedItems(ItemsHelper.PropertyTypeForSchool(config.school.type));
        damage *= 1 + propMagic;

        // Prestige
        double multiplier = 1;
        multiplier += GameController.Instance.prestigeHandler.Multiplier();
        multiplier += GameController.Instance.prestigeHandler.CalculateDamageForUpgrade("Energy Flow");

        // FinalRage
        Skill finalRageSkill = GameController.Instance.player.skillBook.GetSkillByName("Final Rage");
        if (GameController.Instance.gameLevel.currentTime <= finalRageSkill.Duration())
        {
            multiplier += finalRageSkill.DamageIncrease() / 100f;
        }

        // BloodLust
        if (GameController.Instance.isBloodLustActive)
        {
            Skill bloodLustSkill = GameController.Instance.player.skillBook.GetSkillByName("Blood Lust");
            multiplier += bloodLustSkill.DamageIncrease() / 100f;
        }

        damage *= multiplier;

        return damage;
    }

    /// <summary>
    /// Example: damageIncrease 2 at level 60 gives 2 × 60 = 120, then × 4 for two milestones, which
    /// is 480.
    /// </summary>
    public double DamageIncreaseForUpgrade(SpellUpgradeConfig spUpgConfig, int level = 0)
    {
        double damage = spUpgConfig.damageIncrease * (PersistentDataSync.Instance.GameData().spellsProgressData.spellProgressLevels[config.id].upgradeLevel[spUpgConfig.id] + level);
        damage *= MultiplierIncreaseMilestoneForUpgrade(spUpgConfig, level);
        return damage;
    }

    /// <summary>
    /// Follows the same milestone curve as Skill.Damage: 2^boosts up to six boosts, then 64 plus 10
    /// per boost beyond six.
    /// </summary>
    public ulong MultiplierIncreaseMilestoneForUpgrade(SpellUpgradeConfig spUpgConfig, int level = 0)
    {
        int currentLevel =
            PersistentDataSync.Instance.GameData().spellsProgressData.spellProgressLevels[config.id].upgradeLevel[
                spUpgConfig.id] + level;
        int boosts = CountBoosts(currentLevel);
        if (boosts > 6)
        {
            return (ulong)(10 * (boosts - 6)) + 64L;
        }
        
        return (ulong)Math.Pow(2, boosts);
    }

    public float CritChanceIncrease()
    {
        Skill skillFocus = GameController.Instance.player.skillBook.GetSkillByName("Focus");
        return skillFocus.ChanceToActivate();
    }

    public float CritDamageMultiplier()
    {
        Skill skillFocus = GameController.Instance.player.skillBook.GetSkillByName("Focus");
        double damageIncreaseSkillFocus = skillFocus.DamageIncrease();

        Skill skillMightyBlow = GameController.Instance.player.skillBook.GetSkillByName("Mighty Blow");
        double damageIncreaseSkillMightyBlow = skillMightyBlow.DamageIncrease();

        // The Focus and Mighty Blow percentages combine into one multiplier, so 50 and 30 give
        // 1.8.
        return 1f + (float)((damageIncreaseSkillFocus + damageIncreaseSkillMightyBlow) / 100f);
    }

    public SpellSchoolType SpellSchool()
    {
        return config.school.type;
    }
    public float CastTime()
    {
        return config.castTime;
    }

    /// <summary>
    /// Focus's chance is already a percentage while the item property is a fraction, hence the ×
    /// 100; the total is capped at 100.
    /// </summary>
    public double CritChance(int level = 0)
    {
        double critChance = 0;
        critChance += CritChanceIncrease();
        critChance += GameController.Instance.inventory.GetPropertyFromEquippedItems(ItemPropertyType.CritChance) * 100;
        return critChance > 100 ? 100 : critChance;
    }

    /// <summary>
    /// Item crit damage is added to the skill multiplier, not multiplied with it: 1.8 plus 0.2
    /// gives 2.0.
    /// </summary>
    public double CritDamage(int level = 0)
    {
        double critDamage = 0;
        critDamage += CritDamageMultiplier();
        critDamage += GameController.Instance.inventory.GetPropertyFromEquippedItems(ItemPropertyType.CritDamage);
        return critDamage;
    }

    /// <summary>
    /// Sets every upgrade level to 0, whereas Skill.Reset returns to baseLevel.
    /// </summary>
    public void Reset()
    {
        foreach (SpellUpgradeConfig upgradeConfig in config.upgradeConfigs)
        {
            PersistentDataSync.Instance.GameData().spellsProgressData.spellProgressLevels[config.id].upgradeLevel[upgradeConfig.id] = 0;
        }
    }
    
    private int CountBoosts(int level)
    {
        if (level < 25)
        {
            return 0;
        }
        else if (level < 50)
        {
            return 1;
        }
        else if (level < 100)
        {
            return 2;
        }
        return (level / 100) + 2;
    }
    
    /// <summary>
    /// Remainder of level within a milestone step, so 130 with step 100 gives 30.
    /// </summary>
    public int GetModulo(int level, int milestone)
    {
        return level % milestone;
    }
    
    /// <summary>
    /// The milestone step is 25 below level 50, 50 below 100, and 100 from then on, as
    /// CountBoosts counts them.
    /// </summary>
    public int GetNextMilestone(int level)
    {
        if (level < 50)
        {
            return 25;
        } else if (level < 100)
        {
            return 50;
        } else
        {
            return 100;
        }
    }
}
