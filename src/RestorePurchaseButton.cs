/*
 * Button handler that asks the in-app purchase system to restore earlier purchases.
 */
using QuataVik;
using UnityEngine;

public class RestorePurchaseButton : MonoBehaviour {

	public void Restore()
    {
        QuataVik.IAPSystem.Instance.RestorePurchases();
    }
}
