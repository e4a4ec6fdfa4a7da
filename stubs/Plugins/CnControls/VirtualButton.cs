// Stand-in for the on-screen controls library's virtual button: a named button an on-screen control
// presses and releases and CnInputManager reads, with the screen position of its touch.
using UnityEngine;

namespace CnControls
{
    public class VirtualButton
    {
        readonly FrameValue<bool> _pressed = new FrameValue<bool>();
        readonly FrameValue<Vector3> _position = new FrameValue<Vector3>();

        public VirtualButton(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        /// <summary>Screen position of the touch that last pressed or released the button.</summary>
        public Vector3 Position
        {
            get { return _position.At(Time.frameCount); }
        }

        /// <summary>Frame of the last press, for ordering buttons of one name.</summary>
        internal int LastPressedFrame { get; private set; } = -1;

        public bool GetButton
        {
            get { return _pressed.At(Time.frameCount); }
        }

        public bool GetButtonDown
        {
            get { return _pressed.At(Time.frameCount) && !_pressed.At(Time.frameCount - 1); }
        }

        public bool GetButtonUp
        {
            get { return !_pressed.At(Time.frameCount) && _pressed.At(Time.frameCount - 1); }
        }

        internal void Press(int frame, Vector3 position)
        {
            _position.Set(frame, position);
            LastPressedFrame = frame;
            _pressed.Set(frame, true);
        }

        internal void Release(int frame, Vector3 position)
        {
            _position.Set(frame, position);
            _pressed.Set(frame, false);
        }
    }
}
