/*
 * Button for a room that opens once the player's highest reached level meets levelRequirement.
 * Below that level it shows a lock with "Reach level N" and listens for level-ups. When the level
 * is reached it switches to the active look, turns its notification on and stops listening. The
 * notification state is saved in player preferences under notificationId, so the next Start
 * restores it.
 */
using UnityEngine;
using UnityEngine.UI;
using QuataVik;

public class RoomButton : MonoBehaviour
{
    [SerializeField] protected NotificationPanel notification;
    [SerializeField] protected string notificationId;

    [SerializeField] private ScaleDownButton button;
    [SerializeField] private Image buttonImage;
    [SerializeField] private TMPro.TextMeshProUGUI buttonLabel;
    [SerializeField] private Image lockImage;
    [SerializeField] private TMPro.TextMeshProUGUI lockLabel;
    [SerializeField] private Sprite activeButtonImage;
    [SerializeField] private Sprite lockedButtonImage;

    public bool isNotificationActive = false;
    public int levelRequirement = 0;
    

    public void Start()
    {
        if (!RequirementMet())
        {
            button.interactable = false;
            buttonLabel.gameObject.SetActive(false);
            lockImage.gameObject.SetActive(true);
            lockLabel.gameObject.SetActive(true);
            lockLabel.text = "Reach level " + levelRequirement.ToString();

            buttonImage.sprite = lockedButtonImage;
            // The handler is added only in the locked branch, and UpdateView removes it once the
            // requirement is met.
            GameController.Instance.player.onLevelUp += UpdateView;
        }
        else
        {
            if (PersistentDataSync.Instance.GameData().playerPreferences.GetBool(notificationId) == true)
            {
                notification.Activate();
            }
        }
    }

    protected virtual void OnDestroy()
    {
        // Removing a handler that was never added leaves the event unchanged, so this also works
        // for buttons that started unlocked.
        GameController.Instance.player.onLevelUp -= UpdateView;
    }

    private void UpdateView()
    {
        if (RequirementMet())
        {
            button.interactable = true;
            buttonLabel.gameObject.SetActive(true);
            lockImage.gameObject.SetActive(false);
            lockLabel.gameObject.SetActive(false);
            buttonImage.sprite = activeButtonImage;
            NotificationOn();
            GameController.Instance.player.onLevelUp -= UpdateView;
        }
    }

    public void NotificationOn()
    {
        // Same test as RequirementMet, so the badge stays off while the room is locked.
        if (GameController.Instance.player.data.highestLevelReached >= levelRequirement)
        {
            notification.Activate();
            PersistentDataSync.Instance.GameData().playerPreferences.SetBool(notificationId, true);
            isNotificationActive = true;
        }
    }

    public void NotificationOff()
    {
        notification.DeActivate();
        // Saving false keeps the badge hidden on the next Start.
        PersistentDataSync.Instance.GameData().playerPreferences.SetBool(notificationId, false);
        isNotificationActive = false;
    }

    public bool RequirementMet()
    {
        if(GameController.Instance.player.data.highestLevelReached >= levelRequirement)
        {
            return true;
        }
        return false;
    }
}
