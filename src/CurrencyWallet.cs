using UnityEngine;
using System.Collections.Generic;
using System;

using QuataVik;

/// <summary>
/// Minimun added currency to the wallet is 1.
/// </summary>
[Serializable]
public class CurrencyWallet
{
    /// <summary>
    /// Name of the currency and ammount;
    /// </summary>
    public Dictionary<CurrencyType, double> currenciesDict = new Dictionary<CurrencyType, double>();

    /// <summary>
    /// Adds a zero for every enum value missing from saved data, keeping existing amounts. Wallet
    /// indexes the dictionary directly, so this must run before any lookup.
    /// </summary>
    public void Initialize()
    {
        foreach (CurrencyType currencyType in Enum.GetValues(typeof(CurrencyType)))
        {
            if (!currenciesDict.ContainsKey(currencyType))
            {
                currenciesDict.Add(currencyType, 0);
            }
        }
    }
}
