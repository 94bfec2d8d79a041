/*
 * Holds the prestige rules: turning coins into Type_1 prestige currency, resetting a run, and
 * pricing and levelling prestige powers whose levels are kept by config id in persistent data.
 * Power configs come from a progression asset loaded from Resources on first use and are looked up
 * by power name.
 */
using UnityEngine;
using QuataVik;
using System;

public class PrestigeHandler
{
    public delegate void OnPrestige();
    public event OnPrestige onPrestige;

    private PrestigeProgressionConfig prestigeProgression;

    /// <summary>
    /// Resets every spell school's upgrade level to 0 and carries the highest level over to the
    /// Energy Flow power when it is above that power's current level.
    /// </summary>
    public PrestigeHandler()
    {
        var maxLevel = 0;

        foreach(var k in PersistentDataSync.Instance.GameData().spellSchoolData.schoolProgressData)
        {
            if(k.Value.upgradeLevel > maxLevel)
            {
                maxLevel = k.Value.upgradeLevel;
            }

            k.Value.upgradeLevel = 0;
        }

        var config = GetConfigByName("Energy Flow");
        if(maxLevel > GetLevel(config))
        {
            QuataVik.PersistentDataSync.Instance.GameData().prestigeData.data[config.id].level = maxLevel;
        }
    }

    public int PrestigeCount()
    {
        return PersistentDataSync.Instance.GameData().playerData.ascensionCount;
    }

    public PrestigeProgressionConfig Progression()
    {
        if (prestigeProgression == null)
        {
            prestigeProgression = Resources.Load("Configs/Prestige/PrestigeProgression") as PrestigeProgressionConfig;
        }

        return prestigeProgression;
    }

    public PrestigePowerConfig GetConfigByName(string name)
    {
        foreach(var c in Progression().configs)
        {
            if(c.powerName.Equals(name))
            {
                return c;
            }
        }

        return null;
    }

    public void Prestige(double prestigePoints)
    {
        // The prestige reward is added to Type_1 before the whole current Type_0 amount is spent
        // through TryPurchase, and then the level is force-restarted and tutorial prompts are
        // dismissed.
        GameController.Instance.player.data.ascensionCount++;
        GameController.Instance.player.Prestige();
        QuataVik.Wallet.Instance.AddCurrency(CurrencyType.Type_1, prestigePoints);
        QuataVik.Wallet.Instance.TryPurchase(CurrencyType.Type_0, QuataVik.Wallet.Instance.GetCurrencyAmount(CurrencyType.Type_0));
        GameController.Instance.ForceRestartLevel(0.3f);
        TutorialAssistant.Instance.GetHand().Dismiss();
        GameController.Instance.bottomTutorialPanel.Hide();

        if (onPrestige != null) onPrestige();
    }

    public double CalculatePrestigeCurrency()
    {
        SpellBook book = GameController.Instance.player.spellBook;
        double coins = QuataVik.Wallet.Instance.GetCurrencyAmount(CurrencyType.Type_0);
        // Coins already spent on spell upgrades are counted along with the coins held.
        coins += book.TotalUpgradeCosts();
        return TurnCoinsToPrestigeCurrency(coins);
    }

    public int GetRequiredLevel()
    {
        return Progression().levelRequired;
    }

    public double TurnCoinsToPrestigeCurrency(double coins)
    {
        // Example: 1e10 coins gives log 10, and 10^3.5 / 5 is about 632. One coin or less gives 0.
        return Math.Pow(Math.Log(Math.Max(coins, 1), 10), 3.5) / 5.0;
    }

    public double Multiplier()
    {
        // Example: 2500 Type_1 gives a multiplier of 2.5.
        return QuataVik.Wallet.Instance.GetCurrencyAmount(CurrencyType.Type_1) / 1000.0;
    }

    public double Percentage(double amount)
    {
        // Example: 25 gives 2.5.
        return amount / 10.0;
    }

    public int GetLevel(PrestigePowerConfig config)
    {
        if (QuataVik.PersistentDataSync.Instance.GameData().prestigeData.data.ContainsKey(config.id))
        {
            return QuataVik.PersistentDataSync.Instance.GameData().prestigeData.data[config.id].level;
        } else
        {
            return 0;
        }
    }

    public void IncreaseLevelForPowerup(PrestigePowerConfig config)
    {
        if (QuataVik.PersistentDataSync.Instance.GameData().prestigeData.data.ContainsKey(config.id))
        {
            // Raises only a level that already has an entry; an id missing from prestige data
            // stays at level 0.
            QuataVik.PersistentDataSync.Instance.GameData().prestigeData.data[config.id].level += 1;
        }
    }

    public string DescriptionForPowerup(PrestigePowerConfig config)
    {
        var level = GetLevel(config);

        if(level > 0)
        {
            // Example: level 2 gives 3 * 2 = 6, shown as 600%.
            return "Increase ALL damage done by <color=red>" + (CalculateDamageForUpgrade(config.powerName) * 100).ToString() + "%</color>";
        } else
        {
            return "Increase ALL damage done.";
        }
    }

    public double CalculateDamageForUpgrade(string name)
    {
        return 3 * GetLevel(GetConfigByName(name));
    }

    /// <summary>
    /// Cost starts at 100 and each level adds a step 20 larger than the previous one: levels 0, 1,
    /// 2 and 3 cost 100, 120, 160 and 220, which is 100 + 10 * level * (level + 1).
    /// </summary>
    public double CostNextUpgrade(PrestigePowerConfig config)
    {
        var level = GetLevel(config);
        var step = 20;

        var increase = 0;
        double cost = 100;

        for(int i = 0; i < level; i++)
        {
            increase += step;
            cost += increase;
        }

        return cost;
    }
}
