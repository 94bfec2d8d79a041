/*
 * Checks a fresh game and its first level through TestGame and Host: a new save is written as
 * gamedata.json in the folder TestGame.Start returns, every board cell the level-one map gives a
 * tier holds an enemy with the health that tier's config yields, clearing the level pays at least
 * the world's currency reward and reaches level 2, and a tap on a cell without an enemy changes
 * neither enemy health nor coins.
 */
using System.IO;
using Xunit;

public class BootTests
{
    [Fact]
    public void NewSaveStartsAtLevelOneWithTheFirstMapsEnemies()
    {
        string folder = TestGame.Start();

        Assert.Equal(1, GameController.Instance.player.data.Level);
        Assert.True(File.Exists(Path.Combine(folder, "gamedata.json")));
        EnemyMapConfig map = EnemyMapProgression.GetEnemyMapForLevel(1);
        var pool = GameController.Instance.gameLevel.pool;
        for (int x = 0; x < Board.x; x++)
        {
            for (int y = 0; y < Board.y; y++)
            {
                Enemy enemy = pool.GetEnemy(x, y);
                Assert.Equal(map.GetEnemyTier(x, y) != EnemyTier.None, enemy != null);
                if (enemy != null)
                {
                    // The expected value is built with Health from the tier config's baseHp and
                    // the same second argument 1, so the enemy must start with exactly what that
                    // gives.
                    Assert.Equal(new Health(((TierEnemiesConfig)UnityEngine.Resources.Load(Paths.ENEMY_CONFIGS_PATH + map.GetEnemyTier(x, y))).baseHp, 1).initialHp, enemy.health.initialHp);
                    Assert.NotNull(GameController.Instance.board.GetTile(x, y).GetComponentInChildren<EnemyScript>());
                }
            }
        }
    }

    [Fact]
    public void TappingEveryEnemyPaysCoinsAndStartsTheNextLevel()
    {
        TestGame.Start();
        double reward = GameController.Instance.gameLevel.world.CurrencyReward();

        TestGame.ClearLevel();
        // Two seconds of game time let the move to level 2 complete before the level, enemies and
        // world label are read.
        Host.Wait(2);

        Assert.Equal(2, GameController.Instance.player.data.Level);
        Assert.True(TestGame.Coins() >= reward);
        Assert.True(GameController.Instance.gameLevel.pool.HasEnemies());
        Assert.Contains("Level 2", Host.Show("Canvas/Pages/Content/Home/WorldInfo"));
    }

    [Fact]
    public void TappingAnEmptyTileDoesNothing()
    {
        TestGame.Start();
        var pool = GameController.Instance.gameLevel.pool;
        double hp = pool.TotalEnemiesHp();

        Host.Tap(0, 0);

        Assert.Null(pool.GetEnemy(0, 0));
        Assert.Equal(hp, pool.TotalEnemiesHp());
        Assert.Equal(0, TestGame.Coins());
    }
}
