// Engine stand-in: UnityEngine.Animator. It keeps the bool and float parameters the game sets and
// reads back (integers and layer weights it never reads back), and per layer the state it plays. The
// host plays a layer's state with Play (as the controller's default state would be entered); entering
// a state runs the StateMachineBehaviours on it. Each frame an enabled animator on an active object
// moves its states' clips on at its speed: the animation events that a clip passes call their
// function on the scripts of the animator's object (while fireEvents), then the first transition out
// of the state whose conditions hold enters the next state (see RuntimeAnimatorController).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [SerializeField]
        float m_Speed = 1f;
        [SerializeField]
        bool m_ApplyRootMotion;
        [SerializeField]
        bool m_FireEvents = true;
        // state name per layer index
        [SerializeField]
        string[] m_LayerStates = new string[0];
        [SerializeField]
        RuntimeAnimatorController m_Controller;
        // time in the state's clip per layer
        [SerializeField]
        float[] m_LayerTimes = new float[0];

        readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();

        static Animator()
        {
            Engine.FrameHooks += () =>
            {
                foreach (Animator animator in LiveComponents<Animator>.Active())
                {
                    if (animator.enabled && animator.m_Controller)
                        animator.Step(Time.deltaTime * animator.m_Speed);
                }
            };
        }

        public Animator()
        {
            LiveComponents<Animator>.Add(this);
        }

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set { m_Controller = value; }
        }

        public float speed
        {
            get { return m_Speed; }
            set { m_Speed = value; }
        }

        public bool applyRootMotion
        {
            get { return m_ApplyRootMotion; }
            set { m_ApplyRootMotion = value; }
        }

        public bool fireEvents
        {
            get { return m_FireEvents; }
            set { m_FireEvents = value; }
        }

        // ---- parameters (a trigger is a bool that SetTrigger sets and ResetTrigger clears) ----

        public void SetBool(string name, bool value)
        {
            m_Bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            return m_Bools.TryGetValue(name, out value) && value;
        }

        public void SetTrigger(string name)
        {
            m_Bools[name] = true;
        }

        public void ResetTrigger(string name)
        {
            m_Bools[name] = false;
        }

        public void SetFloat(string name, float value)
        {
            m_Floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            return m_Floats.TryGetValue(name, out value) ? value : 0f;
        }

        public void SetInteger(string name, int value)
        {
        }

        // ---- layers and states ----

        public void SetLayerWeight(int layerIndex, float weight)
        {
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            string state = layerIndex >= 0 && layerIndex < m_LayerStates.Length ? m_LayerStates[layerIndex] : null;
            return new AnimatorStateInfo(state);
        }

        public bool IsInTransition(int layerIndex)
        {
            return false;
        }

        /// <summary>Enters the named state on the layer (layer -1: layer 0) and runs OnStateEnter of the state's behaviours.</summary>
        public void Play(string stateName, int layer = -1)
        {
            if (layer < 0)
                layer = 0;
            if (m_LayerStates.Length <= layer)
            {
                Array.Resize(ref m_LayerStates, layer + 1);
                Array.Resize(ref m_LayerTimes, layer + 1);
            }
            m_LayerStates[layer] = stateName;
            m_LayerTimes[layer] = 0f;
            RuntimeAnimatorController.State state = m_Controller ? m_Controller.Find(layer, stateName) : null;
            if (!isActiveAndEnabled || state == null)
                return;
            AnimatorStateInfo info = new AnimatorStateInfo(stateName);
            foreach (StateMachineBehaviour behaviour in state.Behaviours)
                behaviour.OnStateEnter(this, info, layer);
        }

        void Step(float deltaTime)
        {
            for (int layer = 0; layer < m_LayerStates.Length; layer++)
            {
                string name = m_LayerStates[layer];
                RuntimeAnimatorController.State state = name == null ? null : m_Controller.Find(layer, name);
                if (state == null)
                    continue;
                float length = state.Clip ? state.Clip.length : 0f;
                float from = m_LayerTimes[layer];
                float to = m_LayerTimes[layer] = Mathf.Min(from + deltaTime, length);
                if (state.Clip && m_FireEvents)
                {
                    foreach (AnimationEvent e in state.Clip.events.Where(e => e.time > from && e.time <= to))
                    {
                        if (IsAlive)
                            Engine.SendMessage(gameObject, e.functionName);
                    }
                }
                if (!IsAlive || m_LayerStates[layer] != name)
                    continue;
                RuntimeAnimatorController.Transition next = m_Controller.From(layer, name)
                    .FirstOrDefault(t => (t.Parameter == null || GetBool(t.Parameter) == t.Value) && (!t.AtEnd || to >= length));
                if (next != null)
                    Play(next.To, layer);
            }
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string m_Name;

        internal AnimatorStateInfo(string name)
        {
            m_Name = name;
        }

        public bool IsName(string name)
        {
            return m_Name != null && m_Name == name;
        }
    }

    // Scripts on an animator controller's states.
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}
