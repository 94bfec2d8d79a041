/*
 * Writes the prestige unlock level into its label once, in Awake, from the prestige handler's
 * progression asset.
 */
using TMPro;
using UnityEngine;

public class PrestigeRequirementLabel : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI requirementLabel;

    private void Awake()
    {
        requirementLabel.text = "Reach level " + GameController.Instance.prestigeHandler.GetRequiredLevel().ToString() + " to unlock";
    }
}
