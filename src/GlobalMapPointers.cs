/*
 * Keeps a pooled pointer object above each tracked Transform on the global map. AddTracking spawns
 * a pointer and stores it with its island info under the same key; Update moves each pointer every
 * frame; RemoveTracking despawns the pointer and removes both entries. The player is tracked on
 * enable and again whenever PlayerStats raises OnPlayerStart.
 */
using System.Collections.Generic;
using GALMEZA.Game.Boating.GlobalMap;
using GALMEZA.Game.Person;
using GALMEZA.Patterns;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.Singletons;
using UnityEngine;

public class GlobalMapPointers : Singleton<GlobalMapPointers>
{

    public GameObject Prefab;
    public Transform Camera;

    /// <summary>
    /// Holds the same keys as SpawnedInfos, because Update indexes SpawnedInfos by every key here
    /// and would throw if one were missing.
    /// </summary>
    public Dictionary<Transform, GameObject> SpawnedPointers = new Dictionary<Transform, GameObject>();
    public Dictionary<Transform, IslandInfo> SpawnedInfos = new Dictionary<Transform, IslandInfo>();
    /// <summary>
    /// May be null, in which case the player's pointer gets no icon, size offset or camera target.
    /// </summary>
    public IslandInfo PlayerInfo;

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Calling this repeatedly is harmless, because AddTracking skips Transforms already tracked.
    /// </summary>
    void OnEnable()
    {
        TrackPlayer();
        PlayerStats.OnPlayerStart += TrackPlayer;
    }


    void OnDisable()
    {
        PlayerStats.OnPlayerStart -= TrackPlayer;
    }

    // Update is called once per frame
    void Update()
    {
        if (SpawnedInfos != null && SpawnedPointers != null)
        {
            foreach (var elem in SpawnedPointers)
            {
                IslandInfo info = SpawnedInfos[elem.Key];
                Vector3 pointerPos = elem.Key.position;
                // A null or destroyed info fails this check, so the offset is skipped.
                if (info)
                {
                    // Moves the pointer to the centre of the island's size; for example, a size of
                    // (10, 4, 6) adds (5, 2, 3).
                    pointerPos += info.size / 2;
                }
                // This replaces the spawn position every frame, so the 25-unit upward spawn offset
                // holds only until the first Update.
                elem.Value.transform.position = pointerPos;
            }
        }
    }

    void TrackPlayer()
    {
        if (PlayerStats.Instance)
        {
            AddTracking(PlayerStats.Instance.transform, PlayerInfo);
        }
    }

    public void AddTracking(Transform tracking, IslandInfo info)
    {
        var wasSpawned = SpawnedPointers.ContainsKey(tracking);
        if (!wasSpawned)
        {
            GameObject pointer = AutoSingletonMonoBehaviour<SmartPool>.Instance.Spawn(Prefab, tracking.position + Vector3.up * 25f,
                Quaternion.identity);
            PointerUIController control = pointer.GetComponent<PointerUIController>();
            // The icon, offset and camera target are set only when both the pointer component and
            // info exist.
            if (control && info)
            {
                control.SetIcon(info.Icon);
                pointer.transform.position += info.size / 2;
                control.lookAt.TargetTargetTransform = Camera;
            }

            SpawnedPointers.Add(tracking, pointer);
            SpawnedInfos.Add(tracking, info);
        }
    }

    public void RemoveTracking(Transform tracking)
    {
        // Untracked Transforms are ignored; otherwise the pointer returns to the pool and both
        // dictionaries drop the key.
        var wasSpawned = SpawnedPointers.ContainsKey(tracking);
        if (wasSpawned)
        {
            AutoSingletonMonoBehaviour<SmartPool>.Instance.Despawn(SpawnedPointers[tracking]);
            SpawnedPointers.Remove(tracking);
            SpawnedInfos.Remove(tracking);
        }
    }
}
