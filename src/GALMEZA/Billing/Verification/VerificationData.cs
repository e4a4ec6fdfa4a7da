/*
 * One store purchase to verify: the product id, the purchase token the store gave, and the
 * account that bought it.
 */
namespace GALMEZA.Billing.Verification
{
    public class VerificationData : IPurchaseData
    {
        public VerificationData(string productId, string token, string account)
        {
            ProductID = productId;
            Token = token;
            Account = account;
        }

        public string ProductID { get; private set; }
        public string Token { get; private set; }
        public string Account { get; private set; }
    }
}
