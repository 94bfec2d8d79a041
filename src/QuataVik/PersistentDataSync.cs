using System;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace QuataVik
{
    /// <summary>
    /// Keeps the whole GameData in one JSON file under the persistent data path. A plain lazily
    /// created singleton, because plain classes read it before any scene object exists.
    /// </summary>
    public class PersistentDataSync
    {
        private const string FILE_NAME = "gamedata.json";

        private static PersistentDataSync instance;
        public static PersistentDataSync Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PersistentDataSync();
                }
                return instance;
            }
        }

        private GameData gameData;

        private static string FilePath()
        {
            return Path.Combine(Application.persistentDataPath, FILE_NAME);
        }

        /// <summary>
        /// Read on first use; a new save, written at once, when none exists. The previous session's last save
        /// becomes the logout instant, so later saves of this session keep the time away.
        /// </summary>
        public GameData GameData()
        {
            if (gameData == null)
            {
                bool saved = File.Exists(FilePath());
                gameData = saved ? JsonConvert.DeserializeObject<GameData>(File.ReadAllText(FilePath())) : new GameData();
                gameData.lastLoginTime = DateTime.Now;
                gameData.lastLogoutTime = saved ? gameData.lastSaveTime : gameData.lastLoginTime;
                gameData.Initialize();
                if (!saved)
                {
                    SaveData();
                }
            }
            return gameData;
        }

        public void SaveData()
        {
            GameData().lastSaveTime = DateTime.Now;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath(), JsonConvert.SerializeObject(gameData, Formatting.Indented));
        }

        public TimeSpan TimeSpanSinceLastLogout()
        {
            return GameData().lastLoginTime - gameData.lastLogoutTime;
        }

        public bool ContainsTimeSpanWithName(string name)
        {
            return GameData().timers.ContainsKey(name);
        }

        /// <summary>
        /// A timer never set reads as zero.
        /// </summary>
        public TimeSpan GetTimeSpanWithName(string name)
        {
            TimeSpan span;
            return GameData().timers.TryGetValue(name, out span) ? span : TimeSpan.Zero;
        }

        public void SetTimeSpanWithName(string name, TimeSpan span)
        {
            GameData().timers[name] = span;
        }

        public void RemoveTimeSpanWithName(string name)
        {
            GameData().timers.Remove(name);
        }

        public void SetDateTimeNowWithName(string name)
        {
            GameData().dates[name] = DateTime.Now;
        }

        /// <summary>
        /// A date never set reads as the earliest date, so any wait on it is already over.
        /// </summary>
        public DateTime GetDateTimeWithName(string name)
        {
            DateTime date;
            return GameData().dates.TryGetValue(name, out date) ? date : DateTime.MinValue;
        }

        public TimeSpan TimeSpanSinceDateTimeWithKey(string name)
        {
            return DateTime.Now - GetDateTimeWithName(name);
        }

        /// <summary>
        /// Label text: "1h 05m" from an hour up, "4m 10s" from a minute up, else "9s".
        /// </summary>
        public string TimerToString(TimeSpan span)
        {
            if (span.TotalHours >= 1)
            {
                return string.Format("{0}h {1:00}m", (int)span.TotalHours, span.Minutes);
            }
            if (span.TotalMinutes >= 1)
            {
                return string.Format("{0}m {1:00}s", span.Minutes, span.Seconds);
            }
            return string.Format("{0}s", Math.Max(0, span.Seconds));
        }
    }
}
