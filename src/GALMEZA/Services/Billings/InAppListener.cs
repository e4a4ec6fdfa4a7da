/*
 * Receives finished-purchase events from the purchase client while enabled. For successful ones it
 * grants the product through BillingManager and then raises OnProductProcessed. An event carrying
 * the same Android signature as the one before it is dropped.
 */
using System;
using GALMEZA.Portable.Singletons;
using UnityEngine;

namespace GALMEZA.Services.Billings
{
    public class InAppListener : SingletonMonoBehaviour<InAppListener>
    {
        /// <summary>
        /// Only the most recent Android signature is kept, in memory.
        /// </summary>
        private string LastSignature;

        private void OnEnable()
        {
            UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFinishedHandler;
        }

        private void OnDisable()
        {
            UM_InAppPurchaseManager.Client.OnPurchaseFinished -= OnPurchaseFinishedHandler;
        }

        private void OnPurchaseFinishedHandler(UM_PurchaseResult result)
        {
            string transactionId = result.TransactionId;

            Debug.Log("[InAppListener] transactionId ." + transactionId);

            var androidInfo = result.Google_PurchaseInfo;
            if (androidInfo != null)
            {
                if (LastSignature == androidInfo.Signature)
                {
                    Debug.Log("[InAppListener] Block by Signature. " + androidInfo.Signature);
                    return;
                }

                // The signature is recorded before the success check, so a failed result that has
                // a signature also blocks a repeat of it.
                LastSignature = result.Google_PurchaseInfo.Signature;
            }

            Debug.Log(String.Format("[InAppListener] -> OnPurchaseFinished Id: {0} | Result: {1} | IsProductPurchased {2} ",
                    result.product.id, result.isSuccess, UM_InAppPurchaseManager.Client.IsProductPurchased(result.product)));
            if (result.isSuccess)
            {
                ProcessPurchasedProduct(result);
            }
        }

        public static event Action<UM_PurchaseResult> OnProductProcessed;

        public void ProcessPurchasedProduct(UM_PurchaseResult result)
        {
            // Rewards are applied before OnProductProcessed fires.
            BillingManager.Instance.ProcessPurcachedProduct(result.product.id);
            OnProductProcessed?.Invoke(result);
        }
    }
}
