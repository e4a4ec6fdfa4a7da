// Engine stand-in: coroutines and the yield instructions. A coroutine runs at once up to its first
// yield, then resumes in the engine's frames: null after Update, WaitForSeconds on scaled time,
// WaitForEndOfFrame at the frame's end, a nested IEnumerator or CustomYieldInstruction in place,
// a Coroutine or AsyncOperation when it is done.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float m_WaitUntil = -1f;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public float waitTime { get; set; }

        public override bool keepWaiting
        {
            get
            {
                if (m_WaitUntil < 0f)
                    m_WaitUntil = Time.realtimeSinceStartup + waitTime;
                bool wait = Time.realtimeSinceStartup < m_WaitUntil;
                if (!wait)
                    m_WaitUntil = -1f;
                return wait;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;

        public WaitUntil(Func<bool> predicate)
        {
            m_Predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !m_Predicate(); }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        bool m_IsDone;
        float m_Progress;
        /// <summary>
        /// No member here adds to this field, so SetDone calls nothing after it marks the operation
        /// done. Unity's AsyncOperation instead has a public completed event, whose handlers run
        /// when the operation finishes.
        /// </summary>
        Action<AsyncOperation> m_Completed;

        public virtual bool isDone
        {
            get { return m_IsDone; }
        }

        public virtual float progress
        {
            get { return m_IsDone ? 1f : m_Progress; }
        }

        public bool allowSceneActivation { get; set; } = true;

        internal void SetProgress(float value)
        {
            m_Progress = value;
        }

        internal void SetDone()
        {
            m_IsDone = true;
            Action<AsyncOperation> c = m_Completed;
            m_Completed = null;
            c?.Invoke(this);
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;

        // what the coroutine waits for
        internal int m_ResumeFrame;
        internal float m_WakeTime = -1f;
        internal bool m_EndOfFrame;
        internal Coroutine m_WaitCoroutine;
        internal AsyncOperation m_WaitOperation;

        internal Coroutine()
        {
        }

        internal bool Ready(bool endOfFramePhase)
        {
            if (endOfFramePhase)
                return m_EndOfFrame;
            if (m_EndOfFrame)
                return false;
            if (Time.frameCount < m_ResumeFrame)
                return false;
            if (m_WakeTime >= 0f && Time.time < m_WakeTime)
                return false;
            if (m_WaitCoroutine != null && !m_WaitCoroutine.m_Done)
                return false;
            if (m_WaitOperation != null && !m_WaitOperation.isDone)
                return false;
            return true;
        }
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> s_Running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { m_Owner = owner, m_Root = routine };
            c.m_Stack.Push(routine);
            s_Running.Add(c);
            Step(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in s_Running.ToArray())
            {
                if (ReferenceEquals(c.m_Owner, owner) && match(c))
                    Finish(c);
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            Stop(owner, c => true);
        }

        static void Finish(Coroutine c)
        {
            c.m_Done = true;
            c.m_Stack.Clear();
            s_Running.Remove(c);
        }

        // Runs every coroutine that is ready in this phase of the frame.
        internal static void Run(bool endOfFramePhase)
        {
            foreach (Coroutine c in s_Running.ToArray())
            {
                if (c.m_Done)
                    continue;
                if (!c.m_Owner || !c.m_Owner.gameObject.activeInHierarchy)
                {
                    Finish(c);
                    continue;
                }
                if (c.Ready(endOfFramePhase))
                    Step(c);
            }
        }

        static void Step(Coroutine c)
        {
            c.m_ResumeFrame = 0;
            c.m_WakeTime = -1f;
            c.m_EndOfFrame = false;
            c.m_WaitCoroutine = null;
            c.m_WaitOperation = null;
            while (!c.m_Done)
            {
                IEnumerator top = c.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    return;
                }
                if (c.m_Done)
                    return;
                if (!moved)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0)
                    {
                        Finish(c);
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    c.m_Stack.Push(nested);
                    continue;
                }
                if (y is WaitForSeconds w)
                {
                    c.m_WakeTime = Time.time + w.m_Seconds;
                    c.m_ResumeFrame = Time.frameCount + 1;
                }
                else if (y is WaitForEndOfFrame)
                    c.m_EndOfFrame = true;
                else if (y is Coroutine other)
                    c.m_WaitCoroutine = other;
                else if (y is AsyncOperation op)
                    c.m_WaitOperation = op;
                else
                    c.m_ResumeFrame = Time.frameCount + 1;
                if (!c.m_Owner || !c.m_Owner.gameObject.activeInHierarchy)
                    Finish(c);
                return;
            }
        }

        internal static void Clear()
        {
            s_Running.Clear();
        }
    }
}
