/*
 * Holds the whole saved game, serialized as one object. Initialize walks each config registry and
 * adds a default entry for every config id the save lacks, leaving existing entries and their
 * levels untouched. Code elsewhere indexes these dictionaries directly by config id, so Initialize
 * must run after loading and before any such lookup. vipData, playerPreferences, timers and dates
 * have no Initialize and rely only on their field initializers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QuataVik
{
    /// <summary>
    /// Everything saved. Initialize adds entries for configs the save lacks and keeps the rest.
    /// </summary>
    [Serializable]
    public class GameData
    {
        public PlayerData playerData = new PlayerData();
        public CurrencyWallet currencyWallet = new CurrencyWallet();
        public InventoryItemsData inventoryItemsData = new InventoryItemsData();
        public SpellsProgressData spellsProgressData = new SpellsProgressData();
        public SkillsData skillsData = new SkillsData();
        public SpellSchoolData spellSchoolData = new SpellSchoolData();
        public PrestigeData prestigeData = new PrestigeData();
        public EnemiesData enemiesData = new EnemiesData();
        public ChestsProgressData chestsProgressData = new ChestsProgressData();
        public PotionsData potionsData = new PotionsData();
        public VIPData vipData = new VIPData();
        public PlayerPreferences playerPreferences = new PlayerPreferences();
        /// <summary>
        /// Named spans that PersistentDataSync reads and writes; a name never set reads as zero
        /// there.
        /// </summary>
        public Dictionary<string, TimeSpan> timers = new Dictionary<string, TimeSpan>();
        public Dictionary<string, DateTime> dates = new Dictionary<string, DateTime>();

        /// <summary>
        /// Written by every save; the next load takes it as the logout instant.
        /// </summary>
        public DateTime lastSaveTime;

        /// <summary>
        /// The time away is the gap between these two; moving lastLogoutTime back shows more of it.
        /// </summary>
        public DateTime lastLogoutTime;
        /// <summary>
        /// Set to the current time on every load, so the time away is measured up to the start of
        /// this session.
        /// </summary>
        public DateTime lastLoginTime;

        /// <summary>
        /// Only the parts backed by config registries are filled here; a config added after a save
        /// was written shows up with default values on the next load.
        /// </summary>
        public void Initialize()
        {
            playerData.Initialize();
            currencyWallet.Initialize();
            inventoryItemsData.Initialize();
            spellsProgressData.Initialize();
            skillsData.Initialize();
            spellSchoolData.Initialize();
            prestigeData.Initialize();
            enemiesData.Initialize();
            chestsProgressData.Initialize();
            potionsData.Initialize();
        }
    }

    [Serializable]
    public class SpellProgressData
    {
        /// <summary>
        /// Keyed by upgrade id within one spell.
        /// </summary>
        public Dictionary<string, int> upgradeLevel = new Dictionary<string, int>();
    }

    /// <summary>
    /// Upgrade levels per spell id and upgrade id, starting at 0.
    /// </summary>
    [Serializable]
    public class SpellsProgressData
    {
        public Dictionary<string, SpellProgressData> spellProgressLevels = new Dictionary<string, SpellProgressData>();

        /// <summary>
        /// Upgrade ids are checked even for spells already in the save, so an upgrade added to an
        /// existing spell later starts at level 0 while the other saved levels stay.
        /// </summary>
        public void Initialize()
        {
            foreach (SpellConfig config in SpellRegistryHelper.SpellRegistry().spells)
            {
                if (!spellProgressLevels.ContainsKey(config.id))
                {
                    spellProgressLevels.Add(config.id, new SpellProgressData());
                }
                foreach (SpellUpgradeConfig upgrade in config.upgradeConfigs)
                {
                    if (!spellProgressLevels[config.id].upgradeLevel.ContainsKey(upgrade.id))
                    {
                        spellProgressLevels[config.id].upgradeLevel.Add(upgrade.id, 0);
                    }
                }
            }
        }
    }

    [Serializable]
    public class SkillData
    {
        public int level;
    }

    /// <summary>
    /// A new skill starts at its config's base level, as Skill.Reset sets it.
    /// </summary>
    [Serializable]
    public class SkillsData
    {
        public Dictionary<string, SkillData> skills = new Dictionary<string, SkillData>();

        public void Initialize()
        {
            foreach (SkillConfig config in SkillRegistryHelper.Registry().skills)
            {
                if (!skills.ContainsKey(config.id))
                {
                    // A new skill starts at baseLevel rather than 0; a skill already saved keeps
                    // its level even if baseLevel changes.
                    skills.Add(config.id, new SkillData { level = config.baseLevel });
                }
            }
        }
    }

    [Serializable]
    public class SchoolProgressData
    {
        public int upgradeLevel;
        public bool unlocked;
    }

    [Serializable]
    public class SpellSchoolData
    {
        public Dictionary<string, SchoolProgressData> schoolProgressData = new Dictionary<string, SchoolProgressData>();

        public void Initialize()
        {
            foreach (SpellSchoolUpgradeConfig config in SpellRegistryHelper.SchoolRegistry().schools)
            {
                if (!schoolProgressData.ContainsKey(config.id))
                {
                    schoolProgressData.Add(config.id, new SchoolProgressData());
                }
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for an id with no entry; only schools in the registry get
        /// entries, through Initialize.
        /// </summary>
        public int GetLevelForSchool(string id)
        {
            return schoolProgressData[id].upgradeLevel;
        }

        public void SetLevelForSchool(string id, int level)
        {
            schoolProgressData[id].upgradeLevel = level;
        }
    }

    [Serializable]
    public class PrestigePowerData
    {
        public int level;
    }

    [Serializable]
    public class PrestigeData
    {
        public Dictionary<string, PrestigePowerData> data = new Dictionary<string, PrestigePowerData>();

        /// <summary>
        /// Loads the progression asset on each call instead of caching it.
        /// </summary>
        public void Initialize()
        {
            PrestigeProgressionConfig progression = Resources.Load("Configs/Prestige/PrestigeProgression") as PrestigeProgressionConfig;
            foreach (PrestigePowerConfig config in progression.configs)
            {
                if (!data.ContainsKey(config.id))
                {
                    data.Add(config.id, new PrestigePowerData());
                }
            }
        }
    }

    /// <summary>
    /// Upgrade of one enemy; only the school weakness upgrades name a school.
    /// </summary>
    [Serializable]
    public class EnemyUpgrade
    {
        public int level;
        /// <summary>
        /// Stays None for the coins, gems and all damage upgrades.
        /// </summary>
        public SpellSchoolType school = SpellSchoolType.None;
    }

    /// <summary>
    /// Upgrades in the order WeaknessPanel shows them: coins, gems, all damage, then the
    /// enemy's three school weaknesses.
    /// </summary>
    [Serializable]
    public class EnemyData
    {
        public int killCount;
        public List<EnemyUpgrade> upgrades = new List<EnemyUpgrade>();
    }

    [Serializable]
    public class EnemiesData
    {
        public Dictionary<string, EnemyData> enemies = new Dictionary<string, EnemyData>();

        /// <summary>
        /// Called only for its side effect: GetEnemyData creates any missing entry.
        /// </summary>
        public void Initialize()
        {
            foreach (EnemyConfig config in EnemyRegistryHelper.AllEnemies())
            {
                GetEnemyData(config);
            }
        }

        /// <summary>
        /// Builds the upgrade list on first request: three upgrades with no school, then one per
        /// weakness in config order. An enemy with three weaknesses gets six entries, with its
        /// weaknesses at indices 3 to 5. A saved entry is not rebuilt if the config's weaknesses
        /// change later.
        /// </summary>
        public EnemyData GetEnemyData(EnemyConfig config)
        {
            if (!enemies.ContainsKey(config.id))
            {
                EnemyData data = new EnemyData();
                for (int i = 0; i < 3; i++)
                {
                    data.upgrades.Add(new EnemyUpgrade());
                }
                foreach (SpellSchoolType school in config.schoolWeaknesses)
                {
                    data.upgrades.Add(new EnemyUpgrade { school = school });
                }
                enemies.Add(config.id, data);
            }
            return enemies[config.id];
        }
    }

    [Serializable]
    public class ChestProgressData
    {
        /// <summary>
        /// False for a chest that has just been added.
        /// </summary>
        public bool lootable;
    }

    [Serializable]
    public class ChestsProgressData
    {
        public Dictionary<string, ChestProgressData> chests = new Dictionary<string, ChestProgressData>();

        public void Initialize()
        {
            foreach (ChestConfig config in ChestRegistryHelper.Registry().chests)
            {
                if (!chests.ContainsKey(config.id))
                {
                    chests.Add(config.id, new ChestProgressData());
                }
            }
        }
    }

    [Serializable]
    public class PotionData
    {
        public bool isActive;
        public int level;
    }

    [Serializable]
    public class PotionsData
    {
        public Dictionary<string, PotionData> potions = new Dictionary<string, PotionData>();

        public void Initialize()
        {
            foreach (PotionConfig config in PotionsRegistryHelper.Registry().potions)
            {
                if (!potions.ContainsKey(config.id))
                {
                    // A new potion is inactive at level 0, so its duration is just
                    // baseDurationMinutes and its next upgrade costs baseUpgradeCost. With a base
                    // of 30 and 10 minutes per level, level 2 lasts 30 + 10 × 2 = 50 minutes.
                    potions.Add(config.id, new PotionData());
                }
            }
        }
    }

    [Serializable]
    public class VIPData
    {
        /// <summary>
        /// Not touched by Initialize; both fields start at 0 in a new save.
        /// </summary>
        public int level;
        public int fillLevel;
    }

    /// <summary>
    /// Saved flags by key; a flag never set reads as false.
    /// </summary>
    [Serializable]
    public class PlayerPreferences
    {
        public Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public bool GetBool(string key)
        {
            bool value;
            // A missing key returns false without adding an entry, so reading a flag never grows
            // the saved dictionary.
            return bools.TryGetValue(key, out value) && value;
        }

        public void SetBool(string key, bool value)
        {
            // The indexer adds the key or overwrites it, so setting the same flag twice does not
            // throw.
            bools[key] = value;
        }
    }
}
