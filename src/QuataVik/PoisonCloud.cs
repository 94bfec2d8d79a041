/*
 * Hits every cell of the board and rewards each enemy hit. HighLight and Execute walk the same
 * full Board.x by Board.y grid. Execute shows the effect at (2,2) unless simulating. For each
 * cell, it rolls damage and crit, scales by the enemy's upgrade multiplier and applies it, with
 * labels and currency only outside simulation.
 */
using System;
using UnityEngine;

namespace QuataVik
{
    public class PoisonCloud : Spell
    {
        public PoisonCloud(SpellConfig s)
        {
            config = s;
        }
        public override void HighLight()
        {
            // Marks every tile, the same set that Execute damages.
            for (int i = 0; i < Board.x; i++)
            {
                for (int j = 0; j < Board.y; j++)
                {
                    var tile = GameController.Instance.board.GetTile(i, j);
                    tile.Highlight();
                }
            }
        }
        public override void Execute(EnemiesPool pool, bool isSimulation = false)
        {
            if (!isSimulation)
            {
                ShowVFX(GameController.Instance.board.GetTile(2, 2).transform.position);
            }

            // This loop must cover the same grid as HighLight, so the marked area matches the
            // damaged one.
            for (int i = 0; i < Board.x; i++)
            {
                for (int j = 0; j < Board.y; j++)
                {
                    Enemy enemy = pool.GetEnemy(i, j);
                    // Base damage is fetched before the crit roll here, and both happen for empty
                    // cells too.
                    double damage = Damage();
                    bool isCrit = IsCrit();
                    if (isCrit)
                    {
                        damage *= CritDamage();
                    }

                    if (enemy != null)
                    {
                        var all = EnemyUpgradeHelper.GetAllDamageMultiplierForEnemyUpgrade(enemy.config);
                        // Example: base 10 with crit 3 and an upgrade value of 0 sends 10 × 3 × 1
                        // = 30.
                        damage *= 1 + all;
                        float receivedDamage = enemy.ReceiveDamage(SpellSchool(), damage);
                        if (!isSimulation)
                        {

                            // An enemy at y 0.5 gets its label at 0.9 in an even column and 1.1 in
                            // an odd one.
                            float lookAdjustment = enemy.position.x % 2 == 0 ? enemy.enemyScript.transform.position.y : enemy.enemyScript.transform.position.y+0.2f;
                            Vector2 spellTextPos = new Vector2(enemy.enemyScript.transform.position.x, lookAdjustment + 0.4f);
                            // Roughly one hit in a thousand yields one Type_2 unit, shown before
                            // the coins.
                            if (UnityEngine.Random.Range(0f, 100f) <= 0.1f)
                            {
                                DOTWeenAnimations.CreateCurrencyFloatingAnimation(GameController.Instance.floatingNumberLabel.transform, spellTextPos, CurrencyType.Type_2, 1, false);
                                Wallet.Instance.AddCurrency(CurrencyType.Type_2, 1);
                            }

                            double coins = GameController.Instance.gameLevel.ConvertDamageToCoins(receivedDamage);
                            DOTWeenAnimations.CreateCurrencyFloatingAnimation(GameController.Instance.floatingNumberLabel.transform, spellTextPos, CurrencyType.Type_0, coins, isCrit);
                            Wallet.Instance.AddCurrency(CurrencyType.Type_0, coins);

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
}
