// Engine stand-in: UnityEngine.MonoBehaviour. The engine loop (Engine.cs) calls its messages
// (Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy, ...) by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_OnEnableCalled;
        internal bool m_Started;
        internal bool m_StartQueued;

        // ---- coroutines ----

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
                throw new NullReferenceException("routine is null");
            if (m_Destroyed || m_GameObject == null || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine = (IEnumerator)m.Invoke(this, value == null ? null : new[] { value });
            if (m_Destroyed || m_GameObject == null || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Coroutines.Stop(this, c => c.m_Root == routine);
        }

        public void StopAllCoroutines()
        {
            Coroutines.Stop(this, c => true);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            // A repeatRate of zero or less is stored here as a one-shot call, whereas Unity throws
            // for a repeat rate that small.
            Invokes.Add(this, methodName, time, repeatRate);
        }

    }

    // Invoke / InvokeRepeating timers, on scaled time, run after Update.
    internal static class Invokes
    {
        class Entry
        {
            public MonoBehaviour target;
            public string method;
            public float due;
            public float repeat;
        }

        static readonly List<Entry> s_Entries = new List<Entry>();

        internal static void Add(MonoBehaviour target, string method, float time, float repeat)
        {
            s_Entries.Add(new Entry { target = target, method = method, due = Time.time + time, repeat = repeat });
        }

        internal static void Cancel(MonoBehaviour target, string method)
        {
            s_Entries.RemoveAll(e => ReferenceEquals(e.target, target) && (method == null || e.method == method));
        }

        internal static void Run()
        {
            foreach (Entry e in s_Entries.ToArray())
            {
                if (!s_Entries.Contains(e))
                    continue;
                if (!e.target)
                {
                    s_Entries.Remove(e);
                    continue;
                }
                if (Time.time < e.due)
                    continue;
                if (e.repeat > 0f)
                    e.due += e.repeat;
                else
                    s_Entries.Remove(e);
                if (e.target.isActiveAndEnabled || e.repeat <= 0f)
                    Engine.Call(e.target, e.method, null);
            }
        }

        internal static void Clear()
        {
            s_Entries.Clear();
        }
    }
}
