using DG.Tweening;
using UnityEngine;

/// <summary>
/// Darkens what lies behind a panel and blocks taps on it while shown.
/// </summary>
public class DarkOverlay : MonoBehaviour
{
    [SerializeField] private CanvasGroup canvas;
    [SerializeField] private float fadeDuration = 0.25f;

    public void Show(float alpha)
    {
        canvas.blocksRaycasts = true;
        canvas.DOFade(alpha, fadeDuration);
    }

    public void Dismiss()
    {
        canvas.blocksRaycasts = false;
        canvas.DOFade(0f, fadeDuration);
    }
}
