/*
 * The times, in seconds, that bound the verification of a purchase: ConnectTimeout for the
 * connection and TLS handshake of one attempt, VerificationTimeout for the whole verification
 * (every attempt, and the wait for the server's answer, end within it), RetryDelay between two
 * attempts for the same purchase.
 */
namespace GALMEZA.Billing.Verification
{
    public class VerificationTimers
    {
        public VerificationTimers(float connectTimeout, float verificationTimeout, float retryDelay)
        {
            ConnectTimeout = connectTimeout;
            VerificationTimeout = verificationTimeout;
            RetryDelay = retryDelay;
        }

        public float ConnectTimeout { get; private set; }
        public float VerificationTimeout { get; private set; }
        public float RetryDelay { get; private set; }
    }
}
