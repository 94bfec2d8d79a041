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

    /// <summary>
    /// s is the item's entry in an inventory grid (null from an equipped slot); the grids rebuild
    /// themselves when told the inventory changed. A read-only popup offers no actions. Equip is
    /// offered only while the first empty equipped slot, where EquipItem puts it, is unlocked.
    /// </summary>
    public void Initialize(Item i, InventoryItemSlot s, bool readOnly)
    {
        item = i;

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
        int free = ItemsData().equippedItems.FindIndex(e => e.type == ItemType.None);
        bool unlocked = free >= 0 && GameController.Instance.player.data.highestLevelReached >= ItemSlotsConfigHelper.Config().slots[free].levelRequired;
        equipButton.gameObject.SetActive(!readOnly && !equipped && unlocked);
        takeOffButton.gameObject.SetActive(!readOnly && equipped);
        deleteButton.gameObject.SetActive(!readOnly);
    }

    public void Equip()
    {
        ItemsData().EquipItem(item);
        Close();
    }

    public void TakeOff()
    {
        ItemsData().TakeOffItem(item);
        Close();
    }

    public void Delete()
    {
        ItemsData().DeleteItem(item);
        Close();
    }

    private InventoryItemsData ItemsData()
    {
        return PersistentDataSync.Instance.GameData().inventoryItemsData;
    }

    private void Close()
    {
        GameController.Instance.InventoryChanged();
        Dismiss();
    }
}
