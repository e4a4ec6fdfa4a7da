// Engine stand-in: UnityEngine.Events. Listeners added in code (runtime) and persistent ones
// (what a scene or prefab wires, kept as target and method name so Instantiate remaps them).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField]
        List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        readonly List<Delegate> m_Calls = new List<Delegate>();

        // wires a call the way the scene data would (editor-made listener)
        public void AddPersistentListener(Object target, string methodName)
        {
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
        }

        protected void AddCall(Delegate call)
        {
            if (call != null)
                m_Calls.Add(call);
        }

        // a listener's exception goes out as itself, as from a direct call
        protected void InvokeAll(params object[] args)
        {
            try
            {
                foreach (PersistentCall p in m_PersistentCalls.ToArray())
                {
                    if (!p.target)
                        continue;
                    MethodInfo m = FindMethod(p.target.GetType(), p.methodName, args.Length);
                    if (m == null)
                        m = FindMethod(p.target.GetType(), p.methodName, 0);
                    if (m != null)
                        m.Invoke(p.target, m.GetParameters().Length == 0 ? null : args);
                }
                foreach (Delegate d in m_Calls.ToArray())
                    d.DynamicInvoke(args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        static MethodInfo FindMethod(Type type, string name, int count)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == count)
                        return m;
                }
            }
            return null;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        /// <summary>
        /// Unlike Unity, this stub has no RemoveListener or RemoveAllListeners, so a listener added
        /// here stays on the event for its whole life.
        /// </summary>
        public void AddListener(UnityAction call)
        {
            AddCall(call);
        }

        public void Invoke()
        {
            InvokeAll();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddCall(call);
        }

        public void Invoke(T0 arg0)
        {
            InvokeAll(arg0);
        }
    }

    /// <summary>
    /// Unlike Unity's two-argument UnityEvent, this stub's has no AddListener, so it can only run
    /// persistent listeners.
    /// </summary>
    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void Invoke(T0 arg0, T1 arg1)
        {
            InvokeAll(arg0, arg1);
        }
    }
}
