// Stand-in for the Android native plugin's GP_SnapshotMeta: a saved game's title, description and
// last change (milliseconds since 1970, UTC).
public class GP_SnapshotMeta
{
    public GP_SnapshotMeta(string title, string description, long lastModifiedTimestamp)
    {
        Title = title;
        Description = description;
        LastModifiedTimestamp = lastModifiedTimestamp;
    }

    public string Title { get; private set; }

    public string Description { get; private set; }

    public long LastModifiedTimestamp { get; private set; }
}
