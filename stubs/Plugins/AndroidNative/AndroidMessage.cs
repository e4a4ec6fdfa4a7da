// Stand-in for the Android native plugin's AndroidMessage: a native one-button message. Nothing on
// this machine closes it.
public class AndroidMessage
{
    public static AndroidMessage Create(string title, string message)
    {
        return new AndroidMessage();
    }
}
