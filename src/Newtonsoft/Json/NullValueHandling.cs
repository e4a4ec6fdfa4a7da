/*
 * Decides whether null values are written and read, or skipped.
 */
namespace Newtonsoft.Json
{
    public enum NullValueHandling
    {
        Include,
        Ignore
    }
}
