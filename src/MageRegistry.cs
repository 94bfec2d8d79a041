using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asset listing the mages in the order the mages panel shows them.
/// </summary>
public class MageRegistry : ScriptableObject
{
    public List<MageConfig> configs;

    static MageRegistry registry;

    public static MageRegistry Registry()
    {
        if (registry == null)
        {
            registry = Resources.Load("Configs/Mages/MageRegistry") as MageRegistry;
        }

        return registry;
    }
}
