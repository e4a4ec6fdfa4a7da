// Stand-in for the Android native plugin's GooglePurchaseTemplate: the store's record of a paid purchase.
public class GooglePurchaseTemplate
{
    public GooglePurchaseTemplate(string signature)
    {
        Signature = signature;
    }

    public string Signature { get; private set; }
}
