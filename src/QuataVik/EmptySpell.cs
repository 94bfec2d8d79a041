/*
 * A spell with no effect: highlighting and executing do nothing, so casting it leaves the pool
 * untouched.
 */
using UnityEngine;
namespace QuataVik
{
    public class EmptySpell : Spell
    {
        public EmptySpell(SpellConfig s)
        {
            config = s;
        }
        public override void HighLight()
        {
        }
        public override void Execute(EnemiesPool pool, bool isSimulation)
        {
        }
    }
}
