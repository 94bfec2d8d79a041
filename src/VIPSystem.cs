/*
 * Tracks VIP progress in the saved vipData. A fill counter grows toward a requirement that depends
 * on the VIP level, and raising the level resets the counter. The data field is static and set by
 * the constructor, so a VIPSystem must be constructed before static FillRequirement is called, and
 * all instances share the latest data. Coin and rune rewards come from the world's hourly farming;
 * gems come from the VIP level.
 */
using QuataVik;

public class VIPSystem {

    static VIPData data;

    public delegate void OnVIPReward();
    public OnVIPReward onVIPReward;

    public VIPSystem() {
        data = PersistentDataSync.Instance.GameData().vipData;
    }

    public static int FillRequirement() {

        // Levels 0 to 3 need 2, 5, 10 and 25 fills; level 4 and above need 50.
        if (data.level == 0) {
            return 2;
        } else if (data.level == 1) {
            return 5;
        } else if (data.level == 2) {
            return 10;
        } else if (data.level == 3) {
            return 25;
        } else {
            return 50;
        }
    }

    public int Level() {
        return data.level;
    }

    public void IncreaseLevel() {
        data.level++;
        data.fillLevel = 0;
    }

    public void Fill() {
        // The counter stops at the requirement, so IsFull stays true until Clear or IncreaseLevel
        // sets it back to 0.
        if (data.fillLevel < FillRequirement()) {
            data.fillLevel++;
        }
    }

    public void OnVipRewardDone() {
        if (onVIPReward != null) {
            onVIPReward();
        }
    }

    public int Progression() {
        return data.fillLevel;
    }

    public bool IsFull() {
        return data.fillLevel >= FillRequirement();
    }

    public void Clear() {
        data.fillLevel = 0;
    }

    public double CoinsReward() {
        return GameController.Instance.gameLevel.world.FarmingPerHour() * 2;
    }

    public double RunesReward() {
        return GameController.Instance.prestigeHandler.TurnCoinsToPrestigeCurrency(GameController.Instance.gameLevel.world.FarmingPerHour());
    }

    public int GemsReward() {
        if (data.level > 0) {
            // Levels 0 and 1 both give 50 gems, and each level above 1 adds 25, so level 3 gives
            // 100.
            return 50 + (25 * (data.level - 1));
        } else {
            return 50;
        }
    }

    public void ItemReward() {

    }
}
