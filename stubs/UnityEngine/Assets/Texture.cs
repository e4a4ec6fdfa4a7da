// Engine stand-in: UnityEngine.Texture and Texture2D. No pixels are drawn: a texture knows its
// size, reads the size of a PNG or JPEG it loads and encodes itself as a PNG of blank pixels.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        byte[] m_Png;

        // a blank texture (Resources placeholders)
        Texture2D() : this(4, 4)
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        // reads the size from a PNG's or JPEG's header; other data leaves the texture as it is
        public bool LoadImage(byte[] data)
        {
            if (data != null && data.Length >= 4 && data[0] == 0xFF && data[1] == 0xD8)
                return LoadJpeg(data);
            if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != (byte)'P' || data[2] != (byte)'N' || data[3] != (byte)'G')
                return false;
            width = ReadInt(data, 16);
            height = ReadInt(data, 20);
            m_Png = data;
            return true;
        }

        // the size is in the first start-of-frame segment
        bool LoadJpeg(byte[] d)
        {
            int at = 2;
            while (at + 9 < d.Length)
            {
                if (d[at] != 0xFF)
                    return false;
                int marker = d[at + 1];
                if (marker == 0xFF)
                {
                    at++;
                    continue;
                }
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    height = (d[at + 5] << 8) | d[at + 6];
                    width = (d[at + 7] << 8) | d[at + 8];
                    return true;
                }
                at += 2 + ((d[at + 2] << 8) | d[at + 3]);
            }
            return false;
        }

        static int ReadInt(byte[] d, int at)
        {
            return (d[at] << 24) | (d[at + 1] << 16) | (d[at + 2] << 8) | d[at + 3];
        }

        public byte[] EncodeToPNG()
        {
            // Gives back the bytes last accepted by LoadImage, as they were, where Unity encodes
            // the texture's current pixels; a texture that never loaded an image gets a PNG of its
            // size with all pixels zero in 8-bit RGBA.
            if (m_Png != null)
                return m_Png;
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            WriteInt(header, 0, width);
            WriteInt(header, 4, height);
            header[8] = 8;
            header[9] = 6;
            WriteChunk(png, "IHDR", header);
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                byte[] row = new byte[1 + width * 4];
                for (int y = 0; y < height; y++)
                    z.Write(row, 0, row.Length);
            }
            WriteChunk(png, "IDAT", raw.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteInt(byte[] d, int at, int v)
        {
            d[at] = (byte)(v >> 24);
            d[at + 1] = (byte)(v >> 16);
            d[at + 2] = (byte)(v >> 8);
            d[at + 3] = (byte)v;
        }

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            byte[] len = new byte[4];
            WriteInt(len, 0, data.Length);
            s.Write(len, 0, 4);
            byte[] body = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++)
                body[i] = (byte)type[i];
            Array.Copy(data, 0, body, 4, data.Length);
            s.Write(body, 0, body.Length);
            byte[] crc = new byte[4];
            WriteInt(crc, 0, (int)Crc(body));
            s.Write(crc, 0, 4);
        }

        static uint Crc(byte[] data)
        {
            uint c = 0xffffffff;
            foreach (byte b in data)
            {
                c ^= b;
                for (int k = 0; k < 8; k++)
                    c = (c & 1) != 0 ? 0xedb88320 ^ (c >> 1) : c >> 1;
            }
            return c ^ 0xffffffff;
        }
    }

    public static class ImageConversion
    {
        public static bool LoadImage(this Texture2D tex, byte[] data)
        {
            return tex.LoadImage(data);
        }
    }
}
