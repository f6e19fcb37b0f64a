/*
 * Holds the 184-byte body of a GNSSPositionMeasurement record with subtype code 4, and converts it
 * to and from binary with the little-endian BinaryReader and BinaryWriter. Its layout follows
 * CdatType28_3 up to the orbit doubles, with an extra source byte after satelliteID. After the
 * orbit doubles it carries a single clock group ending in two bgd/model pairs. readFromStream and
 * writeToStream list the fields in the same order, so a read followed by a write reproduces the
 * body. The properties are unchecked get/set pairs.
 */
using System.IO;

namespace brimeto.file
{
    public class CdatType28_4 : CdatRecord
    {
        private byte m_subType;
        private byte m_satelliteID;

        /// <summary>
        /// Read and written like any other byte; its value does not change the layout, so the same
        /// 184 bytes are read whichever value it holds.
        /// </summary>
        private byte m_source; // 0 NAV2 1 CNAV/CNAV2
        private ushort m_week;
        private int m_tow;
        private ushort m_iodnav;
        /// <summary>
        /// Signed 4 bytes here, while toc further down is an unsigned 4-byte field; both occupy the
        /// same width on the stream.
        /// </summary>
        private int m_toe;
        private double m_crs;
        private double m_deltan;
        private double m_msub0;
        private double m_cuc;
        private double m_eccent;
        private double m_cus;
        private double m_sqrta;
        private double m_cic;
        private double m_omegasub0;
        private double m_cis;
        private double m_isub0;
        private double m_crc;
        private double m_omega;
        private double m_omegadot;
        private double m_idot;
        private byte m_sisa;
        private ushort m_hsdvs;

        /// <summary>
        /// This single clock group starts at offset 138, after the 15 header bytes, 120 bytes of
        /// doubles, and the 3 bytes of sisa and hsdvs.
        /// </summary>
        private uint m_toc;
        private double m_af0;
        private double m_af1;
        private double m_af2;
        private double m_bgd1;
        /// <summary>
        /// Each one-byte model value follows its bgd double, so the tail interleaves bgd1 at offset
        /// 166, model1 at 174, bgd2 at 175 and model2 at 183.
        /// </summary>
        private byte m_model1;
        private double m_bgd2;
        private byte m_model2;

    /// <summary>
    /// Supplies subtype code 4 to CdatRecord; every field stays zero until read or set.
    /// </summary>
    public CdatType28_4() : base(datType.GNSSPositionMeasurement, 0x04) {
        }

        /// <summary>
        /// Worked total: 15 bytes before the doubles (subType, satelliteID and source at 1 each,
        /// week and iodnav at 2, tow and toe at 4), then 120 + 3 + 4 + 32 for doubles, sisa/hsdvs,
        /// toc and af0 through bgd1, then 1 + 8 + 1 for model1, bgd2 and model2: 184.
        /// </summary>
        public override int bufferedSize() {
            return (184);
        }

        /// <summary>
        /// Advances the reader 184 bytes. If the stream ends early, BinaryReader throws
        /// EndOfStreamException after overwriting the fields already read.
        /// </summary>
        public override void readFromStream(System.IO.BinaryReader inStream) {
          m_subType = inStream.ReadByte();
          m_satelliteID = inStream.ReadByte();

          m_source = inStream.ReadByte(); // 0 NAV2 1 CNAV/CNAV2
          m_week = inStream.ReadUInt16();
          m_tow = inStream.ReadInt32();
          m_iodnav = inStream.ReadUInt16();
          m_toe = inStream.ReadInt32();
          m_crs = inStream.ReadDouble();
          m_deltan = inStream.ReadDouble();
          m_msub0 = inStream.ReadDouble();
          m_cuc = inStream.ReadDouble();
          m_eccent = inStream.ReadDouble();
          m_cus = inStream.ReadDouble();
          m_sqrta = inStream.ReadDouble();
          m_cic = inStream.ReadDouble();
          m_omegasub0 = inStream.ReadDouble();
          m_cis = inStream.ReadDouble();
          m_isub0 = inStream.ReadDouble();
          m_crc = inStream.ReadDouble();
          m_omega = inStream.ReadDouble();
          m_omegadot = inStream.ReadDouble();
          m_idot = inStream.ReadDouble();
          m_sisa = inStream.ReadByte();
          m_hsdvs = inStream.ReadUInt16();

          m_toc = inStream.ReadUInt32();
          m_af0 = inStream.ReadDouble();
          m_af1 = inStream.ReadDouble();
          m_af2 = inStream.ReadDouble();
          m_bgd1 = inStream.ReadDouble();
          // model1 sits between two doubles, so swapping its read with m_bgd2's would shift every
          // later value by a byte.
          m_model1 = inStream.ReadByte();
          m_bgd2 = inStream.ReadDouble();
          m_model2 = inStream.ReadByte();


        }

        /// <summary>
        /// Must list the fields in the same order as readFromStream; model1 and model2 are emitted
        /// as single bytes between and after the two bgd doubles.
        /// </summary>
        public override void writeToStream(System.IO.BinaryWriter outStream) {

          outStream.Write(m_subType);
          outStream.Write(m_satelliteID);

          outStream.Write(m_source);
          outStream.Write(m_week);
          outStream.Write(m_tow);
          outStream.Write(m_iodnav);
          outStream.Write(m_toe);
          outStream.Write(m_crs);
          outStream.Write(m_deltan);
          outStream.Write(m_msub0);
          outStream.Write(m_cuc);
          outStream.Write(m_eccent);
          outStream.Write(m_cus);
          outStream.Write(m_sqrta);
          outStream.Write(m_cic);
          outStream.Write(m_omegasub0);
          outStream.Write(m_cis);
          outStream.Write(m_isub0);
          outStream.Write(m_crc);
          outStream.Write(m_omega);
          outStream.Write(m_omegadot);
          outStream.Write(m_idot);
          outStream.Write(m_sisa);
          outStream.Write(m_hsdvs);

          outStream.Write(m_toc);
          outStream.Write(m_af0);
          outStream.Write(m_af1);
          outStream.Write(m_af2);
          outStream.Write(m_bgd1);
          outStream.Write(m_model1);

          outStream.Write(m_bgd2);
          outStream.Write(m_model2);
        }

        public byte subType
        {
            get { return ( m_subType); }
            set { m_subType = value; }
        }

        public byte satelliteID
        {
            get { return (m_satelliteID); }
            set { m_satelliteID = value; }
        }

        /// <summary>
        /// Any byte is accepted and written back unchanged, including values other than the two
        /// named in the field comment.
        /// </summary>
        public byte source
        {
            get { return ( m_source); }
            set { m_source = value; }
        }

        public ushort week
        {
            get { return (m_week); }
            set { m_week = value; }
        }

        public int tow
        {
            get { return ( m_tow); }
            set { m_tow = value; }
        }

        public ushort iodnav
        {
            get { return ( m_iodnav); }
            set { m_iodnav = value; }
        }

        public int toe
        {
            get { return ( m_toe); }
            set { m_toe = value; }
        }

        public double crs
        {
            get { return ( m_crs); }
            set { m_crs = value; }
        }

        public double deltan
        {
            get { return ( m_deltan); }
            set { m_deltan = value; }
        }

        public double msub0
        {
            get { return ( m_msub0); }
            set { m_msub0 = value; }
        }

        public double cuc
        {
            get { return ( m_cuc); }
            set { m_cuc = value; }
        }

        public double eccent
        {
            get { return ( m_eccent); }
            set { m_eccent = value; }
        }

        public double cus
        {
            get { return ( m_cus); }
            set { m_cus = value; }
        }

        public double sqrta
        {
            get { return ( m_sqrta); }
            set { m_sqrta = value; }
        }

        public double cic
        {
            get { return ( m_cic); }
            set { m_cic = value; }
        }

        public double omegasub0
        {
            get { return ( m_omegasub0); }
            set { m_omegasub0 = value; }
        }

        public double cis
        {
            get { return ( m_cis); }
            set { m_cis = value; }
        }

        public double isub0
        {
            get { return ( m_isub0); }
            set { m_isub0 = value; }
        }

        public double crc
        {
            get { return ( m_crc); }
            set { m_crc = value; }
        }

        public double omega
        {
            get { return ( m_omega); }
            set { m_omega = value; }
        }

        public double omegadot
        {
            get { return ( m_omegadot); }
            set { m_omegadot = value; }
        }

        public double idot
        {
            get { return ( m_idot); }
            set { m_idot = value; }
        }

        public byte sisa
        {
            get { return ( m_sisa); }
            set { m_sisa = value; }
        }

        public ushort hsdvs
        {
            get { return ( m_hsdvs); }
            set { m_hsdvs = value; }
        }

        /// <summary>
        /// An unsigned 4-byte field at offsets 138 to 141, read with ReadUInt32.
        /// </summary>
        public uint toc
        {
            get { return ( m_toc); }
            set { m_toc = value; }
        }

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

        public double af2
        {
            get { return ( m_af2); }
            set { m_af2 = value; }
        }

        public double bgd1
        {
            get { return ( m_bgd1); }
            set { m_bgd1 = value; }
        }

        public byte model1
        {
            get { return ( m_model1); }
            set { m_model1 = value; }
        }

        public double bgd2
        {
            get { return ( m_bgd2); }
            set { m_bgd2 = value; }
        }

        /// <summary>
        /// The last byte of the body, at offset 183.
        /// </summary>
        public byte model2
        {
            get { return ( m_model2); }
            set { m_model2 = value; }
        }
    }
}
