/*
 * Parameterless factory delegate that produces a value of type T on each call.
 */
namespace Newtonsoft.Json.Utilities
{
    internal delegate T Creator<T>();
}
