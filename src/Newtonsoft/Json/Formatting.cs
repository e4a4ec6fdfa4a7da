/*
 * Chooses compact JSON output (None, 0) or indented output.
 */
namespace Newtonsoft.Json
{
    public enum Formatting
    {
        None,
        Indented
    }
}
