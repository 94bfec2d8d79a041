using System;
using System.IO;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using Newtonsoft.Json;
using QuataVik;
using UnityEngine;
using Xunit;

public class SavesNavigationTests
{
    private const string Home = "Canvas/Pages/Content/Home/";

    private static string Json(object o)
    {
        return JsonConvert.SerializeObject(o);
    }

    /// <summary>
    /// What the game prints while the action runs (played sounds, opened links).
    /// </summary>
    private static string Printed(Action action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    [Fact]
    public void EverythingKeptSurvivesARestartAndAMissingEntryIsRefilled()
    {
        string folder = TestGame.Start();
        TestGame.ClearLevel();
        Host.Wait(2);
        GameData data = TestGame.Data();
        Wallet.Instance.AddCurrency(CurrencyType.Type_1, 7);
        Wallet.Instance.AddCurrency(CurrencyType.Type_2, 9);
        data.playerData.highestLevelReached = 40;
        data.playerData.ascensionCount = 2;
        data.playerData.SetSpell(0, "MagicMissile");
        data.spellsProgressData.spellProgressLevels["MagicMissile"].upgradeLevel.Keys.ToList().ForEach(k => data.spellsProgressData.spellProgressLevels["MagicMissile"].upgradeLevel[k] = 4);
        data.skillsData.skills.Values.First().level = 3;
        data.spellSchoolData.schoolProgressData.Values.Last().unlocked = true;
        data.prestigeData.data.Values.First().level = 5;
        data.potionsData.potions.Values.First().level = 1;
        data.chestsProgressData.chests.Values.First().lootable = true;
        data.inventoryItemsData.inventoryItems.Add(new Item(ItemType.Epic));
        data.enemiesData.enemies["Slime"].upgrades[3].level = 6;
        data.vipData.level = 1;
        data.vipData.fillLevel = 3;
        PersistentDataSync.Instance.SetTimeSpanWithName("some_timer", TimeSpan.FromHours(2));
        PersistentDataSync.Instance.SetDateTimeNowWithName("some_date");
        Host.Quit();
        string saved = Json(new object[] { data.playerData, data.currencyWallet, data.inventoryItemsData, data.spellsProgressData, data.skillsData,
            data.spellSchoolData, data.prestigeData, data.enemiesData, data.chestsProgressData, data.potionsData, data.vipData, data.playerPreferences, data.dates["some_date"] });
        // A save that lost an entry (here the last spell's) gets it back at its start.
        string file = Path.Combine(folder, "gamedata.json");
        var json = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(file));
        ((Newtonsoft.Json.Linq.JObject)json["spellsProgressData"]["spellProgressLevels"]).Last.Remove();
        File.WriteAllText(file, json.ToString());

        Host.Boot(folder);

        data = TestGame.Data();
        Assert.Equal(saved, Json(new object[] { data.playerData, data.currencyWallet, data.inventoryItemsData, data.spellsProgressData, data.skillsData,
            data.spellSchoolData, data.prestigeData, data.enemiesData, data.chestsProgressData, data.potionsData, data.vipData, data.playerPreferences, data.dates["some_date"] }));
        Assert.Equal(TimeSpan.FromHours(2), PersistentDataSync.Instance.GetTimeSpanWithName("some_timer"));
        Assert.Equal(9, Wallet.Instance.GetCurrencyAmount(CurrencyType.Type_2));
        Assert.Contains("Level 2", Host.Show(Home + "WorldInfo"));
        Assert.Equal("MagicMissile", GameController.Instance.player.data.GetSpellIdAtIndex(0));
    }

    [Fact]
    public void ResetZeroesTheCurrenciesAndReloadsTheMainScene()
    {
        string folder = TestGame.Start();
        TestGame.ClearLevel();
        Wallet.Instance.AddCurrency(CurrencyType.Type_2, 30);
        GameObject canvas = Host.Find("Canvas");

        Host.Call("GameController", "ResetData");
        Host.Wait(1);

        Assert.All(Enum.GetValues(typeof(CurrencyType)).Cast<CurrencyType>(), t => Assert.Equal(0, Wallet.Instance.GetCurrencyAmount(t)));
        Assert.True(canvas == null);
        Assert.Contains("gemLabel/label: 0", Host.Show("Canvas/TopBar"));
        Host.Quit();
        Host.Boot(folder);
        Assert.Equal(0, Wallet.Instance.GetCurrencyAmount(CurrencyType.Type_2));
        Assert.Equal(2, GameController.Instance.player.data.Level);
    }

    [Fact]
    public void TheAudioSwitchIsKeptAndSilencesButtonsAndTheEmailButtonOpensAMailLink()
    {
        string folder = TestGame.Start();
        Host.Click("Canvas/TopBar/SettingsButton");
        Host.Wait(1);
        Host.Call("ForegroundCanvas/SettingsPopup", "SwitchAudio");
        Assert.Contains("onOffLabel: OFF", Host.Show("ForegroundCanvas"));
        Assert.True(Host.Find("ForegroundCanvas/SettingsPopup/redBar").activeSelf);
        Assert.DoesNotContain("[Audio]", Printed(() => Host.Click("Canvas/BottomBar/ShopButton")));
        Assert.Contains("OpenURL: mailto:", Printed(() => Host.Call("ForegroundCanvas/SettingsPopup", "SendEmail")));
        Host.Quit();

        Host.Boot(folder);
        Assert.False(Audio.Instance.isAudioOn);
        Host.Click("Canvas/TopBar/SettingsButton");
        Host.Wait(1);
        Assert.Contains("onOffLabel: OFF", Host.Show("ForegroundCanvas"));
        Host.Call("ForegroundCanvas/SettingsPopup", "SwitchAudio");
        Assert.Contains("onOffLabel: ON", Host.Show("ForegroundCanvas"));
        Assert.False(Host.Find("ForegroundCanvas/SettingsPopup/redBar").activeSelf);
        Assert.Contains("[Audio] button", Printed(() => Host.Click("Canvas/BottomBar/ShopButton")));
    }

    [Fact]
    public void EveryStartReschedulesTheRemindersAndPotionsWithMoreThanTenMinutesLeft()
    {
        string folder = TestGame.Start();
        Assert.Equal(new[] { "Your mages are tired", "A new day has begun" }, NotificationManager.scheduled.Select(n => n.title));
        Assert.InRange((NotificationManager.scheduled[0].when - DateTime.Now).TotalHours, 8.49, 8.5);
        Assert.InRange((NotificationManager.scheduled[1].when - DateTime.Now).TotalHours, 23.99, 24);
        Assert.All(NotificationManager.scheduled, n => Assert.False(string.IsNullOrEmpty(n.message)));
        Wallet.Instance.AddCurrency(CurrencyType.Type_2, 20);
        Host.Click(Host.Tree("Canvas/Pages/Content/Shop").Split(Environment.NewLine).First(p => p.EndsWith("/PotionCoins")));
        Host.Wait(1);
        Host.Call("ForegroundCanvas/PotionPopup", "Buy");
        // The other potion has five minutes left after the time away: no reminder for it.
        PersistentDataSync.Instance.GameData().potionsData.potions["PotionMageStaff"].isActive = true;
        PersistentDataSync.Instance.SetTimeSpanWithName("potion_mage_staff_timer", TimeSpan.FromMinutes(15));
        Assert.Contains(NotificationManager.scheduled, n => n.title == "Coins Potion is over");
        Host.Quit();

        Host.Boot(folder, 10);

        Assert.Equal(new[] { "Your mages are tired", "A new day has begun", "Coins Potion is over" }, NotificationManager.scheduled.Select(n => n.title));
        Assert.InRange((NotificationManager.scheduled[2].when - DateTime.Now).TotalMinutes, 19.9, 20);
        Assert.True(PotionsUpgradeHelper.IsActive("PotionMageStaff"));
    }

    [Fact]
    public void RateUsOpensAboveLevelOneHundredOnMultiplesOfFiftyOnceInAFewDays()
    {
        TestGame.Start();
        PlayerData player = GameController.Instance.player.data;
        foreach (int level in new[] { 100, 120, 150, 200 })
        {
            player.Level = player.highestLevelReached = level;
            GameController.Instance.ForceRestartLevel();
            Host.Wait(3);
            // Shown at 150; at 200 the last showing is too recent.
            Assert.Equal(level == 150, Host.Tree("ForegroundCanvas").Contains("RateUsPopup"));
            if (level == 150)
            {
                Host.Call("ForegroundCanvas/RateUsPopup", "Dismiss");
                Host.Wait(1);
            }
        }
    }

    private static float ContentX()
    {
        return ((RectTransform)Host.Find("Canvas/Pages/Content").transform).anchoredPosition.x;
    }

    private static RectTransform Page(string name)
    {
        return (RectTransform)Host.Find("Canvas/Pages/Content/" + name).transform;
    }

    [Fact]
    public void TheBottomBarShowsPagesMovesItsHighlightAndUnlocksTheLaboratoryWithABadge()
    {
        string folder = TestGame.Start();
        Host.Wait(2);
        Assert.Equal(-2160, ContentX());
        Assert.Equal(1.2f, Host.Find("Canvas/BottomBar/HomeButton").transform.localScale.x);
        Assert.InRange(((RectTransform)Host.Find("Canvas/BottomBar/selection").transform).anchoredPosition.x, 420, 433);

        Host.Click("Canvas/BottomBar/InventoryButton");
        Host.Wait(2);
        Assert.Equal(-1080, ContentX());
        Assert.Equal(1f, Host.Find("Canvas/BottomBar/HomeButton").transform.localScale.x);
        Assert.InRange(((RectTransform)Host.Find("Canvas/BottomBar/selection").transform).anchoredPosition.x, 216, 230);
        Page("Inventory").anchoredPosition = new Vector2(1080, 300);
        // The laboratory is locked below level 20: its button does nothing.
        Host.Click("Canvas/BottomBar/UpgradesButton");
        Host.Wait(1);
        Assert.Equal(-1080, ContentX());
        Assert.Contains("Reach level 20", Host.Show("Canvas/BottomBar/UpgradesButton"));
        Host.Click("Canvas/BottomBar/HomeButton");
        Assert.Equal(0, Page("Inventory").anchoredPosition.y);

        GameController.Instance.player.data.Level = 19;
        GameController.Instance.player.IncreaseLevel();
        Assert.True(Host.Find("Canvas/BottomBar/UpgradesButton/notification").activeSelf);
        Host.Click("Canvas/BottomBar/UpgradesButton");
        Host.Click("Canvas/Pages/Content/Laboratory/Tabs/BestiaryTab");
        Host.Wait(1);
        Assert.Equal(-3240, ContentX());
        Assert.True(Host.Find("Canvas/Pages/Content/Laboratory/Bestiary").activeSelf);
        Page("Laboratory").anchoredPosition = new Vector2(3240, 500);
        Host.Click("Canvas/BottomBar/LibraryButton");
        Host.Click("Canvas/BottomBar/UpgradesButton");
        Host.Wait(1);
        Assert.Equal(0, Page("Laboratory").anchoredPosition.y);
        Assert.True(Host.Find("Canvas/Pages/Content/Laboratory/Skills").activeSelf);
        Assert.False(Host.Find("Canvas/Pages/Content/Laboratory/Bestiary").activeSelf);
        GameController.Instance.player.spellBook.OnSchoolUnlocked();
        Host.Quit();

        Host.Boot(folder);
        Assert.True(Host.Find("Canvas/BottomBar/LibraryButton/notification").activeSelf);
        Assert.True(Host.Find("Canvas/BottomBar/UpgradesButton/notification").activeSelf);
        Assert.DoesNotContain("Reach level", Host.Show("Canvas/BottomBar"));
    }

    [Fact]
    public void PopupsShowOneAtATimeAfterAPauseHighFirstInstantAtOnceAndNeverQueuedTwice()
    {
        TestGame.Start();
        Popup low = NavigationPopup.Instance.AddPopupToQueue("SettingsPopup");
        NavigationPopup.Instance.AddPopupToQueue("PrestigePopup", Priority.High);
        Assert.Same(low, NavigationPopup.Instance.AddPopupToQueue("SettingsPopup", Priority.High));
        Assert.Null(NavigationPopup.Instance.AddPopupToQueue("NoSuchPopup"));
        // With nothing open the first shows at once; the next waits for a pause after it closes.
        Host.Frames(1);
        Assert.True(Host.Find("ForegroundCanvas/PrestigePopup").activeSelf);
        Host.Wait(1);
        Assert.False(low.gameObject.activeSelf);

        NavigationPopup.Instance.AddPopupToQueue("SpellSlotLockedPopup", Priority.Instant);
        Assert.True(Host.Find("ForegroundCanvas/SpellSlotLockedPopup").activeSelf);
        Host.Call("ForegroundCanvas/SpellSlotLockedPopup", "Dismiss");
        Host.Call("ForegroundCanvas/PrestigePopup", "Dismiss");
        Host.Wait(0.5);
        Assert.False(low.gameObject.activeSelf);
        Host.Wait(1);
        Assert.True(low.gameObject.activeSelf);
        Assert.Equal(new[] { "ForegroundCanvas", "ForegroundCanvas/SettingsPopup" }, Host.Tree("ForegroundCanvas").Split(Environment.NewLine).Take(2));
    }

    private static EnemyData Enemy(string id)
    {
        return TestGame.Data().enemiesData.enemies[id];
    }

    /// <summary>
    /// Opens the laboratory (unlocked at level 20) on its enemies tab.
    /// </summary>
    private static void OpenBestiary()
    {
        GameController.Instance.player.data.Level = 19;
        GameController.Instance.player.IncreaseLevel();
        Host.Click("Canvas/BottomBar/UpgradesButton");
        Host.Click("Canvas/Pages/Content/Laboratory/Tabs/BestiaryTab");
    }

    [Fact]
    public void TheBestiaryListsSixUpgradesAnEnemyAndSellsThemForFiftyGemsUpToTheGemCap()
    {
        TestGame.Start();
        OpenBestiary();
        string rows = "Canvas/Pages/Content/Laboratory/Bestiary/WeaknessPanel(Clone)";
        Assert.Equal(6 * EnemyRegistryHelper.AllEnemies().Count, Host.Find("Canvas/Pages/Content/Laboratory/Bestiary").transform.childCount);
        string slime = string.Join("\n", Enumerable.Range(0, 6).Select(i => Host.Show(rows + "[" + i + "]")));
        Assert.Contains("ON HIT", slime);
        Assert.Contains("ON KILL", slime);
        Assert.Contains("Increase All damage taken", slime);
        Assert.Contains("Increse Arcane damage taken", slime);
        // Without 50 gems a row is dimmed and its button does nothing.
        Host.Click(rows + "[0]/button");
        Assert.Equal(0, Enemy("Slime").upgrades[0].level);

        Wallet.Instance.AddCurrency(CurrencyType.Type_2, 120);
        Enemy("Slime").upgrades[1].level = 49;
        Host.Click("Canvas/Pages/Content/Laboratory/Tabs/BestiaryTab");
        Host.Click(rows + "[0]/button");
        Host.Click(rows + "[1]/button");
        Host.Click(rows + "[1]/button");

        Assert.Equal(1, Enemy("Slime").upgrades[0].level);
        Assert.Equal(50, Enemy("Slime").upgrades[1].level);
        Assert.Equal(20, Wallet.Instance.GetCurrencyAmount(CurrencyType.Type_2));
        Assert.Contains("+5% ON HIT", Host.Show(rows + "[0]"));
        Assert.Contains("MAX", Host.Show(rows + "[1]"));
    }

    /// <summary>
    /// The share of the enemy's health that the action took.
    /// </summary>
    private static double Hit(Enemy enemy, Action action)
    {
        double hp = enemy.health.currentHp;
        action();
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
        Assert.Equal(2 * perKill, TestGame.Coins() - coins, 6);

        GameController.Instance.player.data.Level = 21;
        GameController.Instance.ForceRestartLevel();
        Host.Wait(2);
        Enemy skeleton = pool.enemies.First(e => e.config.id == "Skeleton");
        double tap = Hit(skeleton, () => Host.Tap(skeleton.position.x, skeleton.position.y));
        Assert.True(tap > 0);
        // All damage +100% and physical (the staff's school) +100%.
        Enemy("Skeleton").upgrades[2].level = 40;
        Enemy("Skeleton").upgrades[3].level = 20;
        Assert.Equal(4 * tap, Hit(skeleton, () => Host.Tap(skeleton.position.x, skeleton.position.y)), 6);

        // A gem chance of 100 drops a gem on every kill; hits that do not kill drop none.
        Enemy("Skeleton").upgrades[1].level = 1000;
        double gems = Wallet.Instance.GetCurrencyAmount(CurrencyType.Type_2);
        for (int i = 0; i < 500 && pool.enemies.Contains(skeleton); i++)
        {
            Host.Tap(skeleton.position.x, skeleton.position.y);
        }
        Assert.InRange(Wallet.Instance.GetCurrencyAmount(CurrencyType.Type_2) - gems, 1, 2);
        Assert.Equal(new[] { 2, 1, 0 }, new[] { "Slime", "Skeleton", "Troll" }.Select(id => Enemy(id).killCount));
    }

    [Fact]
    public void ANewDayCountsADayPlayedAndTheCalendarBadgeShowsWhileTheGiftIsNotTaken()
    {
        string folder = TestGame.Start();
        PlayerData player = TestGame.Data().playerData;
        Assert.False(Host.Find(Home + "Calendar/notification").activeSelf);
        foreach (double away in new double[] { 1440, 0, 1440 })
        {
            player.dailyGiftTaken = true;
            Host.Quit();
            Host.Boot(folder, away);
            player = TestGame.Data().playerData;
            Assert.Equal(away > 0, Host.Find(Home + "Calendar/notification").activeSelf);
        }
        Assert.Equal(2, player.daysPlayed);
    }

    [Fact]
    public void TheLabelsFollowTheWalletTheFarmingTheHighestLevelAndThePrestigeRequirement()
    {
        TestGame.Start();
        Wallet.Instance.AddCurrency(CurrencyType.Type_0, 1000);
        Wallet.Instance.AddCurrency(CurrencyType.Type_2, 5);
        Host.Frames(1);
        Assert.Contains("coinLabel/label: 200", Host.Show("Canvas/TopBar"));
        Assert.Contains("gemLabel/label: 5", Host.Show("Canvas/TopBar"));
        Host.Wait(3);
        Assert.Contains("coinLabel/label: 1K", Host.Show("Canvas/TopBar"));
        Assert.Contains("Reach level 100 to unlock", Host.Show(Home + "PrestigeButton"));

        // Farming shows once the first slot holds a spell; the x2 purchase doubles it.
        Assert.Equal("", Host.Show(Home + "Farming"));
        GameController.Instance.player.data.SetSpell(0, "MagicMissile");
        GameController.Instance.spellCaster.SpellSlotsUpdate();
        string perHour = BigNumberHelper.ToString(GameController.Instance.gameLevel.world.FarmingPerHour());
        Assert.Contains(perHour + "/h", Host.Show(Home + "Farming"));
        GameController.Instance.player.data.x2CoinsPurchased = true;
        Host.Wait(1.5);
        Assert.Contains(BigNumberHelper.ToString(2 * GameController.Instance.gameLevel.world.FarmingPerHour()) + "/h", Host.Show(Home + "Farming"));
        Assert.True(Host.Find(Home + "Farming/x2ActiveLabel").activeSelf);

        Assert.Contains("Swipe on the enemy", Host.Show(Home + "Hint"));
        foreach (int[] levels in new[] { new[] { 3, 3 }, new[] { 2, 3 }, new[] { 25, 25 } })
        {
            GameController.Instance.player.data.Level = levels[0];
            GameController.Instance.player.data.highestLevelReached = levels[1];
            GameController.Instance.ForceRestartLevel();
            Host.Wait(2);
            Assert.Equal(levels[0] == 3 ? "Reach level 5 | to unlock the first spell" : "", Host.Show(Home + "Hint").Split(": ").Last());
        }
    }

    [Fact]
    public void TheFirstTapHintShowsOnLevelOneUntilTheFirstKill()
    {
        string folder = TestGame.Start();
        Assert.Contains("Tap or swipe on the enemies", Host.Show(Home + "TutorialPanel"));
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
        Assert.True(TutorialAssistant.Instance.IsTutorialPlayed("first_tap"));
    }
}
