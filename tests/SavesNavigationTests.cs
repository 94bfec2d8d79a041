/*
 * Covers saving and loading, resetting, settings, notifications, page navigation, the popup queue,
 * the bestiary, daily play and the HUD labels. Many tests write state, call Host.Quit and then
 * Host.Boot on the same folder, so that what is asserted after the boot has come through the save.
 * Small helpers read the player, the Type_2 balance and enemy data, and catch console output. Kept
 * serializes the saved sections into one string, so that a whole save can be compared before and
 * after a restart in one assertion.
 */
using System;
using System.IO;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QuataVik;
using UnityEngine;
using Xunit;

public class SavesNavigationTests
{
    private const string Home = "Canvas/Pages/Content/Home/";
    private const string Bar = "Canvas/BottomBar/";
    private const string Settings = "ForegroundCanvas/SettingsPopup";

    private static PlayerData Player => GameController.Instance.player.data;

    /// <summary>
    /// activeSelf reads only the object's own flag, not whether its parents are active.
    /// </summary>
    private static bool Active(string path) => Host.Find(path).activeSelf;

    private static double Gems() => Wallet.Instance.GetCurrencyAmount(CurrencyType.Type_2);

    private static EnemyData Enemy(string id) => TestGame.Data().enemiesData.enemies[id];

    /// <summary>
    /// What the game prints while the action runs (played sounds, opened links).
    /// </summary>
    private static string Printed(Action action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        action();
        Console.SetOut(console);
        return output.ToString();
    }

    private static void StartLevel(int level, int highest)
    {
        Player.Level = level;
        Player.highestLevelReached = highest;
        // ForceRestartLevel begins the given level at once; the two-second wait lets it finish
        // before the tests read it.
        GameController.Instance.ForceRestartLevel();
        Host.Wait(2);
    }

    /// <summary>
    /// Serializes a fixed list of save sections, including one named date and one named timer, into
    /// a single JSON string. Two saves compare equal exactly when all of these sections match.
    /// </summary>
    private static string Kept(GameData d) => JsonConvert.SerializeObject(new object[] { d.playerData, d.currencyWallet, d.inventoryItemsData,
        d.spellsProgressData, d.skillsData, d.spellSchoolData, d.prestigeData, d.enemiesData, d.chestsProgressData, d.potionsData, d.vipData,
        d.playerPreferences, d.dates["some_date"], d.timers["some_timer"] });

    [Fact]
    public void EverythingKeptSurvivesARestartAndAMissingEntryIsRefilled()
    {
        string folder = TestGame.Start();
        TestGame.ClearLevel();
        Host.Wait(2);
        GameData data = TestGame.Data();
        Wallet.Instance.AddCurrency(CurrencyType.Type_1, 7);
        Wallet.Instance.AddCurrency(CurrencyType.Type_2, 9);
        Player.highestLevelReached = 40;
        Player.ascensionCount = 2;
        Player.SetSpell(0, "MagicMissile");
        data.spellsProgressData.spellProgressLevels["MagicMissile"].upgradeLevel["MagicMissileDamage"] = 4;
        data.skillsData.skills.Values.First().level = 3;
        data.spellSchoolData.schoolProgressData.Values.Last().unlocked = true;
        data.prestigeData.data.Values.First().level = 5;
        data.potionsData.potions.Values.First().level = 1;
        data.chestsProgressData.chests.Values.First().lootable = true;
        data.inventoryItemsData.inventoryItems.Add(new Item(ItemType.Epic));
        Enemy("Slime").upgrades[3].level = 6;
        data.vipData.level = 1;
        data.vipData.fillLevel = 3;
        PersistentDataSync.Instance.SetTimeSpanWithName("some_timer", TimeSpan.FromHours(2));
        PersistentDataSync.Instance.SetDateTimeNowWithName("some_date");
        double gems = Gems();
        Host.Quit();
        // Taken after Quit, so it captures the data as it was written to disk.
        string saved = Kept(data);
        // A save that lost an entry (here the last spell's) gets it back at its start.
        string file = Path.Combine(folder, "gamedata.json");
        JObject json = JObject.Parse(File.ReadAllText(file));
        // Removes the last spell's entry from the file. The boot must restore it, or the compare
        // below would fail.
        json["spellsProgressData"]["spellProgressLevels"].Last.Remove();
        File.WriteAllText(file, json.ToString());

        Host.Boot(folder);

        Assert.Equal(saved, Kept(TestGame.Data()));
        Assert.Equal(gems, Gems());
        // Clearing level 1 at the start means the restart resumes on level 2.
        Assert.Contains("Level 2", Host.Show(Home + "WorldInfo"));
    }

    [Fact]
    public void ResetZeroesTheCurrenciesAndReloadsTheMainScene()
    {
        string folder = TestGame.Start();
        TestGame.ClearLevel();
        Wallet.Instance.AddCurrency(CurrencyType.Type_2, 30);
        // Held before the reset so the test can check that the reset destroys it.
        GameObject canvas = Host.Find("Canvas");

        Host.Call("GameController", "ResetData");
        Host.Wait(1);

        Assert.All(Enum.GetValues(typeof(CurrencyType)).Cast<CurrencyType>(), t => Assert.Equal(0, Wallet.Instance.GetCurrencyAmount(t)));
        // Unity's == reports a destroyed object as null, so this passes once the scene has been
        // reloaded.
        Assert.True(canvas == null);
        Assert.Contains("gemLabel/label: 0", Host.Show("Canvas/TopBar"));
        // What outlives the reload calls nothing of the unloaded scene.
        GameController game = GameController.Instance;
        // Objects that outlive the reload, such as the controller, its systems and the singletons,
        // must hold no handlers from destroyed scene objects.
        Assert.Empty(TestGame.DestroyedHandlers(game, game.gameLevel, game.player, game.player.spellBook, game.player.skillBook, game.prestigeHandler,
            game.chestManager, game.potionsManager, game.vipSystem, game.spellCaster, Wallet.Instance, AdsDispenser.Instance, IAPSystem.Instance, typeof(Lean.Touch.LeanTouch)));
        Host.Quit();
        Host.Boot(folder);
        Assert.Equal(0, Gems());
    }

    [Fact]
    public void TheAudioSwitchIsKeptAndSilencesButtonsAndTheEmailButtonOpensAMailLink()
    {
        string folder = TestGame.Start();
        // Launch 0 turns audio from ON to OFF, and launch 1 sees OFF after the reboot and turns it
        // back ON. This proves the switch is saved. A button sound is printed only when audio is
        // on.
        for (int launch = 0; launch < 2; launch++)
        {
            Host.Click("Canvas/TopBar/SettingsButton");
            Host.Wait(1);
            Assert.Contains(launch == 0 ? "ON" : "OFF", Host.Show(Settings));
            Host.Click(Settings + "/button");
            Assert.Contains(launch == 0 ? "OFF" : "ON", Host.Show(Settings));
            Assert.Equal(launch == 0, Active(Settings + "/redBar"));
            Assert.Equal(launch == 1, Printed(() => Host.Click(Bar + "ShopButton")).Contains("[Audio] button"));
            Assert.Contains("OpenURL: mailto:", Printed(() => Host.Click(Settings + "/EmailButton")));
            Host.Quit();
            Host.Boot(folder);
        }
    }

    [Fact]
    public void EveryStartReschedulesTheRemindersAndPotionsWithMoreThanTenMinutesLeft()
    {
        string folder = TestGame.Start();
        // A fresh start schedules two reminders, in 8.5 and 24 hours, each with a message.
        var sent = NotificationManager.scheduled;
        Assert.Equal(new[] { "Your mages are tired", "A new day has begun" }, sent.Select(n => n.title));
        Assert.InRange((sent[0].when - DateTime.Now).TotalHours, 8.49, 8.5);
        Assert.InRange((sent[1].when - DateTime.Now).TotalHours, 23.99, 24);
        Assert.All(sent, n => Assert.NotEmpty(n.message));
        Wallet.Instance.AddCurrency(CurrencyType.Type_2, 20);
        Host.Click("Canvas/Pages/Content/Shop/PotionCoins");
        Host.Wait(1);
        Host.Click("ForegroundCanvas/PotionPopup/buyButton");
        Assert.Contains(sent, n => n.title == "Coins Potion is over");
        // The other potion has five minutes left after the time away: no reminder for it.
        TestGame.Data().potionsData.potions["PotionMageStaff"].isActive = true;
        // The mage staff potion is given 15 minutes. After 10 minutes away, 5 remain, which is
        // under the ten needed for a reminder. The coins potion falls from 30 to 20 and is
        // rescheduled.
        PersistentDataSync.Instance.SetTimeSpanWithName("potion_mage_staff_timer", TimeSpan.FromMinutes(15));
        Host.Quit();

        Host.Boot(folder, 10);

        Assert.Equal(new[] { "Your mages are tired", "A new day has begun", "Coins Potion is over" }, sent.Select(n => n.title));
        Assert.InRange((sent[2].when - DateTime.Now).TotalMinutes, 19.9, 20);
        Assert.True(PotionsUpgradeHelper.IsActive("PotionMageStaff"));
    }

    [Fact]
    public void RateUsOpensAboveLevelOneHundredOnMultiplesOfFiftyOnceInAFewDays()
    {
        TestGame.Start();
        // 100 is not above one hundred and 120 is not a multiple of 50, so neither opens the
        // popup; 150 does. 200 would qualify but comes too soon after 150.
        foreach (int level in new[] { 100, 120, 150, 200 })
        {
            StartLevel(level, level);
            // Shown at 150; at 200 the last showing is too recent.
            Assert.Equal(level == 150, Host.Tree("ForegroundCanvas").Contains("RateUsPopup"));
            if (level == 150)
            {
                Host.Click("ForegroundCanvas/RateUsPopup/CloseButton");
                Host.Wait(1);
            }
        }
    }

    /// <summary>
    /// Anchored x of the page strip by default, or of any given path. Pages sit 1080 apart: Home at
    /// -2160, Inventory at -1080 and Laboratory at -3240.
    /// </summary>
    private static float X(string path = "Canvas/Pages/Content") => ((RectTransform)Host.Find(path).transform).anchoredPosition.x;

    private static RectTransform Page(string name) => (RectTransform)Host.Find("Canvas/Pages/Content/" + name).transform;

    [Fact]
    public void TheBottomBarShowsPagesMovesItsHighlightAndUnlocksTheLaboratoryWithABadgeThatAClickClears()
    {
        string folder = TestGame.Start();
        Host.Wait(2);
        Assert.Equal(-2160, X());
        // The selected bottom-bar button is scaled to 1.2, and the selection marker sits under it.
        Assert.Equal(1.2f, Host.Find(Bar + "HomeButton").transform.localScale.x);
        Assert.InRange(X(Bar + "selection"), 420, 433);
        Host.Click(Bar + "InventoryButton");
        Host.Wait(2);
        Assert.Equal(1f, Host.Find(Bar + "HomeButton").transform.localScale.x);
        Assert.InRange(X(Bar + "selection"), 216, 230);
        // The inventory page is scrolled away from its top, so the test can check that going back
        // resets y to 0.
        Page("Inventory").anchoredPosition = new Vector2(1080, 300);
        // The laboratory is locked below level 20: its button does nothing.
        Host.Click(Bar + "UpgradesButton");
        Host.Wait(1);
        // The locked Upgrades button leaves the strip on Inventory and shows its unlock level.
        Assert.Equal(-1080, X());
        Assert.Contains("Reach level 20", Host.Show(Bar + "UpgradesButton"));
        Host.Click(Bar + "HomeButton");
        Assert.Equal(0, Page("Inventory").anchoredPosition.y);

        // Level 19 plus one level up unlocks the laboratory and lights its badge; opening it
        // clears the badge.
        Player.Level = 19;
        GameController.Instance.player.IncreaseLevel();
        Assert.True(Active(Bar + "UpgradesButton/notification"));
        OpenBestiary();
        Assert.False(Active(Bar + "UpgradesButton/notification"));
        Assert.Equal(-3240, X());
        // The laboratory is moved off its top and another page visited. Coming back resets y and
        // shows the Skills tab, not Bestiary.
        Page("Laboratory").anchoredPosition = new Vector2(3240, 500);
        Host.Click(Bar + "LibraryButton");
        Host.Click(Bar + "UpgradesButton");
        Assert.Equal(0, Page("Laboratory").anchoredPosition.y);
        Assert.True(Active("Canvas/Pages/Content/Laboratory/Skills"));
        Assert.False(Active("Canvas/Pages/Content/Laboratory/Bestiary"));
        // A school unlock lights the Library badge. The next boot keeps the badge, and a click
        // clears it for good.
        GameController.Instance.player.spellBook.OnSchoolUnlocked();
        Host.Quit();

        Host.Boot(folder);
        Assert.True(Active(Bar + "LibraryButton/notification"));
        Assert.False(Active(Bar + "UpgradesButton/notification"));
        // Both lock markers stay hidden after the reboot.
        Assert.False(Active(Bar + "UpgradesButton/lockLabel") || Active(Bar + "LibraryButton/lockImage"));
        Host.Click(Bar + "LibraryButton");
        Host.Quit();

        Host.Boot(folder);
        Assert.False(Active(Bar + "LibraryButton/notification"));
        GameController.Instance.player.spellBook.OnSchoolUnlocked();
        Assert.True(Active(Bar + "LibraryButton/notification"));
    }

    [Fact]
    public void PopupsShowOneAtATimeAfterAPauseHighFirstInstantAtOnceAndNeverQueuedTwice()
    {
        TestGame.Start();
        // Adding an already queued popup returns the same instance even at a new priority, and an
        // unknown name returns null.
        Popup low = NavigationPopup.Instance.AddPopupToQueue("SettingsPopup");
        NavigationPopup.Instance.AddPopupToQueue("PrestigePopup", Priority.High);
        Assert.Same(low, NavigationPopup.Instance.AddPopupToQueue("SettingsPopup", Priority.High));
        Assert.Null(NavigationPopup.Instance.AddPopupToQueue("NoSuchPopup"));
        // With nothing open the first shows at once; the next waits for a pause after it closes.
        Host.Frames(1);
        Assert.True(Active("ForegroundCanvas/PrestigePopup"));
        Host.Wait(1);
        Assert.False(low.gameObject.activeSelf);
        // Instant shows the popup at once, even though another is open.
        NavigationPopup.Instance.AddPopupToQueue("SpellSlotLockedPopup", Priority.Instant);
        Assert.True(Active("ForegroundCanvas/SpellSlotLockedPopup"));
        Host.Click("ForegroundCanvas/SpellSlotLockedPopup/CloseButton");
        Host.Click("ForegroundCanvas/PrestigePopup/CloseButton");
        // Half a second after the last close, the queued popup is still hidden; one more second
        // shows it. The first child under ForegroundCanvas is then the Settings popup.
        Host.Wait(0.5);
        Assert.False(low.gameObject.activeSelf);
        Host.Wait(1);
        Assert.Equal("ForegroundCanvas/SettingsPopup", Host.Tree("ForegroundCanvas").Split(Environment.NewLine)[1]);
    }

    /// <summary>
    /// Opens the laboratory, unlocked by reaching level 20, on its enemies tab.
    /// </summary>
    private static void OpenBestiary()
    {
        // Level 19 plus one level up reaches 20, the laboratory's unlock level.
        Player.Level = 19;
        GameController.Instance.player.IncreaseLevel();
        Host.Click(Bar + "UpgradesButton");
        Host.Click("Canvas/Pages/Content/Laboratory/Tabs/BestiaryTab");
        Host.Wait(1);
    }

    [Fact]
    public void TheBestiaryListsSixUpgradesAnEnemyAndSellsThemForFiftyGemsUpToTheGemCap()
    {
        TestGame.Start();
        OpenBestiary();
        string rows = "Canvas/Pages/Content/Laboratory/Bestiary/WeaknessPanel(Clone)";
        // One row per upgrade, six for each registered enemy; the slime's rows are indices 0 to 5.
        Assert.Equal(6 * EnemyRegistryHelper.AllEnemies().Count, Host.Find("Canvas/Pages/Content/Laboratory/Bestiary").transform.childCount);
        string slime = string.Join("\n", Enumerable.Range(0, 6).Select(i => Host.Show(rows + "[" + i + "]")));
        Assert.All(new[] { "ON HIT", "ON KILL", "Increase All damage taken", "Increse Arcane damage taken" }, text => Assert.Contains(text, slime));
        // Without 50 gems a row is dimmed and its button does nothing.
        Host.Click(rows + "[0]/button");
        Assert.Equal(0, Enemy("Slime").upgrades[0].level);

        Wallet.Instance.AddCurrency(CurrencyType.Type_2, 120);
        Enemy("Slime").upgrades[1].level = 49;
        // Re-clicking the tab refreshes the rows, so they see the new gems.
        Host.Click("Canvas/Pages/Content/Laboratory/Tabs/BestiaryTab");
        Host.Click(rows + "[0]/button");
        // Worked case: 120 gems pay 50 for row 0 (level 0 to 1) and 50 for row 1 (level 49 to 50,
        // the maximum). The third click meets MAX and is refused, which leaves 20 gems.
        Host.Click(rows + "[1]/button");
        Host.Click(rows + "[1]/button");

        Assert.Equal(new[] { 1, 50 }, Enemy("Slime").upgrades.Take(2).Select(u => u.level));
        Assert.Equal(20, Gems());
        Assert.Contains("+5% ON HIT", Host.Show(rows + "[0]"));
        Assert.Contains("MAX", Host.Show(rows + "[1]"));
    }

    /// <summary>
    /// Taps the enemy's own tile and returns the damage as a fraction of its initial health, so
    /// hits on enemies of different health can be compared.
    /// </summary>
    private static double Hit(Enemy enemy)
    {
        double hp = enemy.health.currentHp;
        Host.Tap(enemy.position.x, enemy.position.y);
        return (hp - enemy.health.currentHp) / enemy.health.initialHp;
    }

    [Fact]
    public void EnemyUpgradesActInTheFightAndKillsAreCountedPerEnemy()
    {
        TestGame.Start();
        EnemiesPool pool = GameController.Instance.gameLevel.pool;
        Spell missile = GameController.Instance.player.spellBook.GetSpell("MagicMissile");
        // A missile kills a level 1 slime outright; coins on hit +100% doubles its coins.
        double coins = TestGame.Coins();
        missile.Execute(pool);
        double perKill = TestGame.Coins() - coins;
        Assert.True(perKill >= 1);
        Enemy("Slime").upgrades[0].level = 20;
        coins = TestGame.Coins();
        missile.Execute(pool);
        // 20 levels of the first slime upgrade double the coins per kill, so each level adds 5%,
        // which matches the "+5% ON HIT" row.
        Assert.Equal(2 * perKill, TestGame.Coins() - coins, 6);

        StartLevel(21, 21);
        Enemy skeleton = pool.enemies.First(e => e.config.id == "Skeleton");
        double tap = Hit(skeleton);
        Assert.True(tap > 0);
        // All damage +100% and physical (the staff's school) +100%.
        Enemy("Skeleton").upgrades[2].level = 40;
        Enemy("Skeleton").upgrades[3].level = 20;
        // Upgrade 2 at 40 levels and upgrade 3 at 20 each give +100%. The two multiply, so the hit
        // becomes 4 times larger.
        Assert.Equal(4 * tap, Hit(skeleton), 6);

        // A gem chance of 100 drops a gem on every kill; hits that do not kill drop none.
        Enemy("Skeleton").upgrades[1].level = 1000;
        double gems = Gems();
        // Taps until the skeleton leaves the pool. Only the killing hit may drop a gem, which
        // bounds the gain between 1 and 2.
        while (pool.enemies.Contains(skeleton))
        {
            Hit(skeleton);
        }
        Assert.InRange(Gems() - gems, 1, 2);
        // The slime died to both missiles and the skeleton to the taps; no troll was killed.
        Assert.Equal(new[] { 2, 1, 0 }, new[] { "Slime", "Skeleton", "Troll" }.Select(id => Enemy(id).killCount));
    }

    [Fact]
    public void ANewDayCountsADayPlayedAndTheCalendarBadgeShowsWhileTheGiftIsNotTaken()
    {
        string folder = TestGame.Start();
        Assert.False(Active(Home + "Calendar/notification"));
        // 1440 minutes is one day. The two day-long gaps each count a day played and light the
        // badge, even with the gift taken; the zero-minute relaunch does neither.
        foreach (double away in new double[] { 1440, 0, 1440 })
        {
            Player.dailyGiftTaken = true;
            Host.Quit();
            Host.Boot(folder, away);
            Assert.Equal(away > 0, Active(Home + "Calendar/notification"));
        }
        Assert.Equal(2, Player.daysPlayed);
    }

    [Fact]
    public void TheLabelsFollowTheWalletTheFarmingTheHighestLevelAndThePrestigeRequirement()
    {
        TestGame.Start();
        Wallet.Instance.AddCurrency(CurrencyType.Type_0, 1000);
        Wallet.Instance.AddCurrency(CurrencyType.Type_2, 5);
        Host.Frames(1);
        // The coin label counts toward the wallet over time: 200 one frame after the add, 1K after
        // three seconds.
        Assert.Contains("coinLabel/label: 200", Host.Show("Canvas/TopBar"));
        Assert.Contains("gemLabel/label: 5", Host.Show("Canvas/TopBar"));
        Host.Wait(3);
        Assert.Contains("coinLabel/label: 1K", Host.Show("Canvas/TopBar"));
        // A label switched off while it counts, and on again, still follows the wallet.
        Wallet.Instance.AddCurrency(CurrencyType.Type_0, 1000);
        Host.Frames(1);
        // Switching the label off and on mid-count must not lose the later add, so it ends at 3K.
        Host.Find("Canvas/TopBar/coinLabel").SetActive(false);
        Host.Find("Canvas/TopBar/coinLabel").SetActive(true);
        Wallet.Instance.AddCurrency(CurrencyType.Type_0, 1000);
        Host.Wait(3);
        Assert.Contains("coinLabel/label: 3K", Host.Show("Canvas/TopBar"));
        Assert.Contains("Reach level 100 to unlock", Host.Show(Home + "PrestigeButton"));

        // Farming shows once the first slot holds a spell; the x2 purchase doubles it.
        Assert.Equal("", Host.Show(Home + "Farming"));
        Player.SetSpell(0, "MagicMissile");
        GameController.Instance.spellCaster.SpellSlotsUpdate();
        Assert.Contains(BigNumberHelper.ToString(GameController.Instance.gameLevel.world.FarmingPerHour()) + "/h", Host.Show(Home + "Farming"));
        // Buying x2 coins doubles the shown per-hour farming and shows the x2 label.
        Player.x2CoinsPurchased = true;
        Host.Wait(1.5);
        Assert.Contains(BigNumberHelper.ToString(2 * GameController.Instance.gameLevel.world.FarmingPerHour()) + "/h", Host.Show(Home + "Farming"));
        Assert.True(Active(Home + "Farming/x2ActiveLabel"));

        Assert.Contains("Swipe on the enemy", Host.Show(Home + "Hint"));
        foreach (int[] levels in new[] { new[] { 3, 3 }, new[] { 2, 3 }, new[] { 25, 25 } })
        {
            StartLevel(levels[0], levels[1]);
            // The level 5 spell hint shows only while the current level is the highest reached and
            // below 5. Level 2 of 3 and level 25 show nothing.
            Assert.Equal(levels[0] == 3 ? "Reach level 5 | to unlock the first spell" : "", Host.Show(Home + "Hint").Split(": ").Last());
        }
    }

    [Fact]
    public void TheFirstTapHintShowsOnLevelOneUntilTheFirstKill()
    {
        string folder = TestGame.Start();
        // The tap on 1, 1 does not kill. The tap on 0, 0 leaves the enemy alive long enough for
        // the tutorial panel to appear, and the next tap on 1, 1 kills it and hides the panel.
        Host.Tap(1, 1);
        Host.Tap(0, 0);
        Host.Wait(1);
        Assert.Contains("Tap or swipe on the enemies", Host.Show(Home + "TutorialPanel"));
        Host.Tap(1, 1);
        Host.Wait(1);
        Assert.Equal("", Host.Show(Home + "TutorialPanel"));
        Host.Quit();

        Host.Boot(folder);
        Host.Wait(1);
        Assert.Equal("", Host.Show(Home + "TutorialPanel"));
        // The first_tap tutorial is stored as played, so the panel stays hidden after the reboot.
        Assert.True(TutorialAssistant.Instance.IsTutorialPlayed("first_tap"));
    }
}
