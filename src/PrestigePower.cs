/*
 * Shows one prestige power card and buys its next level with Type_1 currency through the game
 * controller's prestige handler. Initialize must supply the config before Start, which fills the
 * name and sprite. Start then subscribes to Type_1 wallet changes, so the level, description,
 * price and affordability are redrawn on each change. A successful purchase raises the level,
 * refreshes the view, plays the particle effect and pulses the card.
 */
using QuataVik;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PrestigePower : MonoBehaviour
{
    [SerializeField] private ScaleDownButton buyBtton;
    [SerializeField] private Image buyButtonImage;
    [SerializeField] private Image powerupImage;
    [SerializeField] private TextMeshProUGUI levelLabel;
    [SerializeField] private TextMeshProUGUI priceLabel;
    [SerializeField] private TextMeshProUGUI powerupNameLabel;
    [SerializeField] private TextMeshProUGUI description;
    [SerializeField] private ParticleSystem upgradeEffect;
    private PrestigePowerConfig config;

    public void Initialize(PrestigePowerConfig cardConfig)
    {
        config = cardConfig;
    }

    private void Start()
    {
        Wallet.Instance.onCurrencyType1Update += UpdateView;

        powerupNameLabel.text = config.powerName;
        powerupImage.sprite = config.powerupSprite;
        UpdateView();
    }

    private void OnDestroy()
    {
        Wallet.Instance.onCurrencyType1Update -= UpdateView;
    }

    private void UpdateView()
    {
        // Level 0 shows an empty label instead of 0.
        levelLabel.text = GameController.Instance.prestigeHandler.GetLevel(config) > 0 ? GameController.Instance.prestigeHandler.GetLevel(config).ToString() : string.Empty;
        description.text = GameController.Instance.prestigeHandler.DescriptionForPowerup(config);
        priceLabel.text = Wallet.Instance.GetCurrencyIconAssets60ToString(CurrencyType.Type_1) + " " + GameController.Instance.prestigeHandler.CostNextUpgrade(config).ToString();

        Affordability();
    }

    private void Affordability()
    {
        var next = GameController.Instance.prestigeHandler.CostNextUpgrade(config);

        if (Wallet.Instance.CanAfford(CurrencyType.Type_1, next))
        {
            SetAffordable();
        } else
        {
            SetNotAffordable();
        }
    }

    private void SetAffordable()
    {
        buyBtton.interactable = true;
        // Keeps the image's colour and changes only its alpha: full when the next level is
        // affordable, half when it is not.
        buyButtonImage.color = new Color(buyButtonImage.color.r, buyButtonImage.color.g, buyButtonImage.color.b, 1f);
    }

    private void SetNotAffordable()
    {
        buyBtton.interactable = false;
        buyButtonImage.color = new Color(buyButtonImage.color.r, buyButtonImage.color.g, buyButtonImage.color.b, 0.5f);
    }

    public void Buy()
    {
        var next = GameController.Instance.prestigeHandler.CostNextUpgrade(config);

        // Nothing changes unless TryPurchase returns true.
        if (Wallet.Instance.TryPurchase(CurrencyType.Type_1, next))
        {
            GameController.Instance.prestigeHandler.IncreaseLevelForPowerup(config);
            UpdateView();
            upgradeEffect.Play();
            var seq = DOTween.Sequence();
            // The pulse grows to 1.1 scale in 0.1 s and returns to 1.0 in 0.15 s.
            seq.Append(transform.DOScale(1.1f, 0.1f));
            seq.Append(transform.DOScale(1.0f, 0.15f));
            seq.Play();
        }
    }
}
