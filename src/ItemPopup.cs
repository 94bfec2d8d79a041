using QuataVik;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows an item and lets the player equip it, take it off or delete it.
/// </summary>
public class ItemPopup : Popup
{
    [SerializeField] private Image icon;
    [SerializeField] private Image rarityIcon;
    [SerializeField] private TextMeshProUGUI titleLabel;
    [SerializeField] private TextMeshProUGUI propertiesLabel;
    [SerializeField] private ScaleDownButton equipButton;
    [SerializeField] private ScaleDownButton takeOffButton;
    [SerializeField] private ScaleDownButton deleteButton;

    private Item item;
    private InventoryItemSlot slot;

    /// <summary>
    /// slot is the item's entry in the inventory grid, null when opened from an equipped slot; it
    /// is removed when the item leaves the inventory. A read-only popup offers no actions.
    /// Equip is offered only while an equipped slot is empty, as EquipItem needs one.
    /// </summary>
    public void Initialize(Item i, InventoryItemSlot s, bool readOnly)
    {
        item = i;
        slot = s;

        ItemConfig config = ItemsHelper.GetConfigForType(item.type);
        icon.sprite = config.sprites[item.spriteIndex];
        rarityIcon.sprite = config.rarityIcon;
        titleLabel.text = item.type.ToString() + " Item";

        propertiesLabel.text = string.Empty;
        foreach (ItemProperty property in item.properties)
        {
            propertiesLabel.text += property.type.ToString() + " +" + property.value.ToString() + "%\n";
        }

        bool equipped = ItemsData().equippedItems.Contains(item);
        equipButton.gameObject.SetActive(!readOnly && !equipped && ItemsData().equippedItems.Exists(e => e.type == ItemType.None));
        takeOffButton.gameObject.SetActive(!readOnly && equipped);
        deleteButton.gameObject.SetActive(!readOnly);
    }

    public void Equip()
    {
        ItemsData().EquipItem(item);
        RemoveSlot();
        Close();
    }

    /// <summary>
    /// The item goes back to the inventory, so the grid is told to show it again.
    /// </summary>
    public void TakeOff()
    {
        ItemsData().TakeOffItem(item);
        GameController.Instance.OnAddedItemInventory(item);
        Close();
    }

    public void Delete()
    {
        ItemsData().DeleteItem(item);
        RemoveSlot();
        Close();
    }

    private InventoryItemsData ItemsData()
    {
        return PersistentDataSync.Instance.GameData().inventoryItemsData;
    }

    private void RemoveSlot()
    {
        if (slot != null)
        {
            Destroy(slot.gameObject);
        }
    }

    private void Close()
    {
        GameController.Instance.InventoryChanged();
        Dismiss();
    }
}
