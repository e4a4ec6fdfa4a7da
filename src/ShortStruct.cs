/*
 * Wraps one 16-bit value with byte packing, so the struct is two bytes long.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct ShortStruct
{
    public short Value;
}
