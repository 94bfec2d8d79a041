using UnityEngine;

/// <summary>
/// Asset for one permanent power bought with runes; its level is saved under id.
/// </summary>
public class PrestigePowerConfig : ScriptableObject
{
    [UniqueIdentifier]
    public string id;
    public string powerName;
    public Sprite powerupSprite;
}
