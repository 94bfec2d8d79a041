/*
 * Button for one spell: a locked spell gets a disabled Button and an unlocked one shows the spell
 * icon. Select raises OnSpellButtonSelected with this button as sender, so a listener knows which
 * spell was picked.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpellButton : MonoBehaviour
{
    public SpellConfig spellConfig = null;

    public SpellButtonHighlight highlight;

    public delegate void SpellButtonSelectedDelegate(SpellButton sender);

    public event SpellButtonSelectedDelegate OnSpellButtonSelected;

    private void Awake()
    {
        if (GameController.Instance.player.spellBook.IsSpellLocked(spellConfig))
        {
            gameObject.GetComponent<Button>().interactable = false;
        }
        else
        {
            GetComponent<Image>().sprite = spellConfig.icon;
        }
    }

    public void Highlight(bool toggleHighlight)
    {
        highlight.ToggleHighlight(toggleHighlight);
    }

    public void Select()
    {
        // With no subscribers the event is null, and invoking it would throw.
        if (OnSpellButtonSelected != null)
        {
            OnSpellButtonSelected(this);
        }
    }
}
