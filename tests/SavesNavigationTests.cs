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
}
