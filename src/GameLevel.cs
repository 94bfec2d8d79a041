/*
 * Tracks the current level. It picks the world by level, fills or refills the enemy pool, runs the
 * countdown that decides whether clearing counts as a win, and converts damage into coins. When
 * the last enemy dies, it raises the level only if time remained, then hands off to
 * GameController's restart routine. Events let other code react to start, stop, completion,
 * power-ups and kills.
 */
using QuataVik;
using UnityEngine;
using UnityEngine.SceneManagement;
using TrackingSystem = QuataVik.TrackingSystem;

public class GameLevel
{
    public float currentTime { get; private set; }
    public const float timeToUnlockNextLevel = 10;
    public EnemiesPool pool { get; private set; }
    public World world { get; private set; }

    public GameLevel()
    {
        world = new World();

        onLevelStart += OpenRateUsPopup;
    }

    public delegate void OnLevelStartDelegate();

    public event OnLevelStartDelegate onLevelStart;

    private void OpenRateUsPopup()
    {
        int level = GameController.Instance.player.data.Level;

        if (level > 100 && level % 50 == 0)
        {
            RateUsPopupScheduler.Instance.TryToOpenScheduled();
        }
    }

    public delegate void OnLevelStoppedDelegate();

    public event OnLevelStoppedDelegate onLevelStop;

    public delegate void OnLevelEndedDelegate();

    public event OnLevelEndedDelegate onLevelComplete;

    public delegate void OnPowerupActivated();

    public event OnPowerupActivated onPowerupActivated;

    public delegate void OnEnemyDied(string enemyId);

    public event OnEnemyDied onEnemyDied;

    public double ConvertDamageToCoins(float percentage)
    {
        int extraCoins = PersistentDataSync.Instance.GameData().playerData.x2CoinsPurchased ? 2 : 1;
        int extraPotion = PotionsUpgradeHelper.IsActive("Coins Potion") ? 2 : 1;

        // Splits the world's base reward evenly across the level's enemies, then scales it by the
        // damage share and two optional doublers. Example: base 100, 4 enemies, both doublers and
        // a 0.25 share give 100 / 4 * 2 * 2 * 0.25 = 25.
        return world.BaseCurrencyReward() / pool.enemiesCount * extraPotion * extraCoins * percentage;
    }

    public void OnEnemyDies(EnemyConfig config)
    {
        TutorialAssistant.Instance.SetTutorialPlayed("first_tap");

        if (onEnemyDied != null)
            onEnemyDied(config.id);

        if (pool.HasEnemies())
            return;

        // Below level 5 every clear advances the level; from level 5 on, the timer must not have
        // run out.
        if(IsLevelTimeDefeated())
            GameController.Instance.player.IncreaseLevel();

        if (onLevelComplete != null)
        {
            onLevelComplete();
            PersistentDataSync.Instance.SaveData();
        }

        GameController.Instance.RestartOnLevelComplete(IsLevelTimeDefeated());
    }

    public void PowerupActivated()
    {
        if (onPowerupActivated != null)
            onPowerupActivated();
    }

    public bool IsLevelTimeDefeated()
    {
        if(GameController.Instance.player.data.Level >= 5)
            return currentTime > 0;
        else
            return true;
    }

    public void StopLevel()
    {
        if (onLevelStop != null)
        {
            onLevelStop();
        }

        // The timer is zeroed after the event, so a stopped level counts as out of time.
        currentTime = 0;
    }

    public float UpdateCurrentTime()
    {
        // The timer can end slightly below zero on the last frame; for example, 0.01 left minus a
        // 0.016 frame gives -0.006.
        if(currentTime > 0)
            currentTime -= Time.deltaTime;

        return currentTime;
    }

    public void ResetTimer()
    {
        currentTime = timeToUnlockNextLevel;
    }

    public void StartLevel()
    {
        int level = GameController.Instance.player.data.Level;

        WorldConfig currentWorld = Resources.Load("Configs/Worlds/World1") as WorldConfig;

        // Levels up to 300 use World1, 301 to 600 use World2, and levels above 600 use World3.
        if (GameController.Instance.player.data.Level > 300)
        {
            currentWorld = Resources.Load("Configs/Worlds/World2") as WorldConfig;
        }

        if (GameController.Instance.player.data.Level > 600)
        {
            currentWorld = Resources.Load("Configs/Worlds/World3") as WorldConfig;
        }

        world.Initialize(currentWorld);

        if (level == 1)
            TutorialAssistant.Instance.ShowTutorialById("first_tap");

        ResetTimer();

        EnemyMapConfig enemyMapConfig = EnemyMapProgression.GetEnemyMapForLevel(level);

        // One pool is kept for the session, and each refill clears the old enemies' views first.
        if (pool == null)
            pool = new EnemiesPool(enemyMapConfig, level);
        else
            pool.FillWithEnemies(enemyMapConfig, level);

        GameController.Instance.board.UpdateMapView();
        GameController.Instance.gameLevel.pool.UpdateEnemiesViews();

        if (onLevelStart != null)
            onLevelStart();
    }
}
