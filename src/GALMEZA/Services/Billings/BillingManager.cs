/*
 * Connects the in-app purchase client, sends purchases to a remote verifier and applies verified
 * purchases to the game. AskVerify hands the verifier a product id and token, and the result comes
 * back to ListenVerificationResult. ProcessPurcachedProduct finds the ShopPivot by product name
 * and loads its ShopBalance rows. It then counts the transaction in ShopHistoryData and passes the
 * rows to ShopManager.Activate.
 */
using System;
using System.Linq.Expressions;
using GALMEZA.Billing.Verification;
using GALMEZA.Plugins.Advertise.Common;
using GALMEZA.Portable.Singletons;
using SA.Common.Pattern;
using UnityEngine;
using Debug = UnityEngine.Debug;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Shop;

namespace GALMEZA.Services.Billings
{
    public class BillingManager : SingletonMonoBehaviour<BillingManager>
    {
        [SerializeField] private BillingVerificator _verificator;


        /// <summary>
        /// Configures the verifier with timers, a server endpoint and a certificate storage, then
        /// subscribes ListenVerificationResult to its results.
        /// </summary>
        private void SetupVerificator()
        {
            var verificationTimers = new VerificationTimers(1f, 600f, 60f);
            var connectionInfo = new ConnectionInfo("203.0.113.10", 8095);
            var certificate =
                new ResourcesCertificateStorage("Certificates/cert.pfx", "CERTIFICATE_PASSWORD");
            _verificator.Setup(12, verificationTimers, connectionInfo, certificate);

            _verificator.OnVerificationResult += ListenVerificationResult;
        }

        public void AskVerify(string productId, string purchaseToken)
        {
            // Pairs the purchase with the current account from the account manager singleton
            // before writing it to the verifier.
            var verificationData = new VerificationData(productId,
                purchaseToken, Singleton<GooglePlayManager>.Instance.currentAccount);
            _verificator.WritePurchaseData(verificationData);
        }

        public static event Action<IPurchaseData> OnProductVerified;

        private void ListenVerificationResult(VerificationResult result, IPurchaseData data)
        {
            Debug.Log("[BillingManager] Verification Result: " + result);

            switch (result)
            {
                case VerificationResult.LoadError:
                    ShowVerificationDialog();
                    break;
                case VerificationResult.NotPurchased:
                    // NotPurchased resubmits the same product id and token, so the verifier is
                    // asked again with the same data.
                    AskVerify(data.ProductID, data.Token);
                    break;
                case VerificationResult.Success:
                    // Rewards are applied before OnProductVerified fires, so listeners run after
                    // the grant.
                    ProcessPurcachedProduct(data.ProductID);
                    OnProductVerified?.Invoke(data);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(result), result, null);
            }
        }

        public void ShowVerificationDialog()
        {
            // Shows the error directly when a GameDialog exists; otherwise it creates one and
            // shows the error from the creation callback.
            if (GameDialog.HasInstance)
            {
                Show(true);
            }
            else
            {
                GameDialog.CreateInstance(this, () => { Show(true); });
            }
        }

        public void Show(bool state)
        {
            // Uses the small shared dialog; Show(false) hides it but still rewrites its error
            // texts.
            var settingsDialog = GameDialog.Instance.GetDialog(GameDialog.Size.Small);
            settingsDialog.SetActive(state);
            settingsDialog.SetError("Payment Verification",
                "The payment attempt was unsuccessful. Please retry or contact support.");
            settingsDialog.SetCancelText("Close");
        }

        public static bool IsConected
        {
            get
            {
                Debug.Log("[ShopManager] PurcaseClient: " + UM_InAppPurchaseManager.Client.IsConnected);
                Debug.Log("[ShopManager]  UM_GameServiceManager IsConnected: " +
                          Singleton<UM_GameServiceManager>.Instance.ConnectionSate);

                return UM_InAppPurchaseManager.Client.IsConnected;
            }
        }

        /// <summary>
        /// Holds the callbacks that Connect queues while disconnected; it is cleared after each
        /// connection result.
        /// </summary>
        private event Action OnConnectCallback;

        public void Connect(Action callback = null)
        {
            // When already connected, the callback runs at once. Otherwise it is queued and run by
            // OnBillingConnected.
            if (IsConected)
            {
                Debug.Log("[BillingManager] Already Conected");
                callback?.Invoke();
                return;
            }

            OnConnectCallback += callback;
            UM_InAppPurchaseManager.Client.Connect();
        }

        private void OnEnable()
        {
            UM_InAppPurchaseManager.Client.OnServiceConnected += OnBillingConnected;
        }

        private void OnDisable()
        {
            UM_InAppPurchaseManager.Client.OnServiceConnected -= OnBillingConnected;
        }

        private void OnBillingConnected(UM_BillingConnectionResult result)
        {
            Debug.Log("[BillingManager] " + (result.isSuccess ? "Connected" : "Failed to connect"));
            // Queued callbacks run whether or not the connection succeeded, and are then dropped,
            // so a later Connect needs a new callback.
            OnConnectCallback?.Invoke();
            OnConnectCallback = null;
        }

        private void RestorePurchases()
        {
            // Grants each product the client already marks as purchased, then asks the client to
            // restore purchases.
            foreach (UM_InAppProduct product in UM_InAppPurchaseManager.InAppProducts)
            {
                if (UM_InAppPurchaseManager.Client.IsProductPurchased(product))
                {
                    Debug.Log("[BillingManager] -> RestorePurchases: " + product.id);
                    ProcessPurcachedProduct(product.id);
                }
            }

            UM_InAppPurchaseManager.Client.RestorePurchases();
        }

        public void ProcessPurcachedProduct(string productId)
        {
            Debug.Log("[BillingManager] -> ProcessPurcachedProduct " + productId);

            // The ShopPivot whose ShopName equals the product id links the purchase to its ShopId.
            var shopPivot = DataBaseManager.BalanceDataBase.GetRecord<ShopPivot, ShopPivot>(x => x.ShopName == productId);
            if (shopPivot == null)
            {
                Debug.Log("[BillingManager] ->  Damaged ShopPivot. Not found: " + productId);
                return;
            }

            var balance =
                DataBaseManager.BalanceDataBase.GetRecords<ShopBalance, ShopBalance>(x => x.ShopId == shopPivot.ShopId);
            if (balance == null)
            {
                Debug.Log("[BillingManager] -> Damaged ShopBalance. Not found. " + shopPivot.ShopId);
                return;
            }

            // Each purchase counts as one transaction, stamped with the current game time.
            ShopHistoryData save = new ShopHistoryData()
            {
                ShopId = shopPivot.ShopId,
                TransactionsCount = 1,
                TransactionTime = TimeManager.CurrentDateTime,
            };

            // When a row with this ShopId exists, the merge adds the new count to the cached row
            // and returns it, leaving its time unchanged; for example, a third purchase turns 2
            // into 3.
            DataBaseManager.GameDataBase.AddRecord(save, data => data.ShopId == save.ShopId, (cached, history) =>
            {
                cached.TransactionsCount += history.TransactionsCount;
                return cached;
            });

            // Activation comes last, after the purchase is recorded in history.
            ShopManager.Activate(balance);
        }
    }
}
