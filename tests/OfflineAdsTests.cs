/*
 * Drives whole game sessions through the test host to check the rewards for time spent away. These
 * include the welcome-back popup, short and long pauses, the gems ad, the level-clear coin offer
 * and the VIP meter that ads fill. Most tests first relaunch a saved player with some minutes
 * away, or start fresh. They then click on-screen paths, let game time pass with Host.Wait or
 * Host.Frames, and compare the wallet, the saved data and the printed UI text with expected sums.
 * Several tests set RewardedVideoNetwork.failAds to make the next ad fail, and the pays that
 * follow must then be withheld.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using QuataVik;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class OfflineAdsTests
{
    /// <summary>
    /// Scene paths that Host.Find, Host.Click and Host.Show resolve from a canvas root down through
    /// child names.
    /// </summary>
    private const string Popup = "ForegroundCanvas/WelcomeBackPopup";
    private const string GemsAd = "Canvas/Pages/Content/Shop/GemsAdButton";
    private const string Vip = "Canvas/Pages/Content/Shop/VIPPanel";
    private const string Offer = "Canvas/Pages/Content/Home/CurrencyOffer";

    /// <summary>
    /// A player at the given level, with four strong spells or none, relaunched after minutes
    /// away; waits for the welcome-back popup to open.
    /// </summary>
    private static void Relaunch(int level, bool spells, double minutes)
    {
        // The folder returned here is the save location that Host.Boot later reopens, so the
        // relaunch reads what this session wrote.
        string folder = TestGame.Start();
        PlayerData player = TestGame.Data().playerData;
        // Both values are set so the relaunched player is not below the level the offline
        // simulation needs; BelowLevelFiveNothingIsSimulated shows that level 4 gets nothing.
        player.Level = player.highestLevelReached = level;
        if (spells)
        {
            player.spellInventory = new[] { "MagicMissile", "Fireball", "Electrocute", "Scorch" }.ToList();
            foreach (string id in player.spellInventory)
            {
                // Raises each held spell's Damage upgrade to 300, so the simulated levels can be
                // cleared by the slotted spells alone.
                TestGame.Data().spellsProgressData.spellProgressLevels[id].upgradeLevel[id + "Damage"] = 300;
            }
        }
        // Quitting before booting writes the edited data to the save, so the boot sees the new
        // level and spells together with the time away.
        Host.Quit();
        Host.Boot(folder, minutes);
        // Gives the game time to open the popup after the boot, because the tests read it straight
        // away.
        Host.Wait(1.5);
    }

    private static double Gems()
    {
        // The Type_2 balance, which these tests compare with gem amounts.
        return Wallet.Instance.GetCurrencyAmount(CurrencyType.Type_2);
    }

    private static double FarmingPerSecond()
    {
        return GameController.Instance.gameLevel.world.FarmingPerSecond();
    }

    private static double AwaySeconds()
    {
        return PersistentDataSync.Instance.TimeSpanSinceLastLogout().TotalSeconds;
    }

    private static bool OfferShown()
    {
        // The offer is taken as shown only while its anchored x is exactly 0; any other position
        // counts as hidden.
        return ((RectTransform)Host.Find(Offer).transform).anchoredPosition.x == 0;
    }

    [Theory]
    [InlineData(100, 30, "offline for 1h 40m, beating 25 levels", 1)]
    [InlineData(1000, 125, "Max offline farming 8h, you beat 120 levels", 8)]
    public void WelcomeBackSimulatesOneLevelPerFourMinutesAwayUpToEightHours(double minutes, int level, string message, int gems)
    {
        // Worked case: 100 minutes at one level per four minutes is 25 levels, so level 5 becomes
        // 30. 1000 minutes is capped at 8 hours (480 minutes), which is 120 levels, so level 5
        // becomes 125.
        Relaunch(5, true, minutes);

        Assert.Equal(level, GameController.Instance.player.data.Level);
        string screen = Host.Show(Popup);
        Assert.Contains(message, screen);
        Assert.Contains("name=\"gem\"> " + gems, screen);
    }

    [Fact]
    public void BelowLevelFiveNothingIsSimulated()
    {
        Relaunch(4, true, 100);

        Assert.Equal(4, GameController.Instance.player.data.Level);
        // An empty dump of ForegroundCanvas means no popup is open.
        Assert.Equal("", Host.Show("ForegroundCanvas"));
    }

    /// <summary>
    /// Collecting pays the coins; doubling with a watched ad pays twice the coins, the gems and a
    /// VIP fill; a failed ad pays the plain coins only.
    /// </summary>
    [Theory]
    [InlineData("buttonDontDouble", false, 1, 0, 0)]
    [InlineData("buttonDouble", false, 2, 3, 1)]
    [InlineData("buttonDouble", true, 1, 0, 0)]
    public void WelcomeBackPaysTheCoinsForTheTimeAway(string button, bool failAd, int factor, int gems, int vipFill)
    {
        Relaunch(5, false, 190);
        // Set after the relaunch so that only the ad behind the clicked button is affected.
        RewardedVideoNetwork.failAds = failAd;
        double coins = TestGame.Coins();

        Host.Click(Popup + "/" + button);
        Host.Wait(2);

        // Expected pay is factor × farming per second × seconds away. A failed ad falls back to
        // factor 1, the same as declining. The precision of 6 decimals allows for floating
        // rounding.
        Assert.Equal(coins + factor * FarmingPerSecond() * AwaySeconds(), TestGame.Coins(), 6);
        Assert.Equal(gems, Gems());
        Assert.Equal(vipFill, TestGame.Data().vipData.fillLevel);
        Assert.Equal("", Host.Show("ForegroundCanvas"));
    }

    [Fact]
    public void AShortPausePaysTheFarmingPerSecondForItsLength()
    {
        TestGame.Start();
        double coins = TestGame.Coins();

        Host.Pause(true);
        // Half a minute away, so the pay must lie between 30 and 31 seconds of farming. The extra
        // second covers frame timing.
        Host.Away(0.5);
        Host.Pause(false);

        Assert.InRange(TestGame.Coins() - coins, FarmingPerSecond() * 30, FarmingPerSecond() * 31);
        Host.Wait(1.5);
        // A pause this short pays directly and opens no welcome-back popup.
        Assert.Equal("", Host.Show("ForegroundCanvas"));
    }

    [Fact]
    public void ALongPauseSimulatesThePauseNotTheLaunchsTimeAway()
    {
        Relaunch(5, true, 100);
        // Closes the launch's popup first, so the popup read later can only come from the pause.
        Host.Click(Popup + "/buttonDontDouble");
        Host.Wait(2);
        int level = GameController.Instance.player.data.Level;

        Host.Pause(true);
        Host.Away(10);
        Host.Pause(false);
        Host.Wait(1.5);

        // Ten minutes at four minutes a level is 2.5, and only two whole levels are expected, so
        // the remainder is dropped.
        Assert.Equal(level + 2, GameController.Instance.player.data.Level);
        Assert.Contains("offline for 10m 00s, beating 2 levels", Host.Show(Popup));
    }

    [Fact]
    public void AWatchedGemsAdGivesFiftyGemsFillsVipAndSaves()
    {
        string folder = TestGame.Start();
        // The gems ad button must be interactable on a fresh start, before any ad has been
        // watched.
        Assert.True(Host.Find(GemsAd).GetComponent<ScaleDownButton>().interactable);

        Host.Click(GemsAd);
        // Two frames is enough for the ad reward to land; the save is then read straight from
        // disk.
        Host.Frames(2);

        Assert.Equal(50, Gems());
        // The VIP label reads "fill/required"; one fill out of the two needed at VIP level 0.
        Assert.Equal("1/2", Host.Show(Vip).Split(": ")[1]);
        // Reading the save file proves that the reward was written to disk and not only held in
        // memory.
        GameData saved = JsonConvert.DeserializeObject<GameData>(File.ReadAllText(Path.Combine(folder, "gamedata.json")));
        Assert.Equal(50, saved.currencyWallet.currenciesDict[CurrencyType.Type_2]);
        Assert.Equal(1, saved.vipData.fillLevel);
    }

    [Fact]
    public void AFailedAdPaysNothingAndRunsNoEarlierCallersHandler()
    {
        Relaunch(5, false, 100);
        Host.Click(Popup + "/buttonDouble");
        Host.Wait(2);
        // Set only after the doubling ad has paid out. This checks that the earlier popup's reward
        // handler does not fire again when the later gems ad fails.
        RewardedVideoNetwork.failAds = true;
        double coins = TestGame.Coins();
        double gems = Gems();

        Host.Click(GemsAd);
        Host.Wait(1);

        Assert.Equal(coins, TestGame.Coins());
        Assert.Equal(gems, Gems());
        // The fill of 1 comes from the earlier watched doubling ad; the failed gems ad adds
        // nothing.
        Assert.Equal(1, TestGame.Data().vipData.fillLevel);
    }

    /// <summary>
    /// A level cleared at level 1 offers nothing; from level 5 the cleared level shows the offer.
    /// </summary>
    private static void ClearLevelFromLevelFive()
    {
        // Clearing at the starting level must not show the offer, which proves the level gate. The
        // second clear at level 5 should then show it.
        TestGame.ClearLevel();
        Host.Wait(2);
        Assert.False(OfferShown());
        GameController.Instance.player.data.Level = 5;
        TestGame.ClearLevel();
        Host.Wait(1);
    }

    [Fact]
    public void FromLevelFiveTheCoinOfferPaysFifteenMinutesOfFarming()
    {
        TestGame.Start();
        ClearLevelFromLevelFive();
        Assert.True(OfferShown());
        double coins = TestGame.Coins();
        // The offer is worth 900 seconds, that is 15 minutes, of the current farming rate.
        double amount = FarmingPerSecond() * 900;

        Host.Click(Offer + "/GetButton");
        Host.Frames(2);

        Assert.Equal(coins + amount, TestGame.Coins(), 6);
        Assert.Equal(1, TestGame.Data().vipData.fillLevel);
        Host.Wait(2.5);
        // After a few seconds the label's countdown text reads 0, and two seconds later the offer
        // has slid away.
        Assert.Equal("0", Host.Show(Offer).Split(": ")[1]);
        Host.Wait(2);
        Assert.False(OfferShown());
    }

    [Fact]
    public void ClosingOrAFailedAdHidesTheOfferWhichWaitsFiveMinutes()
    {
        TestGame.Start();
        ClearLevelFromLevelFive();
        // Closing the offer starts a five-minute wait; a clear right afterwards must still not
        // show it.
        Host.Click(Offer + "/CloseButton");
        Host.Wait(1);
        Assert.False(OfferShown());

        TestGame.ClearLevel();
        Host.Wait(1);
        Assert.False(OfferShown());

        // Five minutes away satisfies the wait, so the next clear shows the offer again.
        Host.Away(5);
        TestGame.ClearLevel();
        Host.Wait(1);
        Assert.True(OfferShown());
        RewardedVideoNetwork.failAds = true;
        double coins = TestGame.Coins();
        Host.Click(Offer + "/GetButton");
        Host.Wait(1);

        Assert.False(OfferShown());
        Assert.Equal(coins, TestGame.Coins());
        // A failed ad hides the offer without paying coins or VIP fill.
        Assert.Equal(0, TestGame.Data().vipData.fillLevel);
    }

    [Fact]
    public void AFullVipMeterCollectsTheRewardAndResets()
    {
        TestGame.Start();
        Host.Click(GemsAd);
        Host.Frames(2);
        // One fill out of the two needed at VIP level 0 leaves the collect button hidden; the
        // second fill shows it.
        Assert.False(Host.Find(Vip + "/CollectButton").activeSelf);
        Host.Click(GemsAd);
        Host.Frames(2);
        Assert.True(Host.Find(Vip + "/CollectButton").activeSelf);
        // The VIP reward pays two hours (7200 s) of farming.
        double coins = TestGame.Coins() + FarmingPerSecond() * 7200;

        Host.Click(Vip + "/CollectButton");
        Host.Wait(1.5);
        Assert.NotNull(Host.Find("ForegroundCanvas/VIPRewardPopup"));
        Host.Wait(4);

        Assert.Equal(coins, TestGame.Coins(), 6);
        // 150 gems is the two gems ads at 50 each plus the VIP level 0 reward of 50.
        Assert.Equal(150, Gems());
        Assert.Equal(1, TestGame.Data().vipData.level);
        // Collecting raises the VIP level to 1, whose requirement is 5, and empties the meter.
        Assert.Equal("0/5", Host.Show(Vip).Split(": ")[1]);
        Assert.Equal("", Host.Show("ForegroundCanvas"));
    }

    [Fact]
    public void VipRequirementsAndGemsGrowWithTheLevelAndFillsStopAtTheRequirement()
    {
        TestGame.Start();
        VIPSystem vip = GameController.Instance.vipSystem;
        // Fill requirement and gem reward for VIP levels 0 to 5. Both are static per level, read
        // through the saved level.
        int[] required = { 2, 5, 10, 25, 50, 50 };
        int[] gems = { 50, 50, 75, 100, 125, 150 };

        for (int level = 0; level < required.Length; level++)
        {
            TestGame.Data().vipData.level = level;
            Assert.Equal(required[level], VIPSystem.FillRequirement());
            Assert.Equal(gems[level], vip.GemsReward());
        }
        // Sixty fills at level 5, where 50 are required, must stop the progression at 50 rather
        // than overflow.
        for (int i = 0; i < 60; i++)
        {
            vip.Fill();
        }
        Assert.Equal(50, vip.Progression());
        Assert.True(vip.IsFull());
    }
}
