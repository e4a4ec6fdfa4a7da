// Stand-in for the Android native plugin's GooglePlaySavedGamesManager: the player's saved games in the
// cloud, kept here as files under persistentDataPath/snapshots (<name>.bin for the bytes, <name>.meta
// for title, change time and description). Each request answers at once through its event.
using System;
using System.Collections.Generic;
using System.IO;
using SA.Common.Pattern;
using UnityEngine;

public class GooglePlaySavedGamesManager : Singleton<GooglePlaySavedGamesManager>
{
    public static event Action<GooglePlayResult> ActionAvailableGameSavesLoaded;

    public static event Action<GP_SnapshotConflict> ActionConflict;

    public static event Action<GP_SpanshotLoadResult> ActionGameSaveLoaded;

    public static event Action<GP_SpanshotLoadResult> ActionGameSaveResult;

    static GooglePlaySavedGamesManager()
    {
        Engine.ResetHooks += () =>
        {
            ActionAvailableGameSavesLoaded = null;
            ActionConflict = null;
            ActionGameSaveLoaded = null;
            ActionGameSaveResult = null;
        };
    }

    public List<GP_SnapshotMeta> AvailableGameSaves { get; } = new List<GP_SnapshotMeta>();

    /// <summary>
    /// coverImage and playedTime are ignored here, while Google Play keeps both with a saved game.
    /// </summary>
    public void CreateNewSnapshot(string name, string description, Texture2D coverImage, byte[] data, long playedTime)
    {
        GP_Snapshot snapshot = new GP_Snapshot(new GP_SnapshotMeta(name, description, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()), data ?? new byte[0]);
        Store(snapshot);
        ActionGameSaveResult?.Invoke(new GP_SpanshotLoadResult(true, "Snapshot saved", snapshot));
    }

    // Opening a name that was never saved gives a new empty saved game, as opening with "create if missing" does.
    public void LoadSpanshotByName(string name)
    {
        GP_Snapshot snapshot = Read(name) ?? new GP_Snapshot(new GP_SnapshotMeta(name, "", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()), new byte[0]);
        ActionGameSaveLoaded?.Invoke(new GP_SpanshotLoadResult(true, "Snapshot opened", snapshot));
    }

    public void LoadAvailableSavedGames()
    {
        AvailableGameSaves.Clear();
        if (Directory.Exists(Folder))
        {
            string[] metaFiles = Directory.GetFiles(Folder, "*.meta");
            Array.Sort(metaFiles, StringComparer.Ordinal);
            foreach (string metaFile in metaFiles)
            {
                AvailableGameSaves.Add(ReadMeta(metaFile));
            }
        }

        ActionAvailableGameSavesLoaded?.Invoke(new GooglePlayResult(true, "Saved games loaded"));
    }

    // The platform's picker of saved games; no picker is shown here.
    public void ShowSavedGamesUI(string title, int maxNumberOfSavedGamesToShow, bool allowAddButton, bool allowDelete)
    {
    }

    static string Folder
    {
        get { return Path.Combine(Application.persistentDataPath, "snapshots"); }
    }

    static string FilePath(string name, string extension)
    {
        return Path.Combine(Folder, Uri.EscapeDataString(name) + extension);
    }

    internal static void Store(GP_Snapshot snapshot)
    {
        // A second save under one title overwrites the files, so nothing here raises
        // ActionConflict, which Google Play uses for clashing versions.
        Directory.CreateDirectory(Folder);
        File.WriteAllBytes(FilePath(snapshot.meta.Title, ".bin"), snapshot.bytes);
        File.WriteAllLines(FilePath(snapshot.meta.Title, ".meta"), new[]
        {
            snapshot.meta.Title,
            snapshot.meta.LastModifiedTimestamp.ToString(),
            snapshot.meta.Description ?? ""
        });
    }

    static GP_Snapshot Read(string name)
    {
        string metaFile = FilePath(name, ".meta");
        string dataFile = FilePath(name, ".bin");
        if (!File.Exists(metaFile) || !File.Exists(dataFile))
        {
            return null;
        }

        return new GP_Snapshot(ReadMeta(metaFile), File.ReadAllBytes(dataFile));
    }

    static GP_SnapshotMeta ReadMeta(string metaFile)
    {
        string[] lines = File.ReadAllLines(metaFile);
        string description = string.Join("\n", lines, 2, lines.Length - 2);
        return new GP_SnapshotMeta(lines[0], description, long.Parse(lines[1]));
    }
}
