/*
 * Keeps the level label in step with the player level while the panel is enabled. A level start
 * just sets the text. A level completion animates only when the text actually changes, so
 * finishing a level without gaining one plays no animation.
 */
using UnityEngine;
using TMPro;

public class WorldInfoPanel : MonoBehaviour
{
    [SerializeField] private LevelLabelScript levelLabel;

    private void OnEnable()
    {
        GameController.Instance.gameLevel.onLevelStart += UpdateLabels;
        GameController.Instance.gameLevel.onLevelComplete += OnLevelComplete;
    }

    private void OnDisable()
    {
        GameController.Instance.gameLevel.onLevelStart -= UpdateLabels;
        GameController.Instance.gameLevel.onLevelComplete -= OnLevelComplete;
    }

    private void UpdateLabels()
    {
        levelLabel.label.text = "Level " + GameController.Instance.player.data.Level.ToString();
    }

    private void OnLevelComplete()
    {
        var text = "Level " + GameController.Instance.player.data.Level.ToString();

        if(levelLabel.label.text.Equals(text) == false)
        {
            levelLabel.label.text = text;
            levelLabel.AnimateLevelUp();
        }
    }
}
