/*
 * Reads or writes one member's value on a given target object.
 */
namespace Newtonsoft.Json.Serialization
{
    public interface IValueProvider
    {
        void SetValue(object target, object value);
        object GetValue(object target);
    }
}
