/*
 * Turns an enemy's saved upgrade levels into bonus values. Fixed upgrade slots give coins, gem
 * drop chance and overall damage, and a search by school gives a school bonus. Each returns 0 when
 * the enemy has no saved data.
 */
using QuataVik;
using UnityEngine;

public class EnemyUpgradeHelper
{
    public static double GetCoinsMultiplierForEnemyUpgrade(EnemyConfig e)
    {
        double mul = 0d;

        // Checked first because indexing a missing key throws KeyNotFoundException.
        if (PersistentDataSync.Instance.GameData().enemiesData.enemies.ContainsKey(e.id))
        {
            EnemyData data = PersistentDataSync.Instance.GameData().enemiesData.enemies[e.id];
            // Slot 0 is coins at 0.05 per level, so level 4 gives 0.2. Slots 1 and 2 below use 0.1
            // and 0.025 per level.
            EnemyUpgrade up = data.upgrades[0];

            mul = up.level * 0.05f;
        }

        return mul;
    }

    public static float GetGemsDropChanceForEnemyUpgrade(EnemyConfig e)
    {
        float mul = 0;

        if (PersistentDataSync.Instance.GameData().enemiesData.enemies.ContainsKey(e.id))
        {
            EnemyData data = PersistentDataSync.Instance.GameData().enemiesData.enemies[e.id];
            EnemyUpgrade up = data.upgrades[1];

            mul = up.level * 0.1f;
        }

        return mul;
    }

    public static float GetAllDamageMultiplierForEnemyUpgrade(EnemyConfig e)
    {
        float mul = 0;

        if (PersistentDataSync.Instance.GameData().enemiesData.enemies.ContainsKey(e.id))
        {
            EnemyData data = PersistentDataSync.Instance.GameData().enemiesData.enemies[e.id];
            EnemyUpgrade up = data.upgrades[2];

            mul = up.level * 0.025f;
        }

        return mul;
    }

    public static double GetSchoolMultiplierForEnemyUpgrade(EnemyConfig e, SpellSchoolType t)
    {
        double mul = 0d;

        if (PersistentDataSync.Instance.GameData().enemiesData.enemies.ContainsKey(e.id))
        {
            EnemyData data = PersistentDataSync.Instance.GameData().enemiesData.enemies[e.id];

            // The first upgrade with the requested school wins; if none matches, the result stays
            // 0.
            foreach (EnemyUpgrade up in data.upgrades)
            {
                if (up.school == t)
                {
                    mul = up.level * 0.05f;
                    break;
                }
            }
        }

        return mul;
    }
}
