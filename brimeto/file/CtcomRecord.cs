using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace brimeto.file
{
	public abstract class CtcomRecord : CbyteBasher, IDisposable
	{
		private CtcomHeader m_header = null;

		protected static NumberFormatInfo m_provider = new NumberFormatInfo ();

		private CtcomTail   m_tail = new CtcomTail ();

		private byte[]      m_data = new byte[0];

		private MemoryStream m_memoryStream = new MemoryStream ();

		private bool        m_disposed;

		public CtcomRecord ( )
		{
			m_header = new CtcomHeader ();
		}
		public CtcomRecord ( tcomType type )
		{
			m_header = new CtcomHeader ( type );
		}
		public CtcomRecord ( tcomType type, byte subType )
		{
			m_header = new CtcomHeader ( type, subType );
		}
		public CtcomRecord ( CtcomHeader _header )
		{
			m_header = _header;
		}
		public CtcomHeader header
		{
			set { m_header = value;}
			get { return m_header;}
		}
		public CtcomTail tail
		{
			set { m_tail = value;}
			get { return m_tail;}
		}
		public byte[] data
		{
			set { m_data = value;}
			get { return m_data;}
		}
		internal abstract uint decodeData ( );

		internal abstract uint encodeData ( );

		~CtcomRecord ( )
		{
			Dispose ( false );
		}
		public void Dispose ( )
		{
			Dispose ( true );
            GC.SuppressFinalize ( this );
        }
		protected virtual void Dispose ( bool disposing )
		{
			if ( !m_disposed )
			{
				if ( disposing )
				{
					m_header.Dispose ( );
					m_tail.Dispose ( );
				}
				m_disposed = true;
			}
		}
		public int bufferedSize ( )
		{
			return ( header.bufferedSize ( ) + data.Length + tail.bufferedSize ( ) );
		}
		/// <summary>
		/// The header must already be read, since its length sets how many payload bytes to take.
		/// ReadBytes returns fewer at end of stream.
		/// </summary>
		public void readFromStream ( BinaryReader inStream )
		{
			// load entire record into buffer
			data = inStream.ReadBytes ( (int) header.length );

			// the tail
			tail.readFromStream ( inStream );

			// Load the data into the memory stream
			m_memoryStream = new MemoryStream ( m_data );

			// now decode it based on the type and sub type
			decodeData ( );
		}
		/// <summary>
		/// Encode first so data is final, then set length, then checksum, which includes length.
		/// Convert.ToByte throws if data exceeds 255 bytes.
		/// </summary>
		public void writeToStream ( BinaryWriter outStream )
		{
			// encode it
			encodeData ( );

			// update the length
			header.length = Convert.ToByte ( data.Length );

			// compute the checksum
			tail.checksum = computeChecksum ( );

			// the header
			header.writeToStream ( outStream );

			// the raw data
			outStream.Write ( data );

			// the tail
			tail.writeToStream ( outStream );
		}
		public override string ToString ( )
		{
			StringWriter outStream = new StringWriter ( );

			outStream.WriteLine ( "Header: {0:x2} {1:x2} {2:x2} {3:x2}", m_header.preamble, m_header.status, m_header.type, m_header.length );

			outStream.Write ( "Data:  " );

			for ( int i = 0; i < m_header.length; ++i )
			{
				// Break every 20 bytes and indent so continuation lines align under the first.
				if ( ( ( i % 20 ) == 0 ) && ( i != 0 ) )
				{
					outStream.WriteLine ( );
					outStream.Write ( "       " );
				}

				outStream.Write ( " {0:x2}", data [i] );
			}

			outStream.WriteLine ( );

			outStream.WriteLine ( "Tail:   {0:x2} {1:x2}", m_tail.checksum, m_tail.postamble );

			return ( outStream.ToString () );
		}
		protected byte[] convert ( string value, uint nBytes )
		{
			uint i;

			byte[] bval = Encoding.ASCII.GetBytes ( value );

			uint size;

			// Longer text is cut to nBytes; shorter text is padded with zero bytes. Example: "AB"
			// with 4 gives 41 42 00 00.
			if ( value.Length > nBytes )
			{
				size = nBytes;
			}
			else
			{
				size = (uint) value.Length;
			}

			byte[] bx = new byte[nBytes];

			bx.Initialize ( );

			for ( i = 0; i < size; ++i )
			{
				bx [i] = bval [i];
			}

			return bx;
		}
		protected string convert ( byte[] value )
		{
			string sVal = "";

			// Only printable ASCII 0x20 to 0x7E is kept, so zero padding and control bytes drop
			// out.
			foreach ( byte v in value )
			{
				if ( ( v >= 0x20 ) && ( v < 127 ) )
				{
					sVal = sVal + ( Convert.ToChar ( v ).ToString () );
				}
			}

			return sVal;
		}
		/// <summary>
		/// Byte sum of status, type, length and every data byte; the preamble is left out.
		/// The sum of the first three and the data loop both wrap modulo
		/// 256. Example: 0x10+0x20+0x05 = 0x35, then data FF 02 gives 0x34, then 0x36.
		/// </summary>
		protected byte computeChecksum ( )
		{
			// initialize the checksum
			byte checksum = unchecked ( (byte) ( header.status + header.type + header.length ) );

			// loop through the data
			foreach ( byte v in m_data )
			{
				// add in the values
				checksum += v;
			}

			return checksum;
		}
		protected BinaryReader dataIn ( )
		{
			return ( dataIn ( 0 ) );
		}
		protected BinaryReader dataIn ( int offset )
		{
			// reset the current position
			m_memoryStream.Position = offset;

			return new BinaryReader ( m_memoryStream );
		}
		protected BinaryWriter dataOut ( )
		{
			return ( dataOut ( 0 ) );
		}
		/// <summary>
		/// After a read the stream wraps m_data itself, so writes change it in place and cannot
		/// grow past its length.
		/// </summary>
		protected BinaryWriter dataOut ( int offset )
		{
			// reset the position
			m_memoryStream.Position = offset;

			return new BinaryWriter ( m_memoryStream );
		}
	}
}
