using System;
using UnityEngine;

/// <summary>
/// Asset for one store product: its store id, its icon, and the ProductPurchase a paid purchase
/// applies.
/// </summary>
public class ProductConfig : ScriptableObject
{
    public string productId;
    public Sprite icon;

    /// <summary>
    /// The named type must have a constructor without parameters.
    /// </summary>
    [Type(typeof(ProductPurchase))]
    public string purchaseType;

    public ProductPurchase CreatePurchase()
    {
        return Activator.CreateInstance(Type.GetType(purchaseType)) as ProductPurchase;
    }
}
