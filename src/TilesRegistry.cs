/*
 * Asset listing the TileConfigs that TilesRegistryHelper searches by id.
 */
using UnityEngine;
using System.Collections.Generic;

public class TilesRegistry : ScriptableObject {

    public List<TileConfig> tiles;
}
