/*
 * Laboratory page that responds to page lifecycle calls. It selects the skills tab before showing,
 * and before hiding it stops scroll inertia and returns the content to the top so the next visit
 * starts there.
 */
using UnityEngine;
using QuataVik;
using UnityEngine.UI;

public class LaboratoryViewScript : ViewScript
{
    [SerializeField]
    private RectTransform conrentRT;
    [SerializeField]
    private ScrollRect scrollRect;

    [SerializeField]
    private NotificationPanel bestiaryNotification;

    [SerializeField]
    private UpgradesTabsScript tab;

    public override void OnPageWillShow()
    {
        tab.ShowSkills();
    }

    public override void OnPageShown()
    {

    }

    public override void OnPageWillHide()
    {
        scrollRect.StopMovement();
        conrentRT.anchoredPosition = new Vector2(conrentRT.anchoredPosition.x, 0);
    }

    public override void OnPageHidden()
    {

    }

    public void TurnOnBestiaryNotification()
    {
        bestiaryNotification.Activate();
    }
}
