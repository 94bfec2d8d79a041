/*
 * A spell that strikes 11 fixed board tiles, three parallel diagonal lines on a 5 by 5 grid. Each
 * enemy on those tiles takes its own crit-rolled, upgrade-scaled damage, and outside simulation
 * each hit pays out currency. HighLight marks the same tiles that Execute strikes, since both walk
 * the shared positions array.
 */
using System;
using QuataVik;
using UnityEngine;

public class ArcaneClaws : Spell
{
    /// <summary>
    /// Tile coordinates as (x, y): the main diagonal (0,0) to (4,4), plus the diagonals starting at
    /// (2,0) and (0,2).
    /// </summary>
    private Position[] positions = new Position[]
    {
        new Position(0, 0),
        new Position(1, 1),
        new Position(2, 2),
        new Position(3, 3),
        new Position(4, 4),
        new Position(2, 0),
        new Position(3, 1),
        new Position(4, 2),
        new Position(0, 2),
        new Position(1, 3),
        new Position(2, 4)
    };

    public ArcaneClaws(SpellConfig s)
    {
        config = s;
    }

    public override void HighLight()
    {
        foreach (Position position in positions)
        {
            Tile tile = GameController.Instance.board.GetTile(position.x, position.y);
            tile.Highlight();
        }
    }

    /// <summary>
    /// With isSimulation set, damage is still applied to enemies, but the effect, the floating
    /// labels and every Wallet credit are skipped.
    /// </summary>
    public override void Execute(EnemiesPool pool, bool isSimulation = false)
    {
        if (!isSimulation)
        {
            // One effect is shown at the centre tile (2,2) for the whole pattern.
            ShowVFX(GameController.Instance.board.GetTile(2, 2).transform.position);   
        }
            foreach (Position position in positions)
            {
                Enemy enemy = pool.GetEnemy(position.x, position.y);
                if (enemy == null)
                {
                    continue;
                }

                // Crit is rolled per enemy, so one cast can mix crit and normal hits; Damage 100
                // with CritDamage 1.5 and an enemy upgrade multiplier of 0.2 gives 100 × 1.5 × 1.2
                // = 180.
                bool isCrit = IsCrit();
                double damage = Damage();
                if (isCrit)
                {
                    damage *= CritDamage();
                }

                double enemyDamageMultiplier = EnemyUpgradeHelper.GetAllDamageMultiplierForEnemyUpgrade(enemy.config);
                damage *= 1 + enemyDamageMultiplier;

                // The value ReceiveDamage returns, not the damage requested, is what gets
                // converted to coins below.
                float result = enemy.ReceiveDamage(SpellSchool(), damage);

                if (!isSimulation)
                {
                    // Labels on odd x rows start 0.2 higher, and all of them start 0.4 above the
                    // enemy.
                    float yComponent = enemy.position.x % 2 == 0  ? enemy.enemyScript.transform.position.y : enemy.enemyScript.transform.position.y +0.2f;
                    Vector2 rootPos =  new Vector2(enemy.enemyScript.transform.position.x, yComponent + 0.4f);
                    
                    // A roll of at most 0.1 out of 100, about a 0.1% chance per hit, grants one
                    // Type_2 unit.
                    if (UnityEngine.Random.Range(0f, 100f) <= 0.1f)
                    {
                        DOTWeenAnimations.CreateCurrencyFloatingAnimation(
                            GameController.Instance.floatingNumberLabel.transform, rootPos, CurrencyType.Type_2, 1, false);
                        Wallet.Instance.AddCurrency(CurrencyType.Type_2, 1);
                    }
                    double coinsEarned = GameController.Instance.gameLevel.ConvertDamageToCoins(result);
                    DOTWeenAnimations.CreateCurrencyFloatingAnimation(GameController.Instance.floatingNumberLabel.transform, rootPos, CurrencyType.Type_0, coinsEarned,isCrit);
                    Wallet.Instance.AddCurrency(CurrencyType.Type_0, coinsEarned);
                    
                    
                    //extra gem chance roll
                    float extraGemChanceRoll = UnityEngine.Random.Range(0f, 100f);
                    float extraGemChance = 
                        EnemyUpgradeHelper.GetGemsDropChanceForEnemyUpgrade(enemy.config);
                    
                    // This extra drop needs the enemy's health to be zero after this hit and a
                    // roll below the enemy upgrade's drop chance, which is read on the same 0 to
                    // 100 scale.
                    if (enemy.health.IsZero() && extraGemChanceRoll < extraGemChance)
                    {
                        DOTWeenAnimations.CreateCurrencyFloatingAnimation(
                            GameController.Instance.floatingNumberLabel.transform, new Vector2(enemy.enemyScript.transform.position.x, enemy.enemyScript.transform.position.y), CurrencyType.Type_2, 1, false);
                        Wallet.Instance.AddCurrency(CurrencyType.Type_2, 1 );
                    }                    
                }
            }
    }
}
