// Engine stand-in: UnityEngine.Input, read by the game. No key, mouse button or finger is down: the
// host delivers the player's touches as UI events (Taps) instead.
namespace UnityEngine
{
    public static class Input
    {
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
            get { return 0; }
        }
    }
}
