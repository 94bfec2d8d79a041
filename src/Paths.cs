/// <summary>
/// Resources folders of the assets that the registry helpers load by name.
/// </summary>
public static class Paths
{
    public const string ENEMIES_PATH = "Prefabs/Enemies/";
    public const string ENEMY_CONFIGS_PATH = "Configs/Enemies/";
    public const string CHESTS_CONFIGS_PATH = "Configs/Chests/";
    public const string TILES_CONFIGS_PATH = "Configs/Tiles/";
    public const string SPELL_CONFIGS_PATH = "Configs/Spells/";
    public const string SPELLSCHOOL_CONFIGS_PATH = "Configs/SpellSchools/";
}
