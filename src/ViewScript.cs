using UnityEngine;

/// <summary>
/// A page of the bottom bar's slide view; the slide view calls these around each slide.
/// </summary>
public abstract class ViewScript : MonoBehaviour
{
    public abstract void OnPageWillShow();

    public abstract void OnPageShown();

    public abstract void OnPageWillHide();

    public abstract void OnPageHidden();
}
