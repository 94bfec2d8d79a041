/*
 * An inventory page whose only work happens on hide: it stops scroll inertia and sets content's
 * vertical anchored position to 0 for the next showing.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;

public class InventoryViewScript : ViewScript
{
    [SerializeField]
    RectTransform conrentRT;
    [SerializeField]
    ScrollRect scrollRect;

    public override void OnPageWillShow()
    {
    }

    public override void OnPageShown()
    {
    }

    public override void OnPageWillHide()
    {
        // Stopping movement first keeps leftover velocity from shifting the content after the
        // reset.
        scrollRect.StopMovement();
        conrentRT.anchoredPosition = new Vector2(conrentRT.anchoredPosition.x, 0);
    }

    public override void OnPageHidden()
    {
    }
}
