// Stands in for the engine's Analytics (UnityEngine.Analytics): prints each custom event; nothing is sent.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData = null)
        {
            Debug.Log("[Analytics] " + customEventName + (eventData == null ? "" : " " + JsonConvert.SerializeObject(eventData)));
        }
    }
}
