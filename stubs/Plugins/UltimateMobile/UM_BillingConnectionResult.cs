// Stand-in for the Ultimate Mobile plugin's UM_BillingConnectionResult: the outcome of connecting to the store.
public class UM_BillingConnectionResult
{
    public UM_BillingConnectionResult(bool isSuccess)
    {
        this.isSuccess = isSuccess;
    }

    public bool isSuccess { get; private set; }
}
