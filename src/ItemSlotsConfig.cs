using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One equipment slot, usable from levelRequired on.
/// </summary>
[Serializable]
public class ItemSlotConfig
{
    public int levelRequired;
}

/// <summary>
/// Asset with one entry per equipment slot, in slot order.
/// </summary>
public class ItemSlotsConfig : ScriptableObject
{
    public List<ItemSlotConfig> slots;
}
