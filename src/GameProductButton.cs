using QuataVik;

/// <summary>
/// Shop entry of a game product: the product panel, given the store's product for the config.
/// The panel reads the product in Start, so it stays hidden until the store has initialized.
/// </summary>
public class GameProductButton : ProductPanelScript
{
    public void Initialize(ProductConfig config)
    {
        Initialize(config, IAPSystem.Instance.GetProduct(config.productId));

        if (!IAPSystem.Instance.IsInitialized())
        {
            gameObject.SetActive(false);
            IAPSystem.Instance.onUnityIAPInitialize += () =>
            {
                Initialize(config, IAPSystem.Instance.GetProduct(config.productId));
                gameObject.SetActive(true);
            };
        }
    }
}
