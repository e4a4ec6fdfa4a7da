/*
 * Holds one prefab's instances in two lists, spawned and despawned, and moves objects between
 * them. Spawn reuses the first non-null despawned object with a matching name or instantiates a
 * new one; Despawn deactivates an object and parks it under the root transform. The batch returns
 * iterate a snapshot of the spawned list because Despawn changes it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GALMEZA.Portable.Pool
{
    using GALMEZA.Portable.Singletons;
    using System.Linq;
    using UnityEngine.Assertions;

    public class Pool
    {
        public GameObject prefab;
        public Transform root;
        /// <summary>
        /// An object is in exactly one of these lists when it goes through Spawn and Despawn;
        /// destroyed objects stay as null entries.
        /// </summary>
        public List<GameObject> spawned = new List<GameObject>();
        public List<GameObject> despawned = new List<GameObject>();
        private string _poolName = string.Empty;

        public Pool(GameObject prefab, Transform root)
        {
            this.root = root;
            this.prefab = prefab;
            this._poolName = prefab.name;
        }

        public string poolName
        {
            get
            {
                // Refills the name when it is empty, giving "None" if the prefab is gone.
                if (_poolName == string.Empty)
                {
                    _poolName = prefab == null ? "None" : prefab.name;
                }
                return _poolName;
            }
        }

        public GameObject Spawn(GameObject prefab)
        {
            // The argument, not the stored prefab, is used for the name lookup and for
            // instantiation. A reused object keeps the pool root as its parent unless the caller
            // reparents it.
            var targetSpawned = Find(prefab, despawned) ?? AddewObject(prefab);
            despawned.Remove(targetSpawned);
            spawned.Add(targetSpawned);
            targetSpawned.SetActive(true);
            return targetSpawned;
        }

        private static T Find<T>(T prefab, List<T> source) where T : Object
        {
            // Filters a copy, so null entries left by destroyed objects are skipped but stay in
            // the pool's list.
            source = source.Where((x) => x != null).ToList();
            return source.FirstOrDefault((obj) => obj.name == prefab.name);
        }
        public void Despawn(GameObject instance)
        {
            if (instance == null)
            {
                Debug.LogError("Try To Despawn Null");
                return;
            }

            if (despawned.Contains(instance))
            {
                return;
            }

            // Deactivating and reparenting under the pool root hides the object and keeps it out
            // of later DespawnAll(parent) matches.
            instance.SetActive(false);
            despawned.Add(instance);
            spawned.Remove(instance);
            instance.transform.SetParent(root);
        }

        public void DespawnAll()
        {
            // Despawn removes from spawned, so the loop walks an array copy.
            var spawnedArray = spawned.ToArray();

            for (int i = 0; i < spawnedArray.Length; i++)
            {
                Despawn(spawnedArray[i]);
            }
        }

        public void DespawnAll(Transform parent)
        {
            var spawnedArray = spawned.ToArray();
            for (int i = 0; i < spawnedArray.Length; i++)
            {
                if (spawnedArray[i] != null)
                {
                    // Compares the direct parent only; destroyed entries are skipped.
                    if (spawnedArray[i].transform.parent == parent)
                    {
                        Despawn(spawnedArray[i]);
                    }
                }
            }
        }

        public void DespawnAll(List<GameObject> objects)
        {
            if (objects == null)
            {
                Debug.LogError("Cant Disable by All Parent.");
                return;
            }

            var spawnedArray = spawned.ToArray();
            for (int i = 0; i < spawnedArray.Length; i++)
            {
                if (objects.Contains(spawnedArray[i]))
                {
                    Despawn(spawnedArray[i]);
                }
            }
        }

        private GameObject AddewObject(GameObject go)
        {
            if (go == null)
            {
                return default(GameObject);
            }

            // Renaming drops Unity's "(Clone)" suffix so that Find and SmartPool's name lookup
            // match this instance later.
            var newObject = Object.Instantiate(go);
            newObject.name = poolName;
            return newObject;
        }

        private T AddewObject<T>(T go) where T : MonoBehaviour
        {
            var newObject = Object.Instantiate(prefab).GetComponent<T>();
            newObject.gameObject.name = poolName;
            return newObject;
        }
    }
}
