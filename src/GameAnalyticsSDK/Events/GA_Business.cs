using GameAnalyticsSDK.Wrapper;
using System.Collections.Generic;

namespace GameAnalyticsSDK.Events
{
    public static class GA_Business
    {
        /// <summary>
        /// Create a new business event (using Google Play for receipt validation)
        /// </summary>
        public static void NewEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature, IDictionary<string, object> fields)
        {
            // Sends the receipt and signature with store "google_play"; amount must be a whole
            // number.
            GA_Wrapper.AddBusinessEventWithReceipt(currency, amount, itemType, itemId, cartType, receipt, "google_play", signature, fields);
        }

        /// <summary>
        /// Create a new business event
        /// </summary>
        public static void NewEvent(string currency, int amount, string itemType, string itemId, string cartType, IDictionary<string, object> fields)
        {
            // Same event without a receipt, so no store validation data is sent.
            GA_Wrapper.AddBusinessEvent(currency, amount, itemType, itemId, cartType, fields);
        }
    }
}
