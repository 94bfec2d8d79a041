/*
 * Fills a scrolling grid with one InventoryItemSlot per unequipped item. Start subscribes two
 * handlers. The item-added event appends a single slot, and the inventory-changed event destroys
 * every slot and rebuilds the grid from persistent data. After a rebuild, the content height is
 * resized to fit the rows. The description text shows only while the inventory list is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using QuataVik;

public class InventoryItemsScript : MonoBehaviour
{
    [SerializeField]
    RectTransform content;
    [SerializeField]
    InventoryItemSlot slotPrefab;
    [SerializeField]
    TextMeshProUGUI description;

    void Start()
    {
        description.text = "Items you find will appear here.\nItems can be Common, Rare or Epic.";

        // Items added later get their slots through this event; UpdateViews builds the existing
        // ones.
        GameController.Instance.onAddItemInventory += CreateSlotItem;
        GameController.Instance.onInventoryChanged += UpdateViews;
        UpdateViews();
    }

    void OnDestroy()
    {
        GameController.Instance.onAddItemInventory -= CreateSlotItem;
        GameController.Instance.onInventoryChanged -= UpdateViews;
    }

    void UpdateViews()
    {
        List<Item> items = PersistentDataSync.Instance.GameData().inventoryItemsData.inventoryItems;
        // Rebuilt, as an item can leave the inventory from another grid (the slot picker).
        foreach (InventoryItemSlot slot in content.GetComponentsInChildren<InventoryItemSlot>())
        {
            // Destroy is deferred to the end of the frame, so the old slots still exist under
            // content while the new ones are created.
            Destroy(slot.gameObject);
        }
        items.ForEach(CreateSlotItem);
        GridLayoutGroup gridGroup = content.GetComponent<GridLayoutGroup>();
        // Rows are computed with integer division plus one. For example, 7 items, 4 columns, cell
        // height 100 and spacing 10 give (7/4+1) = 2 rows, so 2*110+10 = 230. With exactly 8 items
        // the formula gives 3 rows.
        float gridSize = (items.Count / gridGroup.constraintCount + 1) * (gridGroup.cellSize.y + gridGroup.spacing.y) + gridGroup.spacing.y;
        content.sizeDelta = new Vector2(content.sizeDelta.x, gridSize);

        UpdateDescription();
    }

    public void CreateSlotItem(Item item)
    {
        InventoryItemSlot slot = Instantiate(slotPrefab);
        // Passing false keeps the prefab's local layout values, so the grid layout positions the
        // slot.
        slot.transform.SetParent(content, false);
        // Slots added here do not resize content; only UpdateViews recalculates the height.
        slot.Initialize(slot, item);

        UpdateDescription();
    }

    void UpdateDescription()
    {
        List<Item> items = PersistentDataSync.Instance.GameData().inventoryItemsData.inventoryItems;
        if (items.Count > 0)
        {
            description.gameObject.SetActive(false);
        }
        else
        {
            description.gameObject.SetActive(true);
        }
    }
}
