/*
 * Hits the single enemy with the lowest health in the pool and rewards the hit. Execute returns at
 * once for an empty pool. Otherwise it scales damage by the enemy's upgrade multiplier and crit
 * and applies it. Outside simulation, it shows the effect over the enemy, offsets the label and
 * awards currency.
 */
using UnityEngine;

namespace QuataVik
{
    public class Electrocute : Spell
    {
        const int max_enemies_count = 5;

        public Electrocute(SpellConfig s)
        {
            config = s;
        }
        public override void HighLight()
        {
        }
        public override void Execute(EnemiesPool pool, bool isSimulation = false)
        {
            // Returns before the lowest-health lookup, so that lookup is not called on an empty
            // pool.
            if (pool.enemiesCount == 0)
            {
                return;
            }

            Enemy enemy = pool.GetLowestHpEnemy();
            double damage = Damage();
            var all = EnemyUpgradeHelper.GetAllDamageMultiplierForEnemyUpgrade(enemy.config);
            damage *= 1 + all;
            bool isCrit = IsCrit();
            if (isCrit)
            {
                damage *= CritDamage();
            }
            // Damage lands even in simulation; only the effects below are skipped.
            float receivedDamage = enemy.ReceiveDamage(SpellSchool(), damage);
            if (!isSimulation)
            {
                // The effect sits 0.4 above the enemy, and the label then reuses this point,
                // adding 0.2 more in odd columns.
                Vector2 pos = new Vector2(enemy.enemyScript.transform.position.x, enemy.enemyScript.transform.position.y + 0.4f);
                ShowVFX(pos);

                float lookAdjustment = enemy.position.x % 2 == 0 ? pos.y : pos.y+0.2f;
                pos = new Vector2(pos.x, lookAdjustment);

                // About one hit in a thousand adds one Type_2 unit, independent of the kill check.
                if (UnityEngine.Random.Range(0f, 100f) <= 0.1f)
                {
                    DOTWeenAnimations.CreateCurrencyFloatingAnimation(GameController.Instance.floatingNumberLabel.transform, pos, CurrencyType.Type_2, 1, false);
                    Wallet.Instance.AddCurrency(CurrencyType.Type_2, 1);
                }

                double coins = GameController.Instance.gameLevel.ConvertDamageToCoins(receivedDamage);
                DOTWeenAnimations.CreateCurrencyFloatingAnimation(GameController.Instance.floatingNumberLabel.transform, pos, CurrencyType.Type_0, coins, isCrit);
                Wallet.Instance.AddCurrency(CurrencyType.Type_0, coins);

                float gemDropRND = UnityEngine.Random.Range(0f, 100f);
                float gemDropChance = EnemyUpgradeHelper.GetGemsDropChanceForEnemyUpgrade(enemy.config);
                // A further Type_2 unit needs the enemy at zero health and a roll under the
                // upgrade's percent chance.
                if (enemy.health.IsZero() && gemDropRND < gemDropChance)
                {
                    DOTWeenAnimations.CreateCurrencyFloatingAnimation(GameController.Instance.floatingNumberLabel.transform, new Vector2(enemy.enemyScript.transform.position.x, enemy.enemyScript.transform.position.y), CurrencyType.Type_2, 1, false);
                    Wallet.Instance.AddCurrency(CurrencyType.Type_2, 1);
                }
            }
        }
    }
}
