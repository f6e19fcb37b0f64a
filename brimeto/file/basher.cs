/*
 * Reinterprets up to eight raw bytes as integer or floating-point values by laying every typed
 * field over one eight-byte block. Callers fill the block with loadBytes or buffer, can reverse
 * its byte order with bashBytes, and can widen a short signed value with signExtend. They then
 * read whichever typed field they need.
 */
using System;
using System.Runtime.InteropServices;
using System.Resources;
using System.Reflection;

namespace brimeto.file
{
	/// <summary>
	/// Explicit layout puts every typed field at offset 0, so writing b0 to b7 changes what aShort,
	/// aLong, aDouble and the others read.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	struct basher
	{
		[FieldOffset(0)] public byte aByte;
		[FieldOffset(0)] public sbyte aSByte;

		[FieldOffset(0)] public short aShort;
		[FieldOffset(0)] public ushort aUShort;

		[FieldOffset(0)] public int aLong;
		[FieldOffset(0)] public uint aULong;

		[FieldOffset(0)] public long aInt64;
		[FieldOffset(0)] public ulong aUInt64;

		[FieldOffset(0)]	public float aReal;
		[FieldOffset(0)]	public double aDouble;

		[FieldOffset(0)] byte b0;
		[FieldOffset(1)] byte b1;
		[FieldOffset(2)] byte b2;
		[FieldOffset(3)] byte b3;

		[FieldOffset(4)] byte b4;
		[FieldOffset(5)] byte b5;
		[FieldOffset(6)] byte b6;
		[FieldOffset(7)] byte b7;

		/// <summary>
		/// The getter returns a new array each time. The setter takes the first eight elements and
		/// ignores any beyond them, while a null or shorter array ends as an ArgumentException.
		/// </summary>
		public byte [] buffer
		{
			get
			{
				return new byte [] {b0, b1, b2, b3, b4, b5, b6, b7 };
			}
			set
			{
				try
				{
					b0 = value [0];
					b1 = value [1];
					b2 = value [2];
					b3 = value [3];
					b4 = value [4];
					b5 = value [5];
					b6 = value [6];
					b7 = value [7];
				}
				catch
				{
					throw(new ArgumentException("theBytes > 8 bytes in length"));
				}
			}
		}

	/// <summary>
	/// Reverses only the first nBytes bytes in place, so 12 34 with nBytes 2 becomes 34 12; a
	/// negative nBytes or one above eight raises ArgumentException.
	/// </summary>
	public void bashBytes(int nBytes)
	{
		try
		{
			byte [] bytes = new byte [8]{b0, b1, b2, b3, b4, b5, b6, b7 };

			Array.Reverse(bytes, 0, nBytes);

			b0 = bytes [0];
			b1 = bytes [1];
			b2 = bytes [2];
			b3 = bytes [3];
			b4 = bytes [4];
			b5 = bytes [5];
			b6 = bytes [6];
			b7 = bytes [7];
		}
		catch
		{
			throw(new ArgumentException(new ResourceManager("brimeto.convertToRinex.convertToRinexProjectStrings", Assembly.GetExecutingAssembly()).GetString("strErrorBufferOverflowOrNull")));
		}
	}

	public void loadBytes(byte [] theBytes, int nBytes)
	{
		loadBytes(theBytes, nBytes, 0);
	}

	/// <summary>
	/// Copies nBytes bytes from theBytes, starting at offset, into the low bytes and zeroes the
	/// rest; nBytes above eight or a read past theBytes raises ArgumentException.
	/// </summary>
	public void loadBytes(byte [] theBytes, int nBytes, uint offset)
	{
		try
		{
			byte [] bytes = new byte [8]{0, 0, 0, 0, 0, 0, 0, 0 };

			for(int i = 0; i < nBytes; i++)
				bytes [i] = theBytes [i + offset];

			b0 = bytes [0];
			b1 = bytes [1];
			b2 = bytes [2];
			b3 = bytes [3];
			b4 = bytes [4];
			b5 = bytes [5];
			b6 = bytes [6];
			b7 = bytes [7];
		}
		catch
		{
			throw(new ArgumentException(new ResourceManager("brimeto.convertToRinex.convertToRinexProjectStrings", Assembly.GetExecutingAssembly()).GetString("strErrorByteIsLargerThanEight")));
		}
	}


	/// <summary>
	/// Treats b0 as the lowest byte: for nBytes 2 with b1 0x80, bytes b2 to b7 become 0xff and
	/// aLong reads -32768 on little-endian hardware. Nonnegative values and nBytes outside 1 to 7
	/// are left unchanged.
	/// </summary>
	public void signExtend(int nBytes)
	{
		switch(nBytes)
		{
			default: 
				break;

			case 1:
			if((b0 & 0x80) != 0)
			{
				b1 = 0xff;
				b2 = 0xff;
				b3 = 0xff;
				b4 = 0xff;
				b5 = 0xff;
				b6 = 0xff;
				b7 = 0xff;
			}
			break;

			case 2:
			if((b1 & 0x80) != 0)
			{
				b2 = 0xff;
				b3 = 0xff;
				b4 = 0xff;
				b5 = 0xff;
				b6 = 0xff;
				b7 = 0xff;
			}
			break;

			case 3:
			if((b2 & 0x80) != 0)
			{
				b3 = 0xff;
				b4 = 0xff;
				b5 = 0xff;
				b6 = 0xff;
				b7 = 0xff;
			}
			break;

			case 4:
			if((b3 & 0x80) != 0)
			{
				b4 = 0xff;
				b5 = 0xff;
				b6 = 0xff;
				b7 = 0xff;
			}
			break;

			case 5:
			if((b4 & 0x80) != 0)
			{
				b5 = 0xff;
				b6 = 0xff;
				b7 = 0xff;
			}
			break;

			case 6:
			if((b5 & 0x80) != 0)
			{
				b6 = 0xff;
				b7 = 0xff;
			}
			break;

			case 7:
			if((b6 & 0x80) != 0) b7 = 0xff;
			break;
		}
	}
}

}
