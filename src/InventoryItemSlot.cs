/*
 * Shows one item in the inventory grid. Initialize sets the rarity icon and sprite from the config
 * for the item's type, and shows a notification marker while the item is flagged new. OpenItem
 * clears the flag, hides the marker, and opens ItemPopup for the item and this slot.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using QuataVik;

public class InventoryItemSlot : MonoBehaviour
{
    [SerializeField]
    Image icon;
    [SerializeField]
    Image rarity_icon;
    [SerializeField]
    Image notification;

    Item item;
    ItemConfig config;
    InventoryItemSlot itemSlot;

    public void Initialize(InventoryItemSlot slot, Item i)
    {
        // InventoryItemsScript.CreateSlotItem passes the slot itself here, so itemSlot refers to
        // this same component.
        itemSlot = slot;
        item = i;

        config = ItemsHelper.GetConfigForType(item.type);
        if (config != null)
        {
            if (config.rarityIcon != null)
            {
                // The rarity icon is only ever activated here, so when a config has no rarity icon
                // the image keeps the prefab's active state.
                rarity_icon.gameObject.SetActive(true);
                rarity_icon.sprite = config.rarityIcon;
            }
            // An out-of-range sprite index falls back to sprites[0].
            icon.sprite = item.spriteIndex < config.sprites.Count ? config.sprites[item.spriteIndex] : config.sprites[0];
        }

        UpdateView();
    }

    public void OpenItem()
    {
        // The flag is cleared before the popup is queued, so the marker hides as soon as the item
        // is opened.
        item.isNew = false;
        UpdateView();
        ItemPopup popup = (ItemPopup)NavigationPopup.Instance.AddPopupToQueue("ItemPopup", Priority.High);
        popup.Initialize(item, itemSlot, false);
    }

    void UpdateView()
    {
        if (item.isNew == true)
        {
            notification.gameObject.SetActive(true);
        }
        else
        {
            notification.gameObject.SetActive(false);
        }
    }
}
