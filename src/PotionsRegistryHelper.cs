using UnityEngine;

/// <summary>
/// Lazily loads and caches the potions registry from Resources.
/// </summary>
public class PotionsRegistryHelper
{
    static PotionsRegistry registry;

    public static PotionsRegistry Registry()
    {
        if (registry == null)
        {
            registry = Resources.Load("Configs/Potions/PotionsRegistry") as PotionsRegistry;
        }

        return registry;
    }
}
