/*
 * Decodes the fixed body of a subtype-28 record of type 55 into typed fields and hands them on as
 * a CdatType28_14 labelled subtype 14. decodeData lets the base read its part, then reads a fixed
 * run of integers, 8-byte doubles and flag bytes from the offset the base returns. The conversion
 * method only copies values, so call it after a decode. encodeData always throws, so this type
 * only reads from the byte stream.
 */
using System;
using System.Resources;
using System.Text;

namespace brimeto.file
{
    public class CtcomTypex55_28 : CtcomTypex55
    {
        /// <summary>
        /// Starts at 28 and is set to 28 again by the constructor; the converted record is labelled
        /// 14 instead.
        /// </summary>
        private Byte m_subType = 28;
        /// <summary>
        /// Taken from the base member prn after the base decode, not from a byte of this body.
        /// </summary>
        private Byte m_satelliteID = Convert.ToByte(0);
        private Byte m_source = Convert.ToByte(0);
        private UInt16 m_week = Convert.ToUInt16(0);
        /// <summary>
        /// All four time fields are read with the unsigned 4-byte reader into UInt32, whereas the
        /// subtype-11 record stores tow and toe as signed.
        /// </summary>
        private UInt32 m_top = Convert.ToUInt32(0);
        private UInt32 m_toe = Convert.ToUInt32(0);
        private UInt32 m_tow_msg10 = Convert.ToUInt32(0);
        private UInt32 m_tow_msg11 = Convert.ToUInt32(0);
        /// <summary>
        /// The seventeen Doubles from m_a0 to m_cuc are decoded in this declared order. It differs
        /// from the subtype-11 layout, where cic comes before cis and crs before crc, so the two
        /// bodies cannot share one reader.
        /// </summary>
        private Double m_a0 = 0.0;
        private Double m_A_dot = 0.0;
        private Double m_delta_n0 = 0.0;
        private Double m_delta_ndot = 0.0;
        private Double m_m0 = 0.0;
        private Double m_eccent = 0.0;
        private Double m_omega = 0.0;
        private Double m_omegasub0 = 0.0;
        private Double m_omegadot = 0.0;
        private Double m_isub0 = 0.0;
        private Double m_idot = 0.0;
        private Double m_cis = 0.0;
        private Double m_cic = 0.0;
        private Double m_crs = 0.0;
        private Double m_crc = 0.0;
        private Double m_cus = 0.0;
        private Double m_cuc = 0.0;
        private Byte m_URA_ED_Index = Convert.ToByte(0);
        private Byte m_flags1 = Convert.ToByte(0);
        private Byte m_flags2 = Convert.ToByte(0);
        /// <summary>
        /// No byte of the record fills this field, so it stays 0 unless it is assigned through the
        /// satType property.
        /// </summary>
        private Byte m_satType = Convert.ToByte(0);

        public CtcomTypex55_28()
            : base()
        {
            subType = 28;
        }

        /// <summary>
        /// Returns the offset just past flags2. If the base call returns n, the body takes 158
        /// bytes: 19 for source, week and the four 4-byte times, 136 for the seventeen doubles, and
        /// 3 trailing single bytes, so the result is n + 158.
        /// </summary>
        internal override UInt32 decodeData()
        {
            UInt32 i;

            // The base call must run first, because it provides the start offset and precedes the
            // prn read below.
            i = base.decodeData();

            m_satelliteID = this.prn;
            m_source = data[i++];
            m_week = u2tounsignedint(data, i);
            i += 2;
            // top and toe share width and type and are read back to back, so swapping these lines
            // would silently exchange their values.
            m_top = u4tounsignedlong(data, i);
            i += 4;
            m_toe = u4tounsignedlong(data, i);
            i += 4;
            m_tow_msg10 = u4tounsignedlong(data, i);
            i += 4;
            m_tow_msg11 = u4tounsignedlong(data, i);
            i += 4;
            // From here each Double takes 8 bytes, and i moves by 8 after each read.
            m_a0 = fp8toIEEEfp(data, i);
            i += 8;
            m_A_dot = fp8toIEEEfp(data, i);
            i += 8;
            m_delta_n0 = fp8toIEEEfp(data, i);
            i += 8;
            m_delta_ndot = fp8toIEEEfp(data, i);
            i += 8;
            m_m0 = fp8toIEEEfp(data, i);
            i += 8;
            m_eccent = fp8toIEEEfp(data, i);
            i += 8;
            m_omega = fp8toIEEEfp(data, i);
            i += 8;
            m_omegasub0 = fp8toIEEEfp(data, i);
            i += 8;
            m_omegadot = fp8toIEEEfp(data, i);
            i += 8;
            m_isub0 = fp8toIEEEfp(data, i);
            i += 8;
            m_idot = fp8toIEEEfp(data, i);
            i += 8;
            m_cis = fp8toIEEEfp(data, i);
            i += 8;
            m_cic = fp8toIEEEfp(data, i);
            i += 8;
            m_crs = fp8toIEEEfp(data, i);
            i += 8;
            m_crc = fp8toIEEEfp(data, i);
            i += 8;
            m_cus = fp8toIEEEfp(data, i);
            i += 8;
            m_cuc = fp8toIEEEfp(data, i);
            i += 8;
            // The three trailing single bytes end the body, and i is left just past flags2.
            m_URA_ED_Index = data[i++];
            m_flags1 = data[i++];
            m_flags2 = data[i++];

            return i;
        }

        /// <summary>
        /// Always throws; no byte layout is written for this subtype.
        /// </summary>
        internal override UInt32 encodeData()
        {
            throw new System.InvalidOperationException(m_LocRM.GetString("strErrorMethodNotImplemented"));
        }

        /// <summary>
        /// Copies the decoded values into the internal record used for the exchange-format
        /// conversion. satType is not set on it here.
        /// </summary>
        public CdatType28_14 ToDatType28_14()
        {
            // Several names change on the way: A_dot becomes a_dot, delta_n0 becomes deltan0,
            // delta_ndot becomes deltan0_dot, URA_ED_Index becomes ura_ed_Index, and flags1 and
            // flags2 become flag1 and flag2.
            CdatType28_14 x = new CdatType28_14();
            x.subType = 14;
            x.satelliteID = this.m_satelliteID;
            x.source = this.m_source;
            x.week = this.m_week;
            x.top = this.m_top;
            x.toe = this.m_toe;
            x.tow_msg10 = this.m_tow_msg10;
            x.tow_msg11 = this.m_tow_msg11;
            x.a0 = this.m_a0;
            x.a_dot = this.m_A_dot;
            x.deltan0 = this.m_delta_n0;
            x.deltan0_dot = this.m_delta_ndot;
            x.m0 = this.m_m0;
            x.eccent = this.m_eccent;
            x.omega = this.m_omega;
            x.omegasub0 = this.m_omegasub0;
            x.omegadot = this.m_omegadot;
            x.isub0 = this.m_isub0;
            x.idot = this.m_idot;
            x.cis = this.m_cis;
            x.cic = this.m_cic;
            x.crs = this.m_crs;
            x.crc = this.m_crc;
            x.cus = this.m_cus;
            x.cuc = this.m_cuc;
            x.ura_ed_Index = this.m_URA_ED_Index;
            x.flag1 = this.m_flags1;
            x.flag2 = this.m_flags2;
            return x;
        }

        public Byte subType
        {
            get { return m_subType; }
            set { m_subType = value; }
        }

        public Byte satelliteID
        {
            get { return m_satelliteID; }
            set { m_satelliteID = value; }
        }

        public Byte source
        {
            get { return m_source; }
            set { m_source = value; }
        }

        public UInt16 week
        {
            get { return m_week; }
            set { m_week = value; }
        }

        public UInt32 top
        {
            get { return m_top; }
            set { m_top = value; }
        }

        public UInt32 toe
        {
            get { return m_toe; }
            set { m_toe = value; }
        }

        public UInt32 tow_msg10
        {
            get { return m_tow_msg10; }
            set { m_tow_msg10 = value; }
        }

        public UInt32 tow_msg11
        {
            get { return m_tow_msg11; }
            set { m_tow_msg11 = value; }
        }

        /// <summary>
        /// Setting this property is the only way to give satType a value, because decodeData never
        /// writes it.
        /// </summary>
        public Byte satType
        {
            get { return m_satType; }
            set { m_satType = value; }
        }

        public Double a0
        {
            get { return m_a0; }
            set { m_a0 = value; }
        }

        public Double A_dot
        {
            get { return m_A_dot; }
            set { m_A_dot = value; }
        }

        public Double delta_n0
        {
            get { return m_delta_n0; }
            set { m_delta_n0 = value; }
        }

        public Double delta_ndot
        {
            get { return m_delta_ndot; }
            set { m_delta_ndot = value; }
        }

        /// <summary>
        /// Exposed as M0, although the backing field is m_m0 and the copy target is m0.
        /// </summary>
        public Double M0
        {
            get { return m_m0; }
            set { m_m0 = value; }
        }

        public Double eccent
        {
            get { return m_eccent; }
            set { m_eccent = value; }
        }

        public Double omega
        {
            get { return m_omega; }
            set { m_omega = value; }
        }

        public Double omegasub0
        {
            get { return m_omegasub0; }
            set { m_omegasub0 = value; }
        }

        public Double omegadot
        {
            get { return m_omegadot; }
            set { m_omegadot = value; }
        }

        public Double isub0
        {
            get { return m_isub0; }
            set { m_isub0 = value; }
        }

        public Double idot
        {
            get { return m_idot; }
            set { m_idot = value; }
        }

        public Double cis
        {
            get { return m_cis; }
            set { m_cis = value; }
        }

        public Double cic
        {
            get { return m_cic; }
            set { m_cic = value; }
        }

        public Double crs
        {
            get { return m_crs; }
            set { m_crs = value; }
        }

        public Double crc
        {
            get { return m_crc; }
            set { m_crc = value; }
        }

        public Double cuc
        {
            get { return m_cuc; }
            set { m_cuc = value; }
        }

        public Double cus
        {
            get { return m_cus; }
            set { m_cus = value; }
        }

        public Byte URA_ED_Index
        {
            get { return m_URA_ED_Index; }
            set { m_URA_ED_Index = value; }
        }

        public Byte flags1
        {
            get { return m_flags1; }
            set { m_flags1 = value; }
        }

        public Byte flags2
        {
            get { return m_flags2; }
            set { m_flags2 = value; }
        }
    }
}
