/// <summary>
/// Holds the details of one failed request as four plain string fields; nothing here sets or checks
/// them, so by default each is null.
/// </summary>
public struct AmazonError
{
    /// <summary>
    /// The error code
    /// </summary>
    public string Code;

    /// <summary>
    /// The error message
    /// </summary>
    public string Message;

    /// <summary>
    /// The client-assigned request ID for the failed request
    /// </summary>
    public string RequestId;

    /// <summary>
    /// a unique ID for the account with which the request was made
    /// </summary>
    public string HostId;
};
