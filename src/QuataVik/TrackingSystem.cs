/*
 * Persistent singleton that forwards custom analytics events to Unity Analytics; a second instance
 * destroys its own object in Awake.
 */
using QuataVik;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;


namespace QuataVik
{
    public class TrackingSystem : MonoBehaviour
    {
        public static TrackingSystem Instance { get; private set; }

        private void Awake()
        {
            if (Instance != null)
            {
                DestroyImmediate(this.gameObject);
                return;
            }

            Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }

        public void SendEvent(string id)
        {
            Analytics.CustomEvent(id);
        }

        public void SendEvent(string id, object param)
        {
            // The event id is also the parameter's key, so SendEvent("level", 3) sends event level
            // with {level: 3}.
            Analytics.CustomEvent(id, new Dictionary<string, object>{
            {id, param}
          });
        }
    }
}
