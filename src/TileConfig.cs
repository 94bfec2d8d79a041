/*
 * Asset describing one tile: a unique id and the sprite drawn for it.
 */
using UnityEngine;

public class TileConfig : ScriptableObject {

    [UniqueIdentifier] public string id;
    public Sprite sprite;
}
