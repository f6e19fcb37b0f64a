/*
 * Holds the 135-byte body of a GNSSPositionMeasurement record with subtype code 2, and converts it
 * to and from binary. readFromStream fills twenty-nine fields in a fixed wire order with the
 * little-endian BinaryReader, and writeToStream emits the same fields in the same order with
 * BinaryWriter, so a read followed by a write round-trips the bytes. The body mixes fifteen small
 * integer fields, including one signed byte, followed by fourteen doubles. bufferedSize reports
 * the byte count those two calls use. The properties are unchecked get/set pairs over the fields.
 */
using System.IO;

namespace brimeto.file
{
    public class CdatType28_2 : CdatRecord
    {
        private byte m_subType;
        private byte m_satelliteID;
        private ushort m_week;
        private uint m_towCollect;
        private ushort m_dayNumber;
        /// <summary>
        /// One byte wide here, unlike the 4-byte toe of CdatType28_1, so the two record layouts do
        /// not line up field for field.
        /// </summary>
        private byte m_toe;
        private byte m_leapSeconds;
        private byte m_flags;
        private uint m_tk;
        private byte m_aod;
        private byte m_ephemerisSource;
        /// <summary>
        /// Signed: ReadSByte and Write(sbyte) carry the value as one two's-complement byte, so -7
        /// travels as 0xF9 and reads back as -7.
        /// </summary>
        private sbyte m_fdmaChannel;
        private byte m_health;
        private byte m_generation;  // 0 GLONASS 1 GLONASS-M
        private byte m_ure;
        private double m_xPos;
        private double m_xVel;
        private double m_xAcc;
        private double m_yPos;
        private double m_yVel;
        private double m_yAcc;
        private double m_zPos;
        private double m_zVel;
        private double m_zAcc;
        private double m_A0;
        private double m_a0;
        private double m_a1; // nominal time difference between  L1 and L2 downward modulation
        private double m_tauGPS;
        private double m_tgd;

 
 

        /// This constructor just calls the base class constructor.
        public CdatType28_2() : base(datType.GNSSPositionMeasurement, 0x02) {
        }

        /// <summary>
        /// Worked total: eleven single-byte fields, plus week and dayNumber at 2 bytes each, plus
        /// towCollect and tk at 4 bytes each, give 23 bytes; fourteen doubles add 112, so 135.
        /// </summary>
        public override int bufferedSize() {
            return (135);
        }

        /// Read the data from the input stream into this record class.
        public override void readFromStream(System.IO.BinaryReader inStream) {
            // This order is the wire layout and must match writeToStream exactly. The first
            // double, m_xPos, begins at offset 23. A stream shorter than 135 bytes makes
            // BinaryReader throw EndOfStreamException, leaving earlier fields already overwritten.
            m_subType = inStream.ReadByte();
            m_satelliteID = inStream.ReadByte();
            m_week = inStream.ReadUInt16();
            m_towCollect = inStream.ReadUInt32();
            m_dayNumber = inStream.ReadUInt16();
            m_toe = inStream.ReadByte();
            m_leapSeconds = inStream.ReadByte();
            m_flags = inStream.ReadByte();
            m_tk = inStream.ReadUInt32();
            m_aod = inStream.ReadByte();
            m_ephemerisSource = inStream.ReadByte();
            m_fdmaChannel = inStream.ReadSByte();
            m_health = inStream.ReadByte();
            m_generation = inStream.ReadByte();
            m_ure = inStream.ReadByte();
            m_xPos = inStream.ReadDouble();
            m_xVel = inStream.ReadDouble();
            m_xAcc = inStream.ReadDouble();
            m_yPos = inStream.ReadDouble();
            m_yVel = inStream.ReadDouble();
            m_yAcc = inStream.ReadDouble();
            m_zPos = inStream.ReadDouble();
            m_zVel = inStream.ReadDouble();
            m_zAcc = inStream.ReadDouble();
            m_A0 = inStream.ReadDouble();
            m_a0 = inStream.ReadDouble();
            m_a1 = inStream.ReadDouble();
            m_tauGPS = inStream.ReadDouble();
            m_tgd = inStream.ReadDouble();

        }

        /// Write the data in this record to the output stream.
        public override void writeToStream(System.IO.BinaryWriter outStream) {
            // Each write's width comes from the field's declared type, so retyping a field here
            // shifts every later offset and changes the 135 that bufferedSize reports.
            outStream.Write(m_subType);
            outStream.Write(m_satelliteID);
            outStream.Write(m_week);
            outStream.Write(m_towCollect);
            outStream.Write(m_dayNumber);
            outStream.Write(m_toe);
            outStream.Write(m_leapSeconds);
            outStream.Write(m_flags);
            outStream.Write(m_tk);
            outStream.Write(m_aod);
            outStream.Write(m_ephemerisSource);
            outStream.Write(m_fdmaChannel);
            outStream.Write(m_health);
            outStream.Write(m_generation);
            outStream.Write(m_ure);
            outStream.Write(m_xPos);
            outStream.Write(m_xVel);
            outStream.Write(m_xAcc);
            outStream.Write(m_yPos);
            outStream.Write(m_yVel);
            outStream.Write(m_yAcc);
            outStream.Write(m_zPos);
            outStream.Write(m_zVel);
            outStream.Write(m_zAcc);
            outStream.Write(m_A0);
            outStream.Write(m_a0);
            outStream.Write(m_a1);
            outStream.Write(m_tauGPS);
            outStream.Write(m_tgd);


        }

        /// <summary>
        /// None of these properties validates its value; whatever is set goes to the stream
        /// unchanged.
        /// </summary>
        public byte subType
        {
            get { return (m_subType); }
            set { m_subType = value; }
        }

        public byte satelliteID
        {
            get { return (m_satelliteID); }
            set { m_satelliteID = value; }
        }

        public ushort week
        {
            get { return (m_week); }
            set { m_week = value; }
        }

        public uint towCollect
        {
            get { return (m_towCollect); }
            set { m_towCollect = value; }
        }

        public ushort dayNumber
        {
            get { return (m_dayNumber); }
            set { m_dayNumber = value; }
        }

        public byte toe
        {
            get { return (m_toe); }
            set { m_toe = value; }
        }
        public byte leapSeconds
        {
            get { return (m_leapSeconds); }
            set { m_leapSeconds = value; }
        }
        public byte flags
        {
            get { return (m_flags); }
            set { m_flags = value; }
        }
        public uint tk
        {
            get { return (m_tk); }
            set { m_tk = value; }
        }
        public byte aod
        {
            get { return (m_aod); }
            set { m_aod = value; }
        }
        public byte ephemerisSource
        {
            get { return (m_ephemerisSource); }
            set { m_ephemerisSource = value; }
        }


        /// <summary>
        /// Accepts the full sbyte range, -128 to 127.
        /// </summary>
        public sbyte fdmaChannel
        {
            get { return (m_fdmaChannel); }
            set { m_fdmaChannel = value; }
        }


        public byte health
        {
            get { return (m_health); }
            set { m_health = value; }
        }

        /// <summary>
        /// Any byte is stored and written as given; nothing here restricts it to the two values
        /// named in the field comment.
        /// </summary>
        public byte generation
        {
            get { return (m_generation); }
            set { m_generation = value; }
        }


        public byte ure
        {
            get { return (m_ure); }
            set { m_ure = value; }
        }


        public double xPos
        {
            get { return (m_xPos); }
            set { m_xPos = value; }
        }


        public double xVel
        {
            get { return (m_xVel); }
            set { m_xVel = value; }
        }

        public double xAcc
        {
            get { return (m_xAcc); }
            set { m_xAcc = value; }
        }

        public double yPos
        {
            get { return (m_yPos); }
            set { m_yPos = value; }
        }


        public double yVel
        {
            get { return (m_yVel); }
            set { m_yVel = value; }
        }

        public double yAcc
        {
            get { return (m_yAcc); }
            set { m_yAcc = value; }
        }


        public double zPos
        {
            get { return (m_zPos); }
            set { m_zPos = value; }
        }


        public double zVel
        {
            get { return (m_zVel); }
            set { m_zVel = value; }
        }

        public double zAcc
        {
            get { return (m_zAcc); }
            set { m_zAcc = value; }
        }


        /// <summary>
        /// A0 and a0 differ only in case and are separate fields: m_A0 is at offset 95 (23 + 9 × 8)
        /// and m_a0 is at offset 103.
        /// </summary>
        public double A0
        {
            get { return (m_A0); }
            set { m_A0 = value; }
        }

        public double a0
        {
            get { return (m_a0); }
            set { m_a0 = value; }
        }


        public double a1
        {
            get { return (m_a1); }
            set { m_a1 = value; }
        }


        public double tauGPS
        {
            get { return (m_tauGPS); }
            set { m_tauGPS = value; }
        }

        /// <summary>
        /// The final field, occupying offsets 127 to 134.
        /// </summary>
        public double tgd
        {
            get { return (m_tgd); }
            set { m_tgd = value; }
        }
    }
}
