/*
 * Serializable pairing of a required level with a spell config.
 */
using System;


[System.Serializable]
public class SpellSchoolUnlockRequirement {
    public int level;
	public SpellConfig spellConfig;
}
