/*
 * The outcome of verifying one purchase: the server confirmed it (Success), the server denied it
 * (NotPurchased), or no answer came from the server in time (LoadError).
 */
namespace GALMEZA.Billing.Verification
{
    public enum VerificationResult
    {
        Success,
        NotPurchased,
        LoadError
    }
}
