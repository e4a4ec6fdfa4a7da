// Engine stand-in: UnityEngine.Animation, the legacy animation component; only switched on and off.
namespace UnityEngine
{
    public sealed class Animation : Behaviour
    {
    }
}
