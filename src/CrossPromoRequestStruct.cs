/*
 * Serializes a cross-promo statistics request into one length-prefixed packet. The packet holds a
 * total-length ShortStruct, three single bytes for version, command and application id, a
 * ShortStruct with the banner id's byte count, then the id as big-endian UTF-16.
 */
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using GALMEZA;
using GALMEZA.CrossPromo;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
struct CrossPromoRequestStruct
{
    public int VersionNum;
    public byte CmdType;
    public int ApplicationID;
    public string BannerID;

    public byte[] CreateData()
    {
        return CreateMemoryStream().GetBuffer();
    }

    public MemoryStream CreateMemoryStream()
    {
        byte[] bannerIdBytes = Encoding.BigEndianUnicode.GetBytes(this.BannerID);
        // The stream is sized to exactly this total, so GetBuffer in CreateData returns no spare
        // bytes. The leading length counts the whole packet, itself included.
        int iTotalBufSize = Marshal.SizeOf(typeof(ShortStruct))
          + Marshal.SizeOf(typeof(byte)) * 3
          + bannerIdBytes.Length
          + Marshal.SizeOf(typeof(ShortStruct));
        ShortStruct stPacketLen = new ShortStruct() { Value = (short)iTotalBufSize };
        MemoryStream output = new MemoryStream(iTotalBufSize);
        output.Write(NetworkConversions.StructToBytes(stPacketLen), 0, Marshal.SizeOf(typeof(ShortStruct)));
        // The int fields are cast to byte and keep only their low eight bits, so 300 is written as
        // 44.
        output.WriteByte((byte)VersionNum);
        output.WriteByte(CmdType);
        output.WriteByte((byte)ApplicationID);
        output.Write(NetworkConversions.StructToBytes(new ShortStruct() { Value = (short)(bannerIdBytes.Length) }), 0, Marshal.SizeOf(typeof(ShortStruct)));
        output.Write(bannerIdBytes, 0, bannerIdBytes.Length);
        return output;
    }
}
