/*
 * Shows a spell's icon and name. SetSpell must be called before Start, because Start reads the
 * stored config.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NewSpellPopup : AutoPopup {
	[SerializeField] private Image spellIcon;
	[SerializeField] private TextMeshProUGUI spellName;
	private SpellConfig spellConfig;

	public void SetSpell(SpellConfig config) {
		this.spellConfig = config;
	}

	void Start () {
		spellIcon.sprite = spellConfig.icon;
		spellName.text = spellConfig.spellName;
	}

}
