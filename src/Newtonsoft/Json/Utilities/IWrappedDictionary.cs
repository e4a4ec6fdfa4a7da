/*
 * A non-generic dictionary view that also exposes the dictionary it wraps.
 */
using System.Collections;
using System.Collections.Generic;

namespace Newtonsoft.Json.Utilities
{
    internal interface IWrappedDictionary : IDictionary, ICollection
    {
        object UnderlyingDictionary { get; }
    }
}
