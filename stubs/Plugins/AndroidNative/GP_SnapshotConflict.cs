// Stand-in for the Android native plugin's GP_SnapshotConflict: two versions of one saved game;
// Resolve keeps the one chosen.
public class GP_SnapshotConflict
{
    public GP_Snapshot Snapshot { get; private set; }

    public GP_Snapshot ConflictingSnapshot { get; private set; }

    public void Resolve(GP_Snapshot snapshot)
    {
        GooglePlaySavedGamesManager.Store(snapshot);
    }
}
