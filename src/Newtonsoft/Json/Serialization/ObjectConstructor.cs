/*
 * Creates an object from any number of arguments and returns it typed as object.
 */
namespace Newtonsoft.Json.Serialization
{
    public delegate object ObjectConstructor<T>(params object[] args);
}
