/*
 * Looks up enemy configs from Resources. The registry asset is loaded once and then cached, and
 * each tier's enemy type is picked by level.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyRegistryHelper
{
    static EnemyRegistry registry;

    public static EnemyRegistry Registry()
    {
        if (registry == null)
        {
            registry = Resources.Load(Paths.ENEMY_CONFIGS_PATH + "EnemyRegistry") as EnemyRegistry;
        }

        return registry;
    }

    public static List<EnemyConfig> AllEnemies()
    {
        List<EnemyConfig> allEnemies = new List<EnemyConfig>();

        allEnemies.AddRange(Registry().enemiesTier1);
        allEnemies.AddRange(Registry().enemiesTier2);
        allEnemies.AddRange(Registry().enemiesTier3);

        return allEnemies;
    }

    public static Enemy CreateEnemyFromTier(EnemyTier tier, int level, int x, int y)
    {
        TierEnemiesConfig tierEnemiesConfig =
            Resources.Load(Paths.ENEMY_CONFIGS_PATH + tier.ToString()) as TierEnemiesConfig;

        if (tierEnemiesConfig != null && tierEnemiesConfig.enemies.Count > 0)
        {
            int iterateAfter = tierEnemiesConfig.iterateAfterLevels;
            // The enemy type changes every iterateAfterLevels levels and wraps around the list.
            // Example: step 10, level 35 and three enemies give 35 / 10 = 3, and 3 % 3 = 0. The
            // step must not be zero.
            int i = (level / iterateAfter);

            if (i >= tierEnemiesConfig.enemies.Count)
            {
                i = i % tierEnemiesConfig.enemies.Count;
            }

            EnemyConfig enemyConfig = tierEnemiesConfig.enemies[i];

            return new Enemy(enemyConfig, level, tierEnemiesConfig.baseHp, x, y);
        }

        // Null when the tier asset is missing or lists no enemies.
        return null;
    }
}
