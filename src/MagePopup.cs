/*
 * Popup for viewing and upgrading one mage. Initialize fills the image and the spell and skill
 * panels from a config, while Start builds a select button for each registered mage inside a
 * change-mage panel that starts hidden. The upgrade step, shown as x1, x10 or x100, is cycled here
 * and refreshes both panels at once. Picking a mage restarts the level and refreshes the caster's
 * spell slots before the popup closes.
 */
using QuataVik;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MagePopup : Popup
{
    [SerializeField] private SpellUpgradePanel  spellPanel;
    [SerializeField] private SkillUpgradePanel  skillPanel;
    [SerializeField] private TextMeshProUGUI    multiplierLabel;
    [SerializeField] private Image              mageImage;
    [SerializeField] private Transform changeMagePanel;
    [SerializeField] private Transform changeMageContent;
    [SerializeField] private ScaleDownButton changeMageButton;
    [SerializeField] private SelectMageButton selectButtonPrefab;
        
    /// <summary>
    /// The spell book's step, so the spell panel (priced with SpellBook.spellUpgradeMultiplier)
    /// and the skill panel buy the same step; it carries over to every later MagePopup, and
    /// Initialize only displays it.
    /// </summary>
    public static int spellUpgradeMultiplier { get { return SpellBook.spellUpgradeMultiplier; } set { SpellBook.spellUpgradeMultiplier = value; } }
    private MageConfig config;

    public void SetIndex(int index)
    {
        
    }

    public void Initialize(MageConfig mageConfig, bool isChangeMageAvailable = true)
    {
        // Passing false hides the change-mage button, while true leaves its current state as it
        // is.
        if (!isChangeMageAvailable)
        {
            changeMageButton.gameObject.SetActive(false);
        }
        
        config = mageConfig;
        mageImage.sprite = config.mageSprite;

        spellPanel.Initialize(config.spell);
        skillPanel.Initialize(config.skill);

        multiplierLabel.text = "x" + spellUpgradeMultiplier;
    }


    private void Start()
    {
        // Mage configs named "EmptyMage" get no select button, and each button created here calls
        // SelectMage when it is chosen.
        foreach (MageConfig c in MageRegistry.Registry().configs)
        {
            if (c.mageName != "EmptyMage")
            {
                SelectMageButton b = Instantiate(selectButtonPrefab);
                b.Initialize(c);
                b.onSelectMage      = SelectMage;
                b.transform.SetParent(changeMageContent, false);
            }
        }
        changeMagePanel.gameObject.SetActive(false);
    }

    public void IncreaseMultiplier()
    {
        // The step cycles from 1 to 10 to 100 and back to 1, and any other stored value also
        // resets to 1, so 5 becomes 1.
        switch (spellUpgradeMultiplier)
        {
            case 1:
                spellUpgradeMultiplier = 10;
                break;
            case 10:
                spellUpgradeMultiplier = 100;
                break;
            default:
                spellUpgradeMultiplier = 1;
                break;
        }

        multiplierLabel.text = "x" + spellUpgradeMultiplier;
        // Both panels redraw so that their shown prices follow the new step.
        spellPanel.UpdateView();
        skillPanel.UpdateView();
    }

    public void ChangeMage()
    {
        // Opening the picker hides the toggle button, and HideChangeMage reverses both changes.
        changeMageButton.gameObject.SetActive(false);
        changeMagePanel.gameObject.SetActive(true);
    }

    public void HideChangeMage()
    {
        changeMageButton.gameObject.SetActive(true);
        changeMagePanel.gameObject.SetActive(false);
    }

    public void SelectMage(MageConfig mc)
    {
        GameController.Instance.ForceRestartLevel(0.3f);
        GameController.Instance.spellCaster.SpellSlotsUpdate();
        Dismiss();
    }
}
