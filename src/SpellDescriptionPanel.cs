/*
 * Fills the description, damage and cast time labels for a spell. The text comes from its config
 * and the numbers from the player's Spell with that config's id.
 */
using UnityEngine;
using UnityEngine.UI;
using QuataVik;

public class SpellDescriptionPanel : MonoBehaviour
{
    public Text descriptionLabel;
    public Text damageLabel;
    public Text castTimeLabel;

	public void UpdateDescription(SpellConfig config)
    {
        Spell spell = GameController.Instance.player.spellBook.GetSpell(config.id);

        descriptionLabel.text = config.description;
        damageLabel.text = "Damage : " + BigNumberHelper.ToString(spell.Damage(0));
        castTimeLabel.text = "Cast Time : " + spell.CastTime() + " seconds";
    }
}
