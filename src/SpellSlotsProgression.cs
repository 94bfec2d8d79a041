/*
 * Asset listing the player level that unlocks each spell slot, by slot index.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "SpellSlotsProgression", menuName = "Spell/SpellSlotsProgression", order = 1)]
public class SpellSlotsProgression : ScriptableObject
{
    public List<int> levelRequirements;
}
