using System;
using System.IO;

namespace brimeto.file
{
    /// <summary>
    /// Implementation of C-NAV RINEX type 30.0 record.
    /// </summary>
    public class CdatType30_0 : CdatRecord
    {
        /// <summary>
        /// The identifier is a fixed 6 bytes; bufferedSize and both stream methods rely on this
        /// length.
        /// </summary>
        private const int identifierLen = 6;

        private byte m_reserved0;
        private byte m_reserved1;
        private Byte[] m_identifier = new Byte[ identifierLen ];

        public CdatType30_0() 
            : base( datType._30, 0 )
        {
            // The default identifier is four ASCII letters followed by two zero bytes.
            m_identifier[ 0 ] = Convert.ToByte( 'T' );
            m_identifier[ 1 ] = Convert.ToByte( 'R' );
            m_identifier[ 2 ] = Convert.ToByte( 'M' );
            m_identifier[ 3 ] = Convert.ToByte( 'B' );
            m_identifier[ 4 ] = m_identifier[ 5 ] = 0;
        }

        /// <summary>Size of buffered record. Can be used for constructing buffer.</summary>
        public override int bufferedSize()
        {
            // 6 identifier bytes + 2 reserved bytes = 8.
            return 2 + identifierLen;
        }

        /// <summary>Read data from the passed binary stream. Should line up at 
        /// the start of the record.</summary>
        public override void readFromStream( BinaryReader inStream )
        {
            // This replaces the array. ReadBytes returns fewer than 6 bytes at end of stream, and
            // a short array would then be written back shorter.
            m_identifier = inStream.ReadBytes( identifierLen );
            m_reserved0 = inStream.ReadByte();
            m_reserved1 = inStream.ReadByte();
        }

        /// <summary>Write this record to a binary stream.</summary>
        public override void writeToStream( BinaryWriter outStream )
        {
            outStream.Write( m_identifier );
            outStream.Write( m_reserved0 );
            outStream.Write( m_reserved1 );
        }

        /// <summary>Accessor for identifier. 6 bytes. Should be TRMB followed 
        /// by zero bytes.</summary>
        public byte[] identifier { get { return m_identifier; } }

        /// <summary>Accessor for reserved0. Should be zero.</summary>
        public byte reserved0 { get { return m_reserved0; } }

        /// <summary>Accessor for reserved1. Should be zero.</summary>
        public byte reserved1 { get { return m_reserved1; } }
        
    }
}
