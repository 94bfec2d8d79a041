/*
 * Queues the named popup at high priority and sends a tracking event named OpenPopup followed by
 * the popup's name.
 */
using QuataVik;
using UnityEngine;

public class OpenPopupButton : MonoBehaviour
{

    public void OpenPopup(string popupName)
    {
        NavigationPopup.Instance.AddPopupToQueue(popupName, Priority.High);
        TrackingSystem.Instance.SendEvent(EventNames.OpenPopup + popupName);
    }
}
