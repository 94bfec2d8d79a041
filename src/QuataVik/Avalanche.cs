/*
 * Strikes a 2×2 block of cells at a random corner and rewards each enemy hit. Execute picks the
 * corner and shows the effect unless simulating. Then, for each of the four cells, it scales
 * damage by crit and the enemy's upgrade multiplier and applies it. In simulation, damage is still
 * dealt but no visuals or currency follow.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QuataVik
{
    public class Avalanche : Spell
    {
        public Avalanche(SpellConfig s)
        {
            config = s;
        }
        public override void HighLight()
        {
        }

        public override void Execute(EnemiesPool pool, bool isSimulation = false)
        {
            // Integer Range excludes its upper bound, so each coordinate is 0 to 3 and the block
            // spans pos to pos+1. Corner (3,1) covers (3,1), (4,1), (3,2) and (4,2).
            Position pos = new Position(UnityEngine.Random.Range(0, 4), UnityEngine.Random.Range(0, 4));
            if (!isSimulation)
            {
                Vector2 spawnPos = GameController.Instance.board.GetTile(pos.x, pos.y).transform.position + new Vector3(0.35f, -0.35f, 0f);
                ShowVFX(spawnPos);
            }

            List<Position> positions = new List<Position>();
            for (int x = 0; x < 2; ++x)
            {
                for (int y = 0; y < 2; ++y)
                {
                    positions.Add(new Position(pos.x + x, pos.y + y));
                }
            }

            foreach(Position p in positions)
            {
                Enemy enemy = pool.GetEnemy(p.x, p.y);
                // Crit and base damage are rolled per cell, before checking whether the cell holds
                // an enemy.
                bool isCrit = IsCrit();
                double damage = Damage();
                if (isCrit)
                {
                    damage *= CritDamage();
                }

                if (enemy != null)
                {
                    var all = EnemyUpgradeHelper.GetAllDamageMultiplierForEnemyUpgrade(enemy.config);
                    // Example: damage 100, crit multiplier 2 and upgrade value 0.5 give 100 × 2 ×
                    // 1.5 = 300.
                    damage *= 1 + all;
                    float receivedDamage = enemy.ReceiveDamage(SpellSchool(), damage);
                    if (!isSimulation)
                    {
                        // Odd x columns raise the label by 0.2. From a y of 1.0 the label lands at
                        // 1.4 for even x and 1.6 for odd x.
                        float lookAdjustment = enemy.position.x % 2 == 0 ? enemy.enemyScript.transform.position.y : enemy.enemyScript.transform.position.y+0.2f;
                        Vector2 spellTextPos = new Vector2(enemy.enemyScript.transform.position.x, lookAdjustment + 0.4f);
                        // Coins come from the amount ReceiveDamage returned, not from the damage
                        // sent.
                        double coins = GameController.Instance.gameLevel.ConvertDamageToCoins(receivedDamage);
                        DOTWeenAnimations.CreateCurrencyFloatingAnimation(GameController.Instance.floatingNumberLabel.transform, new Vector2(spellTextPos.x, spellTextPos.y), CurrencyType.Type_0, coins, isCrit);
                        Wallet.Instance.AddCurrency(CurrencyType.Type_0, coins);

                        // Float Range includes both ends, so roughly one hit in a thousand adds
                        // one Type_2 unit, whether or not the enemy dies.
                        if (UnityEngine.Random.Range(0f, 100f) <= 0.1f)
                        {                            
                            DOTWeenAnimations.CreateCurrencyFloatingAnimation(GameController.Instance.floatingNumberLabel.transform, new Vector2(spellTextPos.x, spellTextPos.y), CurrencyType.Type_2, 1, false);
                            Wallet.Instance.AddCurrency(CurrencyType.Type_2, 1);
                        }

                        float gemDropRND = UnityEngine.Random.Range(0f, 100f);
                        float gemDropChance = EnemyUpgradeHelper.GetGemsDropChanceForEnemyUpgrade(enemy.config);
                        if (enemy.health.IsZero() && gemDropRND < gemDropChance)
                        {
                            DOTWeenAnimations.CreateCurrencyFloatingAnimation(GameController.Instance.floatingNumberLabel.transform, new Vector2(enemy.enemyScript.transform.position.x, enemy.enemyScript.transform.position.y), CurrencyType.Type_2, 1, false);
                            Wallet.Instance.AddCurrency(CurrencyType.Type_2, 1);
                        }
                    }
                }
            }
        }
    }
}
