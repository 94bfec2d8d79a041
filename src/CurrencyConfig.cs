/*
 * ScriptableObject asset pairing a currency type with its display name and icon.
 */
using UnityEngine;

using QuataVik;

[System.Serializable]
public class CurrencyConfig : ScriptableObject
{
    public CurrencyType type;
    public string currencyName;
    public Sprite icon;
}
