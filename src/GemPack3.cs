/*
 * Applying this purchase adds a fixed 5000 of Type_2 currency to the wallet.
 */
using UnityEngine;
using QuataVik;

public class GemPack3 : ProductPurchase
{
    public override void ApplyPurchase()
    {
        Debug.Log("apply purchase gempack3");
        QuataVik.Wallet.Instance.AddCurrency(CurrencyType.Type_2, 5000);

    }
}
