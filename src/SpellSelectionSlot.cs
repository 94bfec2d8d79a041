/*
 * One slot in a spell picker. Initialize looks up the spell config by id and sets its icon.
 * SetAvailable and SetUnavailable switch between a full icon with a usable button and a faded,
 * locked one.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpellSelectionSlot : MonoBehaviour {

	private string spellId;
	private SpellConfig config;

	[SerializeField] private Image icon;
	[SerializeField] private Image lockIcon;

	public ScaleDownButton button;

    public void Initialize(string id) {
		spellId = id;
		config = SpellRegistryHelper.GetSpellConfigById(spellId);
		icon.sprite = config.icon;
	}

	public void UpdateView() {
	}

	public void Select() {
	}

	public void SetAvailable() {
		icon.color = new Color(icon.color.r, icon.color.g, icon.color.b, 1);

		lockIcon.gameObject.SetActive(false);

		button.interactable = true;
	}

	public void SetUnavailable() {
		// Only alpha changes, to 0.3 here and back to 1 in SetAvailable, so the icon keeps its
		// colour channels.
		icon.color = new Color(icon.color.r, icon.color.g, icon.color.b, 0.3f);

		lockIcon.gameObject.SetActive(true);

		button.interactable = false;
	}
}
