/*
 * Default 0 means the property is optional, AllowNull means it must be present but may be null,
 * and Always means it must be present and non-null.
 */
namespace Newtonsoft.Json
{
    public enum Required
    {
        Default = 0,
        AllowNull = 1,
        Always = 2
    }
}
