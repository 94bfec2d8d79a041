/*
 * Holds the enemies of one board and answers queries about them. A fill asks the map config for a
 * tier at each board cell and builds one enemy for every occupied cell. Each enemy gets this
 * pool's RemoveEnemy as its death callback, so a kill inside Enemy.ReceiveDamage takes it out of
 * the list and destroys its view. The other methods look enemies up by cell, by neighbourhood, at
 * random or by health, or run per-tick passes that build views or wind down debuffs.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemiesPool
{
    /// <summary>
    /// Number of enemies the last fill created. RemoveEnemy leaves it unchanged, so it stays the
    /// divisor that splits a level's coin reward across the whole starting group.
    /// </summary>
    public int enemiesCount;

    public EnemiesPool(EnemyMapConfig config, int level)
    {
        enemies = new List<Enemy>();

        FillWithEnemies(config, level);
    }
    
    public List<Enemy> enemies { get; private set; }

    /// <summary>
    /// Returns a copy, so a caller can loop over it while kills remove enemies from the live list.
    /// Looping over the live list while dealing damage would throw InvalidOperationException.
    /// </summary>
    public List<Enemy> Enemies()
    {
        return new List<Enemy>(enemies);
    }

    public double TotalEnemiesHp()
    {
        double total = 0;

        foreach (Enemy enemy in enemies)
        {
            total += enemy.health.currentHp;
        }

        return total;
    }

    public void FillWithEnemies(EnemyMapConfig config, int level)
    {
        // The previous fill's views are destroyed before the list is reused.
        ClearEnemies();
        enemiesCount = 0;

        for (int x = 0; x < Board.x; x++)
        {
            for (int y = 0; y < Board.y; y++)
            {
                EnemyTier tier = config.GetEnemyTier(x, y);

                if (tier != EnemyTier.None)
                {
                    Enemy e = EnemyRegistryHelper.CreateEnemyFromTier(tier, level, x, y);
                    e.removeEnemy = RemoveEnemy;
                    enemies.Add(e);
                    enemiesCount++;
                }
            }
        }
    }

    public void RemoveEnemy(Enemy e)
    {
        if (e.enemyScript != null)
        {
            GameObject.Destroy(e.enemyScript.gameObject);
        }

        enemies.Remove(e);
    }

    public void ClearEnemies()
    {
        foreach (Enemy enemy in enemies)
        {
            if (enemy.enemyScript != null)
            {
                GameObject.Destroy(enemy.enemyScript.gameObject);
            }
        }

        enemies.Clear();
    }

    public Enemy GetEnemy(int x, int y)
    {
        foreach (Enemy enemy in enemies)
        {
            if (enemy.position.x == x && enemy.position.y == y)
            {
                return enemy;
            }
        }

        return null;
    }

    /// <summary>
    /// Scans the 3x3 block around the cell and skips the centre, so it returns at most eight
    /// enemies. Cells off the board simply find nothing.
    /// </summary>
    public List<Enemy> GetEnemiesAround(int x, int y)
    {
        List<Enemy> enemiesAround = new List<Enemy>();

        for (int cX = x - 1; cX < x + 2; cX++)
        {
            for (int cY = y - 1; cY < y + 2; cY++)
            {
                if (cX == x && cY == y)
                {
                    continue;
                }

                Enemy neighbour = GetEnemy(cX, cY);

                if (neighbour != null)
                {
                    enemiesAround.Add(neighbour);
                }
            }
        }

        return enemiesAround;
    }

    public Enemy GetRandomEnemy()
    {
        return enemies.Count > 0 ? enemies[Random.Range(0, enemies.Count)] : null;
    }

    public Enemy GetRandomEnemyAround(int x, int y)
    {
        List<Enemy> enemiesAround = new List<Enemy>();

        for (int cX = x - 1; cX < x + 2; cX++)
        {
            for (int cY = y - 1; cY < y + 2; cY++)
            {
                if (cX == x && cY == y)
                {
                    continue;
                }

                Enemy neighbour = GetEnemy(cX, cY);

                if (neighbour != null)
                {
                    enemiesAround.Add(neighbour);
                }
            }
        }
        
        return enemiesAround.Count > 0 ? enemiesAround[Random.Range(0, enemiesAround.Count)] : null;
    }

    /// <summary>
    /// Needs at least one enemy, because on an empty pool enemies[0] throws. On a tie the earlier
    /// enemy stays, since only a strictly higher value replaces it.
    /// </summary>
    public Enemy GetHighestHpEnemy()
    {
        Enemy lastHigher = enemies[0];

        foreach (Enemy e in enemies)
        {
            if (e.health.currentHp > lastHigher.health.currentHp)
            {
                lastHigher = e;
            }
        }

        return lastHigher;
    }

    public Enemy GetLowestHpEnemy()
    {
        Enemy lastLower = enemies[0];

        foreach (Enemy e in enemies)
        {
            if (e.health.currentHp < lastLower.health.currentHp)
            {
                lastLower = e;
            }
        }

        return lastLower;
    }

    public bool HasEnemies()
    {
        return enemies.Count > 0;
    }

    public void UpdateEnemiesViews()
    {
        foreach (Enemy enemy in enemies)
        {
            enemy.UpdateView();
        }
    }

    public void ReduceDebuffsDuration(decimal seconds)
    {
        foreach (Enemy enemy in enemies)
        {
            enemy.ReduceAllDebuffsDuration(seconds);
        }
    }
}
