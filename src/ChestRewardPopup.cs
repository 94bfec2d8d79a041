using System.Collections.Generic;
using QuataVik;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows what a collected chest gave: its currencies and a new item of the chest's rarity.
/// </summary>
public class ChestRewardPopup : Popup
{
    [SerializeField] private ChestRewardPanel rewardPanelPrefab;
    [SerializeField] private RectTransform rewardsContent;
    [SerializeField] private Image itemIcon;
    [SerializeField] private TextMeshProUGUI itemLabel;

    private List<ChestRewardPanel> rewardPanels = new List<ChestRewardPanel>();

    /// <summary>
    /// Credits the rewards and adds the item at once, so nothing is lost if the popup waits in the
    /// queue; the chest is already marked as collected.
    /// </summary>
    public void Initialize(Dictionary<CurrencyType, double> rewards, ItemType itemType)
    {
        foreach (KeyValuePair<CurrencyType, double> reward in rewards)
        {
            Wallet.Instance.AddCurrency(reward.Key, reward.Value);

            ChestRewardPanel panel = Instantiate(rewardPanelPrefab);
            panel.transform.SetParent(rewardsContent, false);
            panel.Initialize(reward.Key, reward.Value);
            rewardPanels.Add(panel);
        }

        Item item = new Item(itemType);
        PersistentDataSync.Instance.GameData().inventoryItemsData.AddItemToInventory(item);
        GameController.Instance.OnAddedItemInventory(item);

        itemIcon.sprite = ItemsHelper.GetConfigForType(itemType).sprites[item.spriteIndex];
        itemLabel.text = "1 " + itemType.ToString() + " Item";
    }

    /// <summary>
    /// The amounts count down once the popup is on screen, as if flowing into the wallet.
    /// </summary>
    private void Start()
    {
        foreach (ChestRewardPanel panel in rewardPanels)
        {
            panel.CountDown();
        }
    }
}
