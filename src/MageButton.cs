/*
 * Shows one mage entry in a list. The owner passes its config through Initialize before Start
 * runs. Start then unlocks or locks the button by comparing the player's highest level reached
 * against the config's required level. A click opens the mage popup for that config with mage
 * changing turned off.
 */
using QuataVik;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MageButton : MonoBehaviour
{
    [SerializeField] private ScaleDownButton button;
    [SerializeField] private Image          mageImage;
    [SerializeField] private Image          buttonImage;
    [SerializeField] private TextMeshProUGUI lockedLabel;
    [SerializeField] private Color lockedColor;

    private MageConfig config;
    
    
    public void Initialize(MageConfig mageConfig)
    {
        config = mageConfig;
    }

    private void Start()
    {
        lockedLabel.text = "Require Level\n" + config.levelRequired;
        mageImage.sprite = config.mageSprite;

        // Reaching exactly the required level counts as unlocked: a highest level of 5 with 5
        // required unlocks the button.
        if (GameController.Instance.player.data.highestLevelReached >= config.levelRequired)
        {
            button.interactable  = true;
            buttonImage.gameObject.SetActive(true);
            lockedLabel.gameObject.SetActive(false);
        }
        else
        {
            button.interactable  = false;
            buttonImage.gameObject.SetActive(false);
            lockedLabel.gameObject.SetActive(true);
            mageImage.color = lockedColor;
        }
        
    }

    public void ShowMage()
    {
        MagePopup p = NavigationPopup.Instance.AddPopupToQueue("MagePopup", Priority.ForceShow) as MagePopup;
        p.Initialize(config,false);
    }
}
