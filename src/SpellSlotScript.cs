using DG.Tweening;
using QuataVik;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One spell slot of the inventory bar: shows the spell set in it, stays locked until the highest
/// level reached meets its SpellSlotsProgression requirement, and fills its bar while casting.
/// </summary>
public class SpellSlotScript : MonoBehaviour
{
    [SerializeField] private Image icon;
    [SerializeField] private GameObject lockPanel;
    [SerializeField] private Image castingBar;

    public bool locked { get; private set; }
    private int index;

    public void Initialize(int i)
    {
        index = i;
        UpdateState();
    }

    public void UpdateState()
    {
        locked = !SpellSlotsProgressionHelper.IsLevelRequirementMetForIndex(GameController.Instance.player.data.highestLevelReached, index);
        lockPanel.SetActive(locked);
        icon.gameObject.SetActive(!locked);

        if (!locked)
        {
            icon.sprite = SpellRegistryHelper.GetSpellConfigById(GameController.Instance.player.data.GetSpellIdAtIndex(index)).icon;
        }
    }

    /// <summary>
    /// The bar fills from empty over the cast time, so it is full when the spell fires.
    /// </summary>
    public void AnimateSlotCasting(float t)
    {
        castingBar.transform.localScale = new Vector2(0f, castingBar.transform.localScale.y);
        castingBar.transform.DOScaleX(1f, t);
    }

    /// <summary>
    /// The slot's tap: an open slot opens the spell list for this index, a locked one explains
    /// when it unlocks.
    /// </summary>
    public void Open()
    {
        if (locked)
        {
            SpellSlotLockedPopup popup = NavigationPopup.Instance.AddPopupToQueue("SpellSlotLockedPopup", Priority.High) as SpellSlotLockedPopup;
            popup.Initialize(index);
        }
        else
        {
            GameController.Instance.OpenSpell(index);
        }
    }
}
