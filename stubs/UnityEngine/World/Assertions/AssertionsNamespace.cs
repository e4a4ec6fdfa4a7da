// Engine stand-in: the UnityEngine.Assertions namespace. The game's scripts import it but call
// nothing from it, so it holds no public type.
namespace UnityEngine.Assertions
{
    internal static class AssertionsNamespace
    {
    }
}
