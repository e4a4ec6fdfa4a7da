/*
 * A non-generic list view that also exposes the underlying list it wraps.
 */
namespace Newtonsoft.Json.Utilities
{
    internal interface IWrappedList : System.Collections.IList, System.Collections.ICollection
    {
        object UnderlyingList { get; }
	}
}
