using System;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// One bonus of an item; value is in percent, so 10 means +10%.
/// </summary>
[Serializable]
public class ItemProperty
{
    public ItemPropertyType type;
    public float value;

    public ItemProperty(ItemPropertyType type, float value)
    {
        this.type = type;
        this.value = value;
    }
}

[Serializable]
public class Item
{
    public ItemType type;
    public List<ItemProperty> properties = new List<ItemProperty>();
    public int spriteIndex;
    public bool isNew;

    /// <summary>
    /// Used when a save is read, so saved items keep their rolls.
    /// </summary>
    [JsonConstructor]
    private Item()
    {
    }

    /// <summary>
    /// A None item is an empty equipment slot. Any other rarity rolls its sprite, then
    /// propertiesCount distinct property types, each a whole percent from its ItemConfig's
    /// minPropertyValue to maxPropertyValue (inclusive).
    /// </summary>
    public Item(ItemType type)
    {
        this.type = type;
        if (type == ItemType.None)
        {
            return;
        }

        ItemConfig config = ItemsHelper.GetConfigForType(type);
        isNew = true;
        spriteIndex = UnityEngine.Random.Range(0, config.sprites.Count);

        List<ItemPropertyType> types = new List<ItemPropertyType>((ItemPropertyType[])Enum.GetValues(typeof(ItemPropertyType)));
        types.Remove(ItemPropertyType.None);
        for (int i = 0; i < config.propertiesCount; i++)
        {
            int index = UnityEngine.Random.Range(0, types.Count);
            properties.Add(new ItemProperty(types[index], UnityEngine.Random.Range(config.minPropertyValue, config.maxPropertyValue + 1)));
            types.RemoveAt(index);
        }
    }
}
