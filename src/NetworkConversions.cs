/*
 * Converts structs to raw bytes and back in big-endian order. StructToBytes marshals in host
 * layout, then on little-endian hosts reverses each field's bytes. BytesToStruct reverses first,
 * then marshals.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

// Class to convert bytes to stucture and structure to bytes
public static class NetworkConversions
{
    public static readonly bool IsLittLeEndian;
    
    static NetworkConversions()
    {
        IsLittLeEndian = BitConverter.IsLittleEndian;
    }
    
    private static void RespectEndianness(Type type, Byte[] data)
    {
        RespectEndianness(type, data, 0);
    }

    private static void RespectEndianness(Type type, Byte[] data, int startOffset)
    {
        // GetFields without flags lists public fields only, so non-public fields keep host order.
        // Nested structs recurse with their own offset, and enums use their underlying type.
        foreach (var field in type.GetFields())
        {
            if (field.IsStatic)
                continue;
            var fieldType = field.FieldType.IsEnum ? Enum.GetUnderlyingType(field.FieldType) : field.FieldType;
            var offset = startOffset + Marshal.OffsetOf(type, field.Name).ToInt32();
            // Primitive fields are reversed in place. For example, short 0x0102 marshals as 02 01
            // on a little-endian host and becomes 01 02.
            if (fieldType.IsValueType && !fieldType.IsPrimitive)
                RespectEndianness(fieldType, data, offset);
            else
                Array.Reverse(data, offset, Marshal.SizeOf(fieldType));
        }
    }
    
    public static T BytesToStruct<T>(Byte[] rawData) where T : struct
    {
        // The reversal happens in rawData itself, so the caller's array is changed.
        if (IsLittLeEndian)
            RespectEndianness(typeof(T), rawData);

        T result;

        // The array is pinned so the garbage collector cannot move it while its address is in use;
        // finally always frees the handle.
        var handle = GCHandle.Alloc(rawData, GCHandleType.Pinned);
        try
        {
            IntPtr rawDataPtr = handle.AddrOfPinnedObject();
            result = (T)Marshal.PtrToStructure(rawDataPtr, typeof(T));
        }
        finally
        {
            handle.Free();
        }

        return result;
    }
    
    public static Byte[] StructToBytes<T>(T data) where T : struct
    {
        Byte[] rawDatum = new Byte[Marshal.SizeOf(data)];

        var handle = GCHandle.Alloc(rawDatum, GCHandleType.Pinned);
        try
        {
            IntPtr rawDatumPtr = handle.AddrOfPinnedObject();
            Marshal.StructureToPtr(data, rawDatumPtr, false);

        }
        finally
        {
            handle.Free();
        }

        if (IsLittLeEndian)
           RespectEndianness(typeof(T), rawDatum);

        return rawDatum;
    }
}
