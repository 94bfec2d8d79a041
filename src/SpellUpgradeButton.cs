/*
 * Upgrade button for one upgrade of one spell, paid in Type_0 currency. Initialize stores the
 * configs, fetches the player's Spell and draws the view. The view redraws on Type_0 updates and
 * when the button reports a stop. The masked fill shows progress toward the spell's next
 * milestone. Buy raises the level by SpellBook.spellUpgradeMultiplier, may unlock a school and
 * notifies the spell book.
 */
using UnityEngine;
using UnityEngine.UI;
using QuataVik;
using System.Collections;

public class SpellUpgradeButton : MonoBehaviour
{
    [SerializeField] private Image background;
    [SerializeField] private TMPro.TextMeshProUGUI priceLabel;
    [SerializeField] private RectTransform mask;
    [SerializeField] private RectTransform imageMasked;
    [SerializeField] private ScaleDownButton button;
    [SerializeField] private CanvasGroup canvasGroup;
    private Spell spell;
    private SpellConfig spellConfig;
    private SpellUpgradeConfig upgradeConfig;
    public OnStartPressing onStartPressing;
    public OnStopPressing onStopPressing;

    [SerializeField] private RectTransform spellUpgradeButtonRT;

    public delegate void OnStartPressing();
    public delegate void OnStopPressing();

    private void Awake()
    {
        // Started from Awake so that the size copy below runs at the end of the first frame.
        StartCoroutine("MaskResizeRoutine");
    }

    private void Start()
    {
        Wallet.Instance.onCurrencyType0Update += UpdateView;
    }

    private void OnDestroy()
    {
        Wallet.Instance.onCurrencyType0Update -= UpdateView;
    }

    IEnumerator MaskResizeRoutine()
    {
        yield return new WaitForEndOfFrame();

        // The mask and the masked image start at the button's full size.
        mask.sizeDelta = spellUpgradeButtonRT.sizeDelta;
        imageMasked.sizeDelta = spellUpgradeButtonRT.sizeDelta;
    }

    public void Initialize(SpellConfig sp, SpellUpgradeConfig upg)
    {
        spellConfig = sp;
        upgradeConfig = upg;
        button.onStop = OnStop;
        spell = GameController.Instance.player.spellBook.GetSpell(spellConfig.id);
        UpdateView();
    }

    private void OnStop()
    {
        UpdateView();
    }

    private void Affordability()
    {
        if (Wallet.Instance.CanAfford(CurrencyType.Type_0, spell.CostNextUpgrade(upgradeConfig, SpellBook.spellUpgradeMultiplier)))
        {
            SetAsCanAfford(true);
        }
        else
        {
            SetAsCanAfford(false);
            button.Stop();
        }
    }

    private void SetAsCanAfford(bool canAfford)
    {
        if (canAfford)
        {
            button.interactable = true;
            background.color = new Color(background.color.r, background.color.g, background.color.b, 1);
        }
        else
        {
            button.interactable = false;
            background.color = new Color(background.color.r, background.color.g, background.color.b, 0.5f);
        }

    }

    public void UpdateView()
    {
        var level = spell.GetLevel(upgradeConfig.id);
        var milestone = spell.GetNextMilestone(level);
        var remainder = spell.GetModulo(level, milestone);

        // The fill resize is skipped when no button RectTransform is assigned.
        if(spellUpgradeButtonRT != null)
        {
            // Fill width is the remainder's share of the milestone: a 300-wide button with
            // milestone 25 and remainder 10 gives 120.
            var maskWidth = spellUpgradeButtonRT.sizeDelta.x / milestone * remainder;
            mask.sizeDelta = new Vector2(maskWidth, mask.sizeDelta.y);
        }

        // TextMeshPro sprite tag for the coin icon, followed by the cost of the next purchase.
        priceLabel.text = string.Format("<sprite=\"currencies_60\" name=\"coin\"> {0}", BigNumberHelper.ToString(spell.CostNextUpgrade(upgradeConfig, SpellBook.spellUpgradeMultiplier)));   
        Affordability();
    }

    public void Buy()
    {
        if (Wallet.Instance.TryPurchase(CurrencyType.Type_0, spell.CostNextUpgrade(upgradeConfig, SpellBook.spellUpgradeMultiplier)))
        {
            var currentLevel = spell.GetLevel(upgradeConfig.id);
            // Level 7 with a multiplier of 10 becomes 17, the same multiplier that priced the
            // purchase.
            var newLevel = currentLevel + SpellBook.spellUpgradeMultiplier;
            spell.SetLevel(upgradeConfig.id, newLevel);

            var unlockSchool = SpellSchoolUpgradeHelper.UnlockSpellSchoolForSpell(spell);
            // The school-unlock notice goes out only when this purchase unlocked a school, while
            // the spell book update goes out on every purchase.
            if (unlockSchool)
            {
                GameController.Instance.player.spellBook.OnSchoolUnlocked();
            }

            GameController.Instance.player.spellBook.OnSpellbookUpdate();
            UpdateView();

            // An exact, case-sensitive match on the spell name marks the upgrade tutorial step as
            // played.
            if (spell.config.spellName.Equals("Magic Missile"))
            {
                TutorialAssistant.Instance.SetTutorialPlayed("upgrade_spell_magic_missile");
            }
        }

    }
}
