// Engine stand-in: the UnityEditor namespace. The game's scripts import it (ScriptableObjectUtility)
// but call nothing from it outside editor-only code, so it holds no public type.
namespace UnityEditor
{
    internal static class UnityEditorNamespace
    {
    }
}
