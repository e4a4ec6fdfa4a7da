// Stand-in for the Android native plugin's GP_SpanshotLoadResult: the outcome of saving or opening a saved game.
public class GP_SpanshotLoadResult : GooglePlayResult
{
    public GP_SpanshotLoadResult(bool succeeded, string message, GP_Snapshot snapshot) : base(succeeded, message)
    {
        Snapshot = snapshot;
    }

    public GP_Snapshot Snapshot { get; private set; }

    public bool isSuccess
    {
        get { return IsSucceeded; }
    }
}
