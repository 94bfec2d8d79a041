/*
 * Applying this pack adds Type_0 currency equal to six times the current world's FarmingPerHour
 * value.
 */
using UnityEngine;
using QuataVik;

public class CoinPack1 : ProductPurchase
{
    public override void ApplyPurchase()
    {
        Debug.Log("apply purchase coinpack1");
        QuataVik.Wallet.Instance.AddCurrency(CurrencyType.Type_0, GameController.Instance.gameLevel.world.FarmingPerHour() * 6);
    }
}
