using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asset listing every enemy by tier, for the bestiary and the saved enemy data.
/// </summary>
public class EnemyRegistry : ScriptableObject
{
    public List<EnemyConfig> enemiesTier1;
    public List<EnemyConfig> enemiesTier2;
    public List<EnemyConfig> enemiesTier3;
}
