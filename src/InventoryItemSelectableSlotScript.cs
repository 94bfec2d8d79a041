/*
 * Shows one equipment slot, chosen by an index used both into the slot config and into the
 * equipped items list. Initialize must run before Start, because Start reads the config to fill
 * the lock label. The slot is locked while the player's highest level reached is below the slot's
 * levelRequired. When locked, it shows the lock panel and disables the button. When unlocked, it
 * shows the equipped item's sprite and rarity icon. Open shows the item popup for a held item, or
 * the slot picker popup when item is null.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using QuataVik;

public class InventoryItemSelectableSlotScript : MonoBehaviour
{
    /// <summary>
    /// This same index selects both ItemSlotsConfig slots and equippedItems entries, so the two
    /// lists are expected to line up.
    /// </summary>
    int index;
    [SerializeField]
    Image icon;
    [SerializeField]
    Image rarityIcon;
    [SerializeField]
    ScaleDownButton button;
    [SerializeField]
    GameObject lockPanel;
    [SerializeField]
    TextMeshProUGUI lockLabel;

    Item item;

    public void Initialize(int i)
    {
        index = i;
    }

    void Start()
    {
        ItemSlotConfig config = ItemSlotsConfigHelper.Config().slots[index];
        lockLabel.text = config.levelRequired.ToString();

        // Refreshes on every level start, since reaching a higher level can unlock this slot, and
        // when an item is equipped or taken off.
        GameController.Instance.gameLevel.onLevelStart += UpdateView;
        GameController.Instance.onInventoryChanged += UpdateView;

        UpdateView();
    }

    private void OnDestroy()
    {
        GameController.Instance.gameLevel.onLevelStart -= UpdateView;
        GameController.Instance.onInventoryChanged -= UpdateView;
    }

    public bool IsLocked()
    {
        ItemSlotConfig config = ItemSlotsConfigHelper.Config().slots[index];
        // The comparison is strict. With levelRequired 10, a highest level of 9 stays locked and
        // 10 unlocks.
        if (GameController.Instance.player.data.highestLevelReached < config.levelRequired)
        {
            return true;
        }

        return false;
    }

    public void UpdateView()
    {
        if (IsLocked())
        {
            SetLocked();
        }
        else
        {
            SetUnlocked();
            UpdateItem();
        }
    }

    void UpdateItem()
    {
        // An index past the end of the equipped list is shown as empty.
        if (index < PersistentDataSync.Instance.GameData().inventoryItemsData.equippedItems.Count)
        {
            item = PersistentDataSync.Instance.GameData().inventoryItemsData.equippedItems[index];
            // The icon is activated before the config check; SetEmpty hides it again when the
            // item's type has no config.
            icon.gameObject.SetActive(true);

            ItemConfig itemConfig = ItemsHelper.GetConfigForType(item.type);
            if (itemConfig != null)
            {
                if (itemConfig.rarityIcon != null)
                {
                    rarityIcon.gameObject.SetActive(true);
                    rarityIcon.sprite = itemConfig.rarityIcon;
                }
                else
                {
                    rarityIcon.gameObject.SetActive(false);
                }
                // A sprite index out of range falls back to the first sprite. For example,
                // spriteIndex 3 with 2 sprites uses sprites[0].
                icon.sprite = item.spriteIndex < itemConfig.sprites.Count ? itemConfig.sprites[item.spriteIndex] : itemConfig.sprites[0];
            }
            else
            {
                SetEmpty();
            }
        }
        else
        {
            SetEmpty();
        }
    }

    void SetEmpty()
    {
        // Clearing item makes Open show the slot picker instead of the item popup.
        item = null;
        icon.gameObject.SetActive(false);
        rarityIcon.gameObject.SetActive(false);
    }

    void SetLocked()
    {
        lockPanel.SetActive(true);
        button.interactable = false;

        // A locked slot also drops its item, so Open never shows an item popup for it.
        item = null;
        icon.gameObject.SetActive(false);
        rarityIcon.gameObject.SetActive(false);
    }

    void SetUnlocked()
    {
        lockPanel.SetActive(false);
        button.interactable = true;
    }

    public void Open()
    {
        if (item != null)
        {
            ItemPopup popup = (ItemPopup)NavigationPopup.Instance.AddPopupToQueue("ItemPopup", Priority.High);
            popup.Initialize(item, null, false);
        }
        else
        {

            NavigationPopup.Instance.AddPopupToQueue("ItemSlotPopup", Priority.ForceShow);
        }
    }
}
