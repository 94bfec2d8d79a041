/*
 * Shows one in-app purchase product described by an IAPProductConfig. Initialize must run before
 * Start, because Start reads config.productId and config.icon. When the product is missing and the
 * IAP system is not yet initialized, UpdateInfo is subscribed to initialization so the store
 * metadata fills in later. Purchase disables the button until the purchase-done event re-enables
 * it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Purchasing;
using QuataVik;

public class IAPProductButton : MonoBehaviour
{
    [SerializeField]
    Image icon;
    [SerializeField]
    TextMeshProUGUI description;
    [SerializeField]
    TextMeshProUGUI priceLabel;
    [SerializeField]
    ScaleDownButton button;

    IAPProductConfig config;

    Product product;

    public void Initialize(IAPProductConfig c)
    {
        config = c;
    }

    // Start is called before the first frame update
    void Start()
    {
        product = IAPSystem.Instance.GetProduct(config.productId);

        // If the system is already initialized and the product is still null, nothing is
        // subscribed and the entry stays "Not available".
        if (product == null && !IAPSystem.Instance.IsInitialized())
        {
            IAPSystem.Instance.onUnityIAPInitialize += UpdateInfo;
        }

        // OnPurchaseComplete does not check which product finished, so every raise of this event
        // re-enables the button.
        IAPSystem.Instance.onUnityIAPDone += OnPurchaseComplete;

        icon.sprite = config.icon;

        UpdateInfo();
    }

    private void OnDestroy()
    {
        // Removing a handler that was never added is a no-op for C# events, so unconditional
        // unsubscription is fine.
        IAPSystem.Instance.onUnityIAPInitialize -= UpdateInfo;
        IAPSystem.Instance.onUnityIAPDone -= OnPurchaseComplete;
    }

    void OnPurchaseComplete()
    {
        button.interactable = true;
    }

    void UpdateInfo()
    {
        if (product == null)
        {
            // The lookup is retried because, when this runs from the initialization event, the
            // product was still null at Start.
            product = IAPSystem.Instance.GetProduct(config.productId);
        }

        if (product != null)
        {
            description.text = product.metadata.localizedDescription;
            // For example, a price of 0.99 with currency code USD shows as "0.99 USD".
            priceLabel.text = product.metadata.localizedPrice.ToString() + " " + product.metadata.isoCurrencyCode;
            button.gameObject.SetActive(true);
        }
        else
        {
            description.text = "Not available";
            priceLabel.text = string.Empty;
            button.gameObject.SetActive(false);
        }
    }

    public void Purchase()
    {
        // The button stays disabled while the purchase runs, which blocks repeated taps.
        button.interactable = false;
        IAPSystem.Instance.BuyProductID(config.productId);
    }
}
