// Engine stand-in: UnityEngine.KeyCode, the one key the game reads, with Unity's value.
namespace UnityEngine
{
    public enum KeyCode
    {
        E = 101
    }
}
