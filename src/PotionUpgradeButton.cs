/*
 * Drives one potion upgrade button: shows the potion's level, description and next-upgrade cost in
 * Type_1 currency, and buys the next level when pressed. Initialize must run before the view is
 * used, since every refresh reads the stored config. Start then re-renders the view whenever the
 * wallet reports a Type_1 change. Affordability enables the button at full background alpha, or
 * disables it, halves the alpha and calls Stop on it.
 */
using QuataVik;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PotionUpgradeButton : MonoBehaviour
{
    public delegate void OnViewUpdate();
    public OnViewUpdate onViewUpdate;

    [SerializeField] private Image background;
    [SerializeField] private TextMeshProUGUI levelLabel;
    [SerializeField] private TextMeshProUGUI descriptionLabel;
    [SerializeField] private TextMeshProUGUI priceLabel;
    [SerializeField] private ScaleDownButton button;
    [SerializeField] private CanvasGroup canvasGroup;
    private PotionConfig config;

    private void Start()
    {
        Wallet.Instance.onCurrencyType1Update += UpdateView;
    }

    private void OnDestroy()
    {
        Wallet.Instance.onCurrencyType1Update -= UpdateView;
    }

    public void Initialize(PotionConfig pc)
    {
        config = pc;
        // The button's stop callback is routed to OnStop, which in turn raises onViewUpdate for
        // any listener.
        button.onStop = OnStop;
        UpdateView();
    }

    private void OnStop()
    {
        if (onViewUpdate != null) onViewUpdate();
    }

    private void Affordability()
    {
        if (Wallet.Instance.CanAfford(CurrencyType.Type_1, PotionsUpgradeHelper.CostNextUpgrade(config)))
        {
            SetAsCanAfford(true);
        } else
        {
            SetAsCanAfford(false);
            button.Stop();
        }
    }

    private void SetAsCanAfford(bool canAfford)
    {
        if (canAfford)
        {
            button.interactable = true;
            background.color = new Color(background.color.r, background.color.g, background.color.b, 1f);

        } else
        {
            button.interactable = false;
            background.color = new Color(background.color.r, background.color.g, background.color.b, 0.5f);
        }
    }

    public void UpdateView()
    {
        int level = PotionsUpgradeHelper.GetLevel(config);
        levelLabel.text = level.ToString();
        descriptionLabel.text = config.upgradeDescription;
        // The cost is prefixed with an inline TextMeshPro sprite tag so the currency icon sits
        // inside the label.
        priceLabel.text = "<sprite=\"currencies_100\" name=\"rune\">" + BigNumberHelper.ToString(PotionsUpgradeHelper.CostNextUpgrade(config));
        Affordability();
    }

    public void Buy()
    {
        // The level, tracking event and view change only when TryPurchase returns true.
        if (Wallet.Instance.TryPurchase(CurrencyType.Type_1, PotionsUpgradeHelper.CostNextUpgrade(config)))
        {
            PotionsUpgradeHelper.IncreaseLevel(config);
            // The event is named after the potion config with an _Upgrade suffix and carries the
            // new level, read after the increase.
            TrackingSystem.Instance.SendEvent(config.name + "_Upgrade", PotionsUpgradeHelper.GetLevel(config));
            UpdateView();
        }
    }
}
