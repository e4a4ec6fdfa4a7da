// Stand-in for the Ultimate Mobile plugin's UM_PurchaseResult: the outcome of a purchase; a refused
// purchase has no transaction and no store record.
public class UM_PurchaseResult
{
    public UM_PurchaseResult(UM_InAppProduct product, bool isSuccess, string transactionId, GooglePurchaseTemplate purchaseInfo)
    {
        this.product = product;
        this.isSuccess = isSuccess;
        TransactionId = transactionId;
        Google_PurchaseInfo = purchaseInfo;
    }

    public UM_InAppProduct product { get; private set; }

    public bool isSuccess { get; private set; }

    public string TransactionId { get; private set; }

    public GooglePurchaseTemplate Google_PurchaseInfo { get; private set; }
}
