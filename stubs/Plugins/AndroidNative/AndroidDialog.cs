// Stand-in for the Android native plugin's AndroidDialog: a native two-button dialog. Nothing on this
// machine taps its buttons, so it stays open and ActionComplete is never raised.
using System;

public class AndroidDialog
{
    public event Action<AndroidDialogResult> ActionComplete { add { } remove { } }

    public static AndroidDialog Create(string title, string message, string yes, string no)
    {
        return new AndroidDialog();
    }
}
