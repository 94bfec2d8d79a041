using System.Collections;
using QuataVik;
using UnityEngine;

/// <summary>
/// A popup outside the NavigationPopup queue: it opens as soon as it is created and goes away by
/// itself dismissAfterDelay seconds later.
/// </summary>
public class AutoPopup : Popup
{
    protected float dismissAfterDelay;

    private void Awake()
    {
        Open();
        StartCoroutine(DismissRoutine());
    }

    /// <summary>
    /// Waits one frame first, so the caller's Initialize has set the delay before it is read.
    /// </summary>
    private IEnumerator DismissRoutine()
    {
        yield return null;
        yield return new WaitForSeconds(dismissAfterDelay);
        DismissAnimation();
    }
}
