/*
 * Shows the current world's currency reward with a coin sprite in front, set once in Start and
 * again at each level start.
 */
using UnityEngine;
using TMPro;
using QuataVik;

public class LevelRewardText : MonoBehaviour
{
    public TextMeshProUGUI label;

    private void Start()
    {
        GameController.Instance.gameLevel.onLevelStart += UpdateLabel;
        UpdateLabel();
    }

    private void OnDestroy()
    {
        GameController.Instance.gameLevel.onLevelStart -= UpdateLabel;
    }

    public void UpdateLabel()
    {
        // TextMeshPro sprite tag that draws the coin glyph from the sprite asset named in the tag.
        label.text = "<sprite=\"currencies_100\" name=\"coin\">" + BigNumberHelper.ToString(GameController.Instance.gameLevel.world.CurrencyReward());
    }
}
