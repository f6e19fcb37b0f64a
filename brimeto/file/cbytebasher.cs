/*
 * Converts raw record bytes into numbers and back, reordering bytes when the record's byte order
 * differs from the host's. The constructor detects host order and then marks records as
 * big-endian, and these two flags decide m_reverseBytes. Every multi-byte reader and writer checks
 * m_reverseBytes before calling bashBytes on the shared m_basher. Each reader loads a slice of the
 * caller's array at an offset into m_basher and reads the result back through a typed field, so
 * each call overwrites what the previous one left there. Static helpers reverse bit order, and
 * ieee8byte2Double decodes a most-significant-first double by arithmetic.
 */
using System;
using System.IO;

namespace brimeto.file
{


	public class CbyteBasher
	{

		public const int TWOto8 = 256;
		public const int TWOto16 = 65536;
		public const byte ZEROBYTE = 0x00;
		public const byte BIT0 = 0x01;
		public const byte BIT1 = 0x02;
		public const byte BIT2 = 0x04;
		public const byte BIT3 = 0x08;
		public const byte BIT4 = 0x10;
		public const byte BIT5 = 0x20;
		public const byte BIT6 = 0x40;
		public const byte BIT7 = 0x80;
		public const byte MSB_IN_BYTE = BIT7;

		public const double noData = -9.99e-99;

		/// <summary>
		/// Host byte order; the constructor overwrites this default after probing.
		/// </summary>
		private bool m_littleEndian = true;
		private bool m_littleEndianRecord;
		/// <summary>
		/// True exactly when record order and host order differ. Only setRecordBigEndian sets it.
		/// </summary>
		private bool m_reverseBytes;
		/// <summary>
		/// Working area shared by every conversion. Readers fill it with loadBytes and read a typed
		/// field; writers set a typed field and copy bytes out of its buffer.
		/// </summary>
		private basher m_basher;


		public CbyteBasher()
		{
			// Writes the value 1 as an 8-byte long through a BinaryWriter and checks where the
			// 0x01 byte lands. The first byte means little-endian, the last byte means big-endian,
			// and anything else throws.
			long testLong = (long) 1;
			byte[] testBytes = new byte[8];
			System.IO.MemoryStream testStream = new System.IO.MemoryStream(testBytes);
			BinaryWriter testWriter = new BinaryWriter(testStream);

			testStream.Position = 0;
			testWriter.Write(testLong);
			if (testBytes[0] == 0x01)
				m_littleEndian = true;
			else if (testBytes[7] == 0x01)
				m_littleEndian = false;
			else
				throw (new Exception("CbyteBasher.CbyteBasher - addressing?"));
			// Records default to big-endian, so on a little-endian host every multi-byte read and
			// write goes through bashBytes. A derived class can call setRecordBigEndian(false)
			// afterwards to handle little-endian records.
			setRecordBigEndian(true);
		}

		~CbyteBasher()
		{
		}


		/// <summary>
		/// Uses XOR of the two orders: big-endian records on a little-endian host give false ^ true
		/// = true (reorder), and little-endian records on that host give true ^ true = false (use
		/// as is).
		/// </summary>
		protected void setRecordBigEndian(bool bRecordBigEndian)
		{
			m_littleEndianRecord = !bRecordBigEndian;
			m_reverseBytes = m_littleEndianRecord ^ m_littleEndian;
		}


		protected byte u1tounsignedbyte(byte[] pinput, uint offset)
		{ return pinput[offset]; }

		/// <summary>
		/// Reads two bytes starting at offset, so offset + 2 must stay within pinput; the same rule
		/// holds for each width below.
		/// </summary>
		protected Int16 u2tosignedint(byte[] pinput, uint offset)
		{
			this.m_basher.loadBytes(pinput, 2, offset);
			if (m_reverseBytes)
				this.m_basher.bashBytes(2);
			return (Int16) m_basher.aShort;
		}

		protected UInt16 u2tounsignedint(byte[] pinput, uint offset)
		{
			this.m_basher.loadBytes(pinput, 2, offset);
			if (m_reverseBytes)
				this.m_basher.bashBytes(2);
			return m_basher.aUShort;
		}

		/// <summary>
		/// Three-byte unsigned read; the value comes back through aULong, but only three bytes come
		/// from pinput.
		/// </summary>
		protected UInt32 u3tounsignedlong(byte[] pinput, uint offset)
		{
			this.m_basher.loadBytes(pinput, 3, offset);
			if (m_reverseBytes)
				this.m_basher.bashBytes(3);
			return m_basher.aULong;
		}

		protected UInt32 u4tounsignedlong(byte[] pinput, uint offset)
		{
			this.m_basher.loadBytes(pinput, 4, offset);
			if (m_reverseBytes)
				this.m_basher.bashBytes(4);
			return m_basher.aULong;
		}

		protected Int32 u4tosignedlong(byte[] pinput, uint offset)
		{
			this.m_basher.loadBytes(pinput, 4, offset);
			if (m_reverseBytes)
				this.m_basher.bashBytes(4);
			return m_basher.aLong;
		}

		protected UInt64 u6tounsigned64(byte[] pinput, uint offset)
		{
			this.m_basher.loadBytes(pinput, 6, offset);
			if (m_reverseBytes)
				this.m_basher.bashBytes(6);
			return m_basher.aUInt64;
		}

		
/// <summary>
/// Single-byte values need no byte-order handling. The u*toIEEEfp family widens the same values the
/// matching u* readers return into a double.
/// </summary>
protected double u1toIEEEfp(byte[] pinput, uint offset)
		{ return Convert.ToDouble(pinput[offset]); }

		protected double u2toIEEEfp(byte[] pinput, uint offset)
		{
			this.m_basher.loadBytes(pinput, 2, offset);
			if (m_reverseBytes)
				this.m_basher.bashBytes(2);
			return Convert.ToDouble(m_basher.aUShort);
		}

		protected double u3toIEEEfp(byte[] pinput, uint offset)
		{
			this.m_basher.loadBytes(pinput, 3, offset);
			if (m_reverseBytes)
				this.m_basher.bashBytes(3);
			return Convert.ToDouble(m_basher.aULong);
		}

		protected double u4toIEEEfp(byte[] pinput, uint offset)
		{
			this.m_basher.loadBytes(pinput, 4, offset);
			if (m_reverseBytes)
				this.m_basher.bashBytes(4);
			return Convert.ToDouble(m_basher.aULong);
		}

		protected double u6toIEEEfp(byte[] pinput, uint offset)
		{
			this.m_basher.loadBytes(pinput, 6, offset);
			if (m_reverseBytes)
				this.m_basher.bashBytes(6);
			return Convert.ToDouble(m_basher.aUInt64);
		}

		protected double u8toIEEEfp(byte[] pinput, uint offset)
		{
			this.m_basher.loadBytes(pinput, 8, offset);
			if (m_reverseBytes)
				this.m_basher.bashBytes(8);
			return Convert.ToDouble(m_basher.aUInt64);
		}

		/// <summary>
		/// A single signed byte needs no reordering, and aSByte carries the sign directly.
		/// </summary>
		protected double s1toIEEEfp(byte[] pinput, uint offset)
		{
			this.m_basher.loadBytes(pinput, 1, offset);
			return Convert.ToDouble(m_basher.aSByte);
		}

		protected double s2toIEEEfp(byte[] pinput, uint offset)
		{
			this.m_basher.loadBytes(pinput, 2, offset);
			if (m_reverseBytes)
				this.m_basher.bashBytes(2);
			return Convert.ToDouble(m_basher.aShort);
		}

		/// <summary>
		/// For widths 3, 5, 6 and 7, signExtend is called after reordering so that a set top bit in
		/// the highest loaded byte gives a negative aLong or aInt64. The 2-, 4- and 8-byte signed
		/// readers skip it.
		/// </summary>
		protected double s3toIEEEfp(byte[] pinput, uint offset)
		{
			this.m_basher.loadBytes(pinput, 3, offset);
			if (m_reverseBytes)
				this.m_basher.bashBytes(3);
			this.m_basher.signExtend(3);
			return Convert.ToDouble(m_basher.aLong);
		}

		protected double s4toIEEEfp(byte[] pinput, uint offset)
		{
			this.m_basher.loadBytes(pinput, 4, offset);
			if (m_reverseBytes)
				this.m_basher.bashBytes(4);
			return Convert.ToDouble(m_basher.aLong);
		}

		protected double s5toIEEEfp(byte[] pinput, uint offset)
		{
			this.m_basher.loadBytes(pinput, 5, offset);
			if (m_reverseBytes)
				this.m_basher.bashBytes(5);
			this.m_basher.signExtend(5);
			return Convert.ToDouble(m_basher.aInt64);
		}

		protected double s6toIEEEfp(byte[] pinput, uint offset)
		{
			this.m_basher.loadBytes(pinput, 6, offset);
			if (m_reverseBytes)
				this.m_basher.bashBytes(6);
			this.m_basher.signExtend(6);
			return Convert.ToDouble(m_basher.aInt64);
		}

		protected double s7toIEEEfp(byte[] pinput, uint offset)
		{
			this.m_basher.loadBytes(pinput, 7, offset);
			if (m_reverseBytes)
				this.m_basher.bashBytes(7);
			this.m_basher.signExtend(7);
			return Convert.ToDouble(m_basher.aInt64);
		}

		protected double s8toIEEEfp(byte[] pinput, uint offset)
		{
			this.m_basher.loadBytes(pinput, 8, offset);
			if (m_reverseBytes)
				this.m_basher.bashBytes(8);
			return Convert.ToDouble(m_basher.aInt64);
		}

		/// <summary>
		/// The 4-byte form widens aReal to a double, while the 8-byte form returns aDouble as it
		/// is.
		/// </summary>
		protected double fp4toIEEEfp(byte[] pinput, uint offset)
		{
			this.m_basher.loadBytes(pinput, 4, offset);
			if (m_reverseBytes)
				this.m_basher.bashBytes(4);
			return Convert.ToDouble(m_basher.aReal);
		}

		protected double fp8toIEEEfp(byte[] pinput, uint offset)
		{
			this.m_basher.loadBytes(pinput, 8, offset);
			if (m_reverseBytes)
				this.m_basher.bashBytes(8);
			return m_basher.aDouble;
		}


        /// <summary>
        /// Decodes an IEEE 754 double stored most significant byte first, regardless of host order
        /// or m_reverseBytes. Bit 63 is the sign, the next 11 bits are the exponent biased by 1023,
        /// and the low 52 bits are the fraction. Only bytes[0..7] are read.
        /// </summary>
        protected double ieee8byte2Double(byte[] bytes)
        {
            double ret = 0.0;
            const int FLOATMAX = 256;

            short sign;
            int exp;
            double value;

            //Obtain sign and exponent values
            byte[] tmp = new byte[8];
            for (int i = 0; i < 8; i++)
                tmp[i] = bytes[i];

            // When both leading bytes are zero, the sign, exponent and top fraction bits are all
            // zero, and 0 is returned without looking at the rest.
            if (tmp[0] == 0 && tmp[1] == 0)
                return 0;

            if (tmp[0] >= 0x80) sign = -1;
            else sign = 1;

            // The exponent is the 7 low bits of byte 0 times 16 plus the high nibble of byte 1.
            // Example: 1.0 is 3F F0 00..., giving 63*16 + 15 - 1023 = 0; 0.5 is 3F E0 00...,
            // giving -1.
            exp = (tmp[0] & 0x7f) * 0x10 + (tmp[1] >> 4) - 1023;

            //Obtain value
            value = (tmp[1] & 0x0f) + 16;
            // Starting from the low nibble of byte 1 plus 16 (the implicit leading 1 at bit 52),
            // each further byte is appended in base 256 to build the 53-bit significand as an
            // integer. For 1.0 this gives 16 * 256^6 = 2^52.
            for (int i = 2; i < 8; i++)
            {
                value *= FLOATMAX;
                value += tmp[i];
            }

            // Dividing by 2^52 scales the significand into [1, 2), and then exp doublings or -exp
            // halvings apply the exponent. For 0.5, 2^52 / 2^52 = 1 and exp = -1 gives one
            // halving, so the result is 0.5; exp = 0 runs neither loop.
            for (int i = 0; i < 52; i++)
                value /= 2;
            if (exp > 0)
            {
                for (int i = 0; i < exp; i++)
                    value *= 2;
            }
            else
            {
                for (int i = exp; i <= -1; i++)
                    value /= 2;
            }
            ret = sign * value;

            return ret;
        }

		protected double uchar2double(byte u)
		{ return Convert.ToDouble(u); }

        protected double ulong2double(UInt32 u)
        { return Convert.ToDouble(u); }

        protected double ushort2double(UInt16 u)
        {
            return Convert.ToDouble(u);
        }

		/// <summary>
		/// Rounds half up after scaling by the value of the least significant bit. Example: 2.6
		/// with lsbValue 0.5 gives floor(5.2 + 0.5) = 5, and -1.25 gives floor(-2.5 + 0.5) = -2.
		/// Convert throws OverflowException when the result does not fit.
		/// </summary>
		protected int double2long(double theDouble, double lsbValue)
		{return Convert.ToInt32(Math.Floor(theDouble / lsbValue + 0.5));}

		protected UInt32 double2ulong(double theDouble, double lsbValue)
		{return Convert.ToUInt32(Math.Floor(theDouble / lsbValue + 0.5));}

		/// <summary>
		/// Stores the value in m_basher, reorders nBytes when record and host order differ, and
		/// copies the first nBytes of m_basher.buffer to the start of buffer, which must hold at
		/// least nBytes.
		/// </summary>
		protected void longToBuffer(int theLong, int nBytes, ref byte[] buffer)
		{
			this.m_basher.aLong = theLong;
			if (m_reverseBytes)
				this.m_basher.bashBytes(nBytes);
			for (int i = 0; i < nBytes; i++)
				buffer[i] = this.m_basher.buffer[i];
		}
		protected void ulongToBuffer(UInt32 theLong, int nBytes, ref byte[] buffer)
		{
			this.m_basher.aULong = theLong;
			if (m_reverseBytes)
				this.m_basher.bashBytes(nBytes);
			for (int i = 0; i < nBytes; i++)
				buffer[i] = this.m_basher.buffer[i];
		}

		/// <summary>
		/// Works like longToBuffer with the width fixed at two bytes, always writing buffer[0] and
		/// buffer[1].
		/// </summary>
		protected void shortToBuffer(short theShort, ref byte[] buffer)
		{
			this.m_basher.aShort = theShort;
			if (this.m_reverseBytes)
				this.m_basher.bashBytes(2);
			buffer[0] = this.m_basher.buffer[0];
			buffer[1] = this.m_basher.buffer[1];
		}

		protected void ushortToBuffer(UInt16 theShort, ref byte[] buffer)
		{
			this.m_basher.aUShort = theShort;
			if (this.m_reverseBytes)
				this.m_basher.bashBytes(2);
			buffer[0] = this.m_basher.buffer[0];
			buffer[1] = this.m_basher.buffer[1];
		}

		/// <summary>
		/// Reverses the bit order inside the byte in three stages: swap nibbles, swap bit pairs,
		/// then swap neighbouring bits. Example: 0x01 becomes 0x10, then 0x40, then 0x80; 0x0F
		/// becomes 0xF0.
		/// </summary>
		public static byte swapBits(byte inWord)
		{
			inWord = Convert.ToByte(((inWord &  0xF) << 4) | ((inWord & 0xF0) >> 4));
			inWord = Convert.ToByte(((inWord &  0x33) << 2) | ((inWord & 0xCC) >> 2));
			inWord = Convert.ToByte(((inWord &  0x55) << 1) | ((inWord & 0xAA) >> 1));
			return inWord;
		}

		/// <summary>
		/// The wider overloads add one outer stage per doubling of width, swapping halves first, so
		/// the whole word is bit-reversed. Example: 0x0001 becomes 0x0100, 0x1000, 0x4000 and
		/// finally 0x8000.
		/// </summary>
		public static UInt16 swapBits(UInt16 inWord)
		{
			inWord = Convert.ToUInt16(((inWord &  0xFF) << 8) | ((inWord & 0xFF00) >> 8));
			inWord = Convert.ToUInt16(((inWord &  0xF0F) << 4) | ((inWord & 0xF0F0) >> 4));
			inWord = Convert.ToUInt16(((inWord &  0x3333) << 2) | ((inWord & 0xCCCC) >> 2));
			inWord = Convert.ToUInt16(((inWord &  0x5555) << 1) | ((inWord & 0xAAAA) >> 1));
			return inWord;
		}

		public static UInt32 swapBits(UInt32 inWord)
		{
			inWord = ((inWord &  0xFFFF) << 16) | ((inWord & 0xFFFF0000) >> 16);
			inWord = ((inWord &  0xFF00FF) << 8) | ((inWord & 0xFF00FF00) >> 8);
			inWord = ((inWord &  0xF0F0F0F) << 4) | ((inWord & 0xF0F0F0F0) >> 4);
			inWord = ((inWord &  0x33333333) << 2) | ((inWord & 0xCCCCCCCC) >> 2);
			inWord = ((inWord &  0x55555555) << 1) | ((inWord & 0xAAAAAAAA) >> 1);
			return inWord;
		}

		public static UInt64 swapBits(UInt64 inWord)
		{
			inWord = ((inWord &  0xFFFFFFFFL) << 32) | ((inWord & 0xFFFFFFFF00000000L) >> 32);
			inWord = ((inWord &  0xFFFF0000FFFFL) << 16) | ((inWord & 0xFFFF0000FFFF0000L) >> 16);
			inWord = ((inWord &  0xFF00FF00FF00FFL) << 8) | ((inWord & 0xFF00FF00FF00FF00L) >> 8);
			inWord = ((inWord &  0xF0F0F0F0F0F0F0FL) << 4) | ((inWord & 0xF0F0F0F0F0F0F0F0L) >> 4);
			inWord = ((inWord &  0x3333333333333333L) << 2) | ((inWord & 0xCCCCCCCCCCCCCCCCL) >> 2);
			inWord = ((inWord &  0x5555555555555555L) << 1) | ((inWord & 0xAAAAAAAAAAAAAAAAL) >> 1);
			return inWord;
		}

	}
}
