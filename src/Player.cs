using QuataVik;

/// <summary>
/// The player's saved progress with the spells and skills built from the configs.
/// </summary>
public class Player
{
    public delegate void OnLevelUp();
    public event OnLevelUp onLevelUp;

    public PlayerData data { get; private set; }
    public SpellBook spellBook { get; private set; }
    public SkillBook skillBook { get; private set; }

    public Player()
    {
        data = PersistentDataSync.Instance.GameData().playerData;
        spellBook = new SpellBook();
        skillBook = new SkillBook();
    }

    public void IncreaseLevel()
    {
        data.Level++;
        if (data.Level > data.highestLevelReached)
        {
            data.highestLevelReached = data.Level;
        }

        if (onLevelUp != null) onLevelUp();
    }

    /// <summary>
    /// Back to level 1 with every spell upgrade and skill at its start; the highest level stays.
    /// </summary>
    public void Prestige()
    {
        data.Level = 1;
        foreach (Spell spell in spellBook.spells)
        {
            spell.Reset();
        }
        foreach (Skill skill in skillBook.skills)
        {
            skill.Reset();
        }

        spellBook.OnSpellbookUpdate();
        skillBook.OnSkillbookUpdate();
    }
}
