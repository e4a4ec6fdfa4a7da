// Engine stand-in: UnityEngine.AnimationClip and AnimationEvent, a clip as an animator plays it: its
// length and its animation events (no curves, nothing is drawn). The host makes each clip with the
// length and events its asset would hold.
namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        [SerializeField]
        float m_Length;
        [SerializeField]
        AnimationEvent[] m_Events;

        public AnimationClip(float length, params AnimationEvent[] events)
        {
            m_Length = length;
            m_Events = events;
        }

        public float length
        {
            get { return m_Length; }
        }

        public AnimationEvent[] events
        {
            get { return (AnimationEvent[])m_Events.Clone(); }
        }
    }

    // A function called by name on the scripts of the animator's object when the clip reaches its time.
    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
    }
}
