/*
 * Runs the game as a persistent singleton. Awake builds the player, inventory and level objects
 * and may start an offline simulation, and Start schedules notifications and starts the level.
 * Offline progress is simulated by replaying 10-second levels in 0.1-second steps with the
 * player's spells until the time spent away is used up. When a level ends, it tries to skip ahead
 * by simulating far levels, then shows the jump, victory or retry panel and restarts. It also
 * relays inventory and spell-open events and times the Blood Lust effect.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;
using QuataVik;

public class GameController : MonoBehaviour
{
    public static GameController Instance { get; private set; }
    public Player player { get; private set; }
    public GameLevel gameLevel { get; private set; }
    public PrestigeHandler prestigeHandler { get; private set; }
    public Board board;
    public SpellCaster spellCaster;
    public Inventory inventory;
    public ChestManager chestManager;
    public PotionsManager potionsManager;
    public VIPSystem vipSystem;
    public TextMeshPro floatingNumberLabel;
    public DailyGiftController dailyGiftController;

    [SerializeField] ProgressBarPanelScript restartingPanel;
    [SerializeField] ProgressBarPanelScript victoryPanel;
    [SerializeField] ProgressBarPanelScript retryPanel;
    [SerializeField] JumpPanelScript jumpPanel;
    public LaboratoryViewScript upgradesView;

    [SerializeField] BoardEffect effect;
    public BottomTutorialPanel bottomTutorialPanel;

    public void OpenSpell(int index)
    {
        if (onSpellOpen != null)
            onSpellOpen(index);
    }

    public bool isBloodLustActive { get; private set; }

    public delegate void OnInventoryChanged();

    public event OnInventoryChanged onInventoryChanged;

    public delegate void OnAddItemInventory(Item item);

    public event OnAddItemInventory onAddItemInventory;

    public delegate void OnSpellOpen(int index);

    public event OnSpellOpen onSpellOpen;

    public void InventoryChanged()
    {
        if (onInventoryChanged != null)
            onInventoryChanged();
    }

    public void OnAddedItemInventory(Item item)
    {
        if (onAddItemInventory != null)
            onAddItemInventory(item);
    }

    private void Awake()
    {
        // A second copy, such as one in a reloaded scene, destroys itself before touching any
        // state, so Instance keeps pointing to the first.
        if (Instance != null)
        {
            DestroyImmediate(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);

        LoadPlugins();

        player = new Player();
        inventory = new Inventory();
        vipSystem = new VIPSystem();

        prestigeHandler = new PrestigeHandler();
        gameLevel = new GameLevel();
        dailyGiftController = new DailyGiftController();

        // Runs after gameLevel exists because Simulate stops the level. Below level 5 it does
        // nothing.
        Simulate();
    }

    private void Start()
    {
        LocalNotificationScheduler.Instance.CancelAllNotifications();

        LocalNotificationScheduler.Instance.ScheduleNotification("max_offline_time_reached",
            System.DateTime.Now.Add(new TimeSpan(8, 30, 0)));
        LocalNotificationScheduler.Instance.ScheduleNotification("come_back_next_day",
            System.DateTime.Now.Add(new TimeSpan(24, 0, 00)));

        player.spellBook.Initialize();
        gameLevel.StartLevel();
    }

    public void Simulate(bool shouldLimit = true)
    {
        if (player.data.Level < 5) return;

        gameLevel.StopLevel();
        StartCoroutine("SimulationRoutine", shouldLimit);
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            PersistentDataSync.Instance.SaveData();
            AppSettings.Instance.PauseApp();
        }
        else
        {
            TimeSpan pausedFor = AppSettings.Instance.UnpauseApp();

            // A short break skips simulation and pays passive income instead; for example, 30
            // seconds at 5 per second adds 150.
            if (pausedFor.TotalSeconds > 60)
            {
                Simulate();
            }
            else
            {
                QuataVik.Wallet.Instance.AddCurrency(QuataVik.CurrencyType.Type_0, Instance.gameLevel.world.FarmingPerSecond() * pausedFor.TotalSeconds);
            }
        }    
    }

    /// <summary>
    /// Plays one level in a throwaway pool for 10 simulated seconds without changing the player's
    /// level. Returns true if every enemy dies in time.
    /// </summary>
    private bool SimulateLevel(int level)
    {
        EnemyMapConfig enemyMapConfig = EnemyMapProgression.GetEnemyMapForLevel(level);
        EnemiesPool pool = new EnemiesPool(enemyMapConfig, level);

        decimal timer = 10;
        while (timer > 0)
        {
            timer -= 0.1M;

            if (pool.enemies.Count > 0)
            {
                // Debuffs run down by the step, whether no spell fires in it or several.
                pool.ReduceDebuffsDuration(0.1m);
                foreach (string spellSave in PersistentDataSync.Instance.GameData().playerData.spellInventory)
                {
                    Spell spell = Instance.player.spellBook.GetSpell(spellSave);

                    // A spell fires when the remaining time is a whole multiple of its cast time.
                    // With a 2-second cast it fires at 8, 6, 4, 2 and 0, five times per run.
                    // Decimal keeps the 0.1 steps exact so these checks can match.
                    if (timer / (decimal) spell.CastTime() % 1 == 0 && pool.HasEnemies())
                    {
                        spell.Execute(pool, true);
                    }
                }
            }
            else
            {
                return true;
            }
        }

        return false;
    }

    private IEnumerator SimulationRoutine(bool shouldLimit)
    {
        yield return new WaitForSeconds(0.1f);

        int levelFarmedOffline = 0;
        // One level per 240 seconds away, capped at 120. For example, 30 minutes away gives 1800 /
        // 240 = 7 levels.
        int levelLimit = (int)(PersistentDataSync.Instance.TimeSpanSinceLastLogout().TotalSeconds / 240);

        if (levelLimit > 120)
            levelLimit = 120;
        
        // An unlimited run still stops after 1000 levels.
        if (!shouldLimit)
            levelLimit = 1000;

        EnemyMapConfig enemyMapConfig = EnemyMapProgression.GetEnemyMapForLevel(Instance.player.data.Level);
        EnemiesPool pool = new EnemiesPool(enemyMapConfig, Instance.player.data.Level);
        decimal timer = 10;
        // Si levelLimit == 0 == No simula
        if (levelLimit > 0)
        {
            // The loop also ends when a level's 10 seconds run out with enemies still left, so
            // progress stops at the first level the spells cannot clear.
            while (timer > 0 && levelFarmedOffline < levelLimit)
            {
                timer -= 0.1M;

                if (pool.enemies.Count > 0)
                {
                    pool.ReduceDebuffsDuration(0.1m);
                    foreach (string spellSave in
                        PersistentDataSync.Instance.GameData().playerData.spellInventory)
                    {
                        Spell spell = Instance.player.spellBook.GetSpell(spellSave);

                        if (timer / (decimal) spell.CastTime() % 1 == 0 && pool.HasEnemies())
                        {
                            spell.Execute(pool, true);
                        }
                    }
                }
                else if(levelFarmedOffline < levelLimit)
                {
                    levelFarmedOffline++;

                    // Yields a frame every 50 levels so a long run does not hold up a single
                    // frame.
                    if (levelFarmedOffline % 50 == 0)
                        yield return new WaitForEndOfFrame();

                    // The level is raised directly on the player data, and the next pool is built
                    // at once with a fresh 10-second timer.
                    Instance.player.data.Level++;
                    enemyMapConfig = EnemyMapProgression.GetEnemyMapForLevel(Instance.player.data.Level);
                    pool = new EnemiesPool(enemyMapConfig, Instance.player.data.Level);
                    timer = 10;
                }
            }
        }

        Debug.Log("Simulation: " + levelFarmedOffline);
        
        WelcomeBackPopup popup = (WelcomeBackPopup) NavigationPopup.Instance.AddPopupToQueue("WelcomeBackPopup", Priority.High);
        popup.Initialize(levelFarmedOffline);

        // The save waits 0.5 seconds in its own coroutine, while the level starts on the next
        // frame.
        StartCoroutine("InitialSaveRoutine");

        yield return new WaitForEndOfFrame();

        gameLevel.StartLevel();
    }

    private IEnumerator InitialSaveRoutine()
    {
        yield return new WaitForSeconds(0.5f);
        PersistentDataSync.Instance.SaveData();
    }

    private void LoadPlugins()
    {
        DG.Tweening.DOTween.Init(true, true, DG.Tweening.LogBehaviour.Verbose);
    }

    public void ResetData() {
        // Only the wallet is reset before the scene reloads; this object survives the load.
        Wallet.Instance.Reset();
        SceneManager.LoadScene("MainScene");
    }

    public void ForceRestartLevel(float delay = 0.1f)
    {
        StartCoroutine("ForceRestartLevelRoutine", delay);
    }

    public void RestartOnLevelComplete(bool victory)
    {
        StartCoroutine("RestartLevelCompleteRoutine", victory);
    }

    private IEnumerator RestartLevelCompleteRoutine(bool victory)
    {
        gameLevel.StopLevel();
        yield return new WaitForEndOfFrame();

        int jumpLevels = PersistentDataSync.Instance.GameData().playerData.highestLevelReached -
                            PersistentDataSync.Instance.GameData().playerData.Level;

        bool jumpSuccess = false;
        int[] levelsToJump = { 500, 250, 100, 50 };

        // Tries the largest allowed jump first and stops at the first level that simulation
        // clears. Example: best level 1300 and current level 1000 give a gap of 300, so 250 is
        // tried first, then 100 and then 50, with a frame between failures.
        foreach (int levToJump in levelsToJump)
        {
            if (jumpLevels >= levToJump)
            {
                jumpSuccess = SimulateLevel(player.data.Level + levToJump);

                if(jumpSuccess)
                {
                    // jumpLevels now holds the step taken, which the jump panel displays.
                    jumpLevels = levToJump;
                    Debug.Log("jumpSuccess " + jumpLevels);
                    break;
                }
                else
                {
                    yield return new WaitForEndOfFrame();
                }
            }
        }

        yield return new WaitForEndOfFrame();

        if(jumpSuccess)
        {
            jumpPanel.Show(jumpLevels);
        }
        else if (victory)
        {
            victoryPanel.ShowAnimation();
        }
        else
        {
            retryPanel.ShowAnimation();
        }

        // The slots refresh before the one-second pause that comes before the new level.
        Instance.spellCaster.SpellSlotsUpdate();
        yield return new WaitForSeconds(1f);
        gameLevel.StartLevel();
    }

    private IEnumerator ForceRestartLevelRoutine(float delay)
    {
        gameLevel.StopLevel();

        yield return new WaitForSeconds(delay);

        Instance.spellCaster.SpellSlotsUpdate();
        RestartingAnimation();

        yield return new WaitForSeconds(1f);
        gameLevel.StartLevel();
    }

    void RestartingAnimation()
    {
        restartingPanel.ShowAnimation();
    }

    public void ActivateBloodLust()
    {
        // The flag is set in the coroutine's first step, which runs inside StartCoroutine, so a
        // second call in the same frame is ignored.
        if (!isBloodLustActive)
        {
            StartCoroutine("BloodLustRoutine");
        }
    }

    IEnumerator BloodLustRoutine()
    {
        effect.Activate();
        isBloodLustActive = true;

        Skill skill = Instance.player.skillBook.GetSkillByName("Blood Lust");

        // The effect lasts as long as the Blood Lust skill's duration, which is read once at
        // activation.
        yield return new WaitForSeconds(skill.Duration());

        effect.Deactivate();
        isBloodLustActive = false;
    }
}
