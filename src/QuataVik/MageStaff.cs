/*
 * Resolves a click attack on a chosen enemy, stacking several multipliers before dealing damage.
 * Execute reads skills by name from the player's skill book, plus the enemy's upgrade config and
 * an active potion, and multiplies them into the base damage. It then shows the effect, applies
 * the hit and awards currency. There is no simulation path, so every call plays effects and can
 * change the wallet.
 */
using System;
using UnityEngine;

namespace QuataVik
{
    public class MageStaff : ClickSpell
    {
        public MageStaff(SpellConfig s)
        {
            config = s;
        }

        public override void HighLight()
        {
        }

        /// <summary>
        /// Passes straight to the base calculation, so the override does not change the value.
        /// </summary>
        public override double Damage(int level = 0)
        {
            return base.Damage(level);
        }

        public override void Execute(EnemiesPool pool, Enemy enemy)
        {
            Vector2 pos = new Vector2(enemy.enemyScript.transform.position.x, enemy.enemyScript.transform.position.y + 0.4f);
            bool isCrit = IsCrit();
            double damage = Damage();

            Skill finalRage = GameController.Instance.player.skillBook.GetSkillByName("Final Rage");
            // Final Rage applies while the level's currentTime is at most the skill's Duration.
            // Its DamageIncrease is divided by 100 and added to 1 before multiplying.
            if (GameController.Instance.gameLevel.currentTime <= finalRage.Duration())
            {
                damage *= 1 + (finalRage.DamageIncrease() / 100);
            }

            if (GameController.Instance.isBloodLustActive)
            {
                Skill bloodLust = GameController.Instance.player.skillBook.GetSkillByName("Blood Lust");
                damage *= 1 + bloodLust.DamageIncrease() / 100;
            }

            var all = EnemyUpgradeHelper.GetAllDamageMultiplierForEnemyUpgrade(enemy.config);
            damage *= 1 + all;

            // Example: 300 damage with three enemies in the pool becomes 100 for this click.
            if (PotionsUpgradeHelper.IsActive("PotionMageStaff"))
            {
                //Split the damage amont existing monsters on the screen
                damage /= GameController.Instance.gameLevel.pool.enemies.Count;
            }

            Skill dualWield = GameController.Instance.player.skillBook.GetSkillByName("Dual Wield");
            // Dual Wield is applied on every click, with no condition.
            damage *= 1 + (dualWield.DamageIncrease() / 100);

            // The school multiplier from the enemy's upgrade config is added to 1 and stacks on
            // top of the general multiplier.
            var schoolMultiplier = EnemyUpgradeHelper.GetSchoolMultiplierForEnemyUpgrade(enemy.config, SpellSchool());
            damage *= 1 + schoolMultiplier;
            // Crit comes last, but the order does not change the product: 150 with crit 2 becomes
            // 300.
            if (isCrit)
            {
                damage *= CritDamage();
            }
            ShowVFX(pos);
            float lookAdjustment = enemy.position.x % 2 == 0 ? pos.y : pos.y+0.2f;
            pos = new Vector2(pos.x, lookAdjustment);

            if (UnityEngine.Random.Range(0f, 100f) <= 0.1f)
            {
                DOTWeenAnimations.CreateCurrencyFloatingAnimation(GameController.Instance.floatingNumberLabel.transform, pos, CurrencyType.Type_2, 1, false);
                Wallet.Instance.AddCurrency(CurrencyType.Type_2, 1);
            }

            float receivedDamage = enemy.ReceiveDamage(SpellSchool(), damage);
            double coins = GameController.Instance.gameLevel.ConvertDamageToCoins(receivedDamage);
            // Coins and their label appear only when the conversion yields a positive amount.
            if (coins > 0)
            {
                DOTWeenAnimations.CreateCurrencyFloatingAnimation(GameController.Instance.floatingNumberLabel.transform, pos, CurrencyType.Type_0, coins, isCrit);
                Wallet.Instance.AddCurrency(CurrencyType.Type_0, coins);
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
