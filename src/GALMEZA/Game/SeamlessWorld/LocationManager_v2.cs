/*
 * Streams additive scenes in and out around the player on the horizontal plane, using segment
 * records read from the balance database. Once the player's XZ position is more than changeStep *
 * segmentScale from the last check point and no loads are pending, ChangeWorld splits segments
 * into near ones to load and far names to unload. AddScene then requests the additive loads
 * through SceneLoader. SceneLoaded drops finished scenes from ToLoadScenes, and Update unloads the
 * queued names every frame. Player is assigned only after WaitButton has issued the first load
 * requests, so Update does nothing until then.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Person;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Patterns;
using GALMEZA.Reusable.SceneLoader;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GALMEZA.Game.SeamlessWorld
{
    public class LocationManager_v2 : MonoBehaviour
    {
        /// <summary>
        /// Set in OnEnable, so the most recently enabled manager is the one held here.
        /// </summary>
        public static LocationManager_v2 instance;
        /// <summary>
        /// Raised by the ToLoadCount setter whenever the pending count changes, carrying whether
        /// any loads remain; a change from 3 to 2 raises true again.
        /// </summary>
        public static event System.Action<bool> OnLoadingStateChanged;
        /// <summary>
        /// Raised from SceneLoaded with the segment's configured name, once for each matching
        /// pending entry.
        /// </summary>
        public static event System.Action<string> OnSceneLoaded; 
        /// <summary>
        /// Raised right after the unload is requested, not after it has finished.
        /// </summary>
        public static event System.Action<string> OnSceneUnloaded; 
        /// <summary>
        /// Stays null until WaitButton finishes, and Update returns early while it is null.
        /// </summary>
        [Header("Игрок:")] public Transform player;
        
        /// <summary>
        /// Position of the last check, with Y zeroed.
        /// </summary>
        private Vector3 _oldPos;
        [Header("Сцены:")] public List<SeamlessWorld> segments = new List<SeamlessWorld>();

        /// <summary>
        /// World units per grid step; IslandRoot is multiplied by this to get world coordinates.
        /// </summary>
        [Header("Размер сегмента:")] public float segmentScale = 100;

        /// <summary>
        /// Distance in segments the player must travel before a re-check; with 1 and a scale of
        /// 100, that is more than 100 units on XZ.
        /// </summary>
        [Header("Шаг проверки (сколько сегментов):")] 
        public float changeStep = 1;
        /// <summary>
        /// Compared against distance minus the segment's size; ChangeWorld overwrites it with 200
        /// on every run.
        /// </summary>
        [Header("Обзор (сколько сегментов):")] 
        public float visibilityRadius = 250;
        /// <summary>
        /// Names waiting to be unloaded; UnloadScenes empties it each frame.
        /// </summary>
        private List<string> _scenesToRemove = new List<string>();
        /// <summary>
        /// Segments whose load has been requested but not yet reported by SceneLoaded; ChangeWorld
        /// is blocked while this is not empty.
        /// </summary>
        public List<SeamlessWorld> ToLoadScenes = new List<SeamlessWorld>();
        private int _toLoadCount = 0;

        private void OnEnable()
        {
            instance = this;
            // Must run before OnPlayerStart, because WaitButton spins until segments is non-empty.
            GetMap();

            // Subscribed before the first loads are requested, so their completions reach
            // SceneLoaded.
            SceneManager.sceneLoaded += SceneLoaded;
            OnPlayerStart();
            PlayerStats.OnPlayerStart += OnPlayerStart;
        }

        private void OnDisable()
        {
            PlayerStats.OnPlayerStart -= OnPlayerStart;
            SceneManager.sceneLoaded -= SceneLoaded;
        }

        public void SceneLoaded(Scene scene, LoadSceneMode mode)
        {
            // Matching ignores case, and every pending entry with that name is removed, duplicates
            // included.
            var toDelete = 
                ToLoadScenes.Where(
                    obj =>
                        string.Equals(obj.SceneName, scene.name, System.StringComparison.CurrentCultureIgnoreCase))
                    .ToList();
            foreach (var seamlessWorld in toDelete)
            {
                OnSceneLoaded?.Invoke(seamlessWorld.SceneName);
                ToLoadScenes.Remove(seamlessWorld);
            }
            // Reassigned after removal so OnLoadingStateChanged sees the new count, and raises
            // false once it reaches zero.
            ToLoadCount = ToLoadScenes.Count;
        }

        public void GetMap()
        {
            // Clears the previous list object; segments is then replaced by the database table.
            segments.Clear(); 
            segments = DataBaseManager.BalanceDataBase.GetCachedTableOrCreate<SeamlessWorld>();
        }


        void Update()
        {
            if (!player) return;

            // если игрок сместился на новый сегмент загружаем остальные сцены
            if (Vector3.Distance(Vector3.Scale(player.position, Vector3.forward + Vector3.right),_oldPos) > changeStep * segmentScale &&
                ToLoadScenes.Count == 0 )
            {
                ChangeWorld();
            }

            // Runs every frame regardless of movement, draining whatever ChangeWorld or
            // FindScenesToLoad queued.
            UnloadScenes();
            

        }

        private void UnloadScenes()
        {
            // Iterates backwards because entries are removed inside the loop; names of scenes that
            // are not loaded are dropped without an unload.
            for (int i = _scenesToRemove.Count - 1; i >= 0; i--)
            {
                var scene = SceneManager.GetSceneByName(_scenesToRemove[i]);
                if (scene.isLoaded)
                {
                    SceneManager.UnloadSceneAsync(_scenesToRemove[i]);
                    OnSceneUnloaded?.Invoke(_scenesToRemove[i]);
                }
                _scenesToRemove.Remove(_scenesToRemove[i]);
            }
        }


        private void OnPlayerStart()
        {
            // Without a PersonInput instance nothing starts, and player stays null.
            if (!PersonInput.HasInstance) return;
            StartCoroutine(WaitButton());
        }


        IEnumerator WaitButton()
        {
            // Waits frame by frame until GetMap has filled segments.
            while (segments.Count == 0)
                yield return null;
            var temp = PersonInput.Instance.transform;

            _oldPos = Vector3.Scale(temp.position, Vector3.forward + Vector3.right);
            var ws = FindScenesToLoad(_oldPos);
            if (ws.Length > 0)
            {
                yield return AddScene(ws, true);
            }

            ToLoadCount = ToLoadScenes.Count;

            // Assigned last, so Update cannot call ChangeWorld before the initial load requests
            // are made.
            player = temp;
        }

        SeamlessWorld[] FindScenesToLoad(Vector3 oldPos)
        {
            foreach (var ws in segments)
            {
                // Example: root (2,0,3), scale 100, size x 50 gives (200,0,300) + (25,0,25) =
                // (225,0,325), the segment's centre on XZ.
                var currentRoot = ws.IslandRoot * segmentScale + (Vector3.one - Vector3.up) * ws.x / 2;
                // Far when distance exceeds radius plus size; unlike ChangeWorld, already loaded
                // near segments are added too, and AddScene later drops them from the pending
                // list.
                if (Vector3.Distance(oldPos, currentRoot) >
                    visibilityRadius + ws.x)
                {
                    _scenesToRemove.Add(ws.SceneName);
                    continue;
                }
                ToLoadScenes.Add(ws);
            }

            ToLoadCount = ToLoadScenes.Count;
            
            Debug.Log("[LoadcionManager] " + ToLoadScenes.Count + " ISLADS FOUND TO LOAD");

            return ToLoadScenes.ToArray();
        }

        /// <summary>
        /// Pending-load count whose setter raises OnLoadingStateChanged only when the value
        /// actually changes.
        /// </summary>
        private int ToLoadCount
        {
            get => _toLoadCount;
            set
            {
                if (value != _toLoadCount)
                {
                    OnLoadingStateChanged?.Invoke(value != 0);
                }

                _toLoadCount = value;
            }
        }

        void ChangeWorld()
        {
            // Unload requests from before are discarded, and the set of far segments is rebuilt
            // from the new position.
            _scenesToRemove.Clear();
            _oldPos = Vector3.Scale(player.position, Vector3.forward + Vector3.right);

            visibilityRadius = 200f;
            foreach (var ws in segments)
            {
                var currentRoot = ws.IslandRoot * segmentScale + (Vector3.one - Vector3.up) * ws.x / 2;
                // Strict less-than here, while FindScenesToLoad treats equality as near.
                if (Vector3.Distance(_oldPos, currentRoot) <
                    visibilityRadius + ws.x)
                {

                    bool loaded = SceneManager.GetSceneByName(ws.SceneName).isLoaded;
                    // Already loaded segments are not queued again, so only new scenes count as
                    // pending.
                    if (loaded) continue;
                    
                    ToLoadScenes.Add(ws);

                }
                else
                {

                    _scenesToRemove.Add(ws.SceneName);
                }
            }

            ToLoadCount = ToLoadScenes.Count;

            StartCoroutine(AddScene(ToLoadScenes.ToArray(), false));
        }

        IEnumerator AddScene(SeamlessWorld[] scenesToLoad, bool isSave = false)
        {
            
            foreach (var segment in scenesToLoad)
            {
                // An already loaded segment is removed from pending immediately, since SceneLoaded
                // will not fire for it.
                if (SceneManager.GetSceneByName(segment.SceneName).isLoaded)
                {
                    ToLoadScenes.Remove(segment);
                }
                else
                {
                    // Both loader singletons must exist before a load is requested; the coroutine
                    // waits a frame at a time.
                    while (!SceneLoader.Instance)
                        yield return null;
                    while (!BundlesLoader.Instance)
                        yield return null;
                    SceneLoader.Instance.LoadSceneAsync(segment.SceneName, LoadSceneMode.Additive);
                    // The entry stays pending here, and SceneLoaded removes it once the scene
                    // arrives.
                    ToLoadCount = ToLoadScenes.Count;
                }
            }
        }
    }

    /// <summary>
    /// Segment record whose Root and Size strings are parsed with ToVector into IslandRoot and
    /// IslandSize; x and z truncate the size to ints, and BundleName is the lowercased scene name.
    /// </summary>
    [System.Serializable]
    public class SeamlessWorld
    {
        public string _sceneName;

        private string _root;

        public Vector3 IslandRoot;

        private string _size;

        public Vector3 IslandSize;

        public string SceneName
        {
            get { return _sceneName; }
            set { _sceneName = value; }
        }

        public string BundleName => SceneName.ToLower();

        public string Root
        {
            get => _root;
            set
            {
                // Parsed before the string is stored, so IslandRoot matches Root as soon as the
                // setter returns.
                IslandRoot = value.ToVector();
                _root = value;
            }
        }

        public string Size
        {
            get => _size;
            set
            {
                IslandSize = value.ToVector();
                _size = value;
            }
        }

        public int x => (int) IslandSize.x;
        public int z => (int) IslandSize.z;

        public bool IsBundle { get; set; } = false;
    }
}
