/*
 * Applying this purchase adds a fixed 300 of Type_2 currency to the wallet.
 */
using UnityEngine;
using QuataVik;

public class GemPack1 : ProductPurchase
{
    public override void ApplyPurchase()
    {
        Debug.Log("apply purchase gempack1");
        QuataVik.Wallet.Instance.AddCurrency(CurrencyType.Type_2, 300);
    }
}
