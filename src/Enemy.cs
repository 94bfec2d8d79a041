/*
 * Models one enemy in play: its health, its board cell, its active spell debuffs and, once shown,
 * its on-screen view. Damage goes through ReceiveDamage, which scales the hit by a matching debuff
 * and by resistance, clamps it to the remaining health and, on death, calls the pool's removal
 * callback and records the kill. The view's 0.1-second coroutine calls ClearDebuff, which winds
 * every debuff down. SpellDebuff holds one school's damage multiplier and its remaining time.
 */
using System.Collections.Generic;
using QuataVik;
using UnityEngine;

public class Enemy
{
    public RemoveEnemy removeEnemy;
    public EnemyConfig config;
    public List<SpellDebuff> spellDebuffs = new List<SpellDebuff>();

    public Position position { get; private set; }
    public Health health { get; private set; }
    public EnemyScript enemyScript { get; private set; }

    public Enemy(EnemyConfig c, int level, int baseHp, int x, int y)
    {
        config = c;
        health = new Health(baseHp, level);
        position = new Position(x, y);
    }

    public void UpdateView()
    {
        // Only the first call builds a view. The simulation pools never call this, so their
        // enemies stay without one.
        if (enemyScript != null)
        {
            return;
        }
        
        Tile tile = GameController.Instance.board.GetTile(position.x, position.y);

        GameObject newObject =
            Object.Instantiate(Resources.Load(Paths.ENEMIES_PATH + "Enemy")) as GameObject;
        newObject.name = config.enemyName;

        enemyScript = newObject.GetComponent<EnemyScript>();
        float spriteSize = config.sprite.bounds.size.y;

        RectTransform rectTransform = enemyScript.enemyImage.GetComponent<RectTransform>();
        enemyScript.enemyImage.sprite = config.sprite;
        SpellSchoolUpgradeConfig schoolConfig = SpellRegistryHelper.GetSchoolConfigByType(config.resistance);
        enemyScript.schoolResistanceIcon.sprite = schoolConfig.sprite;
        // Only the height changes, and it follows the sprite's own height, so taller sprites get
        // taller images.
        rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, spriteSize * 100);
        
        newObject.transform.SetParent(tile.transform, false);

        enemyScript.onDebuffUpdate = ClearDebuff;
        enemyScript.StartDebuffRoutine();

        DOTWeenAnimations.EnemyGeneration(enemyScript.enemyImage.transform);
    }

    /// <summary>
    /// The steps run in a fixed order: the debuff multiplier first, then the halving for a resisted
    /// school once the player has reached level 200, then the clamp. Because the clamp comes last,
    /// the returned share never exceeds the health that was left. Example: initialHp 200 and
    /// currentHp 40, hit for 100 with a 1.5 debuff, gives 150, which is clamped to 40 and returns
    /// 0.2.
    /// </summary>
    public float ReceiveDamage(SpellSchoolType school, double amount)
    {
        float damagePercentage = 0;
        SpellDebuff debuff = GetDebuffForSchool(school);

        amount = debuff != null ? amount * debuff.dmgMultiplier : amount;

        if (GameController.Instance.player.data.highestLevelReached >= 200)
            amount = school == config.resistance ? amount * 0.5f : amount;
        
        if (amount > health.currentHp)
        {
            amount = health.currentHp;
        }

        damagePercentage = (float) (amount / (health.initialHp / 100)) / 100f;

        health.SetHealth(health.currentHp - amount);

        if (enemyScript != null)
        {
            enemyScript.SetHealth(health.currentHp, health.initialHp);
        }

        if (health.IsZero())
        {
            removeEnemy.Invoke(this);

            // The pool's callback only schedules the view for destruction, so this check still
            // passes for a shown enemy. Simulated enemies have no view and skip the level-complete
            // handling.
            if (enemyScript != null)
            {
                GameController.Instance.gameLevel.OnEnemyDies(config);
            }
            
            EnemyData enemyData = PersistentDataSync.Instance.GameData().enemiesData.GetEnemyData(config);
            enemyData.killCount++;
        }

        return damagePercentage;
    }

    public void ReduceAllDebuffsDuration(decimal seconds)
    {
        List<SpellDebuff> remaining = new List<SpellDebuff>();

        foreach (SpellDebuff debuff in spellDebuffs)
        {
            debuff.duration -= seconds;
            
            // A debuff is dropped once it is at 0.1 seconds or less after the cut. For example,
            // 0.3 lasts two ticks: 0.2 is kept, then 0.1 is dropped.
            if (debuff.duration > 0.1m)
                remaining.Add(debuff);
        }

        spellDebuffs = remaining;
    }

    private SpellDebuff GetDebuffForSchool(SpellSchoolType school)
    {
        foreach (SpellDebuff debuff in spellDebuffs)
        {
            if (debuff.school == school) return debuff;
        }

        return null;
    }

    public void SetDebuff(SpellDebuff spellDebuff)
    {
        // Contains compares references here, so only re-adding the same instance takes the refresh
        // path. A new object for a school that already has a debuff is appended alongside the old
        // one.
        if (spellDebuffs.Contains(spellDebuff))
        {
            Debug.Log("refresh debuff " + spellDebuff.school.ToString());
            foreach (SpellDebuff d in spellDebuffs)
            {
                if (d.school == spellDebuff.school)
                {
                    Debug.Log("refreshing existing debuff");
                    d.duration = spellDebuff.duration;
                }
            }
        }
        else
        {
            Debug.Log("adding debuff " + spellDebuff.school.ToString());
            spellDebuffs.Add(spellDebuff);
        }
    }

    public void ClearDebuff()
    {
        ReduceAllDebuffsDuration(0.1m);
    }

    public delegate void RemoveEnemy(Enemy e);
}

public class SpellDebuff
{
    public SpellSchoolType school;
    public float dmgMultiplier;
    public decimal duration;

    public SpellDebuff(SpellSchoolType s, float multi, decimal dur)
    {
        school = s;
        dmgMultiplier = multi;
        duration = dur;
    }
}
