/*
 * Shows a progress bar panel that fills over progressTimer seconds and then starts the level.
 * Start hides the panel and empties the bar. ShowAnimation waits 0.2 s, bounces the panel in and
 * scales the bar on x from 0 to 1. When the fill completes, the bar is emptied, the panel is
 * hidden and the game level is started.
 */
using System.Collections;
using System.Collections.Generic;
using QuataVik;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;

public class ProgressBarPanelScript : MonoBehaviour
{
    public CanvasGroup parentCanvas;
    [SerializeField] private Image progressBarImage;
    [SerializeField] private float progressTimer;

    private void Start()
    {
        parentCanvas.alpha = 0.0f;
        progressBarImage.transform.localScale = new Vector2(0.0f, progressBarImage.transform.localScale.y);
    }

    public void ShowAnimation()
    {
        StartCoroutine(AnimationRoutine());
    }

    IEnumerator AnimationRoutine()
    {
        yield return new WaitForSeconds(0.2f);
        DOTWeenAnimations.ShowBouncingAnimation(parentCanvas, gameObject);
        ProgressBarAnimation();
    }

    private void ProgressBarAnimation()
    {
        progressBarImage.transform.DOScaleX(1.0f, progressTimer).OnComplete(() => {
            progressBarImage.transform.localScale = new Vector2(0.0f, progressBarImage.transform.localScale.y);
            DOTWeenAnimations.HideBouncingAnimation(parentCanvas, gameObject, false);
            GameController.Instance.gameLevel.StartLevel();
        });
    }
}
