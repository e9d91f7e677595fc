// Stand-in for the Unity engine (UnityEngine.Analytics): events are logged, nothing is sent.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok = 0, NotInitialized = 1, AnalyticsDisabled = 2 }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName) { Debug.Log("Analytics.CustomEvent " + customEventName); return AnalyticsResult.Ok; }
        /// <summary>
        /// The event data is dropped and only the name is logged; Unity sends both to its analytics
        /// service.
        /// </summary>
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData) => CustomEvent(customEventName);
        public static AnalyticsResult Transaction(string productId, decimal amount, string currency) { Debug.Log("Analytics.Transaction " + productId + " " + amount + " " + currency); return AnalyticsResult.Ok; }
        public static AnalyticsResult Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature) => Transaction(productId, amount, currency);
    }
}
