/*
 * Slide-in panel listing an upgrade row for every registered spell except the empty placeholder.
 * Start builds the rows and subscribes to spell-open, spellbook-update and level-start events, and
 * OnDestroy removes those subscriptions. Show brings the panel on screen for a chosen slot,
 * refreshes the rows and may start tutorials. Choosing a spell in a row calls Dismiss, which saves
 * data and animates the panel back to its stored hidden position. IncreaseMultiplier cycles the
 * shared upgrade step shown on every row.
 */
using System.Collections.Generic;
using DG.Tweening;
using QuataVik;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SpellListScript : MonoBehaviour
{
    [SerializeField] private RectTransform rectTransform;
    [SerializeField] private DarkOverlay gradient;
    [SerializeField] private CanvasGroup canvas;
    [SerializeField] private SpellUpgradePanel spellUpgradePanel;
    [SerializeField] private RectTransform content;
    [SerializeField] private ScrollRect scrollRect;
    [SerializeField] private TextMeshProUGUI multiplierLabel;

    private List<SpellUpgradePanel> spellPanels = new List<SpellUpgradePanel>();

    /// <summary>
    /// Set by Show to the slot being filled; because it is public and static, all instances share
    /// this one value.
    /// </summary>
    public static int currentIndexSelected;

    private Vector2 hiddenPosition;
    private Vector2 shownPosition = new Vector2(0, -100);
    
    private void Start()
    {
        // The position placed in the editor becomes the hidden one, so this must run before the
        // first Show moves the panel.
        hiddenPosition = rectTransform.localPosition;

        GameController.Instance.onSpellOpen += Show;

        GameController.Instance.player.spellBook.onSpellbookUpdated += UpdateViews;
        GameController.Instance.gameLevel.onLevelStart += UpdateViews;

        SpellBook spellbook = GameController.Instance.player.spellBook;
        // Content height allows 200 units per spellbook entry, less one entry.
        content.sizeDelta = new Vector2(content.sizeDelta.x, 200 * (spellbook.spells.Count - 1));

        foreach (var config in SpellRegistryHelper.SpellRegistry().spells)
        {
            // The placeholder used for an empty slot gets no row.
            if (config.spellName == "EmptySpell")
            {
                continue;
            }

            Spell spell = spellbook.GetSpell(config.id);

            SpellUpgradePanel instance =
                Instantiate(spellUpgradePanel);
            instance.transform.SetParent(content, false);
            instance.Initialize(spell.config);
            instance.onSpellSelect += Dismiss;
            spellPanels.Add(instance);
        }

        multiplierLabel.text = "x" + SpellBook.spellUpgradeMultiplier.ToString();
    }

    private void OnDestroy()
    {
        GameController.Instance.onSpellOpen -= Show;
        GameController.Instance.player.spellBook.onSpellbookUpdated -= UpdateViews;
        GameController.Instance.gameLevel.onLevelStart -= UpdateViews;
    }

    
    private void UpdateViews()
    {
        foreach (var spellView in spellPanels)
        {
            spellView.UpdateView();
        }
    }

    public void IncreaseMultiplier()
    {
        // Cycles 1 → 10 → 100 → 1, and any other value also resets to 1.
        switch (SpellBook.spellUpgradeMultiplier)
        {
            case 1:
                SpellBook.spellUpgradeMultiplier = 10;
                break;
            case 10:
                SpellBook.spellUpgradeMultiplier = 100;
                break;
            default:
                SpellBook.spellUpgradeMultiplier = 1;
                break;
        }

        multiplierLabel.text = "x" + SpellBook.spellUpgradeMultiplier.ToString();
        UpdateViews();
    }

    public void ResetScrollPosition()
    {
        content.anchoredPosition = new Vector2(0, 0);
    }

    public void Show(int index)
    {
        rectTransform.localPosition = shownPosition;
        currentIndexSelected = index;
        // The step may have changed in a mage popup, which shares it.
        multiplierLabel.text = "x" + SpellBook.spellUpgradeMultiplier.ToString();
        UpdateViews();
        
        gradient.Show(0.5f);
        // While a tween on the panel is running, the show animation and input enabling are
        // skipped, though position and data are already updated.
        if (!DOTween.IsTweening(rectTransform))
        {
            DOTWeenAnimations.ShowBouncingAnimation(canvas,gameObject);
            canvas.interactable = true;
            canvas.blocksRaycasts = true;   
        }

        string spell = GameController.Instance.player.data.GetSpellIdAtIndex(index);
        SpellConfig emptyConfig = SpellRegistryHelper.GetSpellConfig("EmptySpell");
        SpellConfig magicMissile = SpellRegistryHelper.GetSpellConfig("Magic Missile");
        SpellConfig fireball = SpellRegistryHelper.GetSpellConfig("Fireball");

        // Slot 0 still empty and the Magic Missile selection tutorial not yet played starts that
        // tutorial.
        if (index == 0 && emptyConfig.id.Equals(spell) &&
            !TutorialAssistant.Instance.IsTutorialPlayed("select_spell_magic_missile"))
        {
            TutorialAssistant.Instance.ShowTutorialById("select_spell_magic_missile", null);
        }

        // Once Magic Missile sits in slot 0 with no upgrade levels yet, the upgrade tutorial
        // follows.
        if (index == 0 &&
            magicMissile.id.Equals(spell) && GameController.Instance.player.spellBook.GetSpell(magicMissile.id).GetTotalLevel() == 0 &&
            !TutorialAssistant.Instance.IsTutorialPlayed("upgrade_spell_magic_missile"))
        {
            TutorialAssistant.Instance.ShowTutorialById("upgrade_spell_magic_missile", null);
        }

        // Between highest levels 50 and 54, prompt for Fireball (hint and hand, until played), or
        // mark the hint as seen if Fireball is already equipped.
        if (GameController.Instance.player.data.highestLevelReached >= 50 &&
            GameController.Instance.player.data.highestLevelReached < 55)
        {
            if (!GameController.Instance.player.data.ContainSpell(fireball.id) && !TutorialAssistant.Instance.IsTutorialPlayed("select_spell_fireball"))
            {
                TutorialAssistant.Instance.ShowTutorialById("select_spell_fireball", null);
                TutorialAssistant.Instance.SetHandParent(transform);
            }
            else
            {
                TutorialAssistant.Instance.SetTutorialPlayed("select_spell_fireball");
            }
        }
    }


    public void Dismiss()
    {
        TutorialAssistant.Instance.DismissHand();
        // Progress is saved every time the list closes.
        PersistentDataSync.Instance.SaveData();
        gradient.Dismiss();
        ResetScrollPosition();
        
        if (!DOTween.IsTweening(rectTransform))
        {
            // The panel returns to its hidden position only after the hide animation completes, so
            // it stays in place while the animation plays.
            DOTWeenAnimations.HideBouncingAnimation(canvas, gameObject, false).OnComplete(() => rectTransform.localPosition = hiddenPosition);
            canvas.interactable = false;
            canvas.blocksRaycasts = false;
        }
    }
}
