using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asset placing enemy tiers on the 5x5 board; None leaves a tile empty.
/// </summary>
public class EnemyMapConfig : ScriptableObject
{
    /// <summary>
    /// 25 entries, row by row: index y * 5 + x.
    /// </summary>
    public List<EnemyTier> tiles;

    public EnemyTier GetEnemyTier(int x, int y)
    {
        return tiles[y * Board.x + x];
    }
}
