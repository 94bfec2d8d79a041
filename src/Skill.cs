/*
 * Shared base for passive skills: each reads its level from saved game data by config id and
 * derives chance, damage, cost and cost reduction from its SkillConfig. Other skills are found by
 * name through the player's skill book, so Damage and CostNextUpgrade depend on Overpower, Final
 * Rage, Blood Lust and Skill Mastery. SetLevel and Reset write straight into the saved data that
 * GetLevel reads.
 */
using System;
using QuataVik;
using PathologicalGames;
using UnityEngine;

[Serializable]
public abstract class Skill
{
    public SkillConfig config;

    public virtual void ShowVFX(Vector2 pos)
    {
        if (config.fxEffects.Length > 0)
        {
            var effect = PoolManager.Pools["SpellEffects"].Spawn(config.fxEffects[0].transform);
            effect.SetParent(GameController.Instance.board.transform, false);
            effect.SetPositionAndRotation(new Vector2(pos.x, pos.y), Quaternion.identity);
        }
    }

    public virtual string Description()
    {
        return string.Empty;
    }

    public void SetLevel(int level)
    {
        PersistentDataSync.Instance.GameData().skillsData.skills[config.id].level = level;
    }

    /// <summary>
    /// Sums a geometric price for each level bought: base 10, multiplier 1.1, current level 2 and
    /// two levels give 10 × 1.1² + 10 × 1.1³ = 25.41, then Skill Mastery's factor applies if that
    /// skill has any level.
    /// </summary>
    public virtual double CostNextUpgrade(int amountOfLevels = 1)
    {
        double cost = 0;
        for (int i = 0; i < amountOfLevels; i++)
        {
            int currentLevel = GameController.Instance.player.skillBook.GetSkill(config.id).GetLevel() + i;
            cost += config.baseUpgradeCost * Math.Pow(config.upgradeCostMultiplier, currentLevel);
        }

        Skill skillMastery = GameController.Instance.player.skillBook.GetSkillByName("Skill Mastery");
        if (skillMastery.GetLevel() > 0)
        {
            cost *= skillMastery.CostReduction();
        }

        return cost;
    }

    public virtual float ChanceToActivate()
    {
        // Linear in level and capped at maxChanceToActivate; base 5, step 0.5 and level 20 give
        // 15, cut to the cap if the cap is lower.
        float chance = config.baseChanceToActivate + config.upgradeChanceToActivate *
            GameController.Instance.player.skillBook.GetSkill(config.id).GetLevel();

        if (chance > config.maxChanceToActivate)
        {
            chance = config.maxChanceToActivate;
        }

        return chance;
    }

    public virtual float Duration()
    {
        return config.baseDuration;
    }

    public virtual double DamageIncrease()
    {
        return config.baseDamageIncrease + config.upgradeDamageIncrease *
            GameController.Instance.player.skillBook.GetSkill(config.id).GetLevel();
    }

    /// <summary>
    /// Milestone count: 0 below 25, 1 from 25, 2 from 50, then level / 100 + 2, so level 100 gives
    /// 3 and level 500 gives 7.
    /// </summary>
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

    public virtual double Damage()
    {
        double damage = config.baseDamage;

        int currentLevel = GameController.Instance.player.skillBook.GetSkill(config.id).GetLevel();
        // Growth is baseDamageIncrease times level, then doubled per milestone up to six; past six
        // it rises by 10 per milestone from 64, so level 250 (4 boosts) multiplies by 16 and level
        // 700 (9 boosts) by 94.
        double upgradeDamageIncrease = config.baseDamageIncrease * currentLevel;
        int boosts = CountBoosts(currentLevel);
        if (boosts > 6)
        {
            upgradeDamageIncrease *= (ulong)(10 * (boosts - 6) + 64L);
        }
        else
        {
            upgradeDamageIncrease *= (ulong)Math.Pow(2, boosts);
        }

        damage += upgradeDamageIncrease;

        Skill overpower = GameController.Instance.player.skillBook.GetSkillByName("Overpower");
        // Overpower and artifacts multiply in turn, while prestige, Final Rage and Blood Lust all
        // add to one multiplier applied at the end.
        damage *= 1 + (overpower.DamageIncrease() / 100f);

        // Artifacts
        double propGlobal = GameController.Instance.inventory.GetPropertyFromEquippedItems(ItemPropertyType.Damage);
        damage *= 1 + propGlobal;

        // Prestige
        double multiplier = 1;
        multiplier += GameController.Instance.prestigeHandler.Multiplier();
        multiplier += GameController.Instance.prestigeHandler.CalculateDamageForUpgrade("Energy Flow");

        // FinalRage
        Skill finalRageSkill = GameController.Instance.player.skillBook.GetSkillByName("Final Rage");
        // Final Rage counts while the level's currentTime is at or below its duration.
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

    public int GetLevel()
    {
        return PersistentDataSync.Instance.GameData().skillsData.skills[config.id].level;
    }

    public void Reset()
    {
        PersistentDataSync.Instance.GameData().skillsData.skills[config.id].level = config.baseLevel;
    }

    /// <summary>
    /// Returns the fraction of cost still paid: (1 - base) times (1 - upgrade) once per level above
    /// 1. Base 0.05, upgrade 0.02 and level 3 give 0.95 × 0.98² ≈ 0.912; levels 0 and 1 both give 1
    /// - base.
    /// </summary>
    public virtual double CostReduction()
    {
        double costReduction = 1f * (1f - config.baseCostReduction);
        for (int i = 0; i < GameController.Instance.player.skillBook.GetSkill(config.id).GetLevel() - 1; i++)
        {
            costReduction *= 1f - config.upgradeCostReduction;
        }

        return costReduction;
    }
}
