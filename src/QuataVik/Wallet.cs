/*
 * Persistent singleton that holds the player's balances and reports changes through one event per
 * currency type. Balances live in the saved game data's currency wallet, so Awake needs
 * PersistentDataSync ready, and Initialize gives every enum value a key before any lookup.
 * Purchases and additions change the dictionary and then raise only that currency's event, while a
 * delayed first broadcast raises all three. Display names, icons and TextMeshPro sprite tags come
 * from the currency registry.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using QuataVik;

namespace QuataVik
{
    [System.Serializable]
    public class Wallet : MonoBehaviour
    {
        public delegate void OnCurrencyUpdate();

        public event OnCurrencyUpdate onCurrencyType0Update;
        public event OnCurrencyUpdate onCurrencyType1Update;
        public event OnCurrencyUpdate onCurrencyType2Update;

        public Transform currency0_target;
        public Transform currency1_target;

        public CurrencyRegistry currencyRegistry;

        private CurrencyWallet currencyWallet;

        public static Wallet Instance { get; private set; }

        void Awake()
        {
            if (Instance != null)
            {
                DestroyImmediate(this.gameObject);
                return;
            }

            Instance = this;
            DontDestroyOnLoad(this.gameObject);

            currencyWallet = PersistentDataSync.Instance.GameData().currencyWallet;
            currencyWallet.Initialize();

            // Waiting 0.1 s lets listeners that subscribe in their own Start receive the loaded
            // balances.
            StartCoroutine("UpdateFirstTime");
        }

        IEnumerator UpdateFirstTime()
        {
            yield return new WaitForSeconds(0.1f);
            UpdateCurrencies();
        }

        /// <summary>
        /// Example: with 100, buying 30 leaves 70 and raises the event; buying 120 returns false
        /// and changes nothing.
        /// </summary>
        public bool TryPurchase(CurrencyType currencyType, double amount)
        {
            double currentAmount = currencyWallet.currenciesDict[currencyType];

            if (CanAfford(currencyType, amount))
            {
                currencyWallet.currenciesDict[currencyType] = currentAmount - amount;
                UpdateCurrency(currencyType);
                return true;
            }

            return false;
        }

        public void AddCurrency(CurrencyType currencyType, double amount = 1)
        {
            // Amounts below 1, including 0.5, zero and negatives, are ignored silently; 1.5 is
            // added in full.
            if (amount < 1)
            {
                return;
            }

            currencyWallet.currenciesDict[currencyType] += amount;
            UpdateCurrency(currencyType);
        }

        void UpdateCurrency(CurrencyType type)
        {
            // Only the changed type's event fires; types without a case raise nothing.
            switch (type)
            {
                case CurrencyType.Type_0:
                    if (onCurrencyType0Update != null)
                    {
                        onCurrencyType0Update();
                    }
                    break;
                case CurrencyType.Type_1:
                    if (onCurrencyType1Update != null)
                    {
                        onCurrencyType1Update();
                    }
                    break;
                case CurrencyType.Type_2:
                    if (onCurrencyType2Update != null)
                    {
                        onCurrencyType2Update();
                    }
                    break;
                default:
                    break;
            }
        }

        void UpdateCurrencies()
        {
            if (onCurrencyType0Update != null)
            {
                onCurrencyType0Update();
            }

            if (onCurrencyType1Update != null)
            {
                onCurrencyType1Update();
            }

            if (onCurrencyType2Update != null)
            {
                onCurrencyType2Update();
            }
        }

        public bool CanAfford(CurrencyType currencyType, double amount)
        {
            // Equal counts as affordable, so spending exactly the balance leaves 0.
            if (currencyWallet.currenciesDict[currencyType] >= amount)
            {
                return true;
            }

            return false;
        }

        public double GetCurrencyAmount(CurrencyType currencyType)
        {
            return currencyWallet.currenciesDict[currencyType];
        }

        public CurrencyConfig CurrencyConfig(CurrencyType t)
        {
            foreach (CurrencyConfig config in currencyRegistry.configs)
            {
                if (config.type == t)
                    return config;
            }
            Debug.LogWarning("[QuataVik] Wallet - CurrencyType is not in the Currency Registry");
            // Unknown types fall back to the first config; an empty list makes this index throw.
            return currencyRegistry.configs[0];
        }

        public string CurrencyName(CurrencyType t)
        {
            return CurrencyConfig(t).currencyName;
        }

        public Sprite GetIconForCurrency(CurrencyType t)
        {
            foreach (CurrencyConfig config in currencyRegistry.configs)
            {
                // Unlike CurrencyConfig, a missing type gives null here rather than the first
                // config.
                if (config.type.Equals(t))
                    return config.icon;
            }
            return null;
        }

        public string GetCurrencyIconAssets60ToString(CurrencyType t)
        {
            // Builds a TextMeshPro inline sprite tag, so the currency name must match a sprite
            // name in the currencies_60 asset.
            return "<sprite=\"currencies_60\" name=\"" + CurrencyName(t) + "\">";
        }

        public string GetCurrencyIconAssets100ToString(CurrencyType t)
        {
            return "<sprite=\"currencies_100\" name=\"" + CurrencyName(t) + "\">";
        }

        public void Reset()
        {
            // Keys are copied first because the loop writes dictionary values while iterating;
            // each balance is spent in full, which zeroes it and raises its event.
            List<CurrencyType> currencyTypes = new List<CurrencyType>(currencyWallet.currenciesDict.Keys);
            foreach (CurrencyType currencyType in currencyTypes)
            {
                TryPurchase(currencyType, currencyWallet.currenciesDict[currencyType]);
            }
        }
    }
}
