// Engine stand-in: UnityEngine.GameObject. Holds components and children (through its Transform),
// its active state, tag, layer and scene; activation runs the MonoBehaviour messages.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;
        internal SceneData m_Scene;

        /// <summary>
        /// Any int is stored as it is. Unity's layer property logs an error for values outside 0 to
        /// 31 and does not set them.
        /// </summary>
        public int layer;
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, new Type[0])
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_IsAsset = Engine.BuildingAsset;
            bool rect = components.Any(t => typeof(RectTransform).IsAssignableFrom(t));
            m_Transform = rect ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!m_IsAsset)
            {
                Engine.Register(this);
                MoveToScene(Engine.SceneForNewObjects);
            }
            foreach (Type t in components)
            {
                if (!typeof(Transform).IsAssignableFrom(t))
                    AddComponent(t);
            }
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return m_Tag; }
            // Any string is accepted here. Unity throws a UnityException when the tag is not
            // defined in the project's tag list.
            set { m_Tag = value; }
        }

        public bool CompareTag(string tag)
        {
            // This is a plain string comparison, so an undefined tag simply gives false. Unity
            // logs an error for a tag that is not defined.
            return m_Tag == tag;
        }

        public Scene scene
        {
            get
            {
                GameObject root = m_Transform.root.gameObject;
                return root.m_Scene != null ? new Scene(root.m_Scene) : default(Scene);
            }
        }

        internal void MoveToScene(SceneData data)
        {
            if (m_Scene != null)
                m_Scene.roots.Remove(this);
            m_Scene = data;
            if (data != null && m_Transform.parent == null && !data.roots.Contains(this))
                data.roots.Add(this);
        }

        // ---- activation ----

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (m_IsAsset || m_Destroyed)
                    return false;
                Transform t = m_Transform;
                while (t != null)
                {
                    if (!t.m_GameObject.m_ActiveSelf)
                        return false;
                    t = t.parent;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
                return;
            m_ActiveSelf = value;
            Engine.RefreshActivation(this);
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(m_Transform is RectTransform))
                {
                    RectTransform rect = new RectTransform();
                    rect.TakeOver(m_Transform);
                    return rect;
                }
                return m_Transform;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (t != null && GetComponent(t) == null)
                        AddComponent(t);
                }
            }
            // Of the component attributes, only RequireComponent is read here. A second copy of a
            // DisallowMultipleComponent type is therefore added like any other, whereas Unity
            // refuses it, logs an error and returns null.
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (m_IsAsset)
                SerializedFields.FillNulls(c, 0);
            else
                Engine.OnComponentAdded(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T t)
                    return t;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c))
                    return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            return m_Components.OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            CollectInChildren(this, includeInactive, result);
            return result.ToArray();
        }

        static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !go.activeInHierarchy)
                return;
            result.AddRange(go.m_Components.OfType<T>());
            foreach (Transform child in go.m_Transform.m_Children)
                CollectInChildren(child.m_GameObject, includeInactive, result);
        }

        public T GetComponentInParent<T>()
        {
            return GetComponentsInParent<T>(false).FirstOrDefault();
        }

        public T[] GetComponentsInParent<T>()
        {
            return GetComponentsInParent<T>(false);
        }

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            for (Transform t = m_Transform; t != null; t = t.parent)
            {
                if (includeInactive || t.m_GameObject.activeInHierarchy)
                    result.AddRange(t.m_GameObject.m_Components.OfType<T>());
            }
            return result.ToArray();
        }

        // ---- finding ----

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (GameObject root in Engine.LiveGameObjects.Where(g => g.transform.parent == null && g.activeInHierarchy))
                {
                    if (root.name != parts[0])
                        continue;
                    Transform found = root.transform.Find(parts[1]);
                    if (found != null && found.gameObject.activeInHierarchy)
                        return found.gameObject;
                }
                return null;
            }
            return Engine.LiveGameObjects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        internal override void OnDestroyedByEngine()
        {
            base.OnDestroyedByEngine();
            if (m_Scene != null)
                m_Scene.roots.Remove(this);
        }
    }
}
