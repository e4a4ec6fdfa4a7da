// Engine stand-in: UnityEngine.Object, the base of every engine object. Fake null after Destroy,
// Instantiate with the clone's references into its own hierarchy remapped, deferred Destroy.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;

        readonly int m_InstanceID = --s_NextId;
        string m_Name;
        internal bool m_Destroyed;

        public virtual string name
        {
            // The stored name is read and written even after Destroy, whereas Unity throws
            // MissingReferenceException when a destroyed object's name is read or set.
            get { return m_Name; }
            set { m_Name = value; }
        }

        public int GetInstanceID()
        {
            return m_InstanceID;
        }

        internal bool IsAlive
        {
            get { return !m_Destroyed; }
        }

        public override string ToString()
        {
            return (m_Destroyed ? "null" : name) + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o == null && other != null && !(other is Object))
                return false;
            return this == o;
        }

        public override int GetHashCode()
        {
            return m_InstanceID;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = ReferenceEquals(x, null);
            bool yNull = ReferenceEquals(y, null);
            if (xNull && yNull)
                return true;
            if (yNull)
                return x.m_Destroyed;
            if (xNull)
                return y.m_Destroyed;
            return x.m_InstanceID == y.m_InstanceID;
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !ReferenceEquals(exists, null) && !exists.m_Destroyed;
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (!obj)
                return;
            Engine.QueueDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!obj)
                return;
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            if (!target)
                return;
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null)
                return;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.MoveToScene(SceneManagement.SceneManager.DontDestroyScene);
        }

        internal virtual void OnDestroyedByEngine()
        {
            m_Destroyed = true;
        }

        // ---- finding ----

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            return Engine.FindObjects(type, false).FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.FindObjects(typeof(T), false).Cast<T>().ToArray();
        }

        // ---- instantiating ----

        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original, null, false, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Clone(original, null, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }
    }

}
