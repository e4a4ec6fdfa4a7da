// Engine stand-in: the player loop. The host registers scenes and prefabs, then steps frames:
// pending scene loads, Start, FixedUpdate, Update, invokes, coroutines, LateUpdate, end-of-frame
// coroutines and the destroy queue, in Unity's order. The MonoBehaviour messages are found by name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_PendingStarts = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
        static int s_Building;

        // Objects created while this is above zero are assets (prefabs): outside every scene,
        // never sent messages; Instantiate clones them into the scene.
        internal static bool BuildingAsset { get; private set; }

        // Scene that new GameObjects join: the scene being built, else the active scene.
        internal static SceneData SceneForNewObjects
        {
            get { return SceneManager.LoadingScene ?? SceneManager.ActiveSceneData; }
        }

        internal static IEnumerable<GameObject> LiveGameObjects
        {
            get { return s_GameObjects.Where(g => g.IsAlive).ToArray(); }
        }

        /// <summary>Whether an http(s) transfer is under way, in the background and in real time.</summary>
        public static bool Downloading
        {
            get { return WebTransfer.InFlight > 0; }
        }

        /// <summary>Set by Application.Quit: the host stops its loop.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Sets Application.persistentDataPath and Application.dataPath.</summary>
        public static void SetPaths(string persistentDataPath, string dataPath)
        {
            Application.SetPaths(persistentDataPath, dataPath);
        }

        /// <summary>Registers a scene the host builds in code, in build order.</summary>
        public static void RegisterScene(string name, Action build, bool inBuild = true)
        {
            SceneManager.Register(name, build, inBuild);
        }

        /// <summary>Builds an asset (a prefab): its objects stay out of the scenes and get no messages.</summary>
        public static GameObject BuildAsset(Func<GameObject> build)
        {
            bool was = BuildingAsset;
            BuildingAsset = true;
            try
            {
                return build();
            }
            finally
            {
                BuildingAsset = was;
            }
        }

        /// <summary>Loads a scene at once (the first scene of the player).</summary>
        public static void LoadFirstScene(string name)
        {
            SceneManager.LoadNow(name, LoadSceneMode.Single, null);
        }

        /// <summary>Runs one frame of deltaTime seconds.</summary>
        public static void Step(float deltaTime)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = deltaTime;
            Time.unscaledTime += deltaTime;
            Time.deltaTime = Mathf.Min(deltaTime, Time.maximumDeltaTime) * Time.timeScale;
            Time.time += Time.deltaTime;

            SceneManager.ProcessPending();
            RunStarts();

            if (Time.timeScale > 0f)
            {
                Time.inFixedTimeStep = true;
                while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
                {
                    Time.fixedTime += Time.fixedDeltaTime;
                    CallAll("FixedUpdate");
                }
                Time.inFixedTimeStep = false;
            }

            CallAll("Update");
            Invokes.Run();
            Coroutines.Run(false);
            FrameHooks?.Invoke();
            RunStarts();
            CallAll("LateUpdate");
            Coroutines.Run(true);
            ProcessDestroyQueue();
        }

        /// <summary>Runs frames until the given seconds of unscaled time have passed.</summary>
        public static void Run(float seconds, float deltaTime = 1f / 30f)
        {
            float end = Time.unscaledTime + seconds;
            while (Time.unscaledTime < end - 1e-5f && !QuitRequested)
                Step(deltaTime);
        }

        /// <summary>Sends OnApplicationPause / OnApplicationFocus / OnApplicationQuit to every live script.</summary>
        public static void SendApplicationMessage(string message, bool? value = null)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb && mb.m_Awoken)
                    Call(mb, message, value.HasValue ? new object[] { value.Value } : null);
            }
        }

        /// <summary>Destroys every object (OnDisable, OnDestroy, as when the player quits) and forgets every scene (between tests).</summary>
        public static void Reset()
        {
            DestroyAll();
            s_GameObjects.Clear();
            s_Behaviours.Clear();
            s_PendingStarts.Clear();
            s_DestroyQueue.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            SceneManager.Reset();
            Time.Reset();
            QuitRequested = false;
            ResetHooks?.Invoke();
        }

        /// <summary>Destroys every live object (OnDisable, OnDestroy), as Unity does when the player quits.</summary>
        internal static void DestroyAll()
        {
            // objects made by the messages of those destroyed (an auto-created singleton) go too
            GameObject[] live;
            while ((live = s_GameObjects.Where(go => go.IsAlive && go.m_Transform.m_Parent == null).ToArray()).Length > 0)
            {
                foreach (GameObject go in live)
                    DestroyNow(go);
            }
        }

        /// <summary>Engine components that work each frame (navigation, animation, physics) hook here; runs after Update and the coroutines.</summary>
        internal static event Action FrameHooks;

        /// <summary>Other parts of the stand-in clear their state here on Reset.</summary>
        public static event Action ResetHooks;

        // ---- registry ----

        internal static void Register(GameObject go)
        {
            s_GameObjects.Add(go);
        }

        internal static void OnComponentAdded(Component c)
        {
            if (s_Building > 0 || BuildingAsset)
                SerializedFields.FillNulls(c, 0);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null)
                return;
            s_Behaviours.Add(mb);
            if (s_Building == 0 && c.gameObject.activeInHierarchy)
                Activate(mb);
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            foreach (GameObject go in s_GameObjects.ToArray())
            {
                if (!go.IsAlive || (!includeInactive && !go.activeInHierarchy))
                    continue;
                if (type.IsInstanceOfType(go))
                    yield return go;
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c.IsAlive && type.IsInstanceOfType(c))
                        yield return c;
                }
            }
        }

        // ---- building a scene: messages wait until the scene's objects all exist ----

        internal static void BeginBuild()
        {
            s_Building++;
        }

        internal static void EndBuild(IEnumerable<GameObject> roots)
        {
            s_Building--;
            if (s_Building > 0)
                return;
            foreach (GameObject go in roots.ToArray())
                RefreshActivation(go);
        }

        // ---- activation ----

        // Brings the messages of go's hierarchy in line with its active state: Awake and OnEnable
        // for what became active, OnDisable for what became inactive.
        internal static void RefreshActivation(GameObject go)
        {
            if (go.m_IsAsset || s_Building > 0)
                return;
            Refresh(go);
        }

        static void Refresh(GameObject go)
        {
            if (!go.IsAlive)
                return;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || !mb.IsAlive)
                    continue;
                if (go.activeInHierarchy)
                    Activate(mb);
                else if (mb.m_OnEnableCalled)
                {
                    Deactivate(mb);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                Refresh(child.m_GameObject);
        }

        static void Activate(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Call(mb, "Awake", null);
            }
            if (mb.enabled && !mb.m_OnEnableCalled && mb.IsAlive && mb.gameObject.activeInHierarchy)
            {
                mb.m_OnEnableCalled = true;
                Call(mb, "OnEnable", null);
                QueueStart(mb);
            }
        }

        static void Deactivate(MonoBehaviour mb)
        {
            mb.m_OnEnableCalled = false;
            Call(mb, "OnDisable", null);
            Coroutines.StopAll(mb);
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || mb.gameObject == null || mb.gameObject.m_IsAsset || s_Building > 0)
                return;
            if (mb.enabled)
            {
                if (mb.gameObject.activeInHierarchy)
                    Activate(mb);
            }
            else if (mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = false;
                Call(mb, "OnDisable", null);
            }
        }

        static void QueueStart(MonoBehaviour mb)
        {
            if (!mb.m_Started && !mb.m_StartQueued)
            {
                mb.m_StartQueued = true;
                s_PendingStarts.Add(mb);
            }
        }

        static void RunStarts()
        {
            for (int guard = 0; guard < 100 && s_PendingStarts.Count > 0; guard++)
            {
                MonoBehaviour[] batch = s_PendingStarts.ToArray();
                s_PendingStarts.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    mb.m_StartQueued = false;
                    if (!mb.IsAlive || mb.m_Started)
                        continue;
                    if (!mb.m_OnEnableCalled)
                        continue;
                    mb.m_Started = true;
                    object r = Call(mb, "Start", null);
                    if (r is System.Collections.IEnumerator routine && mb && mb.gameObject.activeInHierarchy)
                        Coroutines.Start(mb, routine);
                }
            }
        }

        static void CallAll(string message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started && mb.m_OnEnableCalled && mb.IsAlive)
                    Call(mb, message, null);
            }
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            string key = type.FullName + ":" + name + ":" + parameterCount;
            MethodInfo found;
            if (s_Methods.TryGetValue(key, out found))
                return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount && !m.IsGenericMethodDefinition);
                if (found != null)
                    break;
            }
            s_Methods[key] = found;
            return found;
        }

        internal static object Call(MonoBehaviour mb, string message, object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, args == null ? 0 : args.Length);
            if (m == null)
                return null;
            try
            {
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        // An animation event: the function so named on each script of the object, as SendMessage calls it.
        internal static void SendMessage(GameObject go, string name)
        {
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            {
                if (mb.IsAlive)
                    Call(mb, name, null);
            }
        }

        // ---- destroying ----

        internal static void QueueDestroy(Object obj, float delay)
        {
            if (s_DestroyQueue.Any(p => ReferenceEquals(p.Key, obj)))
                return;
            s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void ProcessDestroyQueue()
        {
            foreach (KeyValuePair<Object, float> p in s_DestroyQueue.ToArray())
            {
                if (p.Value > Time.time)
                    continue;
                s_DestroyQueue.Remove(p);
                if (p.Key)
                    DestroyNow(p.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                DestroyGameObject(go);
                if (go.m_Transform.m_Parent != null)
                    go.m_Transform.m_Parent.m_Children.Remove(go.m_Transform);
                return;
            }
            if (obj is Component c)
            {
                if (c is Transform)
                {
                    DestroyNow(c.gameObject);
                    return;
                }
                DestroyComponent(c);
                c.gameObject.m_Components.Remove(c);
                return;
            }
            obj.OnDestroyedByEngine();
        }

        static void DestroyGameObject(GameObject go)
        {
            if (!go.IsAlive)
                return;
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                DestroyGameObject(child.m_GameObject);
            foreach (Component c in go.m_Components.ToArray())
                DestroyComponent(c);
            go.m_Transform.m_Destroyed = true;
            go.OnDestroyedByEngine();
            s_GameObjects.Remove(go);
        }

        static void DestroyComponent(Component c)
        {
            if (!c.IsAlive)
                return;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (mb.m_OnEnableCalled)
                {
                    mb.m_OnEnableCalled = false;
                    Call(mb, "OnDisable", null);
                }
                Coroutines.StopAll(mb);
                Invokes.Cancel(mb, null);
                if (mb.m_Awoken)
                    Call(mb, "OnDestroy", null);
                s_Behaviours.Remove(mb);
            }
            c.OnDestroyedByEngine();
        }
    }
}
