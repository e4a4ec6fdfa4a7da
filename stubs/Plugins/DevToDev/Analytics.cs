// Stand-in for the DevToDev SDK's DevToDev.Analytics: each analytics call is written to the log with its values.
using UnityEngine;

namespace DevToDev
{
    /// <summary>
    /// These methods only write to the log and send nothing over the network, unlike the SDK, which
    /// reports them to the DevToDev service.
    /// </summary>
    public static class Analytics
    {
        public static void StartSession()
        {
            Debug.Log("[DevToDev] StartSession");
        }

        public static void EndSession()
        {
            Debug.Log("[DevToDev] EndSession");
        }

        public static void CustomEvent(string eventName, CustomEventParams eventParams)
        {
            Debug.Log("[DevToDev] CustomEvent " + eventName + ": " + eventParams);
        }

        public static void InAppPurchase(string purchaseId, string purchaseType, int purchaseAmount, int purchasePrice, string purchaseCurrency)
        {
            Debug.Log("[DevToDev] InAppPurchase " + purchaseId + " (" + purchaseType + ") x" + purchaseAmount + " for " + purchasePrice + " " + purchaseCurrency);
        }

        public static void RealPayment(string paymentId, float inAppPrice, string inAppName, string inAppCurrencyISOCode)
        {
            Debug.Log("[DevToDev] RealPayment " + paymentId + ": " + inAppName + " for " + inAppPrice + " " + inAppCurrencyISOCode);
        }
    }
}
