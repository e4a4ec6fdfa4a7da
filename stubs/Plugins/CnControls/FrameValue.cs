// Stand-in for the on-screen controls library's input timing: a control's value changes at the frame
// of the touch event (or between frames, where the host delivers its taps) and readers see the change
// from the next frame on, as the player sees a touch that the event system handled one frame earlier.
using System.Collections.Generic;

namespace CnControls
{
    internal sealed class FrameValue<T>
    {
        // changes in ascending frame order; the first one may stand for all older ones
        readonly List<KeyValuePair<int, T>> _changes = new List<KeyValuePair<int, T>>();

        /// <summary>The value seen in frame frame: the last one set in an earlier frame.</summary>
        public T At(int frame)
        {
            T value = default(T);
            foreach (KeyValuePair<int, T> change in _changes)
            {
                if (change.Key >= frame)
                    break;
                value = change.Value;
            }
            return value;
        }

        /// <summary>The value set in frame frame, if a change was made in that very frame.</summary>
        public bool TryGetSetIn(int frame, out T value)
        {
            foreach (KeyValuePair<int, T> change in _changes)
            {
                if (change.Key == frame)
                {
                    value = change.Value;
                    return true;
                }
            }
            value = default(T);
            return false;
        }

        /// <summary>Sets the value from frame on; changes set for that frame or later give way.</summary>
        public void Set(int frame, T value)
        {
            _changes.RemoveAll(c => c.Key >= frame);
            // frame - 1 is the oldest frame a reader still asks about
            while (_changes.Count >= 2 && _changes[1].Key < frame - 1)
                _changes.RemoveAt(0);
            _changes.Add(new KeyValuePair<int, T>(frame, value));
        }
    }
}
