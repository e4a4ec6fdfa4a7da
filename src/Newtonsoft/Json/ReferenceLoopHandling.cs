/*
 * Sets how a self-referencing loop is handled during serialization; the default, Error 0, throws.
 */
namespace Newtonsoft.Json
{
    public enum ReferenceLoopHandling
    {
        Error = 0,
        Ignore = 1,
        Serialize = 2,
    }
}
