/*
 * Panel for upgrading one skill, priced with MagePopup.spellUpgradeMultiplier rather than the
 * skill book's multiplier. Initialize stores the config, looks up the Skill and draws at once.
 * Start only subscribes to wallet and skill book events, so that later changes redraw the level,
 * description, price and button state. A purchase spends currency type 0, adds the multiplier to
 * the level and raises the shared skill book update, which also reaches this panel's own
 * UpdateView.
 */
using UnityEngine;
using TMPro;
using QuataVik;
using UnityEngine.UI;

public class SkillUpgradePanel : MonoBehaviour{

	[SerializeField] private Image icon;
	[SerializeField] private TextMeshProUGUI levelLabel;
	[SerializeField] private TextMeshProUGUI skillNameLabel;
	[SerializeField] private TextMeshProUGUI descriptionLabel;
	[SerializeField] private TextMeshProUGUI priceLabel;
	[SerializeField] private ScaleDownButton button;
	[SerializeField] private Image buttonImage;

	private SkillConfig skillConfig;
	private Skill skill;

    public void Initialize(SkillConfig config) {
		skillConfig = config;
		skill = GameController.Instance.player.skillBook.GetSkill(skillConfig.id);

		icon.sprite = skillConfig.icon;
		skillNameLabel.text = skillConfig.skillName;
		UpdateView();
	}

    void Start(){
		Wallet.Instance.onCurrencyType0Update += UpdateView;
		GameController.Instance.player.skillBook.onSkillbookUpdated += UpdateView;
	}

    void OnDestroy() {
		Wallet.Instance.onCurrencyType0Update -= UpdateView;
		GameController.Instance.player.skillBook.onSkillbookUpdated -= UpdateView;
	}

    public void UpdateView() {
		// At level 0 the level label is empty, while the description is always shown.
		levelLabel.text = (skill.GetLevel() > 0) ? skill.GetLevel().ToString() : string.Empty;
		descriptionLabel.text = skill.Description();
		priceLabel.text = "<sprite=\"currencies_60\" name=\"coin\"> " + BigNumberHelper.ToString(skill.CostNextUpgrade(MagePopup.spellUpgradeMultiplier));
		Affordability();
	}

	void Affordability() {
		if (Wallet.Instance.CanAfford(CurrencyType.Type_0, skill.CostNextUpgrade(MagePopup.spellUpgradeMultiplier))) {
			SetAsCanAfford(true);
		}else{
			SetAsCanAfford(false);
            button.Stop();
		}
	}

	void SetAsCanAfford(bool canAfford) {
		if (canAfford) {
			button.interactable = true;
			buttonImage.color = new Color(buttonImage.color.r, buttonImage.color.g, buttonImage.color.b, 1);
		} else {
			button.interactable = false;
			buttonImage.color = new Color(buttonImage.color.r, buttonImage.color.g, buttonImage.color.b, 0.5f);
		}
	}

    public void Buy() {
		if (Wallet.Instance.TryPurchase(CurrencyType.Type_0, skill.CostNextUpgrade(MagePopup.spellUpgradeMultiplier))) {
			// With a multiplier of 10, a level 2 skill goes to level 12 after one purchase.
			int level = skill.GetLevel() + MagePopup.spellUpgradeMultiplier;
			skill.SetLevel(level);

			GameController.Instance.player.skillBook.OnSkillbookUpdate();
		}
	}
}
