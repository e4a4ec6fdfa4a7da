// Stand-in for the on-screen controls library's virtual axis: a named axis an on-screen control
// drives and CnInputManager reads.
using UnityEngine;

namespace CnControls
{
    public class VirtualAxis
    {
        readonly FrameValue<float> _value = new FrameValue<float>();

        public VirtualAxis(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        /// <summary>The value in this frame.</summary>
        public float Value
        {
            get { return _value.At(Time.frameCount); }
        }

        /// <summary>Sets the value that readers see from the frame after frame.</summary>
        internal void Set(int frame, float value)
        {
            _value.Set(frame, value);
        }

        /// <summary>The value set in frame frame, or 0 if none was.</summary>
        internal float SetIn(int frame)
        {
            float value;
            return _value.TryGetSetIn(frame, out value) ? value : 0f;
        }
    }
}
