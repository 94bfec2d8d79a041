using System;
using System.IO;
using System.Linq;
using System.Reflection;
using QuataVik;

/// <summary>
/// Each test launches the game in a fresh save folder through the example's host; the host puts
/// the game's statics and the engine stand-in back to a new launch.
/// </summary>
public static class TestGame
{
    /// <summary>
    /// A new player: a fresh save, booted.
    /// </summary>
    public static string Start()
    {
        string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        Host.Boot(folder);
        return folder;
    }

    public static GameData Data()
    {
        return PersistentDataSync.Instance.GameData();
    }

    public static double Coins()
    {
        return Wallet.Instance.GetCurrencyAmount(CurrencyType.Type_0);
    }

    /// <summary>
    /// Taps every enemy of the level until the board is cleared (at most a few hundred taps).
    /// </summary>
    public static void ClearLevel()
    {
        int level = GameController.Instance.player.data.Level;
        for (int i = 0; i < 500 && GameController.Instance.gameLevel.pool.HasEnemies() && GameController.Instance.player.data.Level == level; i++)
        {
            Enemy enemy = GameController.Instance.gameLevel.pool.enemies[0];
            Host.Tap(enemy.position.x, enemy.position.y);
        }
    }

    /// <summary>
    /// The handlers, as Class.Method, that the owners' events still call on destroyed objects; a
    /// type stands for its static events.
    /// </summary>
    public static string[] DestroyedHandlers(params object[] owners)
    {
        return owners.SelectMany(owner => (owner as Type ?? owner.GetType())
                .GetFields((owner is Type ? BindingFlags.Static : BindingFlags.Instance) | BindingFlags.Public | BindingFlags.NonPublic)
                .Select(field => field.GetValue(owner is Type ? null : owner) as Delegate))
            .Where(handlers => handlers != null)
            .SelectMany(handlers => handlers.GetInvocationList())
            .Where(handler => handler.Target is UnityEngine.Object target && target == null)
            .Select(handler => handler.Method.DeclaringType.Name + "." + handler.Method.Name)
            .ToArray();
    }
}
