/*
 * Calls a method on the target with any arguments and returns a typed result.
 */
namespace Newtonsoft.Json.Utilities
{
    internal delegate TResult MethodCall<T, TResult>(T target, params object[] args);
}
