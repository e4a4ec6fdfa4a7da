/*
 * The game's purchase-verification client. A component: BillingManager holds it as _verificator.
 * Each purchase written to it is kept in a file until the verification server has answered for it,
 * and is sent to the server, which says whether the purchase is real. The answer is reported
 * through OnVerificationResult on the main thread (from a coroutine of this component).
 *
 * Wire format (one connection per request):
 *   - TCP to ConnectionInfo.Host:Port, then TLS as client, host name ConnectionInfo.Host, showing
 *     the certificate with a private key from the ResourcesCertificateStorage. The server's
 *     certificate is accepted if it passes the system's validation for the host, or if its only
 *     fault is a chain that the system does not trust and it chains to a certificate held in the
 *     storage (the name must match the host either way).
 *   - The client sends one line of UTF-8 JSON ended by "\n":
 *       {"ApplicationID":12,"ProductID":"<product id>","Token":"<purchase token>","Account":"<account>"}
 *   - The server answers one line of UTF-8 JSON ended by "\n", then closes:
 *       {"Result":"Success"}        the purchase is real
 *       {"Result":"NotPurchased"}   the purchase is not real
 *   Anything else (no connection, a TLS failure, another answer, a closed connection) is no answer.
 *
 * Timing (VerificationTimers): connecting and the TLS handshake get ConnectTimeout; a failed
 * attempt is tried again RetryDelay after it began; when VerificationTimeout has passed since the
 * purchase was written (or read back at Setup) with no answer, LoadError is reported. The server
 * may take up to the rest of that time to answer. Attempts for one purchase are RetryDelay apart,
 * also when it is written again after an answer.
 *
 * Pending purchases: Application.persistentDataPath/PendingPurchases.txt, one line of JSON a
 * purchase: {"ProductID":"...","Token":"...","Account":"..."}. WritePurchaseData adds (or, for a
 * known token, replaces) a line; a server answer (Success or NotPurchased) removes it; after
 * LoadError it stays, and Setup verifies every purchase in the file again (at the next start).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace GALMEZA.Billing.Verification
{
    public class BillingVerificator : MonoBehaviour
    {
        private const string PendingFileName = "PendingPurchases.txt";

        private int _applicationId;
        private VerificationTimers _timers;
        private ConnectionInfo _connectionInfo;
        private ResourcesCertificateStorage _certificateStorage;
        private bool _isSetup;

        private List<VerificationData> _pending;
        private readonly HashSet<string> _running = new HashSet<string>();
        private readonly Dictionary<string, float> _lastAttempts = new Dictionary<string, float>();

        public event Action<VerificationResult, IPurchaseData> OnVerificationResult;

        public void Setup(int applicationId, VerificationTimers timers, ConnectionInfo connectionInfo,
            ResourcesCertificateStorage certificateStorage)
        {
            _applicationId = applicationId;
            _timers = timers;
            _connectionInfo = connectionInfo;
            _certificateStorage = certificateStorage;
            _isSetup = true;

            foreach (var data in Pending.ToArray())
            {
                StartVerification(data);
            }
        }

        public void WritePurchaseData(VerificationData data)
        {
            var index = Pending.FindIndex(x => x.Token == data.Token);
            if (index >= 0)
            {
                Pending[index] = data;
            }
            else
            {
                Pending.Add(data);
            }

            SavePending();

            if (_isSetup)
            {
                StartVerification(data);
            }
        }

        private void StartVerification(VerificationData data)
        {
            if (_running.Add(Key(data)))
            {
                StartCoroutine(Verify(data));
            }
        }

        private IEnumerator Verify(VerificationData data)
        {
            // Results never come inside Setup or WritePurchaseData.
            yield return null;

            var key = Key(data);
            var deadline = Time.realtimeSinceStartup + _timers.VerificationTimeout;
            while (true)
            {
                float lastAttempt;
                if (_lastAttempts.TryGetValue(key, out lastAttempt))
                {
                    var nextAttempt = lastAttempt + _timers.RetryDelay;
                    while (Time.realtimeSinceStartup < nextAttempt && Time.realtimeSinceStartup < deadline)
                    {
                        yield return null;
                    }
                }

                if (Time.realtimeSinceStartup >= deadline)
                {
                    _running.Remove(key);
                    OnVerificationResult?.Invoke(VerificationResult.LoadError, data);
                    yield break;
                }

                _lastAttempts[key] = Time.realtimeSinceStartup;
                var exchange = StartExchange(data, deadline - Time.realtimeSinceStartup);
                do
                {
                    yield return null;
                } while (!exchange.IsCompleted && Time.realtimeSinceStartup < deadline);

                VerificationResult result;
                if (exchange.Status == TaskStatus.RanToCompletion && TryReadAnswer(exchange.Result, out result))
                {
                    Pending.RemoveAll(x => Key(x) == key);
                    SavePending();
                    _running.Remove(key);
                    OnVerificationResult?.Invoke(result, data);
                    yield break;
                }
            }
        }

        private Task<string> StartExchange(VerificationData data, float secondsLeft)
        {
            X509Certificate2Collection certificates;
            try
            {
                certificates = _certificateStorage.Certificates;
            }
            catch (Exception e)
            {
                return Task.FromException<string>(e);
            }

            if (certificates == null)
            {
                return Task.FromException<string>(new FileNotFoundException("No certificate in the storage."));
            }

            var request = JsonUtility.ToJson(new Request
            {
                ApplicationID = _applicationId,
                ProductID = data.ProductID,
                Token = data.Token,
                Account = data.Account
            });
            var connection = _connectionInfo;
            var connectTimeout = TimeSpan.FromSeconds(Math.Max(0f, _timers.ConnectTimeout));
            var timeout = TimeSpan.FromSeconds(Math.Max(0f, secondsLeft));
            return Task.Run(() => Exchange(connection, certificates, request, connectTimeout, timeout));
        }

        private static async Task<string> Exchange(ConnectionInfo connection, X509Certificate2Collection certificates,
            string request, TimeSpan connectTimeout, TimeSpan timeout)
        {
            using (var cancel = new CancellationTokenSource(timeout))
            using (var connectCancel = CancellationTokenSource.CreateLinkedTokenSource(cancel.Token))
            using (var client = new TcpClient())
            {
                connectCancel.CancelAfter(connectTimeout);
                await client.ConnectAsync(connection.Host, connection.Port, connectCancel.Token);

                using (var ssl = new SslStream(client.GetStream(), false))
                {
                    var options = new SslClientAuthenticationOptions
                    {
                        TargetHost = connection.Host,
                        ClientCertificates = ClientCertificates(certificates),
                        RemoteCertificateValidationCallback = (sender, certificate, chain, errors) =>
                            IsServerTrusted(certificates, certificate, chain, errors)
                    };
                    await ssl.AuthenticateAsClientAsync(options, connectCancel.Token);

                    var line = Encoding.UTF8.GetBytes(request + "\n");
                    await ssl.WriteAsync(line, 0, line.Length, cancel.Token);
                    await ssl.FlushAsync(cancel.Token);

                    using (var reader = new StreamReader(ssl, new UTF8Encoding(false)))
                    {
                        return await reader.ReadLineAsync(cancel.Token);
                    }
                }
            }
        }

        private static X509CertificateCollection ClientCertificates(X509Certificate2Collection certificates)
        {
            var result = new X509CertificateCollection();
            foreach (var certificate in certificates)
            {
                if (certificate.HasPrivateKey)
                {
                    result.Add(certificate);
                }
            }

            return result;
        }

        private static bool IsServerTrusted(X509Certificate2Collection certificates, X509Certificate certificate,
            X509Chain chain, SslPolicyErrors errors)
        {
            if (errors == SslPolicyErrors.None)
            {
                return true;
            }

            if (errors != SslPolicyErrors.RemoteCertificateChainErrors || certificate == null)
            {
                return false;
            }

            using (var ownChain = new X509Chain())
            {
                ownChain.ChainPolicy.TrustMode = X509ChainTrustMode.CustomRootTrust;
                ownChain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                ownChain.ChainPolicy.CustomTrustStore.AddRange(certificates);
                if (chain != null)
                {
                    foreach (var element in chain.ChainElements)
                    {
                        ownChain.ChainPolicy.ExtraStore.Add(element.Certificate);
                    }
                }

                return ownChain.Build(certificate as X509Certificate2 ?? new X509Certificate2(certificate));
            }
        }

        private static bool TryReadAnswer(string line, out VerificationResult result)
        {
            result = VerificationResult.LoadError;
            if (string.IsNullOrEmpty(line))
            {
                return false;
            }

            Answer answer;
            try
            {
                answer = JsonUtility.FromJson<Answer>(line);
            }
            catch (Exception)
            {
                return false;
            }

            if (answer == null)
            {
                return false;
            }

            switch (answer.Result)
            {
                case "Success":
                    result = VerificationResult.Success;
                    return true;
                case "NotPurchased":
                    result = VerificationResult.NotPurchased;
                    return true;
                default:
                    return false;
            }
        }

        private static string Key(VerificationData data)
        {
            return data.Token ?? string.Empty;
        }

        private static string PendingPath
        {
            get { return Path.Combine(Application.persistentDataPath, PendingFileName); }
        }

        private List<VerificationData> Pending
        {
            get
            {
                if (_pending == null)
                {
                    _pending = new List<VerificationData>();
                    if (File.Exists(PendingPath))
                    {
                        foreach (var line in File.ReadAllLines(PendingPath))
                        {
                            if (string.IsNullOrWhiteSpace(line))
                            {
                                continue;
                            }

                            var stored = JsonUtility.FromJson<StoredPurchase>(line);
                            _pending.Add(new VerificationData(stored.ProductID, stored.Token, stored.Account));
                        }
                    }
                }

                return _pending;
            }
        }

        private void SavePending()
        {
            var lines = new List<string>();
            foreach (var data in Pending)
            {
                lines.Add(JsonUtility.ToJson(new StoredPurchase
                {
                    ProductID = data.ProductID,
                    Token = data.Token,
                    Account = data.Account
                }));
            }

            File.WriteAllLines(PendingPath, lines);
        }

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

        [Serializable]
        private class StoredPurchase
        {
            public string ProductID;
            public string Token;
            public string Account;
        }
    }
}
