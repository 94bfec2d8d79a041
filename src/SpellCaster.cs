/*
 * Runs automatic casting during a level, starting when the level starts and stopping when it stops
 * or completes. It runs one coroutine per spell inventory slot. Each coroutine waits 0.6 s, then
 * casts its slot's spell again after each cast time while the slot is unlocked and enemies remain.
 * The spell is looked up on every cycle, so a changed slot takes effect on its next cast.
 */
using System.Collections;
using UnityEngine;

public class SpellCaster : MonoBehaviour
{
    public delegate void OnSpellSlotsUpdate();

    public event OnSpellSlotsUpdate onSpellSlotsUpdate;

    private GameLevel gameLevel;

    public SpellInventoryScript spellInventoryScript;

    private bool isCasting;

    private void OnEnable()
    {
        GameController.Instance.gameLevel.onLevelStart += StartLoop;
        GameController.Instance.gameLevel.onLevelStop += StopLoop;
        GameController.Instance.gameLevel.onLevelComplete += StopLoop;
    }

    private void OnDisable()
    {
        GameController.Instance.gameLevel.onLevelStart -= StartLoop;
        GameController.Instance.gameLevel.onLevelStop -= StopLoop;
        GameController.Instance.gameLevel.onLevelComplete -= StopLoop;
    }

    public void StartLoop()
    {
        // The isCasting guard keeps a repeated start event from launching a second set of
        // coroutines.
        if (!isCasting)
        {
            isCasting = true;
            gameLevel = GameController.Instance.gameLevel;
            for (int i = 0; i < GameController.Instance.player.data.spellInventory.Count; i++)
            {
                StartCoroutine("LoopSpell", i);
            }
        }
    }

    public void StopLoop()
    {
        isCasting = false;
        StopAllCoroutines();
        StopCoroutine("LoopSpell");
    }

    private IEnumerator LoopSpell(int index)
    {
        yield return new WaitForSeconds(0.6f);
        while (true)
        {
            if (!spellInventoryScript.IsSpellAtIndexLocked(index))
            {
                if (!isCasting)
                {
                    yield return 0;
                }

                string id = GameController.Instance.player.data.GetSpellIdAtIndex(index);
                Spell spell = GameController.Instance.player.spellBook.GetSpell(id);
                
                spellInventoryScript.CastingSlot(index, spell.CastTime());
                yield return new WaitForSeconds(spell.CastTime());
                // Enemies are checked only after the cast time, so a cast that ends on an empty
                // board does nothing.
                if (gameLevel.pool.HasEnemies())
                {
                    spell.Execute(gameLevel.pool);
                }
            }
            // Yields one frame between cycles, and each frame while the slot is locked.
            yield return 0;
        }
    }

    public void SpellSlotsUpdate()
    {
        onSpellSlotsUpdate?.Invoke();
    }
}
