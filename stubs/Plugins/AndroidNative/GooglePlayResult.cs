// Stand-in for the Android native plugin's GooglePlayResult: the outcome of a Google Play request.
using SA.Common.Models;

public class GooglePlayResult : Result
{
    public GooglePlayResult(bool succeeded, string message) : base(succeeded, message)
    {
    }
}
