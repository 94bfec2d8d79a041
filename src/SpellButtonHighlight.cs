/*
 * Shows or hides a highlight by enabling or disabling its Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpellButtonHighlight : MonoBehaviour {

    public Image image;

	public void ToggleHighlight(bool toggle)
    {
        image.enabled = toggle;
    }
}
