using System.IO;

namespace brimeto.file
{
    /// <summary>
    /// Summary description for CdatType26.
    /// </summary>
    public class CdatType26 : CdatRecord
    {
        private uint m_gpsTimeOfWeek;
        private ushort m_gpsWeek;
        private byte m_prn;
        private byte[] m_rawGPSMessage;
        /// <summary>
        /// bufferedSize is computed from this length: 38 + 1 (PRN) + 2 (week) + 4 (time of week) =
        /// 45.
        /// </summary>
        private int gpsMessageLen = 38;

        /// <summary>
        /// Record type 26 carries one satellite's raw navigation message bytes after a time and PRN
        /// header.
        /// </summary>
        public CdatType26() : base((datType)26)
        {
            m_gpsTimeOfWeek = 0;
            m_gpsWeek = 0;
            m_prn = 0;
            m_rawGPSMessage = new byte[gpsMessageLen];

            m_rawGPSMessage.Initialize();
        }
  
        /// <summary>
        /// Get the total size of the original message in bytes.
        /// </summary>
        /// <returns> The original message size </returns>
        public override int bufferedSize()
        {
            return gpsMessageLen + 1 + 2 + 4;
        }

        /// <summary>
        /// Reads the binary data into the Original GGRS/Shuttle message format data
        /// type. The raw GPS navigation message is read as it was stored.
        /// </summary>
        /// <param name="inStream"> Binary input stream. </param>
        public override void readFromStream(BinaryReader inStream) /* throws IOException */
        {
            m_gpsTimeOfWeek = inStream.ReadUInt32();
            m_gpsWeek = inStream.ReadUInt16();
            m_prn = inStream.ReadByte();
            // ReadBytes returns fewer than 38 bytes when the stream ends early.
            m_rawGPSMessage = inStream.ReadBytes(gpsMessageLen);

        }

        /// <summary>
        /// Write this object to the specified binary output stream.  
        /// </summary>  
        /// <param name="outStream">   Stream to write the data to. </param>
        public override void writeToStream(BinaryWriter outStream)  /* throws IOException */
        {
            outStream.Write(m_gpsTimeOfWeek);
            outStream.Write(m_gpsWeek);
            outStream.Write(m_prn);

            // 1-38 represent the 300 bits of GPS navigation message data
            outStream.Write(m_rawGPSMessage);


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

        public byte prn
        {
            get { return m_prn; }
            set { m_prn = value; }
        }

        public byte[] rawGPSMessage
        {
            get { return m_rawGPSMessage; }
            set { m_rawGPSMessage = value; }
        }
    }
}
