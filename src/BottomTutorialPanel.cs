/*
 * Shows a bouncing tutorial panel with a message and an arrow placed at one of three serialized
 * positions, and hides it the same way.
 */
using DG.Tweening;
using QuataVik;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BottomTutorialPanel : MonoBehaviour
{
    [SerializeField] CanvasGroup canvas;
    [SerializeField] TextMeshProUGUI label;
    [SerializeField] Image arrow;
    [SerializeField] Vector2 position1, position2, position3;

    private void Awake()
    {
        canvas.alpha = 0;
    }
    public void ShowWithText(string text, int index = 0)
    {
        RectTransform rt = arrow.GetComponent<RectTransform>();
        // Index 0, 1 or 2 picks the matching position; any other value, such as 5, falls back to
        // position1.
        rt.anchoredPosition = index == 0 ? position1 : index == 1 ? position2 : index == 2 ? position3 : position1;
        label.text = text;
        QuataVik.DOTWeenAnimations.ShowBouncingAnimation(canvas, gameObject);
    }

    public void Hide()
    {
        QuataVik.DOTWeenAnimations.HideBouncingAnimation(canvas, gameObject, false);
    }
}
