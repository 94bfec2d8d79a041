/*
 * Asset listing all spell configs; Contains scans them linearly by id and returns false when none
 * matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpellRegistry : ScriptableObject
{
    public List<SpellConfig> spells;

    public bool Contains(string id)
    {
        foreach (SpellConfig config in spells)
        {
            if (config.id.Equals(id))
            {
                return true;
            }
        }

        return false;
    }
}
