/*
 * Shows one skill as a row with its name and level, description, the price of the next upgrade and
 * a buy button. Initialize must set the config before Start. Start looks up the player's Skill for
 * that id and subscribes to wallet, prestige and skill book events. A purchase spends currency
 * type 0, raises the level by SkillBook.skillUpgradeMultiplier and raises the skill book update
 * event.
 */
using UnityEngine;
using TMPro;
using QuataVik;
using UnityEngine.UI;

public class SkillButton : MonoBehaviour {

	[SerializeField] private Image icon;
	[SerializeField] private TextMeshProUGUI skillLabel;
	[SerializeField] private TextMeshProUGUI descriptionLabel;
	[SerializeField] private Image background;
	[SerializeField] private Image buttonImage;
	[SerializeField] private ScaleDownButton button;
	[SerializeField] private TextMeshProUGUI priceLabel;
	[SerializeField] private Color fadeOutColor;

	private SkillConfig config;
	private Skill skill;

    public void Initialize (SkillConfig skillConfig) {
		config = skillConfig;
	}

	void Start() {
		Wallet.Instance.onCurrencyType0Update += Affordability;
		GameController.Instance.prestigeHandler.onPrestige += UpdateSkill;
		// A level bought here or in a mage popup, or a new Skill Mastery discount, redraws every button.
		GameController.Instance.player.skillBook.onSkillbookUpdated += UpdateSkill;

		skill = GameController.Instance.player.skillBook.GetSkill(config.id);
		icon.sprite = config.icon;

		Affordability();
		UpdateSkill();

		// Skills that can't be upgraded hide only the buy button; their level and description are
		// still drawn.
		if (!config.isUpgradable) {
			button.gameObject.SetActive(false);
		}
	}

	void OnDestroy() {
		Wallet.Instance.onCurrencyType0Update -= Affordability;
		GameController.Instance.prestigeHandler.onPrestige -= UpdateSkill;
		GameController.Instance.player.skillBook.onSkillbookUpdated -= UpdateSkill;
	}

	public void Affordability() {
		// The same multiplier is passed to CostNextUpgrade here, in UpdateSkill and in Buy, so the
		// affordability check, the shown price and the amount charged all agree.
		if (Wallet.Instance.CanAfford(CurrencyType.Type_0, skill.CostNextUpgrade(SkillBook.skillUpgradeMultiplier))) {
			button.interactable = true;
			buttonImage.color = new Color(buttonImage.color.r, buttonImage.color.g, buttonImage.color.b, 1);
		} else {
			button.interactable = false;
			buttonImage.color = new Color(buttonImage.color.r, buttonImage.color.g, buttonImage.color.b, 0.5f);
			button.Stop();
		}
	}

	public void UpdateSkill() {
		skillLabel.text = config.skillName;
		// At level 0 the label is just the skill name; at level 3 a small "Level" line is
		// appended, followed by 3.
		skillLabel.text += (skill.GetLevel() > 0) ? ("<size=20>\nLevel</size> " + skill.GetLevel().ToString()) : string.Empty;

		background.color = (skill.GetLevel() > 0) ? Color.white : fadeOutColor;
		icon.color = (skill.GetLevel() > 0) ? Color.white : fadeOutColor;

		descriptionLabel.text = (skill.GetLevel() > 0) ? skill.Description() : string.Empty;

		priceLabel.text = "<sprite=\"currencies_60\" name=\"coin\"> " + BigNumberHelper.ToString(skill.CostNextUpgrade(SkillBook.skillUpgradeMultiplier));
	}

	public void Buy() {
		if (Wallet.Instance.TryPurchase(CurrencyType.Type_0, skill.CostNextUpgrade(SkillBook.skillUpgradeMultiplier))) {
			// The level rises by the multiplier, not by one: with a multiplier of 10, a level 3
			// skill becomes level 13.
			int level = skill.GetLevel() + SkillBook.skillUpgradeMultiplier;
			skill.SetLevel(level);

			GameController.Instance.player.skillBook.OnSkillbookUpdate();
		}
	}
}
