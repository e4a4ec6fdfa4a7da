/*
 * Converts integers to and from big-endian byte arrays and reads length-prefixed UTF-8 strings
 * from a buffer. The Get*FromBytes readers copy a slice at an offset and pass it to the matching
 * Bytes* decoder. Stepping the offset lets a buffer of consecutive fields be parsed in turn.
 */
using System.Text;

static public class ConversionRules
{


	static public byte[] LongToBytes ( long l )
	{
		byte[] result = new byte[8];
		// Fills from the last slot backwards, so the most significant byte lands at index 0; the
		// arithmetic shift carries sign bits along for negative values.
		for (int i=7;i>=0;i--)
		{
			result[i]=(byte)(l & 0xFF);
			l >>= 8;
		}
		return result;
	}

	static public long BytesToLong (byte[] b)
	{
		long ans = 0;
		for (int i=0;i<8;i++)
		{
			ans <<= 8;
			ans |= ((int)b[i]) & 0xFF;
		}
		return ans;
	}

	static public byte[] IntToBytes ( int l )
	{
		// Same big-endian layout: 258 (0x0102) becomes {0, 0, 1, 2}.
		byte[] result = new byte[4];
		for (int i=3;i>=0;i--)
		{
			result[i]=(byte)(l&0xFF);
			l >>= 8;
		}
		return result;
	}


	static public int BytesToInt (byte[] b)
	{
		int ans = 0;
		// Reads only the first four bytes, with index 0 as the most significant, so {0, 0, 1, 2}
		// gives 258; a shorter array throws.
		for (int i=0;i<4;i++)
		{
			ans <<= 8;
			ans |= ((int)b[i]) & 0xFF;
		}
		return ans;
	}

	static public byte[] ShortToBytes ( short l )
	{
		byte[] result = new byte[2];
		for (int i=1;i>=0;i--)
		{
			result[i]=(byte)(l&0xFF);
			l >>= 8;
		}
		return result;
	}

	static public short BytesToShort (byte[] b)
	{
		short ans = 0;
		for (int i=0;i<2;i++)
		{
			ans <<= 8;
			ans |= (short) (((int)b[i]) & 0xFF);
		}
		return ans;
	}

	/// <summary>
	/// Получает число Int из массива медленно 
	/// (преобразуя массив в массив нужной длини и передавая функции преобразования)
	/// </summary>
	/// <returns>The int from bytes.</returns>
	/// <param name="arrBytes">Arr bytes.</param>
	/// <param name="offset">Offset.</param>
	static public int GetIntFromBytes(byte[] arrBytes, int offset)
	{
		byte[] temp = new byte[4];
		for(int i=0; i < temp.Length; ++i)
			temp[i] = arrBytes[i + offset];
		return BytesToInt (temp);
	}

	/// <summary>
	/// Получает число Short из массива медленно 
	/// (преобразуя массив в массив нужной длини и передавая функции преобразования)
	/// </summary>
	/// <returns>The short from bytes.</returns>
	/// <param name="arrBytes">Arr bytes.</param>
	/// <param name="offset">Offset.</param>
	static public short GetShortFromBytes(byte[] arrBytes, int offset)
	{
		byte[] temp = new byte[2];
		for(int i=0; i < temp.Length; ++i)
			temp[i] = arrBytes[i + offset];
		return BytesToShort (temp);
	}

	static public string GetShortStringFromBytes(byte[] arrBytes, ref int offset)
	{
		// One prefix byte gives the length, so strings hold at most 255 bytes; offset ends just
		// past the string, ready for the next field.
		byte lenOfString = arrBytes [offset];
		++offset;
		byte[] stringBytes = new byte[lenOfString];
		for (int i = 0; i < lenOfString; ++i)
			stringBytes [i] = arrBytes [i + offset];
		offset += lenOfString;

		return Encoding.UTF8.GetString(stringBytes);
	}



}
