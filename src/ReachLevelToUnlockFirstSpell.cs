/*
 * Shows a tutorial hint chosen by the player's highest level reached and refreshes it on start and
 * whenever a level starts. The canvas is hidden while the player is below their highest level, and
 * also when the highest level falls outside every listed range.
 */
using TMPro;
using UnityEngine;

public class ReachLevelToUnlockFirstSpell : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI label;
    [SerializeField] private CanvasGroup canvas;

    private void Start()
    {
        GameController.Instance.gameLevel.onLevelStart += UpdateState;
        UpdateState();
    }

    private void OnDestroy()
    {
        GameController.Instance.gameLevel.onLevelStart -= UpdateState;
    }

    private void UpdateState()
    {
        canvas.alpha = 1.0f;
        
        // Checked first, so replaying an earlier level hides the hint even when the highest level
        // falls in a range.
        if (GameController.Instance.player.data.Level < GameController.Instance.player.data.highestLevelReached)
        {
            canvas.alpha = 0.0f;
        } else
        if (GameController.Instance.player.data.IsHighestLevelBetween(0, 1))
        {
            label.text = "Swipe on the enemy\nto hit";
        } else
        if (GameController.Instance.player.data.IsHighestLevelBetween(3, 4))
        {
            label.text = "Reach level 5\nto unlock the first spell";
        } else
        if (GameController.Instance.player.data.IsHighestLevelBetween(13, 19))
        {
            label.text = "Reach level 20\nto unlock the Upgrades";
        } else
        if (GameController.Instance.player.data.IsHighestLevelBetween(30, 49))
        {
            label.text = "At level 50\nyou unlock the FireBall";
        } else
        if (GameController.Instance.player.data.IsHighestLevelBetween(55, 60))
        {
            label.text = "Each spell hits differently";
        } else
        if (GameController.Instance.player.data.IsHighestLevelBetween(200, 205))
        {
            label.text = "Enemies can resist to specific elements (-50% damage taken)";
        } else
        if (GameController.Instance.player.data.IsHighestLevelBetween(300, 305))
        {
            label.text = "Suggestion: if you're struggling, do Prestige do be more powerful!";
        } else
        {
            canvas.alpha = 0.0f;
        }
    }
}
