/*
 * Applying this purchase adds a fixed 1750 of Type_2 currency to the wallet.
 */
using UnityEngine;
using QuataVik;

public class GemPack2 : ProductPurchase
{
    public override void ApplyPurchase()
    {
        Debug.Log("apply purchase gempack2");
        QuataVik.Wallet.Instance.AddCurrency(CurrencyType.Type_2, 1750);
    }
}
