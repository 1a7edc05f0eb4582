// Stand-in for the Facebook SDK for Unity (Facebook.Unity, outside code), not the real SDK: no service is contacted.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>Initialises at once and calls back.</summary>
        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() { }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            Debug.Log("[facebook] LogPurchase " + logPurchase + " " + currency);
        }
    }
}
