/*
 * Base for spells aimed at one chosen enemy; the pool-only Execute, which SpellCaster's loop
 * calls, only logs an error.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class ClickSpell : Spell
{
    public abstract void Execute(EnemiesPool pool, Enemy enemy);

    public override void Execute(EnemiesPool pool, bool isSimulation = false)
    {
        Debug.LogError("cannot execute without position");
    }
}
