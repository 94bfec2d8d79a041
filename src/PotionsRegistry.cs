using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asset listing every potion that PotionsManager counts down.
/// </summary>
public class PotionsRegistry : ScriptableObject
{
    public List<PotionConfig> potions;
}
