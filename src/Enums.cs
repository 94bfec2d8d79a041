/// <summary>
/// Shared game enums for seasons, enemy tiers, item rarity, item properties and spell schools,
/// where None marks no value.
/// </summary>
public enum Season
{
    None,
    Season1,
    Season2
}

public enum EnemyTier
{
    None,
    Tier1,
    Tier2,
    Tier3,
    TierAdd1,
    TierAdd2,
    TierBoss
}

public enum ItemType
{
    Common,
    Rare,
    Epic,
    Legendary,
    /// <summary>
    /// None sits at 100, away from the ordinal values.
    /// </summary>
    None = 100
}

public enum ItemPropertyType
{
    Damage,
    CritChance,
    CritDamage,
    CoinsOnHit,
    GemsOnKill,
    PhysicalSchoolDamage,
    ArcaneSchoolDamage,
    FireSchoolDamage,
    ColdSchoolDamage,
    LightningSchoolDamage,
    PoisonSchoolDamage,
    None = 100
}

public enum SpellSchoolType
{
    Phyisical,
    Arcane,
    Fire,
    Cold,
    Lightning,
    Poison,
    None
}
