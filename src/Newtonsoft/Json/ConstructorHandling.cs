/*
 * Chooses whether deserialization may fall back to a non-public parameterless constructor.
 */
namespace Newtonsoft.Json
{
    public enum ConstructorHandling
    {
        Default = 0,
        AllowNonPublicDefaultConstructor = 1
    }
}
