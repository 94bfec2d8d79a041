// Stands in for the engine's Analytics (UnityEngine.Analytics): keeps and prints each custom event; nothing is sent.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        /// <summary>
        /// Every event recorded, in order, for the host and tests to read.
        /// </summary>
        public static readonly List<string> Events = new List<string>();

        static Analytics()
        {
            Engine.onReset += Events.Clear;
        }

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData = null)
        {
            Record(Events, "Analytics: " + customEventName + (eventData == null ? "" : " " + JsonConvert.SerializeObject(eventData)));
        }

        internal static void Record(List<string> events, string line)
        {
            events.Add(line);
            Console.WriteLine(line);
        }
    }
}
