/*
 * Applying the offer sets the persistent x2CoinsPurchased flag and opens a reward popup
 * initialized with 500 Type_2 currency.
 */
using UnityEngine;
using QuataVik;

public class SpecialOffer1 : ProductPurchase
{
    public override void ApplyPurchase()
    {
        Debug.Log("apply purchase SpecialOffer1");
        QuataVik.PersistentDataSync.Instance.GameData().playerData.x2CoinsPurchased = true;
        var popup = NavigationPopup.Instance.ShowAutoPopup("SpecialOfferRewardPopup", NavigationPopup.Instance.CanvasTransform()) as SpecialOfferRewardPopup;
        popup.Initialize(CurrencyType.Type_2, 500);
    }
}
