using QuataVik;

/// <summary>
/// Shop entry of a game product: the product panel, given the store's product for the config.
/// </summary>
public class GameProductButton : ProductPanelScript
{
    public void Initialize(ProductConfig config)
    {
        Initialize(config, IAPSystem.Instance.GetProduct(config.productId));
    }
}
