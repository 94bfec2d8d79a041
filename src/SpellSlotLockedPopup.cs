/*
 * Popup explaining a locked auto-cast spell slot. Initialize must supply the slot index before
 * Start builds the rich text. The text uses highlightColor as hex colour markup and shows the
 * unlock level that SpellSlotsProgressionHelper gives for that index.
 */
using QuataVik;
using TMPro;
using UnityEngine;

public class SpellSlotLockedPopup : Popup{

    [SerializeField] TextMeshProUGUI descriptionLabel;
    [SerializeField] Color highlightColor;

    int index;

    public void Initialize(int i)
    {
        index = i;
    }

	void Start(){
		string part1 = "Here you can set a Spell that will be casted <color=#"+ColorUtility.ToHtmlStringRGB(highlightColor)+">Automatically</color>";
		string part2 = "\n\n You will unlock this Spell Slot at level <color=#"+ColorUtility.ToHtmlStringRGB(highlightColor)+">"+SpellSlotsProgressionHelper.LevelRequirementForSlotAtIndex(index)+"</color>";
		descriptionLabel.text = part1 + part2;
	}
}
