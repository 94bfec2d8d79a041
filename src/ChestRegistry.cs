using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asset listing every chest; the chest panels, buttons and saved progress follow this order.
/// </summary>
public class ChestRegistry : ScriptableObject
{
    public List<ChestConfig> chests;
}
