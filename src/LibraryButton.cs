/*
 * Lights the room button's notification whenever the player's spell book unlocks a school,
 * subscribing in Awake and unsubscribing on destroy.
 */
using QuataVik;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LibraryButton : RoomButton
{
    private void Awake()
    {
        GameController.Instance.player.spellBook.onUnlockedSchool += NotificationOn;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        GameController.Instance.player.spellBook.onUnlockedSchool -= NotificationOn;
    }
}
