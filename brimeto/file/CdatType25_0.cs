using System.IO;

namespace brimeto.file
{
    /// <summary>
    /// Summary description for CdatType25_0.
    /// </summary>
    public class CdatType25_0 : CdatRecord
    {
        /// <summary>
        /// The message payload length is fixed, so bufferedSize is 4 + 2 + 1 + 28 = 35 (0x23).
        /// </summary>
        private const int waasMessageLen = 28;
        private uint m_gpsTimeOfWeek;
        private ushort m_gpsWeek;
        private byte m_waasSVprn;
        private byte[] m_rawWAASMessage;

        /// <summary>
        /// This is record type 25, subtype 0. Subtype 2 adds one flags byte to this layout.
        /// </summary>
        public CdatType25_0() : base((datType)25, 0)
        {
            m_gpsTimeOfWeek = 0;
            m_gpsWeek = 0;
            m_waasSVprn = 0;
            // The constructor creates a zero-filled payload, so a new record writes 28 zero bytes.
            m_rawWAASMessage = new byte[waasMessageLen];

            m_rawWAASMessage.Initialize();
        }

        /// <summary>
        /// Get the total size of the original message in bytes.
        /// </summary>
        /// <returns> The original message size </returns>
        public override int bufferedSize()
        {
            return 0x23;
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
            // ReadBytes returns fewer than 28 bytes when the stream ends early, and the short
            // array is then stored as it is.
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

            // This writes the array at its current length, so a payload set to another length
            // changes the record size away from bufferedSize.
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

        public byte[] rawWAASMessage
        {
            get { return m_rawWAASMessage; }
            set { m_rawWAASMessage = value; }
        }
    }
}
