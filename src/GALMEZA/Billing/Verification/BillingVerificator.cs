/*
 * The game's purchase-verification client, a component that BillingManager holds as _verificator.
 * Each purchase written to it is checked once with the verification server: TLS to
 * ConnectionInfo.Host:Port showing the storage's certificates, one line of JSON out
 * ({"ApplicationID":..,"ProductID":..,"Token":..,"Account":..}) and one line back
 * ({"Result":"Success"} or {"Result":"NotPurchased"}). No answer within VerificationTimeout is
 * LoadError. A check begins no sooner than RetryDelay after the one before it. The result is
 * reported through OnVerificationResult from a coroutine of this component.
 */
using System;
using System.Collections;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace GALMEZA.Billing.Verification
{
    public class BillingVerificator : MonoBehaviour
    {
        private int _applicationId;
        private VerificationTimers _timers;
        private ConnectionInfo _connectionInfo;
        private ResourcesCertificateStorage _certificateStorage;
        /// <summary>
        /// float.MinValue plus any RetryDelay stays far below realtimeSinceStartup, so the first
        /// check starts without waiting.
        /// </summary>
        private float _lastCheck = float.MinValue;

        public event Action<VerificationResult, IPurchaseData> OnVerificationResult;

        /// <summary>
        /// Setup must run before WritePurchaseData, because Verify reads _timers and Exchange reads
        /// the connection and certificates.
        /// </summary>
        public void Setup(int applicationId, VerificationTimers timers, ConnectionInfo connectionInfo,
            ResourcesCertificateStorage certificateStorage)
        {
            _applicationId = applicationId;
            _timers = timers;
            _connectionInfo = connectionInfo;
            _certificateStorage = certificateStorage;
        }

        public void WritePurchaseData(VerificationData data)
        {
            // Each call starts its own coroutine, so several purchases can wait at once.
            StartCoroutine(Verify(data));
        }

        private IEnumerator Verify(VerificationData data)
        {
            // realtimeSinceStartup ignores timeScale. _lastCheck is set in the same step that
            // leaves this wait, so purchases waiting together pass one per RetryDelay.
            while (Time.realtimeSinceStartup < _lastCheck + _timers.RetryDelay)
            {
                yield return null;
            }

            _lastCheck = Time.realtimeSinceStartup;
            var request = JsonUtility.ToJson(new Request
            {
                ApplicationID = _applicationId,
                ProductID = data.ProductID,
                Token = data.Token,
                Account = data.Account
            });
            // Exchange runs on the thread pool. The coroutine polls it each frame, so the event is
            // raised on the main thread.
            var exchange = Task.Run(() => Exchange(request));
            while (!exchange.IsCompleted)
            {
                yield return null;
            }

            // A fault, a cancellation, a null or empty line, or any other Result value leaves the
            // result as LoadError.
            var result = VerificationResult.LoadError;
            if (exchange.Status == TaskStatus.RanToCompletion && !string.IsNullOrEmpty(exchange.Result))
            {
                var answer = JsonUtility.FromJson<Answer>(exchange.Result);
                if (answer != null && answer.Result == "Success")
                {
                    result = VerificationResult.Success;
                }
                else if (answer != null && answer.Result == "NotPurchased")
                {
                    result = VerificationResult.NotPurchased;
                }
            }

            OnVerificationResult?.Invoke(result, data);
        }

        private async Task<string> Exchange(string request)
        {
            // cancel bounds the whole exchange. connectCancel is linked to it and also fires at
            // ConnectTimeout. With VerificationTimeout 10 and ConnectTimeout 3, connecting plus
            // the handshake must finish within 3 seconds, and the reply within 10.
            using (var cancel = new CancellationTokenSource(TimeSpan.FromSeconds(_timers.VerificationTimeout)))
            using (var connectCancel = CancellationTokenSource.CreateLinkedTokenSource(cancel.Token))
            using (var client = new TcpClient())
            {
                connectCancel.CancelAfter(TimeSpan.FromSeconds(_timers.ConnectTimeout));
                await client.ConnectAsync(_connectionInfo.Host, _connectionInfo.Port, connectCancel.Token);
                // With leaveInnerStreamOpen false, disposing the SslStream also closes the network
                // stream.
                using (var ssl = new SslStream(client.GetStream(), false))
                {
                    var options = new SslClientAuthenticationOptions
                    {
                        TargetHost = _connectionInfo.Host,
                        ClientCertificates = _certificateStorage.Certificates
                    };
                    await ssl.AuthenticateAsClientAsync(options, connectCancel.Token);
                    // The trailing newline ends the one request line.
                    var line = Encoding.UTF8.GetBytes(request + "\n");
                    await ssl.WriteAsync(line, 0, line.Length, cancel.Token);
                    using (var reader = new StreamReader(ssl, new UTF8Encoding(false)))
                    {
                        // ReadLineAsync returns null if the stream ends first, and Verify counts
                        // that as LoadError.
                        return await reader.ReadLineAsync(cancel.Token);
                    }
                }
            }
        }

        /// <summary>
        /// JsonUtility writes field names as keys, so these field names are the request's JSON
        /// keys.
        /// </summary>
        [Serializable]
        private class Request
        {
            public int ApplicationID;
            public string ProductID;
            public string Token;
            public string Account;
        }

        [Serializable]
        private class Answer
        {
            public string Result;
        }
    }
}
