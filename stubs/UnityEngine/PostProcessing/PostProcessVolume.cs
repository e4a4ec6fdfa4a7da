// Engine stand-in: UnityEngine.Rendering.PostProcessing.PostProcessVolume (post-processing stack),
// a volume the game holds a reference to; nothing is drawn.
namespace UnityEngine.Rendering.PostProcessing
{
    public sealed class PostProcessVolume : MonoBehaviour
    {
    }
}
