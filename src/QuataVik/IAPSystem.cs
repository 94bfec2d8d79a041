using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace QuataVik
{
    /// <summary>
    /// Persistent front of the store: lists the game's products and applies a product's
    /// ProductPurchase once the store reports it paid.
    /// </summary>
    public class IAPSystem : MonoBehaviour
    {
        public static IAPSystem Instance { get; private set; }

        public List<ProductConfig> gameProducts;
        public List<IAPProductConfig> IAPProducts;

        public delegate void OnUnityIAPInitialize();
        public event OnUnityIAPInitialize onUnityIAPInitialize;

        /// <summary>
        /// Raised after every purchase attempt, paid or not, so the buy buttons turn back on.
        /// </summary>
        public delegate void OnUnityIAPDone();
        public event OnUnityIAPDone onUnityIAPDone;

        private void Awake()
        {
            if (Instance != null)
            {
                DestroyImmediate(gameObject);
                return;
            }

            Instance = this;
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// In Start so the product lists set on the scene object are complete.
        /// </summary>
        private void Start()
        {
            List<string> ids = new List<string>();
            gameProducts.ForEach(p => ids.Add(p.productId));
            IAPProducts.ForEach(p => ids.Add(p.productId));
            Store.Initialize(ids, OnInitialized);
        }

        private void OnInitialized()
        {
            if (onUnityIAPInitialize != null) onUnityIAPInitialize();
        }

        public bool IsInitialized()
        {
            return Store.IsInitialized();
        }

        /// <summary>
        /// Null until the store is initialized, and for ids the store does not sell.
        /// </summary>
        public Product GetProduct(string productId)
        {
            return Store.GetProduct(productId);
        }

        public void BuyProductID(string productId)
        {
            Store.Purchase(productId, paid => OnPurchaseDone(productId, paid));
        }

        public void RestorePurchases()
        {
            Store.RestorePurchases();
        }

        private void OnPurchaseDone(string productId, bool paid)
        {
            if (paid)
            {
                ProductConfig config = gameProducts.Find(p => p.productId == productId) ?? IAPProducts.Find(p => p.productId == productId);
                config.CreatePurchase().ApplyPurchase();
                // Saved at once so a paid reward is not lost if the app closes.
                PersistentDataSync.Instance.SaveData();
            }

            if (onUnityIAPDone != null) onUnityIAPDone();
        }
    }
}
