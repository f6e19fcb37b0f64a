/*
 * Holds the 98-byte body of a GNSSPositionMeasurement record with subtype code 1, and converts it
 * to and from binary. readFromStream and writeToStream go through the same seventeen fields in the
 * same order, using the platform's little-endian BinaryReader and BinaryWriter. Reading a body and
 * then writing it back therefore reproduces its bytes, and bufferedSize reports how many bytes
 * each call moves. Both calls start at the stream's current position and never seek. The
 * properties are plain get/set pairs over the fields and do no validation.
 */
using System.IO;


namespace brimeto.file
{
    public class CdatType28_1 : CdatRecord
    {
        /// <summary>
        /// Stored as read from the stream; readFromStream does not compare it with the code 0x01
        /// passed to the base constructor.
        /// </summary>
        private byte m_subType;
        private byte m_satelliteID;
        private ushort m_week;
        private uint m_toe;
        private byte m_IODE;
        private byte m_ura;
        private double m_xPos; 
        private double m_xVel; 
        private double m_xAcc; 
        private double m_yPos; 
        private double m_yVel; 
        private double m_yAcc; 
        private double m_zPos;
        private double m_zVel;
        private double m_zAcc;
        private double m_af0; 
        private double m_af1; 

        /// <summary>
        /// Passes the record type and the fixed subtype code 1 to CdatRecord; every field stays
        /// zero until readFromStream or a setter fills it.
        /// </summary>
        public CdatType28_1() : base(datType.GNSSPositionMeasurement, 0x01) { 
        }

        /// <summary>
        /// Worked total: subType, satelliteID, IODE and ura take 1 byte each, week takes 2 and toe
        /// takes 4, giving 10; the eleven doubles add 88, so 98. Retyping or adding a field changes
        /// this number and both stream methods.
        /// </summary>
        public override int bufferedSize() {
            // Data Size is defined in the Transmission Data Units Document.
            // this can be verified with the data size in the CdatRecord Header.
            return (98);
        }

        /// <summary>
        /// Advances the reader exactly 98 bytes. If the stream ends early, BinaryReader throws
        /// EndOfStreamException, and the fields read before that point are already overwritten.
        /// </summary>
        public override void readFromStream(System.IO.BinaryReader inStream) {
            m_subType = inStream.ReadByte();
            m_satelliteID = inStream.ReadByte();
            m_week = inStream.ReadUInt16();
            m_toe = inStream.ReadUInt32();
            m_IODE = inStream.ReadByte();
            m_ura = inStream.ReadByte();
            m_xPos = inStream.ReadDouble();
            m_xVel = inStream.ReadDouble();
            m_xAcc = inStream.ReadDouble();
            m_yPos = inStream.ReadDouble();
            m_yVel = inStream.ReadDouble();
            m_yAcc = inStream.ReadDouble();
            m_zPos = inStream.ReadDouble();
            m_zVel = inStream.ReadDouble();
            m_zAcc = inStream.ReadDouble();
            m_af0 = inStream.ReadDouble();
            m_af1 = inStream.ReadDouble();
        }

        /// <summary>
        /// Overload resolution picks each write's width from the field's declared type, so m_week
        /// emits 2 bytes and m_toe emits 4, matching the reads.
        /// </summary>
        public override void writeToStream(System.IO.BinaryWriter outStream) {
            outStream.Write(m_subType);
            outStream.Write(m_satelliteID);
            outStream.Write(m_week);
            outStream.Write(m_toe);
            outStream.Write(m_IODE);
            outStream.Write(m_ura);
            outStream.Write(m_xPos);
            outStream.Write(m_xVel);
            outStream.Write(m_xAcc);
            outStream.Write(m_yPos);
            outStream.Write(m_yVel);
            outStream.Write(m_yAcc);
            outStream.Write(m_zPos);
            outStream.Write(m_zVel);
            outStream.Write(m_zAcc);
            outStream.Write(m_af0);
            outStream.Write(m_af1);
        }

        /// <summary>
        /// No property checks its range; any value set is written verbatim by writeToStream.
        /// </summary>
        public byte subType {
            get { return (m_subType); }
            set { m_subType = value; }
        }

        public byte satelliteID {
            get { return ( m_satelliteID); }
            set { m_satelliteID = value; }
        }

        public ushort week {
            get { return (m_week); }
            set { m_week = value; }
        }

        public uint toe
        {
            get { return ( m_toe); }
            set { m_toe = value; }
        }

        public byte IODE
        {
            get { return ( m_IODE); }
            set { m_IODE = value; }
        }

        public byte ura
        {
            get { return ( m_ura); }
            set { m_ura = value; }
        }

        public double xPos
        {
            get { return ( m_xPos); }
            set { m_xPos = value; }
        }

        public double xVel
        {
            get { return ( m_xVel); }
            set { m_xVel = value; }
        }

        public double xAcc
        {
            get { return ( m_xAcc); }
            set { m_xAcc = value; }
        }

        public double yPos
        {
            get { return ( m_yPos); }
            set { m_yPos = value; }
        }

        public double yVel
        {
            get { return ( m_yVel); }
            set { m_yVel = value; }
        }

        public double yAcc
        {
            get { return ( m_yAcc); }
            set { m_yAcc = value; }
        }

        public double zPos
        {
            get { return ( m_zPos); }
            set { m_zPos = value; }
        }

        public double zVel
        {
            get { return ( m_zVel); }
            set { m_zVel = value; }
        }

        public double zAcc
        {
            get { return ( m_zAcc); }
            set { m_zAcc = value; }
        }

        /// <summary>
        /// af0 and af1 are the last 16 bytes of the body, at offsets 82 and 90 (10 integer bytes
        /// plus nine doubles of 8 bytes).
        /// </summary>
        public double af0
        {
            get { return ( m_af0); }
            set { m_af0 = value; }
        }

        public double af1
        {
            get { return ( m_af1); }
            set { m_af1 = value; }
        }
    }
}
