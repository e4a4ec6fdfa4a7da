/*
 * A purchase as the verification reports it: the store's product id and the purchase token.
 */
namespace GALMEZA.Billing.Verification
{
    public interface IPurchaseData
    {
        string ProductID { get; }
        string Token { get; }
    }
}
