/*
 * Hits a single random cell of the board and rewards the hit. Execute picks a position within
 * Board.x by Board.y and shows the effect there unless simulating. It returns early if the cell is
 * empty. Otherwise it scales damage by crit and the enemy's upgrade multiplier and applies it.
 * Outside simulation, the hit is also turned into currency and floating labels.
 */
using System;
using UnityEngine;

namespace QuataVik
{
    public class Blizzard : Spell
    {
        public Blizzard(SpellConfig s)
        {
            config = s;
        }
        public override void HighLight()
        {

        }
        public override void Execute(EnemiesPool pool, bool isSimulation = false)
        {
            // Integer Range excludes the upper bound, so x runs 0 to Board.x-1 and y runs 0 to
            // Board.y-1.
            Position pos = new Position(UnityEngine.Random.Range(0, Board.x), UnityEngine.Random.Range(0, Board.y));
            if (!isSimulation)
            {
                // The effect plays even when the chosen cell turns out to be empty.
                ShowVFX(GameController.Instance.board.GetTile(pos.x, pos.y).transform.position);
            }

            Enemy enemy = pool.GetEnemy(pos.x, pos.y);
            if (enemy == null)
            {
                // An empty cell ends the spell with no crit roll, damage or rewards.
                return;
            }
            bool isCrit = IsCrit();
            double damage = Damage();
            if (isCrit)
            {
                damage *= CritDamage();
            }
            var all = EnemyUpgradeHelper.GetAllDamageMultiplierForEnemyUpgrade(enemy.config);
            damage *= 1 + all;
            // ReceiveDamage runs in simulation too, and the coin conversion below uses the amount
            // it returns.
            float receivedDamage = enemy.ReceiveDamage(SpellSchool(), damage);
            if (!isSimulation)
            {
                float lookAdjustment = enemy.position.x % 2 == 0 ? enemy.enemyScript.transform.position.y : enemy.enemyScript.transform.position.y+0.2f;
                Vector2 spellTextPos = new Vector2(enemy.enemyScript.transform.position.x, lookAdjustment + 0.4f);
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
                // Both checks must pass: the hit left health at zero, and the roll in 0 to 100
                // fell below the upgrade's percent chance.
                if (enemy.health.IsZero() && gemDropRND < gemDropChance)
                {
                    DOTWeenAnimations.CreateCurrencyFloatingAnimation(GameController.Instance.floatingNumberLabel.transform, new Vector2(enemy.enemyScript.transform.position.x, enemy.enemyScript.transform.position.y), CurrencyType.Type_2, 1, false);
                    Wallet.Instance.AddCurrency(CurrencyType.Type_2, 1);
                }
            }            
        }
    }
}
