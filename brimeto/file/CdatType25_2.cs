using System.IO;

namespace brimeto.file
{
    /// <summary>
    /// Summary description for CdatType25_2.
    /// </summary>
    public class CdatType25_2 : CdatRecord
    {
        /// <summary>
        /// bufferedSize is 4 + 2 + 1 + 1 + 28 = 36 (0x24): the subtype-0 layout plus one flags
        /// byte.
        /// </summary>
        private const int waasMessageLen = 28;
        private uint m_gpsTimeOfWeek;
        private ushort m_gpsWeek;
        private byte m_waasSVprn;
	
		/// <summary>
		/// Only the flags byte is part of the stream layout. The preamble and CRC are held in
		/// memory only and are neither read nor written.
		/// </summary>
		private byte m_waasFlags; 
		private byte m_waasPreamble;
		private uint m_waasCRC;

		private byte[] m_rawWAASMessage;

        /// <summary>
        /// This is record type 25, subtype 2.
        /// </summary>
        public CdatType25_2() : base((datType)25, 2)
        {
            m_gpsTimeOfWeek = 0;
            m_gpsWeek = 0;
            m_waasSVprn = 0;
            
			m_waasFlags = 0;
			m_waasPreamble = 0;
			m_waasCRC = 0;

			m_rawWAASMessage = new byte[waasMessageLen];

            m_rawWAASMessage.Initialize();
        }

        /// <summary>
        /// Get the total size of the original message in bytes.
        /// </summary>
        /// <returns> The original message size </returns>
        public override int bufferedSize()
        {
            return 0x24;
        }

        /// <summary>
        /// Reads the binary data into the Original GGRS/Shuttle message format data
        /// type. The raw WAAS message is read as it was stored.
        /// </summary>
        /// <param name="inStream"> Binary input stream. </param>
        public override void readFromStream(BinaryReader inStream) /* throws IOException */
        {
            m_gpsTimeOfWeek = inStream.ReadUInt32();
            m_gpsWeek = inStream.ReadUInt16();
            m_waasSVprn = inStream.ReadByte();
			// The flags byte sits between the PRN and the payload, and writeToStream must keep the
			// same position.
			m_waasFlags = inStream.ReadByte();
            // ReadBytes returns fewer than 28 bytes when the stream ends early.
            m_rawWAASMessage = inStream.ReadBytes(waasMessageLen);
        }

        /// <summary>
        /// Write this object to the specified binary output stream.  
        /// </summary>  
        /// <param name="outStream">   Stream to write the data to. </param>
        public override void writeToStream(BinaryWriter outStream)  /* throws IOException */
        {
            outStream.Write(m_gpsTimeOfWeek);
            outStream.Write(m_gpsWeek);
            outStream.Write(m_waasSVprn);  
            outStream.Write(m_waasFlags);

            // This writes the array at its current length, whatever that length is.
            outStream.Write(m_rawWAASMessage);
        }

        public uint gpsTimeOfWeek
        {
            get { return m_gpsTimeOfWeek; }
            set { m_gpsTimeOfWeek = value; }
        }

        public ushort gpsWeek
        {
            get { return m_gpsWeek; }
            set { m_gpsWeek = value; }
        }

        public byte waasSVprn
        {
            get { return m_waasSVprn; }
            set { m_waasSVprn = value; }
        }

        public byte waasFlags
        {
            get { return m_waasFlags; }
            set { m_waasFlags = value; }
        }

        public byte waasPreamble
        {
            get { return m_waasPreamble; }
            set { m_waasPreamble = value; }
        }
 
        public uint waasCRC
        {
            get { return m_waasCRC; }
            set { m_waasCRC = value; }
        }

		public byte[] rawWAASMessage
        {
            get { return m_rawWAASMessage; }
            set { m_rawWAASMessage = value; }
        }
    }
}
