/*
 * InventoryItemsData is the serialized record of equipped slots and unequipped items. Inventory
 * reads it from persistent game data and sums property values across equipped items. An empty slot
 * is a placeholder item of type None, not a missing entry. EquipItem fills the first placeholder,
 * and TakeOffItem and DeleteItem put a fresh placeholder back. Items move between the two lists:
 * equipping removes from the inventory, and taking off adds back. Membership checks use Item's
 * equality.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class InventoryItemsData
{
    public List<Item> equippedItems = new List<Item>();
    public List<Item> inventoryItems = new List<Item>();

    public void Initialize()
    {
        // This only appends placeholders, so a list that already holds 4 or more entries is left
        // as it is, and calling it twice adds nothing.
        while (equippedItems.Count < 4)
        {
            equippedItems.Add(new Item(ItemType.None));
        }
    }

    public void AddItemToInventory(Item item)
    {
        // Adding an item already in the inventory does nothing.
        if (!inventoryItems.Contains(item))
        {
            inventoryItems.Add(item);
        }
    }


    // returns true if item was succesfylly equipped
    public bool EquipItem(Item item)
    {
        // An item that is already equipped returns false without any change.
        if (!equippedItems.Contains(item))
        {
            // Only the first slot whose type is None receives the item; with every slot taken it
            // stays in the inventory.
            for (int i = 0; i < equippedItems.Count; i++)
            {
                Item slotItem = equippedItems[i];
                if (slotItem.type == ItemType.None)
                {
                    // List.Remove does nothing if the item was not in the inventory.
                    inventoryItems.Remove(item);
                    equippedItems[i] = item;
                    return true;
                }
            }
        }
        return false;
    }

    public void TakeOffItem(Item item)
    {
        // Only the first matching slot is cleared.
        for (int i = 0; i < equippedItems.Count; i++)
        {
            Item slotItem = equippedItems[i];
            if (slotItem == item)
            {
                equippedItems[i] = new Item(ItemType.None);
                break;
            }
        }

        // An item that was not equipped still ends up in the inventory.
        if (!inventoryItems.Contains(item))
        {
            inventoryItems.Add(item);
        }
    }

    public void DeleteItem(Item item)
    {
        for (int i = 0; i < equippedItems.Count; i++)
        {
            Item slotItem = equippedItems[i];
            if (slotItem == item)
            {
                equippedItems[i] = new Item(ItemType.None);
                break;
            }
        }

        if (inventoryItems.Contains(item))
        {
            inventoryItems.Remove(item);
        }
    }
}

public class Inventory
{
    InventoryItemsData itemsData;

    public Inventory()
    {
        itemsData = QuataVik.PersistentDataSync.Instance.GameData().inventoryItemsData;
    }

    public double GetPropertyFromEquippedItems(ItemPropertyType type)
    {
        double sum = 0;

        foreach (Item item in itemsData.equippedItems)
        {
            foreach (ItemProperty property in item.properties)
            {
                if (property.type == type)
                {
                    sum += property.value;
                }
            }
        }

        // Property values are summed, then divided by 100. For example, equipped values of 15 and
        // 5 give 20 / 100 = 0.2.
        return sum / 100d;
    }
}
