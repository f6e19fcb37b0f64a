/*
 * Holds a record's two-byte trailer, a checksum then a postamble, and reads or writes them in that
 * order; the postamble starts at 0x03 and changes only when read from a stream.
 */
using System;

using System.IO;

namespace brimeto.file
{
	public class CtcomTail : IDisposable
	{
		private byte m_checksum = 0;
		private byte m_postamble = 0x03;

		private bool   m_disposed;

		public CtcomTail ( )
		{
		}
		public byte checksum
		{
			set { m_checksum = value;}
			get { return m_checksum;}
		}
		public byte postamble
		{
			get { return m_postamble;}
		}
		~CtcomTail ( )
		{
			Dispose ( false );
		}
		public void Dispose ( )
		{
			Dispose ( true );
            GC.SuppressFinalize ( this );
        }
        private void Dispose ( bool disposing )
		{
			if ( !m_disposed )
			{
				m_disposed = true;
			}
		}
		public int bufferedSize ( )
		{
			// One checksum byte plus one postamble byte, the count that writeToStream emits.
			return ( 1 + 1 );
		}
		public void readFromStream ( BinaryReader inStream )
		{
			m_checksum = inStream.ReadByte ( );
			m_postamble = inStream.ReadByte ( );
		}
		public void writeToStream ( BinaryWriter outStream )
		{
			outStream.Write ( m_checksum );
			outStream.Write ( m_postamble );
		}
	}
}
