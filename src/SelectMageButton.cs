/*
 * Shows one mage choice as a button that unlocks once the player's highest level reached meets the
 * mage's required level, and passes the config to whatever handler is set in onSelectMage.
 * Initialize must run before Start, which reads the config and then re-checks the lock on every
 * level start.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectMageButton : MonoBehaviour {

	public delegate void OnSelectMage(MageConfig config);
	public OnSelectMage onSelectMage;

	[SerializeField] private Image mageIcon;
	[SerializeField] private ScaleDownButton button;
	[SerializeField] private Color lockedColor;

	private MageConfig config;

    public void Initialize(MageConfig mc) {
		config = mc;
	}

	void Start(){
		mageIcon.sprite = config.mageSprite;

		GameController.Instance.gameLevel.onLevelStart += UpdateView;
		UpdateView();
	}

	void OnDestroy(){
		GameController.Instance.gameLevel.onLevelStart -= UpdateView;
	}

	public void UpdateView() {
		// The comparison is inclusive, so a mage needing level 5 unlocks as soon as level 5 has
		// been reached.
		if (GameController.Instance.player.data.highestLevelReached >= config.levelRequired) {
			button.interactable = true;
			mageIcon.color = Color.white;
		} else {
			button.interactable = false;
			mageIcon.color = lockedColor;
		}
	}

	public void SelectMage() {
		if (onSelectMage != null) {
			onSelectMage(config);
		}
	}
}
