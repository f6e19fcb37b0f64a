/*
 * Holds the 214-byte body of a GNSSPositionMeasurement record with subtype code 3, and converts it
 * to and from binary with the little-endian BinaryReader and BinaryWriter. The layout has a short
 * integer header, fifteen doubles, three small integer fields, and then two clock groups (the _a
 * and _b fields) with identical 38-byte layouts. readFromStream and writeToStream go through every
 * field in the same order, so reading and then writing reproduces the bytes. Both clock groups are
 * always read and written, whatever their contents. Properties expose the fields as plain get/set
 * pairs without checks.
 */
using System.IO;

namespace brimeto.file
{
    public class CdatType28_3 : CdatRecord
    {
        /// <summary>
        /// Starts at 3, matching the constructor's subtype code, so a record built in code and
        /// written without setting subType still carries 3. readFromStream replaces it with
        /// whatever byte the stream holds.
        /// </summary>
        private byte m_subType = 3;
        private byte m_satelliteID;
        private ushort m_week;
        /// <summary>
        /// Signed 32-bit; ReadInt32 and Write(int) move the same four bytes an unsigned read would,
        /// so only how values above 2147483647 are interpreted differs.
        /// </summary>
        private int m_tow;
        private ushort m_iodnav;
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
        /// <summary>
        /// sisa, hsdvs and clk_loaded together span offsets 134 to 137, right after the fifteen
        /// doubles that end at 133.
        /// </summary>
        private ushort m_hsdvs;
        private byte m_clk_loaded;
        /// <summary>
        /// This field opens the first of two clock groups. Each group is iodnav (2 bytes), toc (4
        /// bytes), then af0, af1, af2 and bgd as doubles, for 38 bytes. Group a starts at offset
        /// 138 and group b at offset 176.
        /// </summary>
        private ushort m_iodnav_a;
        private uint m_toc_a;
        private double m_af0_a;
        private double m_af1_a;
        private double m_af2_a;
        private double m_bgd_a;
        private ushort m_iodnav_b;
        private uint m_toc_b;
        private double m_af0_b;
        private double m_af1_b;
        private double m_af2_b;
        private double m_bgd_b;

        /// <summary>
        /// Supplies subtype code 3 to CdatRecord; apart from m_subType, the fields stay zero until
        /// read or set.
        /// </summary>
        public CdatType28_3() : base(datType.GNSSPositionMeasurement, 0x03)
        {
        }

        /// <summary>
        /// Worked total: 14 leading bytes (two single bytes, week and iodnav at 2 each, tow and toe
        /// at 4 each), plus 120 for fifteen doubles, plus 4 for sisa, hsdvs and clk_loaded, plus
        /// two 38-byte clock groups: 14 + 120 + 4 + 76 = 214.
        /// </summary>
        public override int bufferedSize()
        {
            // Data Size is defined in the Transmission Data Units Document.
            // this can be verified with the data size in the CdatRecord Header.
            return (214);
        }

        /// <summary>
        /// Advances the reader 214 bytes in wire order. A short stream makes BinaryReader throw
        /// EndOfStreamException partway through, with earlier fields already replaced. m_clk_loaded
        /// is read like any other byte and does not decide which clock groups are read.
        /// </summary>
        public override void readFromStream(System.IO.BinaryReader inStream)
        {
            m_subType = inStream.ReadByte();
            m_satelliteID = inStream.ReadByte();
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
            m_clk_loaded = inStream.ReadByte();
            m_iodnav_a = inStream.ReadUInt16();
            m_toc_a = inStream.ReadUInt32();
            m_af0_a = inStream.ReadDouble();
            m_af1_a = inStream.ReadDouble();
            m_af2_a = inStream.ReadDouble();
            m_bgd_a = inStream.ReadDouble();
            m_iodnav_b = inStream.ReadUInt16();
            m_toc_b = inStream.ReadUInt32();
            m_af0_b = inStream.ReadDouble();
            m_af1_b = inStream.ReadDouble();
            m_af2_b = inStream.ReadDouble();
            m_bgd_b = inStream.ReadDouble();
        }

        /// <summary>
        /// Emits the fields in the read order and writes both clock groups regardless of
        /// clk_loaded, so every record body written here is exactly 214 bytes.
        /// </summary>
        public override void writeToStream(System.IO.BinaryWriter outStream)
        {
          outStream.Write(m_subType);
          outStream.Write(m_satelliteID);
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
          outStream.Write(m_clk_loaded);
          outStream.Write(m_iodnav_a);
          outStream.Write(m_toc_a);
          outStream.Write(m_af0_a);
          outStream.Write(m_af1_a);
          outStream.Write(m_af2_a);
          outStream.Write(m_bgd_a);
          outStream.Write(m_iodnav_b);
          outStream.Write(m_toc_b);
          outStream.Write(m_af0_b);
          outStream.Write(m_af1_b);
          outStream.Write(m_af2_b);
          outStream.Write(m_bgd_b);
        }

        /// <summary>
        /// No property here validates input; values set go to the stream unchanged.
        /// </summary>
        public byte subType
        {
            get { return (m_subType); }
            set { m_subType = value; }
        }

        public byte satelliteID
        {
            get { return  ( m_satelliteID); }
            set { m_satelliteID = value; }
        }

        public ushort week
        {
            get { return  ( m_week); }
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
        /// Only stored and returned; nothing in this class branches on its value.
        /// </summary>
        public byte clk_loaded
        {
            get { return ( m_clk_loaded); }
            set { m_clk_loaded = value; }
        }
        public ushort iodnav_a
        {
            get { return ( m_iodnav_a); }
            set { m_iodnav_a = value; }
        }

        public uint toc_a
        {
            get { return ( m_toc_a); }
            set { m_toc_a = value; }
        }

        public double af0_a
        {
            get { return ( m_af0_a); }
            set { m_af0_a = value; }
        }

        public double af1_a
        {
            get { return ( m_af1_a); }
            set { m_af1_a = value; }
        }

        public double af2_a
        {
            get { return ( m_af2_a); }
            set { m_af2_a = value; }
        }

        public double bgd_a
        {
            get { return ( m_bgd_a); }
            set { m_bgd_a = value; }
        }

        /// <summary>
        /// The b properties mirror the a group above and map to the second 38-byte group, at
        /// offsets 176 to 213.
        /// </summary>
        public ushort iodnav_b
        {
            get { return ( m_iodnav_b); }
            set { m_iodnav_b = value; }
        }

        public uint toc_b
        {
            get { return ( m_toc_b); }
            set { m_toc_b = value; }
        }

        public double af0_b
        {
            get { return ( m_af0_b); }
            set { m_af0_b = value; }
        }

        public double af1_b
        {
            get { return ( m_af1_b); }
            set { m_af1_b = value; }
        }

        public double af2_b
        {
            get { return ( m_af2_b); }
            set { m_af2_b = value; }
        }

        /// <summary>
        /// The last field of the body, the 8 bytes at offsets 206 to 213.
        /// </summary>
        public double bgd_b
        {
            get { return ( m_bgd_b); }
            set { m_bgd_b = value; }
        }


    }
}
