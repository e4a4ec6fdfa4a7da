/*
 * Flags enum for writing type names; All is 3, while Auto is a separate bit with value 4.
 */
using System;

namespace Newtonsoft.Json
{
    [Flags]
    public enum TypeNameHandling
    {
        None = 0,
        Objects = 1,
        Arrays = 2,
        Auto = 4,
        All = Objects | Arrays
    }
}
