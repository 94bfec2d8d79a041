/*
 * Computes coin income from the player's saved level. The base reward grows by a factor of 1.09
 * per level up to level 299 and uses a slower formula above that. Per-second and per-hour farming
 * rates are derived from the base reward.
 */
using System;
using QuataVik;

public class World{

    public WorldConfig config;

    float currencyMultiplier = 1.09f;
    const float currencyMultiplier2 = 1.0006f;

    const int baseCurrencyReward = 110;

    public void Initialize(WorldConfig w) {
        config = w;
    }

    public double FarmingPerSecond() {
        // The reward counts as paid every 10 s, so level 1 gives 110 / 10 = 11 per second and
        // 39,600 per hour.
        return (BaseCurrencyReward() / 10); // every 10s
    }

    public double FarmingPerHour() {
        return FarmingPerSecond() * 3600;
    }

    public double BaseCurrencyReward() {
        int level = PersistentDataSync.Instance.GameData().playerData.Level;

        if (level > 299) {
            // Above level 299, the 1.09 exponent stays at 298, a factor of 1.0006 applies per
            // level beyond 300, and 298 is added before multiplying by 110.
            return baseCurrencyReward * (298 + Math.Pow(currencyMultiplier, 298)*Math.Pow(currencyMultiplier2, level - 1 - 299));
        } else {
            return baseCurrencyReward * Math.Pow(currencyMultiplier, level - 1);
        }
    }

    public double CurrencyReward() {
        double value = BaseCurrencyReward();
        // Doubled while the PotionCoins potion is active; FarmingPerSecond uses the base value,
        // without the potion.
        value *= (PotionsUpgradeHelper.IsActive("PotionCoins")) ? 2 : 1;
        return value;
    }

}
