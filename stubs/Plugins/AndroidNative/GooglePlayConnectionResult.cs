// Stand-in for the Android native plugin's GooglePlayConnectionResult: the outcome of a sign-in (code 0 is success).
public class GooglePlayConnectionResult
{
    public GooglePlayConnectionResult(int code)
    {
        this.code = code;
    }

    public int code { get; private set; }

    public bool IsSuccess
    {
        get { return code == 0; }
    }
}
