// Engine stand-in: UnityEngine.Input, read by the game; the host presses keys and mouse buttons and
// puts fingers on the screen through SetKey / SetMouseButton / SetTouchCount. Nothing is pressed at
// first. A key is "down" only in the first frame that runs after it was pressed.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        // key -> the frame in which it went down
        static readonly Dictionary<KeyCode, int> s_Keys = new Dictionary<KeyCode, int>();
        static readonly HashSet<int> s_MouseButtons = new HashSet<int>();
        static int s_TouchCount;

        static Input()
        {
            Engine.ResetHooks += () =>
            {
                s_Keys.Clear();
                s_MouseButtons.Clear();
                s_TouchCount = 0;
            };
        }

        public static bool GetKeyDown(KeyCode key)
        {
            int frame;
            return s_Keys.TryGetValue(key, out frame) && frame == Time.frameCount;
        }

        public static bool GetMouseButton(int button)
        {
            return s_MouseButtons.Contains(button);
        }

        public static int touchCount
        {
            get { return s_TouchCount; }
        }

        // ---- host side ----

        /// <summary>Presses (true) or releases (false) a key; a press counts as down in the next frame.</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (!pressed)
                s_Keys.Remove(key);
            else if (!s_Keys.ContainsKey(key))
                s_Keys[key] = Time.frameCount + 1;
        }

        /// <summary>Holds (true) or releases (false) a mouse button (0 left, 1 right, 2 middle).</summary>
        public static void SetMouseButton(int button, bool pressed)
        {
            if (pressed)
                s_MouseButtons.Add(button);
            else
                s_MouseButtons.Remove(button);
        }

        /// <summary>Sets how many fingers touch the screen.</summary>
        public static void SetTouchCount(int count)
        {
            s_TouchCount = count < 0 ? 0 : count;
        }
    }
}
