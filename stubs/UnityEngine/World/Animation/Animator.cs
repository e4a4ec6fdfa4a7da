// Engine stand-in: UnityEngine.Animator without clips: it keeps the bool and float parameters the
// game sets and reads back (integers and layer weights it never reads back), and per layer the state
// last played. The host plays a layer's state with Play (as the controller's default state would be
// entered); entering a state runs the StateMachineBehaviours the host gave the animator (AddBehaviour).
using System;
using System.Collections.Generic;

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
        List<StateMachineBehaviour> m_Behaviours = new List<StateMachineBehaviour>();

        readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();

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

        /// <summary>Enters the named state on the layer (layer -1: layer 0) and runs OnStateEnter of the animator's behaviours.</summary>
        public void Play(string stateName, int layer = -1)
        {
            if (layer < 0)
                layer = 0;
            if (m_LayerStates.Length <= layer)
                Array.Resize(ref m_LayerStates, layer + 1);
            m_LayerStates[layer] = stateName;
            if (!isActiveAndEnabled)
                return;
            AnimatorStateInfo info = new AnimatorStateInfo(stateName);
            foreach (StateMachineBehaviour behaviour in m_Behaviours.ToArray())
            {
                if (behaviour)
                    behaviour.OnStateEnter(this, info, layer);
            }
        }

        /// <summary>Host side: gives the animator's controller a StateMachineBehaviour.</summary>
        public void AddBehaviour(StateMachineBehaviour behaviour)
        {
            m_Behaviours.Add(behaviour);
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
