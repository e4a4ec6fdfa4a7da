/*
 * A non-generic list view that also exposes the collection it wraps.
 */
using System.Collections;
using System.Collections.Generic;

namespace Newtonsoft.Json.Utilities
{
    internal interface IWrappedCollection : IList, ICollection
    {
        object UnderlyingCollection { get; }
    }
}
