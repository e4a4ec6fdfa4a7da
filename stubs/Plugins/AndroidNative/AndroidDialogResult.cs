// Stand-in for the Android native plugin's AndroidDialogResult: the button that closed a dialog.
public enum AndroidDialogResult
{
    YES,
    NO
}
