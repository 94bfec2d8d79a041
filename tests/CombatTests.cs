using System;
using System.Collections.Generic;
using System.Linq;
using Lean.Touch;
using PathologicalGames;
using QuataVik;
using UnityEngine;
using Xunit;

public class CombatTests
{
    private const string Home = "Canvas/Pages/Content/Home/";

    private static GameController Game => GameController.Instance;
    private static EnemiesPool Pool => GameController.Instance.gameLevel.pool;

    /// <summary>
    /// The player stands on level with that highest level reached; the game restarts the level.
    /// </summary>
    private static void PlayLevel(int level, int highest)
    {
        Game.player.data.Level = level;
        Game.player.data.highestLevelReached = highest;
        Game.ForceRestartLevel();
        Host.Wait(1.5);
    }

    private static Dictionary<Enemy, double> Health()
    {
        return Pool.enemies.ToDictionary(e => e, e => e.health.currentHp);
    }

    private static List<Enemy> HitEnemies(Dictionary<Enemy, double> before)
    {
        return before.Keys.Where(e => e.health.currentHp < before[e]).ToList();
    }

    /// <summary>
    /// The tiles whose enemy lost health since the snapshot, as "x,y".
    /// </summary>
    private static List<string> Hit(Dictionary<Enemy, double> before)
    {
        return HitEnemies(before).Select(e => e.position.x + "," + e.position.y).OrderBy(p => p).ToList();
    }

    /// <summary>
    /// A tap on the slot, then on the spell list's panel (in registry order, Mage Staff first).
    /// </summary>
    private static void SelectSpell(int slot, int panel)
    {
        Host.Click(Home + "SpellSlots/Slot" + slot);
        Host.Wait(0.5);
        Host.Click(Home + "SpellList/content/SpellUpgradePanel(Clone)[" + panel + "]/selectButton");
    }

    private static void SetUpgrade(string spellId, int level)
    {
        Game.player.spellBook.GetSpell(spellId).SetLevel(spellId + "Damage", level);
    }

    private static void Finger(Action<Vector2> phase, int x, int y)
    {
        phase(Game.board.GetTile(x, y).transform.position);
    }

    /// <summary>
    /// A guaranteed crit through an equipped item of 100% crit chance.
    /// </summary>
    internal static void EquipCritItem()
    {
        Item item = new Item(ItemType.Common);
        item.properties = new List<ItemProperty> { new ItemProperty(ItemPropertyType.CritChance, 100) };
        TestGame.Data().inventoryItemsData.EquipItem(item);
    }

    [Fact]
    public void TapAndSwipeHitEachTileOnceUntilTheFingerMoves()
    {
        TestGame.Start();
        Enemy a = Pool.GetEnemy(1, 1), b = Pool.GetEnemy(3, 1);

        Host.Tap(1, 1);
        Host.Wait(1);

        Assert.Equal(5, a.health.currentHp);
        Assert.Equal(0.5f, a.enemyScript.GetComponentInChildren<HealthBar>().transform.localScale.x);
        Assert.Equal(110.0 / 4 * 0.5, TestGame.Coins());

        // One swipe: held on b for three frames, over to a, back to b.
        Finger(LeanTouch.SimulateDown, 3, 1);
        for (int i = 0; i < 3; i++)
        {
            Finger(LeanTouch.SimulateSet, 3, 1);
            Host.Frames(1);
        }
        Assert.Equal(5, b.health.currentHp);
        Finger(LeanTouch.SimulateSet, 1, 1);
        Finger(LeanTouch.SimulateSet, 3, 1);
        Finger(LeanTouch.SimulateUp, 3, 1);
        Host.Frames(1);
        Assert.Equal(2, Pool.enemies.Count);
        Assert.Null(Pool.GetEnemy(1, 1));

        // Off the board: nothing.
        double hp = Pool.TotalEnemiesHp();
        LeanTouch.SimulateDown(new Vector2(5, 5));
        LeanTouch.SimulateSet(new Vector2(5, 5));
        LeanTouch.SimulateUp(new Vector2(5, 5));
        Host.Frames(1);
        Assert.Equal(hp, Pool.TotalEnemiesHp());
    }

    [Fact]
    public void SpellsInUnlockedSlotsCastEveryCastTimeAndStopWithTheLevel()
    {
        TestGame.Start();
        PlayLevel(62, 62);
        SpellSlotScript[] slots = Host.Find(Home + "SpellSlots").GetComponentsInChildren<SpellSlotScript>();
        Assert.Equal(new[] { false, false, false, true }, slots.Select(s => s.locked));

        // A Poison Cloud left in the locked slot would hit every enemy; slot 1 keeps the empty spell.
        Game.player.data.SetSpell(3, "PoisonCloud");
        SelectSpell(0, 3);
        Host.Wait(3);

        // Choosing Fireball restarts the level: Electrocute, due in a second, is not cast until
        // the new level has run its first cast time. A caster switched off and on casts again.
        Host.Find(Home + "SpellCaster").SetActive(false);
        Host.Find(Home + "SpellCaster").SetActive(true);
        var before = Health();
        SelectSpell(2, 2);
        Assert.Equal(new[] { "Electrocute", "EmptySpell", "Fireball", "PoisonCloud" }, Game.player.data.spellInventory);
        Host.Wait(3.5);
        Assert.Empty(Hit(before));
        Assert.All(Pool.enemies, e => Assert.Equal(e.health.initialHp, e.health.currentHp));

        // Map 2: Electrocute hits the weakest, (0,1); Fireball the 3x3 centre, (2,1) and (2,3).
        var times = new[] { "0,1", "2,1", "4,1" }.ToDictionary(t => t, t => new List<double>());
        for (int frame = 0; frame < 5 / Host.FrameTime; frame++)
        {
            before = Health();
            Host.Frames(1);
            foreach (string tile in Hit(before).Where(times.ContainsKey))
            {
                times[tile].Add(frame * Host.FrameTime);
            }
        }
        Assert.Equal(3, times["0,1"].Count);
        Assert.Equal(2, times["2,1"].Count);
        Assert.All(times["0,1"].Zip(times["0,1"].Skip(1), (t0, t1) => t1 - t0), d => Assert.Equal(2, d, 0.1));
        Assert.Equal(3, times["2,1"][1] - times["2,1"][0], 0.1);
        Assert.Empty(times["4,1"]);
    }

    [Fact]
    public void EachSpellHitsItsOwnPattern()
    {
        TestGame.Start();
        // Map 3: enemies on (2,0), (0,2), (4,2), (2,4) and the stronger (2,2).
        PlayLevel(252, 252);
        var expected = new Dictionary<string, string[]>
        {
            ["MagicMissile"] = new[] { "2,2" },
            ["Electrocute"] = new[] { "0,2" },
            ["Fireball"] = new[] { "2,2" },
            ["ConeOfCold"] = new[] { "2,0", "2,2" },
            ["PoisonCloud"] = new[] { "0,2", "2,0", "2,2", "2,4", "4,2" },
            ["ArcaneClaws"] = new[] { "0,2", "2,0", "2,2", "2,4", "4,2" },
        };
        foreach (var pair in expected)
        {
            var before = Health();
            Game.player.spellBook.GetSpell(pair.Key).Execute(Pool);
            Assert.Equal(pair.Value, Hit(before));
        }

        for (int i = 0; i < 20; i++)
        {
            var before = Health();
            Game.player.spellBook.GetSpell("Scorch").Execute(Pool);
            Assert.Single(Hit(before));

            before = Health();
            Game.player.spellBook.GetSpell("Blizzard").Execute(Pool);
            Assert.True(Hit(before).Count <= 1);

            // Three tiles in a row: the hits share a row and span at most two columns apart.
            before = Health();
            Game.player.spellBook.GetSpell("GiantStomp").Execute(Pool);
            List<Enemy> stomped = HitEnemies(before);
            Assert.True(stomped.Select(e => e.position.y).Distinct().Count() <= 1);
            Assert.True(stomped.Count == 0 || stomped.Max(e => e.position.x) - stomped.Min(e => e.position.x) <= 2);

            before = Health();
            Game.player.spellBook.GetSpell("Avalanche").Execute(Pool);
            List<Enemy> buried = HitEnemies(before);
            Assert.True(buried.Count <= 1 || buried.Max(e => e.position.x) - buried.Min(e => e.position.x) <= 1 && buried.Max(e => e.position.y) - buried.Min(e => e.position.y) <= 1);
        }
    }

    [Fact]
    public void LevelsAdvanceInTimeAndRetryAfterTheTimerRunsOut()
    {
        TestGame.Start();
        Assert.Contains("110", Host.Show(Home + "LevelReward"));
        SetUpgrade("MageStaff", 400);
        PlayLevel(4, 4);
        SpellSlotScript slot = Host.Find(Home + "SpellSlots/Slot0").GetComponent<SpellSlotScript>();
        Assert.True(slot.locked);
        // The slots and the level label, switched off and on again, still follow the levels.
        foreach (string part in new[] { "SpellSlots", "WorldInfo" })
        {
            Host.Find(Home + part).SetActive(false);
            Host.Find(Home + part).SetActive(true);
        }

        // Below level 5 there is no timer: a late clear still advances.
        Host.Wait(11);
        TestGame.ClearLevel();
        Assert.Equal(5, Game.player.data.Level);
        Assert.True(DG.Tweening.DOTween.IsTweening(Host.Find(Home + "WorldInfo/levelLabel/label").transform));
        Host.Wait(2);
        Assert.False(slot.locked);
        Assert.Matches(@": [89]\.\ds$", Host.Show(Home + "LevelTimer"));
        float TimerBar() => Host.Find(Home + "LevelTimer/progressBarForeground").GetComponent<RectTransform>().rect.width / Host.Find(Home + "LevelTimer/progressBarBackground").GetComponent<RectTransform>().rect.width;
        Assert.InRange(TimerBar(), 0.8f, 1f);
        Host.Wait(4);
        Assert.InRange(TimerBar(), 0.4f, 0.6f);
        Assert.Contains(BigNumberHelper.ToString(Game.gameLevel.world.CurrencyReward()), Host.Show(Home + "LevelReward"));

        TestGame.ClearLevel();
        Host.Wait(2);
        Assert.Equal(6, Game.player.data.Level);
        Assert.Equal(6, Game.player.data.highestLevelReached);
        // Level 6 is filled from map 3 with level 6 health.
        Assert.Equal(5, Pool.enemies.Count);
        Assert.Equal(new Health(60, 6).initialHp, Pool.GetEnemy(2, 2).health.initialHp);

        Host.Wait(10.5);
        Assert.EndsWith(": 0.0s", Host.Show(Home + "LevelTimer"));
        TestGame.ClearLevel();
        Host.Wait(0.7);
        Assert.Equal(1, Host.Find(Home + "RetryPanel").GetComponent<CanvasGroup>().alpha);
        Assert.Equal(0, Host.Find(Home + "VictoryPanel").GetComponent<CanvasGroup>().alpha);
        Host.Wait(1.5);
        Assert.Equal(6, Game.player.data.Level);
        Assert.Equal(5, Pool.enemies.Count);
    }

    [Fact]
    public void WorldsChangeAfterLevels300And600()
    {
        TestGame.Start();
        var worlds = new[] { (300, "World1", "Next world at level 301"), (301, "World2", "Next world at level 601"), (601, "World3", "") };
        foreach (var (level, world, next) in worlds)
        {
            PlayLevel(level, level);
            Assert.Equal(world, Game.gameLevel.world.config.id);
            Assert.Equal(next, Host.Find("Board/worldName").GetComponent<TMPro.TextMeshProUGUI>().text);
        }
    }

    [Fact]
    public void AVictoryFarBehindTheHighestLevelOffersAJumpForGems()
    {
        TestGame.Start();
        // The simulated fight's casts clear level 161 but not level 311.
        SetUpgrade("PoisonCloud", 100);
        Game.player.data.SetSpell(0, "PoisonCloud");
        PlayLevel(60, 1000);
        for (int i = 0; i < 150 && Game.player.data.Level == 60; i++)
        {
            Host.Frames(1);
        }
        Assert.Equal(61, Game.player.data.Level);
        Host.Frames(3);

        Assert.Contains("JUMP to level 161", Host.Show(Home + "JumpPanel"));
        // Kills may have dropped gems by chance; the player has none for this click.
        TestGame.Data().currencyWallet.currenciesDict[CurrencyType.Type_2] = 0;
        Host.Click(Home + "JumpPanel/BuyButton");
        Assert.Equal(61, Game.player.data.Level);

        // The price is checked again when the next level starts, a second after the victory.
        Wallet.Instance.AddCurrency(CurrencyType.Type_2, 3);
        Host.Wait(1);
        double gems = Wallet.Instance.GetCurrencyAmount(CurrencyType.Type_2);
        Host.Click(Home + "JumpPanel/BuyButton");
        Assert.Equal(gems - 1, Wallet.Instance.GetCurrencyAmount(CurrencyType.Type_2));
        Host.Wait(1.5);
        Assert.Equal(161, Game.player.data.Level);
        Assert.False(Host.Find(Home + "JumpPanel").activeSelf);
        Assert.Equal(new Health(25, 161).initialHp, Pool.GetEnemy(2, 3).health.initialHp);
    }

    [Fact]
    public void CritsMultiplyDamageAndMayStartBloodLustOnceAtATime()
    {
        TestGame.Start();
        PlayLevel(150, 150);
        EquipCritItem();
        Enemy enemy = Pool.GetEnemy(2, 2);
        double hp = enemy.health.currentHp;

        // Unlearned Blood Lust never starts, whatever the crits.
        for (int i = 0; i < 10; i++)
        {
            Host.Tap(2, 2);
        }
        Assert.Equal(hp - 10 * 5 * 1.5, enemy.health.currentHp, 6);
        Assert.False(Game.isBloodLustActive);

        TestGame.Data().skillsData.skills["BloodLust"].level = 40;
        int taps = 0;
        while (!Game.isBloodLustActive && taps++ < 40)
        {
            Host.Tap(2, 2);
        }
        Assert.True(Game.isBloodLustActive);
        Assert.True(DG.Tweening.DOTween.IsTweening(Host.Find(Home + "BloodLustEffect/labelCanvas").transform));

        // More crits while it runs start nothing: it ends five seconds after the first.
        for (int i = 0; i < 60; i++)
        {
            Host.Tap(2, 2);
        }
        Host.Wait(1);
        Assert.False(Game.isBloodLustActive);
    }

    [Fact]
    public void FromHighestLevel200EnemiesHalveDamageOfTheirSchool()
    {
        TestGame.Start();
        // Level 10 brings goblins, which resist physical damage such as the Mage Staff's.
        PlayLevel(10, 199);
        Assert.Equal(SpellSchoolType.Phyisical, Pool.GetEnemy(1, 1).config.resistance);
        Host.Tap(1, 1);
        Assert.Equal(5, Pool.GetEnemy(1, 1).health.initialHp - Pool.GetEnemy(1, 1).health.currentHp, 6);

        Game.player.data.highestLevelReached = 200;
        Host.Tap(3, 1);
        Assert.Equal(2.5, Pool.GetEnemy(3, 1).health.initialHp - Pool.GetEnemy(3, 1).health.currentHp, 6);

        // Magic Missile is arcane: full damage on the strongest goblin.
        var before = Health();
        Game.player.spellBook.GetSpell("MagicMissile").Execute(Pool);
        Enemy target = Pool.GetEnemy(1, 3);
        Assert.Equal(10, before[target] - target.health.currentHp, 6);
    }

    [Fact]
    public void FloatingLabelsAndSpellEffectsGoBackToTheirPoolsWhenTheirAnimationEnds()
    {
        TestGame.Start();
        Host.Tap(1, 1);
        GameObject label = Host.Find("FloatingNumberLabel(Clone)");
        GameObject hit = Host.Find("Board/SpellHit(Clone)");
        Assert.True(label.activeSelf && hit.activeSelf);

        Host.Wait(1);
        Assert.False(label.activeSelf || hit.activeSelf);
        Assert.False(PoolManager.Pools["SpellEffects"].IsSpawned(hit.transform));

        Host.Tap(3, 1);
        Assert.True(label.activeSelf && hit.activeSelf);

        Game.player.spellBook.GetSpell("GiantStomp").Execute(Pool);
        Game.player.spellBook.GetSpell("ArcaneClaws").Execute(Pool);
        GameObject stomp = Host.Find("Board/GiantStomp(Clone)");
        GameObject claws = Host.Find("Board/ArcaneClaws(Clone)");
        Host.Wait(1);
        Assert.False(stomp.activeSelf || claws.activeSelf);
        Game.player.spellBook.GetSpell("GiantStomp").Execute(Pool);
        Assert.True(stomp.activeSelf);
        Assert.Single(Host.Find("Board").GetComponentsInChildren<GiantStompScript>(true));
    }
}
