/*
 * Flags enum in which IgnoreAndPopulate is 3, with the Ignore and Populate bits set together.
 */
using System;

namespace Newtonsoft.Json
{
    [Flags]
    public enum DefaultValueHandling
    {
        Include = 0,
        Ignore = 1,
        Populate = 2,
        IgnoreAndPopulate = Populate | Ignore,
    }
}
