/*
 * Counts down the level timer as a shrinking bar and a seconds label once the player is level 5 or
 * higher. A level start launches the countdown coroutine unless one is already running, and a
 * level stop or disabling the object stops it. The bar takes the failed color only when the timer
 * reaches zero.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using QuataVik;
using System.Collections;

public class ProgressBarBeatLevel : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI timerLabel;
    [SerializeField] private Image progressBarBackground;
    [SerializeField] private Image progressBarForeground;
    [SerializeField] private Color ongoingColor;
    [SerializeField] private Color failedColor; 
    private float barWidth;
    private bool timerRunning = false;

    private void Start()
    {
        // Full bar width, measured once; the foreground width is a fraction of it.
        barWidth = progressBarBackground.rectTransform.rect.width;
        GameController.Instance.gameLevel.onLevelStart += UpdateCurrentTime;
        GameController.Instance.gameLevel.onLevelStop += StopCurrentTime;
        UpdateCurrentTime();
    }

    private void OnDisable()
    {
        StopCurrentTime();
    }

    private void OnDestroy()
    {
        GameController.Instance.gameLevel.onLevelStart -= UpdateCurrentTime;
        GameController.Instance.gameLevel.onLevelStop -= StopCurrentTime;
    }

    private void UpdateCurrentTime()
    {
        // Unity reports an error when a coroutine is started on an inactive object, hence the
        // activeSelf check.
        if(timerRunning == false && gameObject.activeSelf == true && GameController.Instance.player.data.Level >= 5)
        {
            StartCoroutine("UpdateCurrentTimeRoutine");
            timerRunning = true;
        }
    }

    private void StopCurrentTime()
    {
        // A stop by name only reaches coroutines that were started by the same name, as
        // UpdateCurrentTime does.
        StopCoroutine("UpdateCurrentTimeRoutine");
        timerRunning = false;
    }

    private IEnumerator UpdateCurrentTimeRoutine()
    {
        var gameLevel = GameController.Instance.gameLevel;
        progressBarBackground.color = ongoingColor;

        while (gameLevel.currentTime > 0)
        {
            yield return new WaitForEndOfFrame();
            gameLevel.UpdateCurrentTime();

            // With 15 of 30 seconds left and a 400-wide bar, the foreground is 200 wide; negative
            // times are clamped to an empty bar.
            var progress = Mathf.Max(0, gameLevel.currentTime / GameLevel.timeToUnlockNextLevel);
            progressBarForeground.rectTransform.sizeDelta = new Vector2(progress * barWidth, progressBarForeground.rectTransform.rect.height);
            timerLabel.text = Mathf.Max(0, gameLevel.currentTime).ToString("0.0") + "s";
        }

        progressBarBackground.color = failedColor;
        timerRunning = false;
    }
}
