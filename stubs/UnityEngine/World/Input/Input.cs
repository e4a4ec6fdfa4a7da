// Engine stand-in: UnityEngine.Input, read by the game. No key or mouse button is down: the host
// delivers the player's touches as UI events (Taps) and sets the fingers on the screen
// (SetTouchCount) while it holds one there.
namespace UnityEngine
{
    public static class Input
    {
        static int s_TouchCount;

        static Input()
        {
            Engine.ResetHooks += () => s_TouchCount = 0;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return false;
        }

        public static bool GetMouseButton(int button)
        {
            return false;
        }

        public static int touchCount
        {
            get { return s_TouchCount; }
        }

        public static void SetTouchCount(int count)
        {
            s_TouchCount = count < 0 ? 0 : count;
        }
    }
}
