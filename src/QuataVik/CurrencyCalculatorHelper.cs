using System;
using UnityEngine;

namespace QuataVik
{
    public class CurrencyCalculatorHelper
    {
        /// <summary>
        /// Cap on offline time used for both coins and gems; anything longer than eight hours
        /// counts as eight.
        /// </summary>
        private static TimeSpan maxOfflineTime = new TimeSpan(8, 0, 0);

        /// <summary>
        /// Base rate times seconds since last logout, capped at eight hours, plus the potion extra.
        /// Example: 10 per second for 10 hours offline gives 10 × 28800 = 288000 before the potion.
        /// </summary>
        public static double CalculateCurrencyFarmedSinceLastTime()
        {
            double farmingPerSecond = GameController.Instance.gameLevel.world.FarmingPerSecond();
            double coinsFarmed = farmingPerSecond * PersistentDataSync.Instance.TimeSpanSinceLastLogout().TotalSeconds;

            if (PersistentDataSync.Instance.TimeSpanSinceLastLogout().TotalSeconds > maxOfflineTime.TotalSeconds)
            {
                coinsFarmed = farmingPerSecond * maxOfflineTime.TotalSeconds;
            }

            coinsFarmed += AddPotionOfflineFarm();

            return coinsFarmed;
        }

        public static int CalculateGemsFarmedOffline()
        {
            // Returns whole hours offline, truncated and capped: 3.9 hours gives 3, and anything
            // of eight hours or more gives 8.
            return PersistentDataSync.Instance.TimeSpanSinceLastLogout().TotalHours < maxOfflineTime.TotalHours ? (int)PersistentDataSync.Instance.TimeSpanSinceLastLogout().TotalHours : (int)maxOfflineTime.TotalHours;
        }


        /// <summary>
        /// Add potion offline farm.
        /// 
        /// Offline, the potion is still activated. Thus, when the player logs back in it
        /// will mean that:
        /// 
        /// 1) If the amount of time the player is offline surpasses the potion time, 
        /// the potion is no longer active.. so the player should have gotten an amount of
        /// offline-farming that does not take the potion in account.
        /// 
        /// 2) If the amount of time the player is offline does not end up surpassing the potion time, 
        /// The player should have gotten the offline farming with the potion multipler.
        /// </summary>
        /// <returns>Extra farming for offline with potions.</returns>
        private static double AddPotionOfflineFarm()
        {
            double farmingPerSecond = GameController.Instance.gameLevel.world.FarmingPerSecond();

            double extraCoinsFarmedOffline = 0;
            PotionConfig potionCoins = Resources.Load("Configs/Potions/PotionCoins") as PotionConfig;

            // With no saved potion timer, the powerup is deactivated so its state matches, and no
            // extra is added.
            if (!PersistentDataSync.Instance.ContainsTimeSpanWithName(potionCoins.timer_name))
            {
                potionCoins.CreatePowerup().DeactivatePowerup();
                return extraCoinsFarmedOffline;
            }


            TimeSpan timeToDeactivatePotion = PersistentDataSync.Instance.GetTimeSpanWithName(potionCoins.timer_name);
            TimeSpan timeOffline = PersistentDataSync.Instance.TimeSpanSinceLastLogout();
            // Potion time left after the absence (PotionsManager took the absence off the timer
            // at launch); a positive value means the potion outlasted it.
            TimeSpan timeActive = timeToDeactivatePotion;

            if (timeActive.TotalSeconds > 0)
            { 
                // The extra is the base rate over the absence, capped as the base is, so that span
                // is paid twice. The remaining time is saved as the new timer.
                extraCoinsFarmedOffline = farmingPerSecond * Math.Min(timeOffline.TotalSeconds, maxOfflineTime.TotalSeconds);
                PersistentDataSync.Instance.SetTimeSpanWithName(potionCoins.timer_name, timeActive);
            }
            else
            {
                // The potion ran out while away, so only its remaining time earns the extra.
                // Example: 2 hours left and 5 offline pays 2 hours. The timer is zeroed and the
                // powerup deactivated.
                extraCoinsFarmedOffline = farmingPerSecond * timeToDeactivatePotion.TotalSeconds;
                PersistentDataSync.Instance.SetTimeSpanWithName(potionCoins.timer_name, TimeSpan.Zero);
                potionCoins.CreatePowerup().DeactivatePowerup();
            }

            return extraCoinsFarmedOffline;
        }
    }
}
