// Stand-in for the on-screen controls library's CnInputManager: the virtual axes and buttons that the
// enabled on-screen controls register, read by name. A name nothing drives reads as 0 / not pressed.
using System.Collections.Generic;
using UnityEngine;

namespace CnControls
{
    public static class CnInputManager
    {
        static readonly Dictionary<string, List<VirtualAxis>> s_Axes = new Dictionary<string, List<VirtualAxis>>();
        static readonly Dictionary<string, List<VirtualButton>> s_Buttons = new Dictionary<string, List<VirtualButton>>();

        static CnInputManager()
        {
            Engine.ResetHooks += s_Axes.Clear;
            Engine.ResetHooks += s_Buttons.Clear;
        }

        /// <summary>The value of the first axis of that name that is not 0.</summary>
        public static float GetAxis(string axisName)
        {
            List<VirtualAxis> axes;
            // An axis name that no on-screen control registered reads as 0 here, whereas the
            // library falls back to Unity's Input.GetAxis, so keyboard or gamepad axes are never
            // seen through this stub.
            if (axisName == null || !s_Axes.TryGetValue(axisName, out axes))
                return 0f;
            foreach (VirtualAxis axis in axes)
            {
                float value = axis.Value;
                if (value != 0f)
                    return value;
            }
            return 0f;
        }

        public static bool GetButton(string buttonName)
        {
            // A button name that nothing registered reads as not pressed here, unlike the library,
            // which also asks Unity's Input for buttons of that name.
            foreach (VirtualButton button in Buttons(buttonName))
            {
                if (button.GetButton)
                    return true;
            }
            return false;
        }

        public static bool GetButtonDown(string buttonName)
        {
            foreach (VirtualButton button in Buttons(buttonName))
            {
                if (button.GetButtonDown)
                    return true;
            }
            return false;
        }

        public static bool GetButtonUp(string buttonName)
        {
            foreach (VirtualButton button in Buttons(buttonName))
            {
                if (button.GetButtonUp)
                    return true;
            }
            return false;
        }

        /// <summary>Screen position of the touch on the button of that name pressed last; zero if none.</summary>
        public static Vector3 GetButtonPossition(string buttonName)
        {
            VirtualButton last = null;
            foreach (VirtualButton button in Buttons(buttonName))
            {
                if (last == null || button.LastPressedFrame > last.LastPressedFrame)
                    last = button;
            }
            return last == null ? Vector3.zero : last.Position;
        }

        public static void RegisterVirtualAxis(VirtualAxis virtualAxis)
        {
            List<VirtualAxis> axes;
            if (!s_Axes.TryGetValue(virtualAxis.Name, out axes))
                s_Axes[virtualAxis.Name] = axes = new List<VirtualAxis>();
            axes.Add(virtualAxis);
        }

        public static void UnregisterVirtualAxis(VirtualAxis virtualAxis)
        {
            List<VirtualAxis> axes;
            if (s_Axes.TryGetValue(virtualAxis.Name, out axes))
                axes.Remove(virtualAxis);
        }

        public static void RegisterVirtualButton(VirtualButton virtualButton)
        {
            List<VirtualButton> buttons;
            if (!s_Buttons.TryGetValue(virtualButton.Name, out buttons))
                s_Buttons[virtualButton.Name] = buttons = new List<VirtualButton>();
            buttons.Add(virtualButton);
        }

        public static void UnregisterVirtualButton(VirtualButton virtualButton)
        {
            List<VirtualButton> buttons;
            if (s_Buttons.TryGetValue(virtualButton.Name, out buttons))
                buttons.Remove(virtualButton);
        }

        static List<VirtualButton> Buttons(string buttonName)
        {
            List<VirtualButton> buttons;
            if (buttonName == null || !s_Buttons.TryGetValue(buttonName, out buttons))
                return new List<VirtualButton>();
            return buttons;
        }
    }
}
