// Stand-in for the BitAnalytics analytics SDK: nothing is sent; each event and transaction is
// logged as one "Analytics: ..." line.
using System.Globalization;
using UnityEngine;

namespace BitAnalytics
{
    public static class Analytics
    {
        public static void Event(string eventName)
        {
            Debug.Log("Analytics: " + eventName);
        }

        public static void Event(string eventName, float value)
        {
            Debug.Log("Analytics: " + eventName + " = " + value.ToString(CultureInfo.InvariantCulture));
        }

        public static void Transaction(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
        {
            Debug.Log("Analytics: transaction " + amount + " " + currency + " " + itemType + " " + itemId + " from " + cartType);
        }
    }
}
