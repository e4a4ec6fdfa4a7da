// Engine stand-in: UnityEngine.SceneManagement. Scenes are built in code by the host and
// registered by name; loading runs the builder, then Awake/OnEnable of the new objects, then
// sceneLoaded. A scene that is neither in the build nor in a loaded bundle cannot be loaded.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    internal sealed class SceneData
    {
        internal static int s_NextHandle;
        internal readonly int handle = ++s_NextHandle;
        internal string name;
        internal bool isLoaded;
        internal readonly List<GameObject> roots = new List<GameObject>();
    }

    public struct Scene
    {
        readonly SceneData m_Data;

        internal Scene(SceneData data)
        {
            m_Data = data;
        }

        internal SceneData Data
        {
            get { return m_Data; }
        }

        public int handle
        {
            get { return m_Data != null ? m_Data.handle : 0; }
        }

        public string name
        {
            get { return m_Data?.name; }
        }

        public bool isLoaded
        {
            get { return m_Data != null && m_Data.isLoaded; }
        }

        public GameObject[] GetRootGameObjects()
        {
            return m_Data != null ? m_Data.roots.Where(g => g).ToArray() : new GameObject[0];
        }

        public override bool Equals(object other)
        {
            return other is Scene s && s.m_Data == m_Data;
        }

        public override int GetHashCode()
        {
            return handle;
        }
    }

    public static class SceneManager
    {
        sealed class Registered
        {
            public string name;
            public Action build;
            public bool inBuild;
        }

        sealed class Pending
        {
            public string name;
            public LoadSceneMode mode;
            public AsyncOperation op;
            public SceneData unload;
        }

        static readonly List<Registered> s_Registered = new List<Registered>();
        static readonly HashSet<string> s_BundleScenes = new HashSet<string>();
        static readonly List<SceneData> s_Loaded = new List<SceneData>();
        static readonly List<Pending> s_Pending = new List<Pending>();
        static SceneData s_Active;
        static SceneData s_DontDestroy;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        internal static SceneData LoadingScene { get; private set; }

        internal static SceneData ActiveSceneData
        {
            get
            {
                if (s_Active == null)
                {
                    s_Active = new SceneData { name = "Untitled", isLoaded = true };
                    s_Loaded.Add(s_Active);
                }
                return s_Active;
            }
        }

        internal static SceneData DontDestroyScene
        {
            get { return s_DontDestroy ?? (s_DontDestroy = new SceneData { name = "DontDestroyOnLoad", isLoaded = true }); }
        }

        internal static void Register(string name, Action build, bool inBuild)
        {
            s_Registered.RemoveAll(r => r.name == name);
            s_Registered.Add(new Registered
            {
                name = name,
                build = build,
                inBuild = inBuild
            });
        }

        // scenes of a loaded AssetBundle become loadable by name
        internal static void AddBundleScenes(IEnumerable<string> names)
        {
            foreach (string n in names)
                s_BundleScenes.Add(n);
        }

        internal static void Reset()
        {
            s_Registered.Clear();
            s_BundleScenes.Clear();
            s_Loaded.Clear();
            s_Pending.Clear();
            s_Active = null;
            s_DontDestroy = null;
            LoadingScene = null;
            sceneLoaded = null;
        }

        static Registered Find(string name)
        {
            Registered r = s_Registered.FirstOrDefault(x => x.name == name)
                ?? s_Registered.FirstOrDefault(x => x.name.Equals(name, StringComparison.OrdinalIgnoreCase));
            if (r == null || (!r.inBuild && !s_BundleScenes.Contains(r.name)))
                return null;
            return r;
        }

        public static Scene GetActiveScene()
        {
            return new Scene(ActiveSceneData);
        }

        public static Scene GetSceneByName(string name)
        {
            return new Scene(s_Loaded.FirstOrDefault(s => s.name == name));
        }

        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            if (go == null || scene.Data == null || go.transform.parent != null)
                return;
            go.MoveToScene(scene.Data);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Registered r = Find(sceneName);
            if (r == null)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            s_Pending.Add(new Pending { name = r.name, mode = mode });
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            Registered r = Find(sceneName);
            if (r == null)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            AsyncOperation op = new AsyncOperation();
            s_Pending.Add(new Pending { name = r.name, mode = mode, op = op });
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            return UnloadSceneAsync(GetSceneByName(sceneName));
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (scene.Data == null || !scene.Data.isLoaded)
                return null;
            AsyncOperation op = new AsyncOperation();
            s_Pending.Add(new Pending { unload = scene.Data, op = op });
            return op;
        }

        // Runs the loads and unloads asked for since the last frame.
        internal static void ProcessPending()
        {
            Pending[] batch = s_Pending.ToArray();
            s_Pending.Clear();
            foreach (Pending p in batch)
            {
                if (p.op != null && !p.op.allowSceneActivation)
                {
                    p.op.SetProgress(0.9f);
                    s_Pending.Add(p);
                    continue;
                }
                if (p.unload != null)
                    Unload(p.unload);
                else
                    LoadNow(p.name, p.mode, p.op);
                p.op?.SetDone();
            }
        }

        internal static void LoadNow(string name, LoadSceneMode mode, AsyncOperation op)
        {
            Registered r = s_Registered.First(x => x.name == name);
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneData s in s_Loaded.ToArray())
                    Unload(s);
            }
            SceneData data = new SceneData { name = r.name };
            s_Loaded.Add(data);
            SceneData previousLoading = LoadingScene;
            LoadingScene = data;
            Engine.BeginBuild();
            try
            {
                r.build?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                LoadingScene = previousLoading;
            }
            data.isLoaded = true;
            if (mode == LoadSceneMode.Single || s_Active == null || !s_Loaded.Contains(s_Active))
                s_Active = data;
            Engine.EndBuild(data.roots);
            sceneLoaded?.Invoke(new Scene(data), mode);
        }

        static void Unload(SceneData s)
        {
            if (!s_Loaded.Contains(s))
                return;
            foreach (GameObject go in s.roots.ToArray())
                Engine.DestroyNow(go);
            s.isLoaded = false;
            s_Loaded.Remove(s);
            if (s_Active == s)
                s_Active = s_Loaded.FirstOrDefault();
        }
    }
}
