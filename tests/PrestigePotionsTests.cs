/*
 * Checks the rune economy end to end. It covers prestige, which resets the run and turns coins
 * into runes, the damage bonus from held runes, the Energy Flow power and spell school levels
 * bought with runes, and the potions bought with gems or a watched ad. Tests give currency through
 * Wallet.Instance.AddCurrency, open popups by clicking scene paths, then check balances, saved
 * levels, timers held by PersistentDataSync and the printed UI. Purchase tests click more times
 * than can be paid, so the refused click proves the price check. The last test relaunches with
 * time away to see potion timers run down and the coins potion's share paid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using QuataVik;
using UnityEngine.Advertisements;
using Xunit;

public class PrestigePotionsTests
{
    private const string Popup = "ForegroundCanvas/PrestigePopup";
    private const string Power = Popup + "/PrestigePower(Clone)";
    private const string Potion = "ForegroundCanvas/PotionPopup";

    private static double Runes()
    {
        // The Type_1 balance, which these tests compare with rune amounts.
        return Wallet.Instance.GetCurrencyAmount(CurrencyType.Type_1);
    }

    private static double Gems()
    {
        return Wallet.Instance.GetCurrencyAmount(CurrencyType.Type_2);
    }

    private static void Open(string button)
    {
        Host.Click(button);
        // Waits two seconds after the click, which lets the popup finish opening before it is
        // read.
        Host.Wait(2);
    }

    /// <summary>
    /// The health a Mage Staff tap takes off the enemy on tile x, y.
    /// </summary>
    private static double TapLoss(int x, int y)
    {
        // Reads the enemy's health before and after the tap. The difference is the damage one tap
        // did, and it is compared across tests with and without a bonus.
        Enemy enemy = GameController.Instance.gameLevel.pool.GetEnemy(x, y);
        double hp = enemy.health.currentHp;
        Host.Tap(x, y);
        return hp - enemy.health.currentHp;
    }

    private static PotionConfig PotionConfig(string id)
    {
        // First throws if the registry has no potion with that id.
        return PotionsRegistryHelper.Registry().potions.First(p => p.id == id);
    }

    [Fact]
    public void PrestigeIsLockedBelowItsLevelThenTurnsCoinsIntoRunesAndResetsTheRun()
    {
        TestGame.Start();
        GameData data = TestGame.Data();
        data.playerData.Level = data.playerData.highestLevelReached = 99;
        // Type_0 is given as the coins to convert; TestGame.Coins reads 0 after prestige.
        Wallet.Instance.AddCurrency(CurrencyType.Type_0, 1e10);
        data.spellsProgressData.spellProgressLevels["MagicMissile"].upgradeLevel["MagicMissileDamage"] = 5;
        data.skillsData.skills["Focus"].level = 3;

        Open("Canvas/Pages/Content/Home/PrestigeButton");
        // At level 99 the popup shows the lock, and clicking its button must leave the level
        // unchanged.
        Assert.Contains("Reach level 100 to unlock", Host.Show(Popup));
        Host.Click(Popup + "/button");
        Assert.Equal(99, data.playerData.Level);

        Host.Click(Popup + "/CloseButton");
        data.playerData.Level = 100;
        PrestigeHandler prestige = GameController.Instance.prestigeHandler;
        // The expected runes convert the coins plus the total cost of spell upgrades already
        // bought. The assertion below checks that this sum pays more than the coins alone, so
        // upgrades do count.
        double runes = prestige.TurnCoinsToPrestigeCurrency(1e10 + GameController.Instance.player.spellBook.TotalUpgradeCosts());
        Assert.True(runes > prestige.TurnCoinsToPrestigeCurrency(1e10));
        Open("Canvas/Pages/Content/Home/PrestigeButton");
        Assert.Contains("Prestige and get | <sprite=\"currencies_60\" name=\"rune\"> " + BigNumberHelper.ToString(runes), Host.Show(Popup));
        // Prestige resets the level, spell upgrades, skills and coins. It pays the runes, counts
        // one ascension and starts a four-hour prestige_timer.
        Host.Click(Popup + "/button");

        Assert.Equal(1, data.playerData.Level);
        Assert.Equal(0, data.spellsProgressData.spellProgressLevels["MagicMissile"].upgradeLevel["MagicMissileDamage"]);
        Assert.Equal(0, data.skillsData.skills["Focus"].level);
        Assert.Equal(0, TestGame.Coins());
        Assert.Equal(runes, Runes());
        Assert.Equal(1, data.playerData.ascensionCount);
        Assert.Equal(TimeSpan.FromHours(4), PersistentDataSync.Instance.GetTimeSpanWithName("prestige_timer"));
        Host.Wait(2);
        Assert.Contains("Level 1", Host.Show("Canvas/Pages/Content/Home/WorldInfo"));
        // Two seconds after the reset, level 1 is running again and has enemies to fight.
        Assert.True(GameController.Instance.gameLevel.pool.HasEnemies());
        // With no coins left the next prestige offers nothing, not an endless amount.
        Assert.Contains("in return you will get <sprite=\"currencies_60\" name=\"rune\"> 0 |", Host.Show(Popup));
    }

    [Fact]
    public void RunesHeldRaiseTapDamageByTheBonusTheLabelShows()
    {
        TestGame.Start();
        double plain = TapLoss(1, 1);

        // 500 runes show +50% and make the next tap do 1.5 times the earlier damage. A different
        // enemy tile is used, so the first enemy's health does not matter.
        Wallet.Instance.AddCurrency(CurrencyType.Type_1, 500);

        Assert.Contains("+50% | Damage", Host.Show("Canvas/Pages/Content/Home/PrestigeButton/Bonus"));
        Assert.Equal(plain * 1.5, TapLoss(3, 1), 6);
    }

    [Fact]
    public void EnergyFlowBuysLevelsWithRunesAndMultipliesAllDamage()
    {
        TestGame.Start();
        Spell staff = GameController.Instance.player.spellBook.GetSpell("MageStaff");
        double damage = staff.Damage();
        Wallet.Instance.AddCurrency(CurrencyType.Type_1, 150);
        Open("Canvas/Pages/Content/Home/PrestigeButton");

        // Worked costs: 150 runes buy level 1 for 100, which leaves 50 and shows the next price of
        // 120. The second click cannot pay 120 and is refused, so 50 runes remain.
        Host.Click(Power + "/buyBtton");
        Assert.Contains("rune\"> 120", Host.Show(Power));
        Host.Click(Power + "/buyBtton");
        Assert.Equal(50, Runes());

        // 50 + 230 = 280 runes buy level 2 for 120 and level 3 for 160, which ends at 0.
        Wallet.Instance.AddCurrency(CurrencyType.Type_1, 230);
        Host.Click(Power + "/buyBtton");
        Host.Click(Power + "/buyBtton");

        Assert.Equal(0, Runes());
        Assert.Equal(3, GameController.Instance.prestigeHandler.GetLevel(GameController.Instance.prestigeHandler.GetConfigByName("Energy Flow")));
        Assert.Contains("900%", Host.Show(Power));
        // Level 3 is shown as +900% and multiplies spell damage by 10.
        Assert.Equal(damage * 10, staff.Damage(), 6);
    }

    [Fact]
    public void ASaveWithSchoolLevelsMovesTheHighestIntoEnergyFlowOnlyWhenHigher()
    {
        string folder = TestGame.Start();
        var schools = TestGame.Data().spellSchoolData;
        // School levels saved with the data are moved on the next boot. The highest (Fire at 4)
        // becomes the Energy Flow level, and every school is reset to 0.
        schools.SetLevelForSchool("Fire", 4);
        schools.SetLevelForSchool("Arcane", 2);
        Host.Quit();

        Host.Boot(folder);
        Assert.Equal(4, TestGame.Data().prestigeData.data["EnergyFlow"].level);
        Assert.All(TestGame.Data().spellSchoolData.schoolProgressData.Values, s => Assert.Equal(0, s.upgradeLevel));
        // Cold at 3 is below the Energy Flow level of 4, so the next boot leaves Energy Flow at 4
        // while still zeroing Cold.
        TestGame.Data().spellSchoolData.SetLevelForSchool("Cold", 3);
        Host.Quit();

        Host.Boot(folder);
        Assert.Equal(4, TestGame.Data().prestigeData.data["EnergyFlow"].level);
        Assert.Equal(0, TestGame.Data().spellSchoolData.GetLevelForSchool("Cold"));
    }

    [Fact]
    public void SchoolPanelUnlocksWithItsSpellThenBuysLevelsWithRunes()
    {
        TestGame.Start();
        GameData data = TestGame.Data();
        data.playerData.highestLevelReached = 20;
        // Magic Missile's Damage upgrade stands at 9, one short of the level 10 that the Arcane
        // school panel (index 1) needs.
        data.spellsProgressData.spellProgressLevels["MagicMissile"].upgradeLevel["MagicMissileDamage"] = 9;
        Wallet.Instance.AddCurrency(CurrencyType.Type_0, 1e6);
        Wallet.Instance.AddCurrency(CurrencyType.Type_1, 500);
        string panel = "Canvas/Pages/Content/Library/Schools/scrollContent/SpellSchoolUpgradePanel(Clone)[1]";
        Assert.Contains("Require Magic Missile level 10", Host.Show(panel));
        Assert.False(Host.Find(panel + "/button").activeSelf);

        Host.Click("Canvas/Pages/Content/Home/SpellSlots/Slot0");
        // One spell upgrade, paid from the given coins, reaches level 10 and unlocks the panel's
        // buy button at once.
        Host.Click("Canvas/Pages/Content/Home/SpellList/content/SpellUpgradePanel(Clone)[1]/spellUpgButton/button");

        Assert.True(Host.Find(panel + "/button").activeSelf);
        Assert.Contains("rune\"> 100", Host.Show(panel));
        // Costs run 100, 120 and 160, so 500 runes drop to 120. The fourth click faces a price of
        // 220 that cannot be paid, and the school stays at level 3.
        for (int i = 0; i < 4; i++)
        {
            Host.Click(panel + "/button");
        }
        Assert.Equal(3, data.spellSchoolData.GetLevelForSchool("Arcane"));
        Assert.Equal(500 - 100 - 120 - 160, Runes());
        Assert.Contains("rune\"> 220", Host.Show(panel));
        Assert.False(Host.Find(panel + "/button").GetComponent<ScaleDownButton>().interactable);
    }

    [Fact]
    public void PotionPopupActivatesForGemsSchedulesItsEndAndTheTimerEndsIt()
    {
        TestGame.Start();
        string row = "Canvas/Pages/Content/Shop/PotionCoins";
        Assert.Contains("Inactive", Host.Show(row));
        Wallet.Instance.AddCurrency(CurrencyType.Type_2, 10);
        Open(row);

        // With only 10 gems the buy does nothing, and the potion stays inactive.
        Host.Click(Potion + "/buyButton");
        Assert.False(PotionsUpgradeHelper.IsActive("PotionCoins"));
        Assert.Contains("Lasts 30m 00s", Host.Show(Potion));

        // 25 gems buy the potion for 20, which leaves 5. The shop row then counts down from 30
        // minutes, and an end notification is scheduled about 30 minutes ahead.
        Wallet.Instance.AddCurrency(CurrencyType.Type_2, 15);
        Host.Wait(1);
        Host.Click(Potion + "/buyButton");
        Host.Wait(2);
        Assert.Equal(5, Gems());
        Assert.Matches("activeLabel: Active|description: 29m 5[0-9]s", Host.Show(row));
        ScheduledNotification end = NotificationManager.scheduled.Last();
        Assert.Equal("Coins Potion is over", end.title);
        Assert.InRange((end.when - DateTime.Now).TotalMinutes, 29.9, 30.1);

        Open(row);
        // While active, the popup shows an ok button in place of the buy button.
        Assert.True(Host.Find(Potion + "/okButton").activeSelf);
        Assert.False(Host.Find(Potion + "/buyButton").activeSelf);
        Assert.Contains("Active for 29m", Host.Show(Potion));

        // Shortening the stored timer to two seconds lets the four-second wait reach the end,
        // which turns the row back to Inactive and brings back the buy button.
        PersistentDataSync.Instance.SetTimeSpanWithName("potion_coins_timer", TimeSpan.FromSeconds(2));
        Host.Wait(4);
        Assert.False(PotionsUpgradeHelper.IsActive("Coins Potion"));
        Assert.Contains("activeLabel: Inactive", Host.Show(row));
        Assert.True(Host.Find(Potion + "/buyButton").activeSelf);
    }

    [Fact]
    public void AWatchedAdActivatesTheMageStaffPotionWhichSplitsEachTapAmongAllEnemies()
    {
        TestGame.Start();
        double plain = TapLoss(1, 1);
        Open("Canvas/Pages/Content/Shop/PotionMageStaff");

        // A failed ad must leave the potion inactive; the same button with ads working then
        // activates it.
        RewardedVideoNetwork.failAds = true;
        Host.Click(Potion + "/watchButton");
        Host.Frames(2);
        Assert.False(PotionsUpgradeHelper.IsActive("PotionMageStaff"));

        RewardedVideoNetwork.failAds = false;
        Host.Click(Potion + "/watchButton");
        Host.Frames(2);
        Assert.True(PotionsUpgradeHelper.IsActive("PotionMageStaff"));
        List<Enemy> enemies = GameController.Instance.gameLevel.pool.Enemies();
        // Health is captured for every enemy before one tap. Each must then lose the plain tap
        // damage divided by the enemy count.
        double[] hp = enemies.Select(e => e.health.currentHp).ToArray();
        Host.Tap(3, 1);
        for (int i = 0; i < enemies.Count; i++)
        {
            Assert.Equal(plain / enemies.Count, hp[i] - enemies[i].health.currentHp, 6);
        }
    }

    [Fact]
    public void CoinsPotionDoublesTapCoinsAndTheFarmingShown()
    {
        TestGame.Start();
        double coins = TestGame.Coins();
        Host.Tap(1, 1);
        // Coins from one plain tap are measured first, so that the tap under the potion can be
        // compared against exactly twice that.
        double plain = TestGame.Coins() - coins;

        Wallet.Instance.AddCurrency(CurrencyType.Type_2, 20);
        Open("Canvas/Pages/Content/Shop/PotionCoins");
        Host.Click(Potion + "/buyButton");
        coins = TestGame.Coins();
        Host.Tap(3, 1);

        Assert.Equal(plain * 2, TestGame.Coins() - coins, 6);
        // With the highest level raised to 5, slot 0 can take the spell at panel index 1, and
        // farming appears. After a clear, the Farming label must show twice the world's per-hour
        // rate.
        TestGame.Data().playerData.highestLevelReached = 5;
        GameController.Instance.ForceRestartLevel();
        Host.Wait(1.5);
        Open("Canvas/Pages/Content/Home/SpellSlots/Slot0");
        Host.Click("Canvas/Pages/Content/Home/SpellList/content/SpellUpgradePanel(Clone)[1]/selectButton");
        TestGame.ClearLevel();
        Host.Wait(2);
        Assert.Contains(BigNumberHelper.ToString(GameController.Instance.gameLevel.world.FarmingPerHour() * 2) + "/h", Host.Show("Canvas/Pages/Content/Home/Farming"));
    }

    [Fact]
    public void UpgradingAPotionWithRunesLengthensItsDuration()
    {
        TestGame.Start();
        string upgrade = "Canvas/Pages/Content/Library/PotionCoinsUpgrade";
        Wallet.Instance.AddCurrency(CurrencyType.Type_1, 20);

        // Worked costs: 20 runes pay 10 for level 1. The next price is 15, so the second click is
        // refused and 10 runes remain.
        Host.Click(upgrade);
        Host.Click(upgrade);

        Assert.Equal(1, PotionsUpgradeHelper.GetLevel(PotionConfig("PotionCoins")));
        Assert.Equal(10, Runes());
        Assert.Contains("priceLabel: <sprite=\"currencies_100\" name=\"rune\">15", Host.Show(upgrade));
        Wallet.Instance.AddCurrency(CurrencyType.Type_2, 20);
        Open("Canvas/Pages/Content/Shop/PotionCoins");
        // Upgrade level 1 lengthens the coins potion from 30 to 40 minutes, and buying it sets the
        // timer to the full 40.
        Assert.Contains("Lasts 40m 00s", Host.Show(Potion));
        Host.Click(Potion + "/buyButton");
        Assert.Equal(TimeSpan.FromMinutes(40), PersistentDataSync.Instance.GetTimeSpanWithName("potion_coins_timer"));
    }

    [Fact]
    public void TimeAwayShortensOrEndsPotionsAndPaysTheCoinsPotionShare()
    {
        string folder = TestGame.Start();
        GameData data = TestGame.Data();
        data.playerData.Level = data.playerData.highestLevelReached = 10;
        foreach (PotionConfig config in PotionsRegistryHelper.Registry().potions)
        {
            PotionsUpgradeHelper.SetActive(config);
            // The coins potion gets 60 minutes; every other potion gets 30.
            PersistentDataSync.Instance.SetTimeSpanWithName(config.timer_name, TimeSpan.FromMinutes(config.id == "PotionCoins" ? 60 : 30));
        }
        Host.Quit();

        // 40 minutes away ends the 30-minute potions and leaves the coins potion with about 20
        // minutes.
        Host.Boot(folder, 40);
        Host.Wait(3);

        Assert.False(PotionsUpgradeHelper.IsActive("PotionMageStaff"));
        Assert.True(PotionsUpgradeHelper.IsActive("PotionCoins"));
        Assert.InRange(PersistentDataSync.Instance.GetTimeSpanWithName("potion_coins_timer").TotalMinutes, 19.9, 20);
        // The coins of the time away and, as the potion outlasted it, as much again.
        double perSecond = GameController.Instance.gameLevel.world.FarmingPerSecond();
        Host.Click("ForegroundCanvas/WelcomeBackPopup/buttonDontDouble");
        // 40 minutes is 2400 seconds, paid twice because the potion covered all of it, so about
        // 4800 seconds of farming. The upper bound allows for a couple of seconds of drift.
        Assert.InRange(TestGame.Coins(), perSecond * 4800, perSecond * 4802);

        // A long pause runs the potion on too, and pays its share the same way.
        double coins = TestGame.Coins();
        Host.Pause(true);
        Host.Away(10);
        Host.Pause(false);
        Host.Wait(3);
        // The 10-minute pause takes the coins timer from about 20 down to about 10. It pays 600
        // seconds twice, so about 1200 seconds of farming.
        Assert.InRange(PersistentDataSync.Instance.GetTimeSpanWithName("potion_coins_timer").TotalMinutes, 9.8, 10);
        Host.Click("ForegroundCanvas/WelcomeBackPopup/buttonDontDouble");
        Assert.InRange(TestGame.Coins() - coins, perSecond * 1200, perSecond * 1202);
    }
}
