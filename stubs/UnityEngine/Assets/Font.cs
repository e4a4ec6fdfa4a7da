// Engine stand-in: UnityEngine.Font, a name only (nothing is drawn).
namespace UnityEngine
{
    public sealed class Font : Object
    {
    }
}
