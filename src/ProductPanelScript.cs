/*
 * Shows one store product from Unity IAP and starts its purchase. Initialize must supply the
 * config and product before Start, which fills the icon, localized description and price. Buy
 * disables the button until the IAP system raises onUnityIAPDone. Every panel subscribes to that
 * event, so any completion re-enables all of them.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using QuataVik;

public class ProductPanelScript : MonoBehaviour
{
    public RectTransform rt;
    [SerializeField] private Image icon;
    [SerializeField] private TextMeshProUGUI descriptionLabel;
    [SerializeField] private TextMeshProUGUI priceLabel;
    [SerializeField] private ScaleDownButton button;

    private ProductConfig productConfig;
    private Product product;

    public void Initialize(ProductConfig config, Product prod)
    {
        productConfig = config;
        product = prod;
    }

    private void Start()
    {
        IAPSystem.Instance.onUnityIAPDone += OnPurchaseComplete;
        icon.sprite = productConfig.icon;
        descriptionLabel.text = product.metadata.localizedDescription;
        priceLabel.text = product.metadata.localizedPriceString;
    }

    private void OnDestroy()
    {
        IAPSystem.Instance.onUnityIAPDone -= OnPurchaseComplete;
    }

    private void OnPurchaseComplete()
    {
        button.interactable = true;
    }

    public void Buy()
    {
        // Disabled first so repeated taps cannot start a second purchase while one is pending.
        button.interactable = false;
        IAPSystem.Instance.BuyProductID(productConfig.productId);
    }
}
