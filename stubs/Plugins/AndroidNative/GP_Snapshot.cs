// Stand-in for the Android native plugin's GP_Snapshot: a saved game, its meta data and its bytes.
public class GP_Snapshot
{
    public GP_Snapshot(GP_SnapshotMeta meta, byte[] bytes)
    {
        this.meta = meta;
        this.bytes = bytes;
    }

    public GP_SnapshotMeta meta { get; private set; }

    public byte[] bytes { get; private set; }
}
