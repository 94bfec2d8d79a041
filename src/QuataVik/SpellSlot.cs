/*
 * Holds one Spell, set at construction and replaceable through SetSpell.
 */
using UnityEngine;

namespace QuataVik
{
    public class SpellSlot
    {
        public Spell spell;

        public SpellSlot(Spell sp)
        {
            spell = sp;
        }

        public void SetSpell(Spell sp)
        {
            spell = sp;
        }
    }
}
