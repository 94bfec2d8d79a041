/*
 * Hits the 3×3 block of cells centred on (2,2) and rewards each enemy hit. HighLight and Execute
 * walk the same loops, so the marked tiles match the damaged ones. Execute shows the effect at the
 * centre unless simulating. It then rolls crit for each cell, scales damage and applies it, with
 * rewards only outside simulation.
 */
using System;
using UnityEngine;

namespace QuataVik
{
    public class Fireball : Spell
    {
        public Fireball(SpellConfig s)
        {
            config = s;
        }
        public override void HighLight()
        {
            // Bounds 1 and 4 with < give indices 1, 2 and 3 on each axis, nine tiles in all.
            for (int i = 1; i < 4; i++)
            {
                for (int j = 1; j < 4; j++)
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

            // These loops must stay in step with HighLight's loops, or the highlighted area and
            // the damaged area will differ.
            for (int i = 1; i < 4; i++)
            {
                for (int j = 1; j < 4; j++)
                {
                    Enemy enemy = pool.GetEnemy(i, j);
                    // Each cell gets its own crit roll, even an empty one.
                    bool isCrit = IsCrit();
                    double damage = Damage();
                    if (isCrit)
                    {
                        damage *= CritDamage();
                    }

                    if (enemy != null)
                    {
                        var all = EnemyUpgradeHelper.GetAllDamageMultiplierForEnemyUpgrade(enemy.config);
                        // Example: base 60, crit 1.5 and upgrade value 0.2 give 60 × 1.5 × 1.2 =
                        // 108.
                        damage *= 1 + all;
                        // Coins below come from the value ReceiveDamage returns, not from the
                        // damage sent.
                        float receivedDamage = enemy.ReceiveDamage(SpellSchool(), damage);
                        if (!isSimulation)
                        {
                            // For an enemy at y 2.0, the label lands at 2.4 in an even column and
                            // 2.6 in an odd one.
                            float lookAdjustment = enemy.position.x % 2 == 0 ? enemy.enemyScript.transform.position.y : enemy.enemyScript.transform.position.y+0.2f;
                            Vector2 spellTextPos = new Vector2(enemy.enemyScript.transform.position.x, lookAdjustment + 0.4f);
                            if (UnityEngine.Random.Range(0f, 100f) <= 0.1f)
                            {
                                DOTWeenAnimations.CreateCurrencyFloatingAnimation(GameController.Instance.floatingNumberLabel.transform, new Vector2(spellTextPos.x, spellTextPos.y), CurrencyType.Type_2, 1, false);
                                Wallet.Instance.AddCurrency(CurrencyType.Type_2, 1);
                            }

                            double coins = GameController.Instance.gameLevel.ConvertDamageToCoins(receivedDamage);
                            DOTWeenAnimations.CreateCurrencyFloatingAnimation(GameController.Instance.floatingNumberLabel.transform, new Vector2(spellTextPos.x, spellTextPos.y), CurrencyType.Type_0, coins, isCrit);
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
