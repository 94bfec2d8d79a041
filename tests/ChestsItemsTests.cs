/*
 * Drives chests and inventory items through the scene the way a player would, by clicking paths
 * through Host and reading the save through TestGame. StartAt gives each test a player at a chosen
 * level and gem balance, relaunched from its save and with the welcome back popup dismissed. The
 * chest tests follow one chest through locked, free start, countdown, gem skip and collect, both
 * in play and across closed sessions. The item tests give items directly and then equip, take off
 * and delete them through the grid, the slots and the item popup, and measure what worn items do
 * to tap damage and coins per hit.
 */
using System;
using System.Linq;
using QuataVik;
using UnityEngine;
using Xunit;

public class ChestsItemsTests
{
    /// <summary>
    /// A chest's shop panel is Shop plus the chest's name, and its inventory button is Buttons plus
    /// the same name.
    /// </summary>
    private const string Shop = "Canvas/Pages/Content/Shop/Chests/";
    private const string Buttons = "Canvas/Pages/Content/Inventory/Chests/";
    private const string Grid = "Canvas/Pages/Content/Inventory/Items/content";
    /// <summary>
    /// Followed by the slot index, 0 to 3.
    /// </summary>
    private const string Slots = "Canvas/Pages/Content/Inventory/EquippedSlots/Slot";

    /// <summary>
    /// A player who has reached level, with gems, launched again so every view starts from it, and
    /// the welcome back popup closed.
    /// </summary>
    private static string StartAt(int level, double gems = 0)
    {
        string folder = TestGame.Start();
        TestGame.Data().playerData.Level = level;
        TestGame.Data().playerData.highestLevelReached = level;
        // Type_2 is the currency skips are paid in: the skip tests see it fall by 20 for the
        // wooden chest and by 40 for the silver one.
        Wallet.Instance.AddCurrency(CurrencyType.Type_2, gems);
        Host.Quit();
        Host.Boot(folder);
        CloseOpenPopups();
        return folder;
    }

    private static double Amount(CurrencyType type)
    {
        return Wallet.Instance.GetCurrencyAmount(type);
    }

    private static bool Active(string path)
    {
        return Host.Find(path).activeInHierarchy;
    }

    private static bool Lootable(string id)
    {
        return TestGame.Data().chestsProgressData.chests[id].lootable;
    }

    private static TimeSpan Timer(ChestConfig config)
    {
        return PersistentDataSync.Instance.GetTimeSpanWithName(config.timer_name);
    }

    private static ChestConfig Chest(string id)
    {
        return ChestRegistryHelper.Registry().chests.First(c => c.id == id);
    }

    private static InventoryItemsData Items()
    {
        return TestGame.Data().inventoryItemsData;
    }

    /// <summary>
    /// Closes what is on screen (the welcome back popup after a launch), so the queue shows the next.
    /// </summary>
    private static void CloseOpenPopups()
    {
        foreach (Popup popup in Host.Find("ForegroundCanvas").GetComponentsInChildren<Popup>())
        {
            popup.Dismiss();
        }
        // Gives the dismissed popups time to close and the next queued popup time to appear before
        // anything is read.
        Host.Wait(1.5);
    }

    /// <summary>
    /// An item of the chest reward path with the given properties, put in the inventory as a chest does.
    /// </summary>
    private static Item GiveItem(params ItemProperty[] properties)
    {
        // The type stays Epic; the tests that call this read only the properties and the item
        // lists.
        Item item = new Item(ItemType.Epic);
        item.properties = properties.ToList();
        Items().AddItemToInventory(item);
        // Calls the same handler the game uses after a chest adds an item, so the grid gains a
        // slot for it, marked new.
        GameController.Instance.OnAddedItemInventory(item);
        return item;
    }

    private static void OpenGridItem(int index, string button)
    {
        // The bracketed index picks among children sharing the clone name, counted from 0; the
        // waits let the item popup open and then close after its button.
        Host.Click(Grid + "/InventoryItemSlot(Clone)[" + index + "]");
        Host.Wait(1.5);
        Host.Click("ForegroundCanvas/ItemPopup/" + button);
        Host.Wait(1);
    }

    [Fact]
    public void EveryChestHasAPanelAndAButtonLockedUntilItsLevelAndUnlocksOnLevelUp()
    {
        TestGame.Start();
        foreach (ChestConfig config in ChestRegistryHelper.Registry().chests)
        {
            Assert.True(Active(Shop + config.name + "/lockPanel"));
            Assert.False(Active(Shop + config.name + "/button"));
            // Any " | " in what Host.Show gives is turned into a line break, so the two-line
            // "Require level" label matches either way.
            Assert.Contains("Require level\n" + config.levelRequirement, Host.Show(Buttons + config.name).Replace(" | ", "\n"));
            Host.Click(Buttons + config.name);
            // Clicking a locked chest's button must open no chest popup.
            Assert.False(Host.Find("ForegroundCanvas").GetComponentsInChildren<ChestPopupScript>().Any());
        }

        // The player is left one level short and the level is then cleared, so the level up
        // itself, not a boot, has to unlock the wooden chest at 10 while the silver chest stays
        // locked.
        TestGame.Data().playerData.Level = 9;
        TestGame.Data().playerData.highestLevelReached = 9;
        TestGame.ClearLevel();
        Host.Wait(1.5);

        Assert.Equal(10, TestGame.Data().playerData.highestLevelReached);
        Assert.False(Active(Shop + "WoodenChest/lockPanel"));
        Assert.Contains("FREE", Host.Show(Shop + "WoodenChest"));
        Assert.Contains("buttonLabel: Open", Host.Show(Buttons + "WoodenChest"));
        Assert.True(Active(Shop + "SilverChest/lockPanel"));
        Assert.Contains("Require level", Host.Show(Buttons + "SilverChest"));
    }

    [Fact]
    public void FreeStartCountsDownSkipPaysGemsAndCollectingRewardsAndRestarts()
    {
        StartAt(10);
        ChestConfig wooden = Chest("WoodenChest");

        Host.Click(Shop + "WoodenChest/button");
        Host.Wait(1.1);
        // After 1.1 seconds the wooden chest's 4 hour countdown reads 3h 59m.
        Assert.Contains("3h 59m", Host.Show(Shop + "WoodenChest/timer"));
        Assert.Contains("buttonLabel: Skip", Host.Show(Buttons + "WoodenChest"));

        // Without the gems the skip button is off.
        Host.Click(Shop + "WoodenChest/button");
        Assert.False(Lootable("WoodenChest"));
        Assert.True(Timer(wooden).TotalHours > 3.9);

        // 30 gems minus the skip leaves 10, so the wooden skip costs 20; the wait lets the button
        // pick up the new balance before the click.
        Wallet.Instance.AddCurrency(CurrencyType.Type_2, 30);
        Host.Wait(1.1);
        Host.Click(Shop + "WoodenChest/button");
        Assert.Equal(10, Amount(CurrencyType.Type_2));
        Assert.True(Lootable("WoodenChest"));
        Assert.Contains("COLLECT", Host.Show(Shop + "WoodenChest"));

        double coins = TestGame.Coins();
        double farming = GameController.Instance.gameLevel.world.FarmingPerHour();
        Host.Click(Shop + "WoodenChest/button");
        double gained = TestGame.Coins() - coins;
        // The coin reward must lie between one and two hours of farming, with one coin of slack
        // each side: at 100 per hour, anything from 99 to 201 passes.
        Assert.InRange(gained, farming * 1 - 1, farming * 2 + 1);
        // Type_1 is expected to start empty here, so its balance is the wooden chest's reward of 5
        // to 10.
        Assert.InRange(Amount(CurrencyType.Type_1), 5, 10);
        Item item = Assert.Single(Items().inventoryItems);
        Assert.Equal(ItemType.Common, item.type);
        Assert.Single(item.properties);
        // Collecting restarts the countdown at once, so the chest is not lootable and its timer
        // again exceeds 3.9 hours.
        Assert.False(Lootable("WoodenChest"));
        Assert.True(Timer(wooden).TotalHours > 3.9);

        // The reward popup waits in the queue until what is shown is dismissed; with only 10 gems
        // left against a 20 gem skip, the shop button is then not interactable.
        CloseOpenPopups();
        Assert.Contains("1 Common Item", Host.Show("ForegroundCanvas/ChestRewardPopup"));
        Assert.False(Host.Find(Shop + "WoodenChest/button").GetComponent<ScaleDownButton>().interactable);
    }

    [Fact]
    public void TheChestPopupStartsSkipsAndCollectsToo()
    {
        // At level 50 with 100 gems the silver chest takes 8 hours and skips for 40, leaving 60
        // gems and, after a second skip, 20.
        StartAt(50, 100);

        Host.Click(Buttons + "SilverChest");
        Host.Wait(1.5);
        Assert.Contains("It will take 8 hours", Host.Show("ForegroundCanvas/ChestPopup"));
        // The popup's one button starts the countdown here, skips on the next click and collects
        // on the third.
        Host.Click("ForegroundCanvas/ChestPopup/button");
        Assert.True(Timer(Chest("SilverChest")).TotalHours > 7.9);
        Assert.Contains("40 TO SKIP", Host.Show("ForegroundCanvas/ChestPopup"));

        Host.Click("ForegroundCanvas/ChestPopup/button");
        Assert.Equal(60, Amount(CurrencyType.Type_2));
        Assert.True(Lootable("SilverChest"));

        Host.Click("ForegroundCanvas/ChestPopup/button");
        Assert.Equal(ItemType.Rare, Assert.Single(Items().inventoryItems).type);
        Assert.InRange(Amount(CurrencyType.Type_1), 10, 20);
        Assert.True(Timer(Chest("SilverChest")).TotalHours > 7.9);
        CloseOpenPopups();
        Assert.Contains("1 Rare Item", Host.Show("ForegroundCanvas/ChestRewardPopup"));
        // After collecting through the popup, TestGame.DestroyedHandlers must report nothing for
        // the chest manager.
        Assert.Empty(TestGame.DestroyedHandlers(GameController.Instance.chestManager));

        // The shop's panel follows: it offers the skip of the new countdown, not a second collect.
        Assert.Contains("40 TO SKIP", Host.Show(Shop + "SilverChest/price"));
        // The shop button now buys the skip of the new countdown: no second item, and gems fall
        // from 60 to 20.
        Host.Click(Shop + "SilverChest/button");
        Assert.Single(Items().inventoryItems);
        Assert.Equal(20, Amount(CurrencyType.Type_2));
    }

    [Fact]
    public void CountdownsEndInPlayAndRunWhileTheGameIsClosed()
    {
        string folder = StartAt(100);
        Host.Click(Shop + "WoodenChest/button");
        Host.Click(Shop + "GoldenChest/button");
        Host.Quit();

        // The second argument moves time on in minutes: after 180 minutes the 4 hour wooden
        // countdown has about 60 minutes left and the 12 hour golden one about 9 hours.
        Host.Boot(folder, 3 * 60);
        Assert.InRange(Timer(Chest("WoodenChest")).TotalMinutes, 58, 61);
        Assert.InRange(Timer(Chest("GoldenChest")).TotalHours, 8.9, 9.1);
        Assert.False(Lootable("WoodenChest"));
        Host.Quit();

        // 62 more minutes end the wooden countdown while the game is closed, so the chest is
        // lootable at boot; the inventory button's label follows only after a 1.1 second wait.
        Host.Boot(folder, 62);
        Assert.True(Lootable("WoodenChest"));
        Assert.Contains("COLLECT", Host.Show(Shop + "WoodenChest"));
        Host.Wait(1.1);
        Assert.Contains("buttonLabel: Collect", Host.Show(Buttons + "WoodenChest"));

        // Cutting the golden timer to 2 seconds and waiting 3.1 shows that a countdown ending
        // during play also makes the chest lootable.
        PersistentDataSync.Instance.SetTimeSpanWithName(Chest("GoldenChest").timer_name, TimeSpan.FromSeconds(2));
        Host.Wait(3.1);
        Assert.True(Lootable("GoldenChest"));
        Assert.Contains("COLLECT", Host.Show(Shop + "GoldenChest"));
    }

    [Fact]
    public void NewItemsShowMarkedNewAndEquipTakeOffAndDeleteMoveThem()
    {
        StartAt(25);
        Item first = GiveItem(new ItemProperty(ItemPropertyType.Damage, 10));
        Item second = GiveItem(new ItemProperty(ItemPropertyType.CritChance, 5));
        Assert.Equal(2, Host.Find(Grid).transform.childCount);
        // Index 1 is the second item given, still marked new, and the same slot keeps its mark
        // after the first item leaves the grid.
        Assert.True(Active(Grid + "/InventoryItemSlot(Clone)[1]/notification"));

        // Opening the item clears its new mark; equipping moves it from the inventory list into
        // slot 0 and removes its grid slot.
        OpenGridItem(0, "equipButton");
        Assert.False(first.isNew);
        Assert.Same(first, Items().equippedItems[0]);
        Assert.Equal(new[] { second }, Items().inventoryItems);
        Assert.Equal(1, Host.Find(Grid).transform.childCount);
        Assert.True(Active(Grid + "/InventoryItemSlot(Clone)/notification"));
        Assert.True(Active(Slots + "0/icon"));

        Host.Click(Slots + "0");
        Host.Wait(1.5);
        Assert.Contains("Damage +10%", Host.Show("ForegroundCanvas/ItemPopup"));
        Assert.False(Active("ForegroundCanvas/ItemPopup/equipButton"));
        Host.Click("ForegroundCanvas/ItemPopup/takeOffButton");
        Host.Wait(1);
        // Taking off leaves an ItemType.None placeholder in the slot and appends the item to the
        // end of the inventory, after second.
        Assert.Equal(ItemType.None, Items().equippedItems[0].type);
        Assert.Equal(new[] { second, first }, Items().inventoryItems);
        Assert.Equal(2, Host.Find(Grid).transform.childCount);
        Assert.False(Active(Slots + "0/icon"));

        // Grid index 0 is now second, which is deleted outright and goes to no slot.
        OpenGridItem(0, "deleteButton");
        Assert.Equal(new[] { first }, Items().inventoryItems);
        Assert.Equal(1, Host.Find(Grid).transform.childCount);
        Assert.DoesNotContain(second, Items().equippedItems);

        // With every slot taken nothing is equipped and the item stays in the inventory.
        Items().equippedItems = Enumerable.Range(0, 4).Select(i => new Item(ItemType.Common)).ToList();
        Assert.False(Items().EquipItem(first));
        Assert.Equal(new[] { first }, Items().inventoryItems);
    }

    [Fact]
    public void SlotsLockBelowTheirLevelsAndThePickerEquipsFromTheInventory()
    {
        StartAt(10);
        Item first = GiveItem(new ItemProperty(ItemPropertyType.Damage, 10));
        Item second = GiveItem(new ItemProperty(ItemPropertyType.CoinsOnHit, 10));
        for (int i = 1; i < 4; i++)
        {
            // At level 10 only slot 0 is open; slots 1 to 3 show lock panels, and tapping one
            // opens no popup at all.
            Assert.True(Active(Slots + i + "/lockPanel"));
        }
        Host.Click(Slots + "1");
        Host.Wait(1.5);
        Assert.Empty(Host.Find("ForegroundCanvas").GetComponentsInChildren<Popup>());

        Host.Click(Slots + "0");
        Host.Wait(1.5);
        string picker = "ForegroundCanvas/ItemSlotPopup/Items/content";
        // The picker lists both inventory items; picking index 1 (second) and closing the picker
        // brings up that item's popup, whose equip button puts it in slot 0.
        Assert.Equal(2, Host.Find(picker).transform.childCount);
        Host.Click(picker + "/InventoryItemSlot(Clone)[1]");
        Host.Click("ForegroundCanvas/ItemSlotPopup/CloseButton");
        Host.Wait(1.5);
        Host.Click("ForegroundCanvas/ItemPopup/equipButton");
        Host.Wait(1);
        Assert.Same(second, Items().equippedItems[0]);
        Assert.Equal(1, Host.Find(Grid).transform.childCount);
        Assert.True(Active(Slots + "0/icon"));

        // The next free slot is locked, so the other item cannot be equipped.
        Host.Click(Grid + "/InventoryItemSlot(Clone)");
        Host.Wait(1.5);
        Assert.False(Active("ForegroundCanvas/ItemPopup/equipButton"));
        Assert.Equal(new[] { first }, Items().inventoryItems);
    }

    /// <summary>
    /// The coins of the next hit, frames passing until the wallet moves.
    /// </summary>
    private static double NextGain()
    {
        double coins = TestGame.Coins();
        // Stops at the first frame the balance changes, so only one hit's coins count; after 200
        // frames with no change it returns 0.
        for (int i = 0; i < 200 && TestGame.Coins() == coins; i++)
        {
            Host.Frames(1);
        }
        return TestGame.Coins() - coins;
    }

    /// <summary>
    /// The health a tap takes off the first enemy.
    /// </summary>
    private static double TapDamage()
    {
        Enemy enemy = GameController.Instance.gameLevel.pool.enemies[0];
        double hp = enemy.health.currentHp;
        // Measures health before and after one tap at the first enemy's board position.
        Host.Tap(enemy.position.x, enemy.position.y);
        return hp - enemy.health.currentHp;
    }

    [Fact]
    public void EquippedItemsRaiseDamageCritAndCoinsOnHitUntilTakenOff()
    {
        string folder = StartAt(25);
        // The spell set here takes effect at the next launch, after which its hits are what
        // NextGain measures.
        TestGame.Data().playerData.SetSpell(0, "MagicMissile");
        Host.Quit();
        Host.Boot(folder);
        CloseOpenPopups();
        GiveItem(new ItemProperty(ItemPropertyType.Damage, 50), new ItemProperty(ItemPropertyType.PhysicalSchoolDamage, 100),
            new ItemProperty(ItemPropertyType.CritChance, 100), new ItemProperty(ItemPropertyType.CritDamage, 50));
        GiveItem(new ItemProperty(ItemPropertyType.CoinsOnHit, 100));
        // Baselines are taken while both items sit unworn in the inventory.
        double tap = TapDamage();
        double missile = NextGain();

        // Every hit now crits, with the skills' crit multiplier plus the item's 50%.
        double crit = GameController.Instance.player.spellBook.GetSpell("MageStaff").CritDamageMultiplier() + 0.5;
        // Both clicks use grid index 0, because once the first item is equipped the second moves
        // to index 0.
        OpenGridItem(0, "equipButton");
        OpenGridItem(0, "equipButton");
        // Damage 50 gives 1.5 and PhysicalSchoolDamage 100 gives 2, times crit: a base tap of 10
        // with crit 2.5 becomes 75; compared to 6 decimals.
        Assert.Equal(tap * 1.5 * 2 * crit, TapDamage(), 6);
        // The missile's coins get 1.5 and crit from damage and 2 from CoinsOnHit 100, but not the
        // physical school bonus; compared to 3 decimals.
        Assert.Equal(missile * 1.5 * crit * 2, NextGain(), 3);

        // Slots 0 and 1 hold the two items, each taken off through its own popup.
        for (int i = 0; i < 2; i++)
        {
            Host.Click(Slots + i);
            Host.Wait(1.5);
            Host.Click("ForegroundCanvas/ItemPopup/takeOffButton");
            Host.Wait(1);
        }
        // With nothing worn, tap damage and coins per hit return to the baselines.
        Assert.Equal(tap, TapDamage(), 6);
        Assert.Equal(missile, NextGain(), 3);
    }
}
