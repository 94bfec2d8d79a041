/*
 * Hits one random enemy from the pool and rewards the hit. Execute stops if the pool yields no
 * enemy. Otherwise it scales damage by the upgrade multiplier and crit and applies it. Outside
 * simulation, it plays the effect at the enemy's own position, offsets the label by column parity,
 * and awards coins with an extra multiplier, plus rare Type_2 units.
 */
using System;
using UnityEngine;

namespace QuataVik
{
    public class Scorch : Spell
    {
        public Scorch(SpellConfig s)
        {
            config = s;
        }
        public override void HighLight()
        {
        }
        public override void Execute(EnemiesPool pool, bool isSimulation = false)
        {
            Enemy enemy = pool.GetRandomEnemy();
            // No enemy means no crit roll, no damage and no effects.
            if (enemy == null)
            {
                return;
            }

            bool isCrit = IsCrit();
            double damage = Damage();
            var all = EnemyUpgradeHelper.GetAllDamageMultiplierForEnemyUpgrade(enemy.config);
            damage *= 1 + all;
            if (isCrit)
            {
                damage *= CritDamage();
            }
            float receivedDamage = enemy.ReceiveDamage(SpellSchool(), damage);
            if (!isSimulation)
            {
                // Unlike the other single-target spells, the effect and label start at the enemy's
                // own height, with no 0.4 lift.
                Vector2 pos = new Vector2(enemy.enemyScript.transform.position.x, enemy.enemyScript.transform.position.y);
                ShowVFX(pos);

                float lookAdjustment = enemy.position.x % 2 == 0 ? pos.y : pos.y+0.2f;
                pos = new Vector2(pos.x, lookAdjustment);

                if (UnityEngine.Random.Range(0f, 100f) <= 0.1f)
                {
                    DOTWeenAnimations.CreateCurrencyFloatingAnimation(GameController.Instance.floatingNumberLabel.transform, pos, CurrencyType.Type_2, 1, false);
                    Wallet.Instance.AddCurrency(CurrencyType.Type_2, 1);
                }

                double coins = GameController.Instance.gameLevel.ConvertDamageToCoins(receivedDamage);
                // The coin multiplier is additive: an upgrade value of 0 and CoinsOnHit of 0.1
                // give 1.1, so 50 coins become 55.
                var coinsMultiplierFromProfiles = 1 + EnemyUpgradeHelper.GetCoinsMultiplierForEnemyUpgrade(enemy.config) + GameController.Instance.inventory.GetPropertyFromEquippedItems(ItemPropertyType.CoinsOnHit);
                coins *= coinsMultiplierFromProfiles;

                DOTWeenAnimations.CreateCurrencyFloatingAnimation(GameController.Instance.floatingNumberLabel.transform, pos, CurrencyType.Type_0, coins, isCrit);
                Wallet.Instance.AddCurrency(CurrencyType.Type_0, coins);

                float gemDropRND = UnityEngine.Random.Range(0f, 100f);
                float gemDropChance = EnemyUpgradeHelper.GetGemsDropChanceForEnemyUpgrade(enemy.config);
                // The extra Type_2 unit needs both a kill and a roll below the upgrade's percent
                // chance.
                if (enemy.health.IsZero() && gemDropRND < gemDropChance)
                {
                    DOTWeenAnimations.CreateCurrencyFloatingAnimation(GameController.Instance.floatingNumberLabel.transform, new Vector2(enemy.enemyScript.transform.position.x, enemy.enemyScript.transform.position.y), CurrencyType.Type_2, 1, false);
                    Wallet.Instance.AddCurrency(CurrencyType.Type_2, 1);
                }
            }
        }
    }
}
