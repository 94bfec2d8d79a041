using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asset listing the worlds in the order the player reaches them.
/// </summary>
public class WorldRegistry : ScriptableObject
{
    public List<WorldConfig> worlds;

    static WorldRegistry registry;

    public static WorldRegistry Registry()
    {
        if (registry == null)
        {
            registry = Resources.Load("Configs/Worlds/WorldRegistry") as WorldRegistry;
        }

        return registry;
    }

    /// <summary>
    /// The world after the one with this id, or null for the last world.
    /// </summary>
    public static WorldConfig GetWorldNextTo(string id)
    {
        List<WorldConfig> worlds = Registry().worlds;

        for (int i = 0; i < worlds.Count - 1; i++)
        {
            if (worlds[i].id.Equals(id))
            {
                return worlds[i + 1];
            }
        }

        return null;
    }
}
