using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asset for one enemy kind.
/// </summary>
public class EnemyConfig : ScriptableObject
{
    [UniqueIdentifier]
    public string id;
    public string enemyName;
    public Sprite sprite;

    /// <summary>
    /// Halves damage of this school once the player has reached level 200.
    /// </summary>
    public SpellSchoolType resistance;

    /// <summary>
    /// Exactly three schools; the bestiary sells one upgrade for each.
    /// </summary>
    public List<SpellSchoolType> schoolWeaknesses;
}
