using UnityEngine;

/// <summary>
/// Asset for one world: the board's background from its required level on.
/// </summary>
public class WorldConfig : ScriptableObject
{
    [UniqueIdentifier]
    public string id;
    public Sprite worldSprite;
    public int levelRequired;
}
