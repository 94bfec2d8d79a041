using System;
using System.Linq;
using QuataVik;
using UnityEngine;
using Xunit;

public class ChestsItemsTests
{
    private const string Shop = "Canvas/Pages/Content/Shop/Chests/";
    private const string Buttons = "Canvas/Pages/Content/Inventory/Chests/";
    private const string Grid = "Canvas/Pages/Content/Inventory/Items/content";
    private const string Slots = "Canvas/Pages/Content/Inventory/EquippedSlots/Slot";

    /// <summary>
    /// A player who has reached level, with gems, launched again so every view starts from it.
    /// </summary>
    private static string StartAt(int level, double gems = 0)
    {
        string folder = TestGame.Start();
        TestGame.Data().playerData.Level = level;
        TestGame.Data().playerData.highestLevelReached = level;
        Wallet.Instance.AddCurrency(CurrencyType.Type_2, gems);
        Host.Quit();
        Host.Boot(folder);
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
    /// The popup that the queue shows next, once the screen is free of others.
    /// </summary>
    private static void CloseOpenPopups()
    {
        foreach (Popup popup in Host.Find("ForegroundCanvas").GetComponentsInChildren<Popup>())
        {
            popup.Dismiss();
        }
        Host.Wait(1.5);
    }

    /// <summary>
    /// An item of the chest reward path with the given properties, put in the inventory as a chest does.
    /// </summary>
    private static Item GiveItem(params ItemProperty[] properties)
    {
        Item item = new Item(ItemType.Epic);
        item.properties = properties.ToList();
        Items().AddItemToInventory(item);
        GameController.Instance.OnAddedItemInventory(item);
        return item;
    }

    private static void OpenGridItem(int index, string action)
    {
        Host.Call(Grid + "/InventoryItemSlot(Clone)[" + index + "]", "OpenItem");
        Host.Wait(1.5);
        Host.Call("ForegroundCanvas/ItemPopup", action);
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
            Assert.Contains("Require level\n" + config.levelRequirement, Host.Show(Buttons + config.name).Replace(" | ", "\n"));
            Host.Click(Buttons + config.name);
            Assert.False(Host.Find("ForegroundCanvas").GetComponentsInChildren<ChestPopupScript>().Any());
        }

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
        Assert.Contains("3h 59m", Host.Show(Shop + "WoodenChest/timer"));
        Assert.Contains("buttonLabel: Skip", Host.Show(Buttons + "WoodenChest"));

        // Without the gems the skip button is off.
        Host.Click(Shop + "WoodenChest/button");
        Assert.False(Lootable("WoodenChest"));
        Assert.True(Timer(wooden).TotalHours > 3.9);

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
        Assert.InRange(gained, farming * 1 - 1, farming * 2 + 1);
        Assert.InRange(Amount(CurrencyType.Type_1), 5, 10);
        Item item = Assert.Single(Items().inventoryItems);
        Assert.Equal(ItemType.Common, item.type);
        Assert.Single(item.properties);
        Assert.False(Lootable("WoodenChest"));
        Assert.True(Timer(wooden).TotalHours > 3.9);

        CloseOpenPopups();
        Assert.Contains("1 Common Item", Host.Show("ForegroundCanvas/ChestRewardPopup"));
        Assert.False(Host.Find(Shop + "WoodenChest/button").GetComponent<ScaleDownButton>().interactable);
    }

    [Fact]
    public void TheChestPopupStartsSkipsAndCollectsToo()
    {
        StartAt(50, 100);
        CloseOpenPopups();

        Host.Click(Buttons + "SilverChest");
        Host.Wait(1.5);
        Assert.Contains("It will take 8 hours", Host.Show("ForegroundCanvas/ChestPopup"));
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
    }

    [Fact]
    public void CountdownsEndInPlayAndRunWhileTheGameIsClosed()
    {
        string folder = StartAt(100);
        Host.Click(Shop + "WoodenChest/button");
        Host.Click(Shop + "GoldenChest/button");
        Host.Quit();

        Host.Boot(folder, 3 * 60);
        Assert.InRange(Timer(Chest("WoodenChest")).TotalMinutes, 58, 61);
        Assert.InRange(Timer(Chest("GoldenChest")).TotalHours, 8.9, 9.1);
        Assert.False(Lootable("WoodenChest"));
        Host.Quit();

        Host.Boot(folder, 62);
        Assert.True(Lootable("WoodenChest"));
        Assert.Contains("COLLECT", Host.Show(Shop + "WoodenChest"));
        Host.Wait(1.1);
        Assert.Contains("buttonLabel: Collect", Host.Show(Buttons + "WoodenChest"));

        PersistentDataSync.Instance.SetTimeSpanWithName(Chest("GoldenChest").timer_name, TimeSpan.FromSeconds(2));
        Host.Wait(3.1);
        Assert.True(Lootable("GoldenChest"));
        Assert.Contains("COLLECT", Host.Show(Shop + "GoldenChest"));
    }
}
