/*
 * Gathers the child spell slots in Start and gives each one its index in hierarchy order. It
 * refreshes every slot at each level start and answers lock and cast-animation requests by slot
 * index.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpellInventoryScript : MonoBehaviour
{
    private List<SpellSlotScript> spellSlots = new List<SpellSlotScript>();
    
    private void OnEnable()
    {
        GameController.Instance.gameLevel.onLevelStart += OnLevelStart;
    }

    private void OnDisable()
    {
        GameController.Instance.gameLevel.onLevelStart -= OnLevelStart;
    }

    private void Start ()
    {
        var i = 0;

        foreach (var slot in  GetComponentsInChildren<SpellSlotScript>())
        {
            spellSlots.Add(slot);
            slot.Initialize(i);
            i++;
        }
	}

    private void OnLevelStart()
    {
        foreach (var slot in spellSlots)
        {
            slot.UpdateState();
        }
    }

    public bool IsSpellAtIndexLocked(int index)
    {
        // An index past the last slot counts as locked, and so does every index before Start fills
        // the list.
        if (index >= spellSlots.Count)
        {
            return true;
        }

        return spellSlots[index].locked;
    }

    public void CastingSlot(int index, float castTime)
    {
        // Only an empty list is guarded; with slots present, the index must be below the count.
        if (spellSlots.Count > 0)
        {
            spellSlots[index].AnimateSlotCasting(castTime);
        }
    }
}
