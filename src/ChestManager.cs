using System;
using System.Collections;
using System.Collections.Generic;
using QuataVik;
using UnityEngine;

/// <summary>
/// Counts every chest timer down once per second, time away included, and makes a chest lootable
/// when its timer ends.
/// </summary>
public class ChestManager : MonoBehaviour
{
    public delegate void OnChestTimerUpdate();
    public event OnChestTimerUpdate onChestTimerUpdate;

    /// <summary>
    /// One panel and one button per chest of the registry, in the registry's order.
    /// </summary>
    [SerializeField] private List<ChestPanel> chestPanels;
    [SerializeField] private List<ChestButton> chestButtons;

    private void Start()
    {
        // Offline time is taken off first, so the views start from the time that remains.
        CountDownAll(PersistentDataSync.Instance.TimeSpanSinceLastLogout());

        List<ChestConfig> chests = ChestRegistryHelper.Registry().chests;
        for (int i = 0; i < chestPanels.Count; i++)
        {
            chestPanels[i].Initialize(chests[i]);
        }
        for (int i = 0; i < chestButtons.Count; i++)
        {
            chestButtons[i].Initialize(chests[i]);
        }

        StartCoroutine("ChestsTimerRoutine");
    }

    IEnumerator ChestsTimerRoutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(1.0f);

            CountDownAll(new TimeSpan(0, 0, 1));

            // Listeners are told once per tick, after every timer has changed.
            if (onChestTimerUpdate != null) onChestTimerUpdate();
        }
    }

    /// <summary>
    /// A timer that runs out is removed after the chest is marked lootable, so the views never see
    /// a chest with neither.
    /// </summary>
    private void CountDownAll(TimeSpan elapsed)
    {
        foreach (ChestConfig config in ChestRegistryHelper.Registry().chests)
        {
            if (PersistentDataSync.Instance.ContainsTimeSpanWithName(config.timer_name))
            {
                TimeSpan left = PersistentDataSync.Instance.GetTimeSpanWithName(config.timer_name) - elapsed;
                if (left.TotalSeconds <= 0)
                {
                    PersistentDataSync.Instance.GameData().chestsProgressData.chests[config.id].lootable = true;
                    PersistentDataSync.Instance.RemoveTimeSpanWithName(config.timer_name);
                }
                else
                {
                    PersistentDataSync.Instance.SetTimeSpanWithName(config.timer_name, left);
                }
            }
        }
    }

    /// <summary>
    /// Rolls each reward of the chest, bounds included: coins in hours of the world's farming,
    /// other currencies as a whole amount.
    /// </summary>
    public Dictionary<CurrencyType, double> GenerateCurrencyRewards(ChestConfig config)
    {
        Dictionary<CurrencyType, double> rewards = new Dictionary<CurrencyType, double>();
        foreach (ChestReward reward in config.rewards)
        {
            rewards[reward.type] = reward.type == CurrencyType.Type_0
                ? GameController.Instance.gameLevel.world.FarmingPerHour() * UnityEngine.Random.Range((float)reward.minHoursWorth, reward.maxHoursWorth)
                : UnityEngine.Random.Range(reward.minAmount, reward.maxAmount + 1);
        }
        return rewards;
    }
}
