/*
 * Sets how a DateTime's kind is treated: local, UTC, unspecified, or kept as it is.
 */
namespace Newtonsoft.Json.Converters
{
    public enum JsonDateTimeSerializationMode
    {
        Local,
        Utc,
        Unspecified,
        RoundtripKind
    }
}
