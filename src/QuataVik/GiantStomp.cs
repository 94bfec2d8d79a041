/*
 * Hits a random horizontal line of three cells and rewards each enemy hit. Execute chooses a
 * centre and shows the effect there unless simulating. It then lists the centre and its neighbours
 * at x-1 and x+1. For each, it rolls crit, scales damage by the enemy's upgrade multiplier and
 * applies it. Currency and labels follow only outside simulation, and HighLight does nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QuataVik
{
    public class GiantStomp : Spell
    {
        public GiantStomp(SpellConfig s)
        {
            config = s;
        }
        public override void HighLight()
        {

        }
        public override void Execute(EnemiesPool pool, bool isSimulation = false)
        {
            // x is drawn from 1 to 3 so that x-1 and x+1 stay within 0 to 4, while y covers 0 to
            // Board.y-1. Centre (1,2) gives cells (1,2), (0,2) and (2,2).
            Position pos = new Position(UnityEngine.Random.Range(1, 4), UnityEngine.Random.Range(0, Board.y));
            if (!isSimulation)
            {
                ShowVFX(GameController.Instance.board.GetTile(pos.x, pos.y).transform.position);
            }

            List<Position> positions = new List<Position>();
            // The centre is hit first, then x-1, then x+1.
            positions.Add(pos);
            positions.Add(new Position(pos.x - 1, pos.y));
            positions.Add(new Position(pos.x + 1, pos.y));

            foreach(Position p in positions)
            {
                Enemy enemy = pool.GetEnemy(p.x, p.y);
                // Crit and damage are rolled for each of the three cells, occupied or not.
                bool isCrit = IsCrit();
                double damage = Damage();
                if (isCrit)
                {
                    damage *= CritDamage();
                }

                if (enemy != null)
                {
                    var all = EnemyUpgradeHelper.GetAllDamageMultiplierForEnemyUpgrade(enemy.config);
                    // Example: base 80 without crit and an upgrade value of 1.0 give 80 × 2 = 160.
                    damage *= 1 + all;
                    float receivedDamage = enemy.ReceiveDamage(SpellSchool(), damage);
                    if (!isSimulation)
                    {
                        float lookAdjustment = enemy.position.x % 2 == 0 ? enemy.enemyScript.transform.position.y : enemy.enemyScript.transform.position.y+0.2f;
                        Vector2 spellTextPos = new Vector2(enemy.enemyScript.transform.position.x, lookAdjustment + 0.4f);

                        // Coins are awarded before the rare Type_2 roll here, and both use the
                        // same label position.
                        double coins = GameController.Instance.gameLevel.ConvertDamageToCoins(receivedDamage);
                        DOTWeenAnimations.CreateCurrencyFloatingAnimation(GameController.Instance.floatingNumberLabel.transform, new Vector2(spellTextPos.x, spellTextPos.y), CurrencyType.Type_0, coins, isCrit);
                        Wallet.Instance.AddCurrency(CurrencyType.Type_0, coins);

                        if (UnityEngine.Random.Range(0f, 100f) <= 0.1f)
                        {                            
                            DOTWeenAnimations.CreateCurrencyFloatingAnimation(GameController.Instance.floatingNumberLabel.transform, new Vector2(spellTextPos.x, spellTextPos.y), CurrencyType.Type_2, 1, false);
                            Wallet.Instance.AddCurrency(CurrencyType.Type_2, 1);
                        }

                        float gemDropRND = UnityEngine.Random.Range(0f, 100f);
                        float gemDropChance = EnemyUpgradeHelper.GetGemsDropChanceForEnemyUpgrade(enemy.config);
                        // The extra Type_2 unit requires a kill and a roll below the upgrade's
                        // percent chance.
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
