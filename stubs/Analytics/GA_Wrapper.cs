// Stands in for GameAnalytics' wrapper (GameAnalyticsSDK.Wrapper): prints each business event; nothing is sent.
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace GameAnalyticsSDK.Wrapper
{
    public static class GA_Wrapper
    {
        public static void AddBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType, IDictionary<string, object> fields)
        {
            Debug.Log("[GameAnalytics] business " + JsonConvert.SerializeObject(new { currency, amount, itemType, itemId, cartType, fields }));
        }

        public static void AddBusinessEventWithReceipt(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string store, string signature, IDictionary<string, object> fields)
        {
            Debug.Log("[GameAnalytics] business " + JsonConvert.SerializeObject(new { currency, amount, itemType, itemId, cartType, receipt, store, signature, fields }));
        }
    }
}
