// Engine stand-in: UnityEngine.Screen, a fixed landscape phone screen of 1920 by 1080.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width
        {
            get { return 1920; }
        }

        public static int height
        {
            get { return 1080; }
        }
    }
}
