using System;
using QuataVik;

/// <summary>
/// Counts the days played after the first and makes the daily gift available again on each new
/// day.
/// </summary>
public class DailyGiftController
{
    private const string LAST_DAY_PLAYED = "last_day_played";

    public DailyGiftController()
    {
        PlayerData data = PersistentDataSync.Instance.GameData().playerData;
        DateTime lastDay = PersistentDataSync.Instance.GetDateTimeWithName(LAST_DAY_PLAYED);
        if (lastDay.Date == DateTime.Now.Date)
        {
            return;
        }

        // A first launch only marks the day; the gift waits for the next one.
        if (lastDay != DateTime.MinValue)
        {
            data.daysPlayed++;
            data.dailyGiftTaken = false;
        }
        PersistentDataSync.Instance.SetDateTimeNowWithName(LAST_DAY_PLAYED);
    }
}
