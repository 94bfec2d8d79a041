using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asset for one EnemyTier, named after it: the enemies that tier cycles through and their health.
/// </summary>
public class TierEnemiesConfig : ScriptableObject
{
    public int baseHp;
    public List<EnemyConfig> enemies;

    /// <summary>
    /// Levels each enemy stays before the next one in the list; must not be 0.
    /// </summary>
    public int iterateAfterLevels;
}
