/*
 * Loads the tiles registry from Resources on first use and caches it in a static field. It then
 * finds tiles by a linear search over the registry's list.
 */
using UnityEngine;


public class TilesRegistryHelper {

    static TilesRegistry tilesRegistry;

    public static TilesRegistry Registry() {
        if (tilesRegistry == null) {
            tilesRegistry = Resources.Load(Paths.TILES_CONFIGS_PATH + "TilesRegistry") as TilesRegistry;
        }
        return tilesRegistry;
    }

    public static TileConfig GetTile(string id) {
        foreach (TileConfig tile in Registry().tiles) {
            if (tile.id.Equals(id)) {
                return tile;
            }
        }

        // Returns null when no tile id matches; with duplicate ids, the first match in list order
        // wins.
        return null;
    }
}
