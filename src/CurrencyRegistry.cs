/*
 * ScriptableObject asset holding the currency configs that Wallet searches by type.
 */
using System.Collections.Generic;

using UnityEngine;

[System.Serializable]
public class CurrencyRegistry : ScriptableObject
{
    public List<CurrencyConfig> configs;
}
