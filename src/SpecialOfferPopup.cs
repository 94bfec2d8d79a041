/*
 * Popup that shows the localized price of the offered in-app product and starts its purchase.
 * Initialize must set the config before Start. If IAPSystem returns no product for the id, the
 * price reads "Not available" and the button is hidden.
 */
using QuataVik;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using TMPro;

public class SpecialOfferPopup : Popup {

	[SerializeField] private ScaleDownButton button;
	[SerializeField] private TextMeshProUGUI priceLabel;

	IAPProductConfig config;
	Product product;

	public void Initialize(IAPProductConfig c) {
		config = c;
	}

	void Start() {
		UpdateInfo();
	}

	void UpdateInfo() {
		if (product == null) {
			product = IAPSystem.Instance.GetProduct(config.productId);
		}

		if (product != null) {
			priceLabel.text = product.metadata.localizedPrice.ToString() + " " + product.metadata.isoCurrencyCode;
			button.gameObject.SetActive(true);
		} else {
			priceLabel.text = "Not available";
			button.gameObject.SetActive(false);
		}
	}

    public void Purchase() {
		// The button is disabled before the request, so further taps start no second purchase.
		button.interactable = false;
		IAPSystem.Instance.BuyProductID(config.productId);
    }
}
