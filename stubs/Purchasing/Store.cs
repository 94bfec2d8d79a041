// Stands in for the engine's in-app purchasing store behind QuataVik.IAPSystem (namespace as
// IAPSystem's `using UnityEngine.Purchasing`): it lists the products the game asks for with the
// description and price of its own catalogue.json, initializes one frame later, and answers
// every purchase unpaid (failed) unless a test's own code has set payNextPurchases.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Stubs;

namespace UnityEngine.Purchasing
{
    public class ProductMetadata
    {
        public string localizedDescription;
        public decimal localizedPrice;
        public string isoCurrencyCode;
        public string localizedPriceString;
    }

    public class Product
    {
        public ProductMetadata metadata;
    }

    public static class Store
    {
        /// <summary>
        /// Test-only: purchases are paid while a test's own code keeps it true; no start, setting or
        /// host command sets it, and Engine.Reset clears it.
        /// </summary>
        public static bool payNextPurchases;

        private static Dictionary<string, Product> products;

        static Store()
        {
            Engine.onReset += () =>
            {
                payNextPurchases = false;
                products = null;
            };
        }

        public static bool IsInitialized()
        {
            return products != null;
        }

        /// <summary>
        /// Ids missing from the catalogue are not sold, so GetProduct gives null for them.
        /// </summary>
        public static void Initialize(IEnumerable<string> productIds, Action onInitialized)
        {
            NextFrame.Run(() =>
            {
                Dictionary<string, ProductMetadata> catalogue = ReadCatalogue();
                products = new Dictionary<string, Product>();
                foreach (string id in productIds)
                {
                    if (catalogue.TryGetValue(id, out ProductMetadata metadata))
                    {
                        products[id] = new Product { metadata = metadata };
                    }
                }
                onInitialized();
            });
        }

        public static Product GetProduct(string id)
        {
            return products != null && products.TryGetValue(id, out Product product) ? product : null;
        }

        /// <summary>
        /// Answers one frame later whether the product was paid.
        /// </summary>
        public static void Purchase(string id, Action<bool> onDone)
        {
            bool paid = payNextPurchases && GetProduct(id) != null;
            NextFrame.Run(() =>
            {
                Debug.Log("[Store] purchase " + id + (paid ? ": paid" : ": failed, not paid"));
                onDone(paid);
            });
        }

        /// <summary>
        /// The stand-in keeps no receipts, so a restore finds nothing to give back.
        /// </summary>
        public static void RestorePurchases()
        {
            Debug.Log("[Store] restore purchases: nothing to restore");
        }

        private static Dictionary<string, ProductMetadata> ReadCatalogue()
        {
            using (Stream stream = typeof(Store).Assembly.GetManifestResourceStream("Stubs.Purchasing.catalogue.json"))
            using (StreamReader reader = new StreamReader(stream))
            {
                return JsonConvert.DeserializeObject<Dictionary<string, ProductMetadata>>(reader.ReadToEnd());
            }
        }
    }
}
