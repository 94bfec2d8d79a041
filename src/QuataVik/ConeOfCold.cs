/*
 * Hits a fixed cone of nine cells and rewards each enemy hit. The positions array is the shape:
 * one cell at (2,2), three at y 1 and five at y 0, widening from the tip. HighLight marks those
 * tiles on the board. Execute plays the effect at (2,2) unless simulating, then damages each
 * cell's enemy, with currency and labels only outside simulation.
 */
using UnityEngine;

namespace QuataVik
{
    public class ConeOfCold : Spell
    {
        /// <summary>
        /// The same array drives both HighLight and Execute, so changing it changes both the marked
        /// tiles and the damaged ones.
        /// </summary>
        Position[] positions = new Position[] {
            new Position(2, 2),
            new Position(1, 1),
            new Position(2, 1),
            new Position(3, 1),
            new Position(0, 0),
            new Position(1, 0),
            new Position(2, 0),
            new Position(3, 0),
            new Position(4, 0),
        };

        public ConeOfCold(SpellConfig s)
        {
            config = s;
        }


        public override void HighLight()
        {
            foreach(var pos in positions)
            {
                var tile = GameController.Instance.board.GetTile(pos.x, pos.y);
                tile.Highlight();
            }
        }

        public override void Execute(EnemiesPool pool, bool isSimulation)
        {
            if (!isSimulation)
            {
                // The effect is anchored at (2,2), the tip cell of the cone, wherever the enemies
                // stand.
                ShowVFX(GameController.Instance.board.GetTile(2, 2).transform.position);
            }

            foreach(var pos in positions)
            {
                Enemy enemy = pool.GetEnemy(pos.x, pos.y);
                // Crit and damage are rolled for every cone cell, even empty ones, before the null
                // check.
                bool isCrit = IsCrit();
                double damage = Damage();
                if (isCrit)
                {
                    damage *= CritDamage();
                }

                if (enemy != null)
                {
                    var all = EnemyUpgradeHelper.GetAllDamageMultiplierForEnemyUpgrade(enemy.config);
                    // Example: Damage() of 40 with no crit and an upgrade value of 0.25 sends 40 ×
                    // 1.25 = 50.
                    damage *= 1 + all;
                    float receivedDamage = enemy.ReceiveDamage(SpellSchool(), damage);
                    if (!isSimulation)
                    {
                        // Label height depends on column parity: odd x adds 0.2, and every enemy's
                        // label is then lifted 0.4 more.
                        float lookAdjustment = enemy.position.x % 2 == 0 ? enemy.enemyScript.transform.position.y : enemy.enemyScript.transform.position.y+0.2f;
                        Vector2 spellTextPos = new Vector2(enemy.enemyScript.transform.position.x, lookAdjustment + 0.4f);

                        // Here the rare Type_2 roll comes before the coin award, so its label is
                        // created first at the same spot.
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
