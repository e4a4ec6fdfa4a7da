// Engine stand-in: UnityEngine.RuntimeAnimatorController, the animator controller asset as an
// animator plays it: per layer its states (a clip and the StateMachineBehaviours on the state) and
// the transitions out of each, taken when a bool parameter has a value, when the state's clip has
// ended, or both (Unity's conditions and exit time; an ended clip holds its last frame until a
// transition's conditions hold). The host builds it as the asset would hold it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        internal sealed class State
        {
            internal int Layer;
            internal string Name;
            internal AnimationClip Clip;
            internal StateMachineBehaviour[] Behaviours;
        }

        internal sealed class Transition
        {
            internal int Layer;
            internal string From;
            internal string To;
            internal string Parameter;
            internal bool Value;
            internal bool AtEnd;
        }

        readonly List<State> m_States = new List<State>();
        readonly List<Transition> m_Transitions = new List<Transition>();

        public void AddState(int layer, string name, AnimationClip clip = null, params StateMachineBehaviour[] behaviours)
        {
            m_States.Add(new State { Layer = layer, Name = name, Clip = clip, Behaviours = behaviours });
        }

        /// <summary>From one state to another when parameter is value (no parameter: always), at the clip's end if atEnd.</summary>
        public void AddTransition(int layer, string from, string to, string parameter = null, bool value = true, bool atEnd = false)
        {
            m_Transitions.Add(new Transition { Layer = layer, From = from, To = to, Parameter = parameter, Value = value, AtEnd = atEnd });
        }

        internal State Find(int layer, string name)
        {
            return m_States.FirstOrDefault(s => s.Layer == layer && s.Name == name);
        }

        internal IEnumerable<Transition> From(int layer, string name)
        {
            return m_Transitions.Where(t => t.Layer == layer && t.From == name);
        }
    }
}
