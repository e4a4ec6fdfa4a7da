/*
 * Debug spawner that keeps exactly Count pooled copies of the prefab named PrefabName at random
 * points in a game zone. The paired UI sets Count and PrefabName, then calls Respawn.
 */
using GALMEZA.Portable.Pool;
using GALMEZA.Patterns;
using GALMEZA.Portable.Singletons;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class GPUSpawner : Singleton<GPUSpawner>
{
    public GPUSpawnerUIContoller _UiContoller;
    public GameZone _spawnZone;
    public List<GameObject> _spawned = new List<GameObject>();
    public GameObject[] _possiblePrefabs;
    public string PrefabName;
    public int Count;

    private void Start()
    {
        _UiContoller.InitializeDropDown(_possiblePrefabs);
    }

    public void Respawn()
    {
        // Only creates objects for missing slots, so objects that already exist keep their old
        // prefab after PrefabName changes.
        for (int i = 0; i < Count; i++)
        {
            if (_spawned.Count <= i)
            {
                _spawned.Add(AutoSingletonMonoBehaviour<SmartPool>.Instance.Spawn(_possiblePrefabs.FirstOrDefault(x=>x.name == PrefabName), _spawnZone.GetRandomPosition(), default(Quaternion)));
            }
        }

        // Surplus objects are despawned and nulled rather than removed, so indices do not shift
        // mid-loop; with 5 spawned and Count 3, indices 3 and 4 go.
        for (int i = 0; i < _spawned.Count; i++)
        {
            if (i >= Count)
            {
                AutoSingletonMonoBehaviour<SmartPool>.Instance.Despawn(_spawned[i]);
                _spawned[i] = null;
            }
        }

        // Compacts the list after the surplus slots were cleared.
        _spawned.RemoveAll(x => x == null);
    }
}
