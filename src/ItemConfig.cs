using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asset for one item rarity, named after its ItemType: an item picks one of its sprites and
/// rolls propertiesCount properties of minPropertyValue to maxPropertyValue percent.
/// </summary>
public class ItemConfig : ScriptableObject
{
    public Sprite rarityIcon;
    public List<Sprite> sprites;
    public int propertiesCount;
    public int minPropertyValue;
    public int maxPropertyValue;
}
