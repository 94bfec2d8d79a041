/*
 * Base for store rewards; each subclass grants its items in ApplyPurchase.
 */
using UnityEngine;

public abstract class ProductPurchase
{
    public abstract void ApplyPurchase();
}
