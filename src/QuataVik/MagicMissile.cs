/*
 * Hits the enemy with the highest health in the pool and rewards the hit. Execute scales damage by
 * the enemy's upgrade multiplier and crit and applies it. Outside simulation, it shows the effect
 * above the enemy and may add a rare Type_2 unit. It also awards coins scaled by a further
 * multiplier from the enemy's upgrade config and equipped items.
 */
using System;
using UnityEngine;

namespace QuataVik
{
    public class MagicMissile : Spell
    {
        public MagicMissile(SpellConfig s)
        {
            config = s;
        }
        public override void HighLight()
        {

        }
        public override void Execute(EnemiesPool pool, bool isSimulation = false)
        {
            Enemy enemy = pool.GetHighestHpEnemy();
            bool isCrit = IsCrit();
            double damage = Damage();
            var all = EnemyUpgradeHelper.GetAllDamageMultiplierForEnemyUpgrade(enemy.config);
            damage *= 1 + all;
            if (isCrit)
            {
                damage *= CritDamage();
            }
            // Damage is dealt in simulation too; only the effects and rewards are skipped.
            float receivedDamage = enemy.ReceiveDamage(SpellSchool(), damage);
            if (!isSimulation)
            {
                // The effect sits 0.4 above the enemy, and the label uses that same point plus the
                // parity offset.
                Vector2 pos = new Vector2(enemy.enemyScript.transform.position.x, enemy.enemyScript.transform.position.y + 0.4f);
                ShowVFX(pos);

                float lookAdjustment = enemy.position.x % 2 == 0 ? pos.y : pos.y+0.2f;
                pos = new Vector2(pos.x, lookAdjustment);

                if (UnityEngine.Random.Range(0f, 100f) <= 0.1f)
                {
                    DOTWeenAnimations.CreateCurrencyFloatingAnimation(GameController.Instance.floatingNumberLabel.transform, pos, CurrencyType.Type_2, 1, false);
                    Wallet.Instance.AddCurrency(CurrencyType.Type_2, 1);
                }

                double coins = GameController.Instance.gameLevel.ConvertDamageToCoins(receivedDamage);

                // The coin multiplier is additive: an upgrade value of 0.5 and CoinsOnHit of 0.25
                // give 1.75, so 20 converted coins become 35.
                var coinsMultiplierFromProfiles = 1 + EnemyUpgradeHelper.GetCoinsMultiplierForEnemyUpgrade(enemy.config) + GameController.Instance.inventory.GetPropertyFromEquippedItems(ItemPropertyType.CoinsOnHit);
                coins *= coinsMultiplierFromProfiles;

                DOTWeenAnimations.CreateCurrencyFloatingAnimation(GameController.Instance.floatingNumberLabel.transform, pos, CurrencyType.Type_0, coins, isCrit);
                Wallet.Instance.AddCurrency(CurrencyType.Type_0, coins);

                float gemDropRND = UnityEngine.Random.Range(0f, 100f);
                float gemDropChance = EnemyUpgradeHelper.GetGemsDropChanceForEnemyUpgrade(enemy.config);
                // An extra Type_2 unit needs a kill and a roll under the upgrade's percent chance.
                if (enemy.health.IsZero() && gemDropRND < gemDropChance)
                {
                    DOTWeenAnimations.CreateCurrencyFloatingAnimation(GameController.Instance.floatingNumberLabel.transform, new Vector2(enemy.enemyScript.transform.position.x, enemy.enemyScript.transform.position.y), CurrencyType.Type_2, 1, false);
                    Wallet.Instance.AddCurrency(CurrencyType.Type_2, 1);
                }
            }
        }
    }
}
