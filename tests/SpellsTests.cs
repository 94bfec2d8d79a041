/*
 * End-to-end tests for the spell list, spell upgrades, skills and mages. They run through Host
 * against the scene and through the spell and skill books on GameController. Most tests begin with
 * Launch, which writes a level and coins into a fresh save and boots it again, so the game loads
 * them as it would on a real start. Levels and prices are checked in the model through GetLevel
 * and CostNextUpgrade, and in the UI by matching the text Host.Show returns for a path. Skill
 * levels set with SetLevel are put back to zero before the next check, because their effects would
 * otherwise change the numbers that follow.
 */
using System;
using System.IO;
using System.Linq;
using QuataVik;
using UnityEngine;
using Xunit;

public class SpellsTests
{
    /// <summary>
    /// Home ends in a slash, so child names are appended to it directly, unlike the other roots.
    /// </summary>
    private const string Home = "Canvas/Pages/Content/Home/";
    private const string List = Home + "SpellList";
    // Cards in registry order: [0] Mage Staff, [1] Magic Missile, [2] Fireball.
    private const string Card = List + "/content/SpellUpgradePanel(Clone)";
    private const string Skills = "Canvas/Pages/Content/Laboratory/Skills/SkillButton(Clone)";
    private const string Mage = "ForegroundCanvas/MagePopup";

    // A player whose save has reached that level with those coins, launched again on it.
    private static string Launch(int highest, double coins, int level = 1)
    {
        string folder = TestGame.Start();
        PlayerData player = TestGame.Data().playerData;
        player.Level = level;
        player.highestLevelReached = highest;
        Wallet.Instance.AddCurrency(CurrencyType.Type_0, coins);
        // The edited values must be saved before the reboot. Without SaveData, Boot would load the
        // untouched fresh save.
        PersistentDataSync.Instance.SaveData();
        Host.Boot(folder);
        Host.Wait(1);
        return folder;
    }

    private static void OpenList(int slot)
    {
        Host.Click(Home + "SpellSlots/Slot" + slot);
        Host.Wait(1);
    }

    private static float Alpha(string path)
    {
        // List visibility is judged by CanvasGroup alpha: 1 while the list is open and 0 once it
        // has closed.
        return Host.Find(path).GetComponent<CanvasGroup>().alpha;
    }

    private static bool On(string button)
    {
        return Host.Find(button).GetComponent<ScaleDownButton>().interactable;
    }

    private static Spell Spell(string id)
    {
        return GameController.Instance.player.spellBook.GetSpell(id);
    }

    private static Skill Skill(string name)
    {
        return GameController.Instance.player.skillBook.GetSkillByName(name);
    }

    // The damage one tap deals to the enemy with the most health left.
    private static double Tap()
    {
        Enemy enemy = GameController.Instance.gameLevel.pool.GetHighestHpEnemy();
        double hp = enemy.health.currentHp;
        Host.Tap(enemy.position.x, enemy.position.y);
        // The same enemy is read before and after the tap, so the difference is the damage dealt;
        // for example, 100 falling to 95 returns 5.
        return hp - enemy.health.currentHp;
    }

    [Fact]
    public void SelectingASpellForAnOpenSlotPutsItThereAndTheSlotCastsIt()
    {
        string folder = Launch(7, 0);
        EnemiesPool pool = GameController.Instance.gameLevel.pool;

        OpenList(0);
        Assert.Equal(1, Alpha(List));
        Assert.Equal(0.5f, Alpha(List + "/gradient/canvas"));
        Host.Click(Card + "[1]/selectButton");
        Host.Wait(1.5);

        // Both the in-memory save and gamedata.json on disk must name the spell, which shows the
        // selection was persisted and not only displayed.
        Assert.Equal("MagicMissile", TestGame.Data().playerData.GetSpellIdAtIndex(0));
        Assert.Contains("MagicMissile", File.ReadAllText(Path.Combine(folder, "gamedata.json")));
        Assert.Equal(0, Alpha(List));
        Assert.Equal("Selected", Host.Find(Card + "[1]/selectButton/selectButtonLabel").GetComponent<TMPro.TextMeshProUGUI>().text);
        double hp = pool.TotalEnemiesHp();
        Host.Wait(2.5);
        // Within 2.5 more seconds the slot casts and the enemies' total health drops.
        Assert.True(pool.TotalEnemiesHp() < hp);
    }

    [Fact]
    public void ALockedSlotTellsItsLevelAndLockedOrStaffCardsCannotBeSelected()
    {
        Launch(7, 0);

        OpenList(1);
        // At level 7 slot 1 is still locked, so it opens a popup showing its level of 20 instead
        // of the list.
        Assert.Matches(">20<", Host.Show("ForegroundCanvas/SpellSlotLockedPopup"));
        Assert.Equal(0, Alpha(List));
        Host.Click("ForegroundCanvas/SpellSlotLockedPopup/CloseButton");
        OpenList(0);

        Assert.Contains("Reach level 50", Host.Show(Card + "[2]"));
        // Fireball's card is locked until level 50 and has no select button. The staff card keeps
        // its button, but it cannot be pressed.
        Assert.False(Host.Find(Card + "[2]/selectButton").activeSelf);
        Assert.False(On(Card + "[0]/selectButton"));
    }

    [Fact]
    public void UpgradesBuyTheMultipliersLevelsForTheirSummedPriceIfAffordable()
    {
        Launch(7, 200);
        Spell missile = Spell("MagicMissile");
        var upgrade = missile.config.upgradeConfigs[0];
        string buy = Card + "[1]/spellUpgButton";
        OpenList(0);

        Host.Click(buy + "/button");
        Assert.Equal(1, missile.GetLevel(upgrade.id));
        // The first level costs 10 of the 200 coins and raises damage by 5, shown as 15 with +5
        // for the next level.
        Assert.Equal(190, TestGame.Coins(), 6);
        Assert.Contains("DAMAGE: 15 <color=red> +5<", Host.Show(Card + "[1]/spellPropertiesLabel"));

        Host.Click(List + "/MultiplierButton");
        // Ten levels from level 1 cost the sum of upgradeCost times multiplier to the power l, for
        // l from 1 to 10. With a cost of 10 and a multiplier of 1.1, that is about 175.3.
        double tenLevels = Enumerable.Range(1, 10).Sum(l => upgrade.upgradeCost * Math.Pow(upgrade.upgradeCostMultiplier, l));
        Assert.Contains(BigNumberHelper.ToString(tenLevels), Host.Show(buy + "/priceLabel"));
        Host.Click(buy + "/button");
        Assert.Equal(11, missile.GetLevel(upgrade.id));
        Assert.Equal(190 - tenLevels, TestGame.Coins(), 6);

        Host.Click(List + "/MultiplierButton");
        // The next multiplier step costs more than the coins left, so the button is off, and a
        // click changes neither the level nor the coins.
        Assert.False(On(buy + "/button"));
        Host.Click(buy + "/button");
        Assert.Equal(11, missile.GetLevel(upgrade.id));
        Assert.Equal(190 - tenLevels, TestGame.Coins(), 6);
    }

    [Fact]
    public void PriceGrowsInThreeTiersSpellMasteryLowersItMilestonesMultiplyDamage()
    {
        Launch(7, 1000);
        Spell missile = Spell("MagicMissile");
        var u = missile.config.upgradeConfigs[0];
        // Sets the level, then returns the cost of the next upgrade from that level.
        Func<int, double> price = level => { missile.SetLevel(u.id, level); return missile.CostNextUpgrade(u); };
        double tier2 = Math.Pow(u.upgradeCostMultiplier, 298);

        Assert.Equal(1, price(299) / (u.upgradeCost * Math.Pow(u.upgradeCostMultiplier, 299)), 9);
        Assert.Equal(1, price(300) / (u.upgradeCost * (298 + tier2)), 9);
        // Up to level 299 the price is cost times m to the power level. From 300, 298 levels count
        // once each and growth continues from m to the 298. At 1001 that growth carries on with
        // multiplier2 for 700 levels and multiplier3 for 2. Ratios are compared to nine places
        // because these values are huge.
        Assert.Equal(1, price(1001) / (u.upgradeCost * (298 + tier2 * Math.Pow(u.upgradeCostMultiplier2, 700) * Math.Pow(u.upgradeCostMultiplier3, 2))), 9);
        Skill("Spell Mastery").SetLevel(2);
        // The two reductions multiply: a cost of 10 becomes 10 × 0.95 × 0.98 = 9.31.
        Assert.Equal(u.upgradeCost * (1 - 0.05) * (1 - 0.02), price(0), 4);
        Skill("Spell Mastery").SetLevel(0);

        price(24);
        OpenList(0);
        Assert.DoesNotContain("(x", Host.Show(Card + "[1]/spellPropertiesLabel"));
        Host.Click(Card + "[1]/spellUpgButton/button");
        // At level 24 no milestone factor is shown. Buying level 25 shows damage 260 with a x2
        // milestone.
        Assert.Contains("DAMAGE: 260  (x2)<color=red> +10<", Host.Show(Card + "[1]/spellPropertiesLabel"));
    }

    [Fact]
    public void ReachingTheSchoolsLevelUnlocksItOnceAndRaisesTheLibraryBadge()
    {
        Launch(7, 1000);
        Spell missile = Spell("MagicMissile");
        missile.SetLevel(missile.config.upgradeConfigs[0].id, 8);
        int unlocks = 0;
        GameController.Instance.player.spellBook.onUnlockedSchool += () => unlocks++;
        GameObject badge = Host.Find("Canvas/BottomBar/LibraryButton/notification");
        OpenList(0);

        // One purchase from level 8 does not yet unlock the school, but two more do. The unlock
        // counter proves the event fired exactly once.
        Host.Click(Card + "[1]/spellUpgButton/button");
        Assert.False(SpellSchoolUpgradeHelper.IsUnlocked(missile.config.school));
        Assert.False(badge.activeSelf);
        Host.Click(Card + "[1]/spellUpgButton/button");
        Host.Click(Card + "[1]/spellUpgButton/button");

        Assert.True(SpellSchoolUpgradeHelper.IsUnlocked(missile.config.school));
        Assert.Equal(1, unlocks);
        Assert.True(badge.activeSelf);
    }

    [Fact]
    public void TheSkillsTabBuysSkillsForTheirPriceWhichSkillMasteryLowers()
    {
        Launch(25, 400);
        Host.Click("Canvas/BottomBar/UpgradesButton");
        Host.Wait(1);
        string focus = Skills + "[1]";

        Assert.Equal(SkillRegistryHelper.Registry().skills.Count, Host.Find("Canvas/Pages/Content/Laboratory/Skills").GetComponentsInChildren<SkillButton>().Length);
        Assert.False(Host.Find(Skills + "[9]/button").activeSelf);
        Assert.DoesNotContain("Critical", Host.Show(focus));
        Host.Click(focus + "/button");
        // Focus's first level costs 50 of the 400 coins.
        Assert.Equal(350, TestGame.Coins(), 6);
        Assert.Contains("Level</size> 1", Host.Show(focus));
        Assert.Contains("Chance <color=#FF4500FF><b>1%", Host.Show(focus));

        Host.Click(Skills + "[7]/button");
        Assert.Equal(50, TestGame.Coins(), 6);
        // Skill 7 leaves 50 coins and takes 5% off later prices, so Focus at level 1 costs 50 ×
        // 1.15 × 0.95 ≈ 54.6. That is more than the 50 left, so the button is off.
        double discounted = 50 * Math.Pow(1.15f, 1) * 0.95f;
        Assert.Contains(BigNumberHelper.ToString(discounted), Host.Show(focus + "/priceLabel"));
        Assert.False(On(focus + "/button"));
        Host.Click(focus + "/button");
        Assert.Equal(1, Skill("Focus").GetLevel());
        Wallet.Instance.AddCurrency(CurrencyType.Type_0, 10);
        Host.Click(focus + "/button");
        Assert.Equal(2, Skill("Focus").GetLevel());
        // Ten more coins make 60, which is enough, leaving 60 minus about 54.6. The check uses
        // four places because 1.15f is a float.
        Assert.Equal(60 - discounted, TestGame.Coins(), 4);
    }

    [Fact]
    public void TapSkillsAndCritsReachTheFight()
    {
        Launch(4, 0, 4);
        // At level 4 a plain tap deals 5; Overpower at 10 and Dual Wield at 10 each double it.
        Assert.Equal(5, Tap());
        Skill("Overpower").SetLevel(10);
        Assert.Equal(10, Tap());
        Skill("Overpower").SetLevel(0);
        Skill("Dual Wield").SetLevel(10);
        Assert.Equal(10, Tap());
        Skill("Dual Wield").SetLevel(0);

        Skill("Focus").SetLevel(10);
        Assert.Equal(10, Spell("MagicMissile").CritChance());
        CombatTests.EquipCritItem();
        // With the crit item equipped the tap doubles to 10, and Mighty Blow at 10 makes a crit
        // three times the base.
        Assert.Equal(5 * 2, Tap());
        Skill("Mighty Blow").SetLevel(10);
        Assert.Equal(5 * 3, Tap());
    }

    [Fact]
    public void BloodLustAndFinalRageRaiseDamageOnlyWhileTheyLast()
    {
        Launch(5, 0, 5);
        Spell missile = Spell("MagicMissile");
        double damage = missile.Damage();

        Skill("Final Rage").SetLevel(10);
        // The wait leaves currentTime reduced by 3.5 seconds, and Final Rage has not applied yet.
        // One second later damage has doubled.
        Host.Wait(GameController.Instance.gameLevel.currentTime - 3.5);
        Assert.Equal(damage, missile.Damage(), 6);
        Host.Wait(1);
        Assert.Equal(damage * 2, missile.Damage(), 6);
        Skill("Final Rage").SetLevel(0);

        Skill("Blood Lust").SetLevel(90);
        Tap();
        Assert.False(GameController.Instance.isBloodLustActive);
        CombatTests.EquipCritItem();
        Tap();
        Assert.True(GameController.Instance.isBloodLustActive);
        // A plain tap does not start Blood Lust, but a crit does. While it is active, missile
        // damage is six times the base.
        Assert.Equal(damage * 6, missile.Damage(), 6);
        // After 5.5 seconds Blood Lust has ended and damage is back to the base value.
        Host.Wait(5.5);
        Assert.False(GameController.Instance.isBloodLustActive);
        Assert.Equal(damage, missile.Damage(), 6);
    }

    [Fact]
    public void AMagesPopupUpgradesItsSpellAndSkillAtItsMultiplier()
    {
        Launch(60, 100000);
        string mages = Home + "Mages/MageButton(Clone)";
        // Every mage config except those named EmptyMage gets a button. At level 60, mage 1 is
        // open and mage 2 needs level 80.
        Assert.Equal(MageRegistry.Registry().configs.Count(c => c.mageName != "EmptyMage"), Host.Find(Home + "Mages").GetComponentsInChildren<MageButton>().Length);
        Assert.True(On(mages + "[1]/button"));
        Assert.False(On(mages + "[2]/button"));
        Assert.Contains("Require Level | 80", Host.Show(mages + "[2]"));

        Host.Click(mages + "[1]/button");
        Host.Wait(1.5);
        Assert.False(Host.Find(Mage + "/changeMageButton").activeSelf);
        Assert.Contains("Fireball", Host.Show(Mage + "/spellPanel"));
        Assert.Contains("Overpower", Host.Show(Mage + "/skillPanel"));
        Spell fireball = Spell("Fireball");
        var upgrade = fireball.config.upgradeConfigs[0];
        // Prices for ten levels are read before buying, because each purchase changes the next
        // price.
        double spellPrice = fireball.CostNextUpgrade(upgrade, 10), skillPrice = Skill("Overpower").CostNextUpgrade(10);
        Host.Click(Mage + "/MultiplierButton");
        Assert.Contains("x10", Host.Show(Mage + "/multiplierLabel"));
        Assert.Contains(BigNumberHelper.ToString(spellPrice), Host.Show(Mage + "/spellPanel/spellUpgButton/priceLabel"));
        Assert.Contains(BigNumberHelper.ToString(skillPrice), Host.Show(Mage + "/skillPanel/priceLabel"));

        double coins = TestGame.Coins() - spellPrice - skillPrice;
        Host.Click(Mage + "/spellPanel/spellUpgButton/button");
        Host.Click(Mage + "/skillPanel/button");
        Assert.Equal(10, fireball.GetLevel(upgrade.id));
        Assert.Equal(10, Skill("Overpower").GetLevel());
        Assert.Equal(coins, TestGame.Coins(), 4);
        // Overpower at level 10 shows +100%, which matches the doubled tap in the fight test.
        Assert.Contains("+100%", Host.Show(Mage + "/skillPanel"));

        Host.Click(Mage + "/CloseButton");
        Host.Wait(1);
        // Closing must leave no Wallet handler tied to a destroyed object, so the popup has to
        // unsubscribe when it goes.
        Assert.Empty(TestGame.DestroyedHandlers(Wallet.Instance));
    }

    [Fact]
    public void ChangingMageRestartsTheLevelAndClosesThePopup()
    {
        Launch(49, 0);
        MagePopup popup = NavigationPopup.Instance.AddPopupToQueue("MagePopup", Priority.High) as MagePopup;
        popup.Initialize(MageRegistry.Registry().configs[0]);
        Host.Wait(1.5);
        Assert.False(Host.Find(Mage + "/changeMagePanel").activeSelf);

        Host.Click(Mage + "/changeMageButton");
        Host.Frames(1);
        string choice = Mage + "/changeMagePanel/changeMageContent/SelectMageButton(Clone)";
        Assert.Equal(3, Host.Find(Mage + "/changeMagePanel").GetComponentsInChildren<SelectMageButton>().Length);
        Assert.False(On(choice + "[1]/button"));
        // Three mages are offered. Choice 1 stays locked and tinted until its level is reached.
        Assert.NotEqual(Color.white, Host.Find(choice + "[1]/mageIcon").GetComponent<UnityEngine.UI.Image>().color);

        // Reaching the Fire Mage's level unlocks its choice at the next level start, untinted.
        GameController.Instance.player.data.highestLevelReached = 50;
        GameController.Instance.ForceRestartLevel();
        Host.Wait(1.5);
        Assert.True(On(choice + "[1]/button"));
        Assert.Equal(Color.white, Host.Find(choice + "[1]/mageIcon").GetComponent<UnityEngine.UI.Image>().color);

        EnemiesPool pool = GameController.Instance.gameLevel.pool;
        double full = pool.TotalEnemiesHp();
        Tap();
        Assert.True(pool.TotalEnemiesHp() < full);
        Host.Click(choice + "[0]/button");
        Host.Wait(2);

        // The tap lowered enemy health, so a full total after choosing a mage shows the level
        // restarted. Unity's == on a destroyed object makes popup == null true once the popup has
        // closed.
        Assert.Equal(full, pool.TotalEnemiesHp());
        Assert.True(popup == null);
    }

    [Fact]
    public void TheSpellListsHintsShowOnceAndAreMarkedPlayed()
    {
        Launch(7, 100);
        // The level's own first_tap hint may share the panel, so each check names its hint.
        Func<string, bool> hint = text => Host.Show(Home + "TutorialPanel").Contains(text);
        OpenList(0);
        Assert.True(hint("Select Magic Missile"));
        Host.Click(Card + "[1]/selectButton");
        Host.Wait(2);
        Assert.False(hint("Missile"));
        OpenList(0);
        Assert.True(hint("Upgrade Magic Missile"));
        Host.Click(Card + "[1]/spellUpgButton/button");
        Host.Wait(1);
        Assert.False(hint("Missile"));
        Host.Click(List + "/CloseButton");
        OpenList(0);
        // Once played, the upgrade hint stays gone after the list is closed and reopened, and its
        // preference is stored.
        Assert.False(hint("Missile"));
        Assert.True(TestGame.Data().playerPreferences.GetBool("upgrade_spell_magic_missile"));

        TestGame.Data().playerData.highestLevelReached = 49;
        Host.Click(List + "/CloseButton");
        OpenList(0);
        // Closing and reopening the list re-evaluates the hints: at 49 Fireball is locked and gets
        // no hint, while at 52 its hint and the hand appear.
        Assert.False(hint("Fireball"));
        TestGame.Data().playerData.highestLevelReached = 52;
        Host.Click(List + "/CloseButton");
        OpenList(0);
        Assert.True(hint("Fireball is unlocked"));
        Assert.True(Host.Find(List + "/hand").activeSelf);
        Host.Click(Card + "[2]/selectButton");
        Host.Wait(2);
        Assert.False(hint("Fireball"));
        Assert.True(TestGame.Data().playerPreferences.GetBool("select_spell_fireball"));
        // Swapped back out, Fireball's played hint brings back neither text nor hand.
        OpenList(0);
        Host.Click(Card + "[1]/selectButton");
        Host.Wait(2);
        OpenList(0);
        Assert.False(hint("Fireball"));
        Assert.False(Host.Find(List + "/hand").activeSelf);
    }
}
