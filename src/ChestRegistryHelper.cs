/*
 * Loads the ChestRegistry asset from Resources on first request and keeps it in a static field, so
 * later calls return that same instance.
 */
using QuataVik;
using UnityEngine;

public class ChestRegistryHelper
{
    private static ChestRegistry registry;

    public static ChestRegistry Registry()
    {
        if (registry == null)
        {
            registry = Resources.Load(Paths.CHESTS_CONFIGS_PATH + "ChestRegistry") as ChestRegistry;
        }

        return registry;
    }
}
