using UnityEngine;

/// <summary>
/// Lazily loads and caches the equipment slots config from Resources.
/// </summary>
public class ItemSlotsConfigHelper
{
    static ItemSlotsConfig config;

    public static ItemSlotsConfig Config()
    {
        if (config == null)
        {
            config = Resources.Load("Configs/Items/ItemSlotsConfig") as ItemSlotsConfig;
        }

        return config;
    }
}
