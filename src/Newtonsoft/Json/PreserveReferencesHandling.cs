/*
 * Flags enum for which kinds of reference get IDs; All is 3, covering both objects and arrays.
 */
using System;

namespace Newtonsoft.Json
{
    [Flags]
    public enum PreserveReferencesHandling
    {
        None = 0,
        Objects = 1,
        Arrays = 2,
        All = Objects | Arrays,
    }
}
