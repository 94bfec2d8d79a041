/*
 * Card for one spell in the spell list. It shows the spell's name, school, description and damage,
 * hosts its upgrade button, and handles locking and slot selection. Initialize binds the config
 * and looks up the player's Spell; it must run before UpdateView, which reads both. Start
 * subscribes UpdateView to Type_0 currency changes so the figures refresh as that balance changes,
 * and OnDestroy unsubscribes. SelectSpell writes the spell into the current slot and restarts the
 * level.
 */
using QuataVik;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SpellUpgradePanel : MonoBehaviour {
	[SerializeField] private Image icon;
	[SerializeField] private Image school;
	[SerializeField] private GameObject lockPanel;
	[SerializeField] private TextMeshProUGUI lockLabel;
	[SerializeField] private Image background;

	[SerializeField] private TextMeshProUGUI spellName;
	[SerializeField] private TextMeshProUGUI schoolName;
	[SerializeField] private TextMeshProUGUI description2;

	[SerializeField] private SpellUpgradeButton spellUpgButton;
	[SerializeField] private TextMeshProUGUI spellPropertiesLabel;

	[SerializeField] private CanvasGroup canvasGroup;

	[SerializeField] private ScaleDownButton selectButton;
	[SerializeField] private Image selectButtonImage;
	[SerializeField] private TextMeshProUGUI selectButtonLabel;

	[SerializeField] private Color upgradeColor;


	private SpellConfig spellConfig;
	private Spell spell;
	private SpellUpgradeConfig upgradeConfig;

	public delegate void OnSpellSelect();
	public OnSpellSelect onSpellSelect;

	public void Initialize(SpellConfig config) {

		spellConfig = config;

		spell = GameController.Instance.player.spellBook.GetSpell(this.spellConfig.id);

		spellName.text = spellConfig.spellName;
		description2.text = spellConfig.description;
		lockLabel.text = "Reach level " + spellConfig.unlockLevel;
		icon.sprite = spellConfig.icon;
		school.sprite = spellConfig.school.sprite;

		// Only the first upgrade config is used; the button and the milestone and level figures
		// all read it.
		upgradeConfig = config.upgradeConfigs[0];

		spellUpgButton.Initialize(config, upgradeConfig);

		schoolName.text = config.school.type.ToString();

		UpdateView();
	}

	void Start() {
		Wallet.Instance.onCurrencyType0Update += UpdateView;
	}

	void OnDestroy() {
		Wallet.Instance.onCurrencyType0Update -= UpdateView;
	}

	public void UpdateView() {

		spellUpgButton.UpdateView();

		spellPropertiesLabel.text = "DAMAGE: ";
		// Damage is computed with arguments 0 and SpellBook.spellUpgradeMultiplier, and the red
		// figure is their difference; for example, 100 and 130 give a gain of 30.
		double damage1 = spell.Damage(0);
		double damage2 = spell.Damage(SpellBook.spellUpgradeMultiplier);

		spellPropertiesLabel.text += BigNumberHelper.ToString(damage1) + " ";
		// The milestone multiplier is appended only when it is above 1, so x1 is never shown.
		spellPropertiesLabel.text += spell.MultiplierIncreaseMilestoneForUpgrade(upgradeConfig) > 1 ? string.Format(" (x{0})", BigNumberHelper.ToString(spell.MultiplierIncreaseMilestoneForUpgrade(upgradeConfig))) : string.Empty;
		spellPropertiesLabel.text += "<color=red> +" + BigNumberHelper.ToString(damage2 - damage1) + "</color>";

		if (this.spell.GetLevel(upgradeConfig.id) > 0) {
			spellName.text =  spellConfig.spellName + "<size=18> level </size>" + spell.GetLevel(upgradeConfig.id).ToString();
		}

		if (GameController.Instance.player.spellBook.IsSpellLocked(spell.config)) {
			SetLocked();
		} else {
			SetUnlocked();
		}
      

        // Selection is applied after the lock state, since SetUnlocked reactivates the select
        // button. The Mage Staff check comes last, so it overrides either selection state by
        // disabling the button and making its image fully transparent.
        if (GameController.Instance.player.data.ContainSpell(spell.config.id)) {
            SetSelected();
        } else {
            SetUnselected();
        }

        if (spell.config.spellName == "Mage Staff") {
            selectButton.interactable = false;
            selectButtonImage.color = new Color(selectButtonImage.color.r, selectButtonImage.color.g, selectButtonImage.color.b, 0);
            selectButtonLabel.text = string.Empty;
        }
	}

	private void SetLocked()
	{
		// Halves the whole card's opacity and hides the details, but leaves the icon and name
		// visible.
		canvasGroup.alpha = .5f;
		background.color = new Color(background.color.r, background.color.g, background.color.b, .4f);
		lockPanel.SetActive(true);
		spellUpgButton.gameObject.SetActive(false);
		description2.gameObject.SetActive(false);
		spellPropertiesLabel.gameObject.SetActive(false);
		selectButton.gameObject.SetActive(false);
		school.gameObject.SetActive(false);
		schoolName.gameObject.SetActive(false);
	}

	private void SetUnlocked()
	{
		// Restores every element SetLocked hides, and hides the lock panel.
		canvasGroup.alpha = 1;
		background.color = new Color(background.color.r, background.color.g, background.color.b, 1);		
		icon.gameObject.SetActive(true);
		school.gameObject.SetActive(true);
		spellName.gameObject.SetActive(true);
		description2.gameObject.SetActive(true);
		spellUpgButton.gameObject.SetActive(true);
		spellPropertiesLabel.gameObject.SetActive(true);
		selectButton.gameObject.SetActive(true);
		schoolName.gameObject.SetActive(true);
		lockPanel.SetActive(false);
	}

	private void SetSelected() {
		selectButton.interactable = false;
		// Selected keeps the button visible but dims it to 30% alpha and makes it unclickable.
		selectButtonImage.color = new Color(selectButtonImage.color.r, selectButtonImage.color.g, selectButtonImage.color.b, .3f);
		selectButtonLabel.text = "Selected";
	}

	private void SetUnselected() {
		selectButton.interactable = true;
		selectButtonImage.color = new Color(selectButtonImage.color.r, selectButtonImage.color.g, selectButtonImage.color.b, 1);
		selectButtonLabel.text = "Select";
	}

	public void SelectSpell() {
	
        spell.HighLight();

		// Tutorial steps are marked as played by matching the spell's display name.
		if (spell.config.spellName.Equals("Magic Missile")) {
			QuataVik.TutorialAssistant.Instance.SetTutorialPlayed("select_spell_magic_missile");
		}

		if (spell.config.spellName.Equals("Fireball")) {
			QuataVik.TutorialAssistant.Instance.SetTutorialPlayed("select_spell_fireball");
		}

        // Stores the spell id in the slot index held by SpellListScript, then restarts the level
        // with a .3f argument; the callback and the slot refresh run after that.
        GameController.Instance.player.data.SetSpell(SpellListScript.currentIndexSelected, spellConfig.id);
        GameController.Instance.ForceRestartLevel(.3f);

        if (onSpellSelect != null)
	        onSpellSelect();

        GameController.Instance.spellCaster.SpellSlotsUpdate();
	}
}
