/*
 * Pools game objects by name, so that objects can be taken out and put back without creating and
 * destroying them each time. SmartPool keeps one Pool per prefab name and finds it by comparing
 * the pool's name with the object's name; if none matches, it creates the pool on the spot.
 * Prefabs come from Resources, from an asset bundle through a callback, or directly from the
 * caller. Each Pool instance renames its copies to the prefab name. This lets a returned instance
 * find its own pool again. Group returns go to every pool.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AssetBundles;
using UnityEngine;
using GALMEZA.Portable.Singletons;

namespace GALMEZA.Portable.Pool
{
    /// <summary>
    /// Singleton front end for all pools, whose per-pool root objects become its children.
    /// </summary>
    public class SmartPool : AutoSingletonMonoBehaviour<SmartPool>
    {
        /// <summary>
        /// Always true, so the pools and any pending timed despawns survive scene loads;
        /// assignments are ignored.
        /// </summary>
        public override bool DontDestroy { get { return true; } set { } }

        /// <summary>
        /// ALl Pools With Different Prefabs
        /// </summary>
        private List<Pool> pools = new List<Pool>();


        /// <summary>
        /// Why Smart Pool ?
        /// - Auto Add Pool.
        /// - Reuse Despawned Game Objects.
        /// - Batch Operation.
        /// - Easy usage.
        /// </summary>

        #region FINDERS
        private Pool FindTargetPool(GameObject prefab)
        {
            // Matches by name only, so two different prefabs with the same name share one pool,
            // and a pooled instance (renamed to the prefab name) finds the same pool as its
            // prefab.
            return pools.FirstOrDefault((pool) => pool.poolName == prefab.name);
        }
        #endregion

        #region SPAWN
        public GameObject Spawn(string resourcesPath)
        {
            // On a bad path this logs and returns null instead of passing null on.
            var prefab = Resources.Load<GameObject>(resourcesPath);
            if (prefab == null)
            {
                Debug.LogError("[SmartPool] No Object On Path: " + resourcesPath);
                return default(GameObject);
            }
            return Spawn(prefab);
        }

        public void SpawnAsync(string resourcesPath, System.Action<GameObject> onFinite, string assetBundleName = "game_resources")
        {
            // The path is relative to Assets/ResourcesBundles/; the callback receives whatever
            // Spawn returns, which is null after a logged error if the loaded asset is null.
            AssetBundleManager.LoadAssetAsync<GameObject>(assetBundleName, "Assets/ResourcesBundles/" + resourcesPath,
                (loadedObject) => { onFinite(Spawn(loadedObject)); });
        }

        public GameObject Spawn(GameObject prefab)
        {
            if (prefab == null)
            {
                Debug.LogError("Trying spawn NULL");
                return default(GameObject);
            }

            // The first request for a prefab name creates its pool, so callers never register
            // pools by hand.
            var targetPool = FindTargetPool(prefab) ?? AddPool(prefab);
            if (targetPool == null)
            {
                return default(GameObject);
            }

            return targetPool.Spawn(prefab);
        }

        public T Spawn<T>(T prefab) where T : MonoBehaviour
        {
            if (prefab == null)
            {
                Debug.LogError("Trying spawn NULL");
                return default(T);
            }

            var go = prefab.gameObject;
            var targetPool = FindTargetPool(go) ?? AddPool(go);
            if (targetPool == null)
            {
                return default(T);
            }

            // Returns the component of type T from the pooled instance, which is null if the
            // instance lacks it.
            return targetPool.Spawn(go).GetComponent<T>();
        }

        public bool IsSpawned(GameObject go)
        {
            // Searches the spawned list of every pool, so the cost grows with the total number of
            // live pooled objects.
            return pools.Any((pool) => pool.spawned.Contains(go));
        }
        #endregion

        #region Spawn Overloads
        public GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation = new Quaternion())
        {
            if (prefab == null)
            {
                Debug.LogError("[SmartPool] -> Trying spawn NULL");
                return default(GameObject);
            }

            // Position and rotation are set in world space after the object is activated, so it is
            // briefly active at its old pose.
            var spawned = Spawn(prefab).transform;
            spawned.position = position;
            if (rotation.Equals(new Quaternion()))
            {
                rotation = Quaternion.identity;
            }
            spawned.rotation = rotation;
            return spawned.gameObject;
        }

        public GameObject Spawn(GameObject prefab, Transform parent, Vector3 localScale)
        {
            if (prefab == null)
            {
                Debug.LogError("[SmartPool] -> Trying spawn NULL");
                return default(GameObject);
            }

            var spawned = Spawn(prefab).transform;
            // A null parent is only warned about; SetParent(null) then moves the object to the
            // scene root.
            if (parent == null)
            {
                Debug.LogWarning("All parent");
            }

            spawned.SetParent(parent);
            spawned.localScale = localScale;
            return spawned.gameObject;
        }

        public GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation, Transform parent, Vector3 localScale)
        {

            if (prefab == null)
            {
                Debug.LogError("[SmartPool] -> Trying spawn NULL");
                return default(GameObject);
            }

            // Placement is done before reparenting, so the given position and rotation stay in
            // world space.
            var spawned = Spawn(prefab, position, rotation).transform;
            spawned.SetParent(parent);
            spawned.localScale = localScale;
            return spawned.gameObject;
        }

        public GameObject Spawn(string resourcePath, Vector3 position, Quaternion rotation, Transform parent, Vector3 localScale)
        {
            // A failed load is logged here and the null is still passed on, so the overload below
            // logs again and returns null.
            var prefab = Resources.Load(resourcePath) as GameObject;
            if (prefab == null)
                Debug.LogError("[SmartPool] -> Trying spawn NULL" + resourcePath);
            return Spawn(prefab, position, rotation, parent, localScale);
        }
        #endregion

        #region DESPAWN
        public void Despawn(GameObject instance)
        {
            if (instance == null)
            {
                Debug.LogError("TRY TO DESPAWN NULL");
                return;
            }

            // An object that matches no pool by name creates a new pool named after it and is
            // stored there as despawned.
            var targetPool = FindTargetPool(instance) ?? AddPool(instance);
            targetPool.Despawn(instance);
        }

        public void Despawn(GameObject instance, float time)
        {
            // Runs on this singleton, so the delayed return still happens after the caller is
            // destroyed.
            StartCoroutine(DespCor(instance, time));
        }

        private IEnumerator DespCor(GameObject instance, float time)
        {
            yield return new WaitForSeconds(time);
            Despawn(instance);
        }

        public void DespawnAll()
        {
            // Loops over a copy of the pool list.
            var pullsArray = pools.ToArray();
            foreach (var pool in pullsArray)
            {
                pool.DespawnAll();
            }
        }

        public void DespawnAll(Transform parent)
        {
            if (parent == null)
            {
                Debug.LogError("Cant Disable by All Parent.");
                return;
            }

            // Only objects whose direct parent is this transform are returned; children deeper
            // down are left alone.
            var pullsArray = pools.ToArray();
            foreach (var pool in pullsArray)
            {
                pool.DespawnAll(parent);
            }
        }

        public void DespawnAll(List<GameObject> list)
        {
            // An empty list returns at once; otherwise every pool checks each of its spawned
            // objects against the list.
            if (list.Count == 0) { return; }
            foreach (var pool in pools)
            {
                pool.DespawnAll(list);
            }
        }
        #endregion

        /// <summary>
        /// Create new pool itsef
        /// </summary>
        /// <param name="prefab">Prefab who instantiate by default</param>
        private Pool AddPool(GameObject prefab)
        {
            if (prefab == null)
            {
                return default(Pool);
            }

            // An empty object named after the prefab becomes the pool root and is parented under
            // this singleton, which keeps despawned objects with the persistent singleton.
            var go = new GameObject(prefab.name);
            var targetPool = new Pool(prefab, go.transform);
            pools.Add(targetPool);
            go.transform.SetParent(transform);
            return targetPool;
        }
    }
}
