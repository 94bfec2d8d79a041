using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asset listing the enemy maps that the levels cycle through.
/// </summary>
public class EnemyMapProgression : ScriptableObject
{
    public List<EnemyMapConfig> maps;

    static EnemyMapProgression progression;

    /// <summary>
    /// Level 1 gets the first map, level 2 the second, and so on around the list.
    /// </summary>
    public static EnemyMapConfig GetEnemyMapForLevel(int level)
    {
        if (progression == null)
        {
            progression = Resources.Load(Paths.ENEMY_CONFIGS_PATH + "EnemyMapProgression") as EnemyMapProgression;
        }

        return progression.maps[(level - 1) % progression.maps.Count];
    }
}
