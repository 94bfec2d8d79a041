using DG.Tweening;
using UnityEngine;

/// <summary>
/// A bottom bar button; the selected one is shown larger.
/// </summary>
public class BottomBarButton : MonoBehaviour
{
    [SerializeField] private float selectedScale = 1.2f;
    [SerializeField] private float scaleDuration = 0.2f;

    public RectTransform rt
    {
        get { return GetComponent<RectTransform>(); }
    }

    public void Enlarge()
    {
        transform.DOScale(selectedScale, scaleDuration);
    }

    public void Shrink()
    {
        transform.DOScale(1f, scaleDuration);
    }
}
