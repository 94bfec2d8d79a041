/*
 * Upgrade panel for one spell school, paid in Type_1 currency. Initialize must supply the school
 * before Start reads it, hooks the button's stop callback and subscribes to Type_1 updates and
 * school unlocks. UpdateView picks the locked or unlocked look, then refreshes level, description,
 * price and affordability. Buy spends the cost, raises the school level and redraws the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using QuataVik;
using TMPro;

public class SpellSchoolUpgradePanel : MonoBehaviour
{
    [SerializeField] private Image icon;
    [SerializeField] private Image panelBackground;
    [SerializeField] private Image buttonBackground;
    [SerializeField] private TextMeshProUGUI levelLabel;
    [SerializeField] private TextMeshProUGUI priceLabel;
    [SerializeField] private TextMeshProUGUI descriptionLabel;
    [SerializeField] private GameObject lockPanel;
    [SerializeField] private TextMeshProUGUI lockLabel;
    [SerializeField] private ScaleDownButton button;
    /// <summary>
    /// Set by Initialize; Start and every view method read it.
    /// </summary>
    private SpellSchoolUpgradeConfig school;

    public delegate void OnViewUpdate();
    /// <summary>
    /// Plain delegate field, so assigning it replaces earlier listeners; it is raised when the
    /// button reports a stop.
    /// </summary>
    public OnViewUpdate onViewUpdate;

    public void Initialize(SpellSchoolUpgradeConfig s)
    {
        school = s;
    }

    private void Start()
    {
        button.onStop = OnStop;
        icon.sprite = school.sprite;
        // With a requirement level of 10 this reads "Require <spellName> level 10".
        lockLabel.text = string.Format("Require {0} level {1}", school.requirement.spellConfig.spellName, school.requirement.level);

        // Any Type_1 balance change or newly unlocked school re-evaluates the lock state.
        Wallet.Instance.onCurrencyType1Update += UpdateView;
        GameController.Instance.player.spellBook.onUnlockedSchool += UpdateView;
        UpdateView();
    }

    private void OnDestroy()
    {
        Wallet.Instance.onCurrencyType1Update -= UpdateView;
        GameController.Instance.player.spellBook.onUnlockedSchool -= UpdateView;
    }

    private void OnStop()
    {
        if(onViewUpdate != null)
        {
            onViewUpdate();
        }
    }

    public void UpdateView()
    {
        if (SpellSchoolUpgradeHelper.IsUnlocked(school))
        {
            SetUnlocked();
        }
        else
        {
            SetLocked();
        }

        // Runs in both states, so level and price are already current when the lock panel goes
        // away.
        UpdateDescription();
    }

    private void UpdateDescription()
    {
        levelLabel.text = SpellSchoolUpgradeHelper.GetLevel(school).ToString();
        descriptionLabel.text = school.description;
        priceLabel.text = Wallet.Instance.GetCurrencyIconAssets60ToString(CurrencyType.Type_1) + " " + BigNumberHelper.ToString(SpellSchoolUpgradeHelper.CostNextUpgrade(school));
        Affordability();
    }

    private void Affordability()
    {
        if (Wallet.Instance.CanAfford(CurrencyType.Type_1, SpellSchoolUpgradeHelper.CostNextUpgrade(school)))
        {
            SetAsCanAfford(true);
        }
        else
        {
            SetAsCanAfford(false);
            // When the cost is out of reach, the button is told to Stop as well as being disabled.
            button.Stop();
        }
    }

    private void SetAsCanAfford(bool canAfford)
    {
        if (canAfford)
        {
            button.interactable = true;
            // Only alpha changes, so the editor tint is kept, and an unaffordable button drops to
            // half opacity.
            buttonBackground.color = new Color(buttonBackground.color.r, buttonBackground.color.g, buttonBackground.color.b, 1);
        }
        else
        {
            button.interactable = false;
            buttonBackground.color = new Color(buttonBackground.color.r, buttonBackground.color.g, buttonBackground.color.b, 0.5f);
        }
    }

    private void SetLocked()
    {
        // A locked panel fades to 40% opacity and hides the button, icon and description behind
        // the lock panel.
        panelBackground.color = new Color(panelBackground.color.r, panelBackground.color.g, panelBackground.color.b, 0.4f);
        button.gameObject.SetActive(false);
        icon.gameObject.SetActive(false);
        descriptionLabel.gameObject.SetActive(false);
        lockPanel.SetActive(true);
    }

    private void SetUnlocked()
    {
        panelBackground.color = new Color(panelBackground.color.r, panelBackground.color.g, panelBackground.color.b, 1f);
        button.gameObject.SetActive(true);
        icon.gameObject.SetActive(true);
        descriptionLabel.gameObject.SetActive(true);
        lockPanel.SetActive(false);
    }


    public void Buy()
    {
        // TryPurchase both checks the balance and pays; when it returns false nothing here
        // changes.
        if(Wallet.Instance.TryPurchase(CurrencyType.Type_1, SpellSchoolUpgradeHelper.CostNextUpgrade(school)))
        {
            SpellSchoolUpgradeHelper.IncreaseLevelForSchool(school);
            // Tracking receives the school name and the level after the increase.
            TrackingSystem.Instance.SendEvent(school.name, SpellSchoolUpgradeHelper.GetLevel(school));
            UpdateView();
        }
    }
}
