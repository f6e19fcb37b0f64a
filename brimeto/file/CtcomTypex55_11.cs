/*
 * Decodes the fixed body of a subtype-11 record of type 55 into typed fields and copies them into
 * a CdatType28_4 labelled subtype 4. decodeData lets the base class read its part first, then
 * reads the remaining bytes in a fixed order from the offset the base returns. Call ToDatType28_4
 * only after a decode, since until then every field holds its zero default. Properties expose the
 * decoded values for reading and writing. encodeData always throws, so these records can be read
 * but not written.
 */
using System;
using System.Resources;
using System.Text;

namespace brimeto.file
{
    public class CtcomTypex55_11 : CtcomTypex55
    {
        /// <summary>
        /// Starts at 11, and the constructor writes 11 again through the property; ToDatType28_4
        /// does not copy it and labels its result 4 instead.
        /// </summary>
        private Byte m_subType = 11;
        /// <summary>
        /// No byte of the body fills this field; decodeData copies it from the base member prn.
        /// </summary>
        private Byte m_satelliteID = Convert.ToByte(0);
        private Byte m_source = Convert.ToByte(0);
        private UInt16 m_week = Convert.ToUInt16(0);
        /// <summary>
        /// Stored signed, as is m_toe, while m_toc further down is read with the unsigned 4-byte
        /// reader into a UInt32.
        /// </summary>
        private Int32 m_tow = Convert.ToInt32(0);
        private UInt16 m_iodnav = Convert.ToUInt16(0);
        private Int32 m_toe = Convert.ToInt32(0);
        /// <summary>
        /// The fifteen Doubles from m_crs to m_idot are consecutive 8-byte values in the body,
        /// decoded in this declared order.
        /// </summary>
        private Double m_crs = 0.0;
        private Double m_deltan = 0.0;
        private Double m_msub0 = 0.0;
        private Double m_cuc = 0.0;
        private Double m_eccent = 0.0;
        private Double m_cus = 0.0;
        private Double m_sqrta = 0.0;
        private Double m_cic = 0.0;
        private Double m_omegasub0 = 0.0;
        private Double m_cis = 0.0;
        private Double m_isub0 = 0.0;
        private Double m_crc = 0.0;
        private Double m_omega = 0.0;
        private Double m_omegadot = 0.0;
        private Double m_idot = 0.0;
        private Byte m_sisa = Convert.ToByte(0);
        private UInt16 m_hsdvs = Convert.ToUInt16(0);
        private UInt32 m_toc = Convert.ToUInt32(0);
        private Double m_af0 = 0.0;
        private Double m_af1 = 0.0;
        private Double m_af2 = 0.0;
        private Double m_bgd1 = 0.0;
        private Byte m_model1 = Convert.ToByte(0);
        private Double m_bgd2 = 0.0;
        private Byte m_model2 = Convert.ToByte(0);

        public CtcomTypex55_11()
            : base()
        {
            subType = 11;
        }

        /// <summary>
        /// Returns the offset just past the last byte read. If the base call returns n, the body
        /// takes 182 bytes: 13 for source, week, tow, iodnav and toe, 120 for the fifteen doubles,
        /// 7 for sisa, hsdvs and toc, 32 for af0 to bgd1, and 10 for model1, bgd2 and model2, so
        /// the result is n + 182.
        /// </summary>
        internal override UInt32 decodeData()
        {
            UInt32 i;

            // This call must come first, because it supplies the start offset for this body and
            // precedes the read of prn on the next line.
            i = base.decodeData();

            m_satelliteID = this.prn;
            // Each field is read at i, and i is then advanced by that field's width, so moving or
            // dropping any one of these lines shifts every later field.
            m_source = data[i++];
            m_week = u2tounsignedint(data, i);
            i += 2;
            m_tow = u4tosignedlong(data, i);
            i += 4;
            m_iodnav = u2tounsignedint(data, i);
            i += 2;
            m_toe = u4tosignedlong(data, i);
            i += 4;
            m_crs = fp8toIEEEfp(data, i);
            i += 8;
            m_deltan = fp8toIEEEfp(data, i);
            i += 8;
            m_msub0 = fp8toIEEEfp(data, i);
            i += 8;
            m_cuc = fp8toIEEEfp(data, i);
            i += 8;
            m_eccent = fp8toIEEEfp(data, i);
            i += 8;
            m_cus = fp8toIEEEfp(data, i);
            i += 8;
            m_sqrta = fp8toIEEEfp(data, i);
            i += 8;
            m_cic = fp8toIEEEfp(data, i);
            i += 8;
            m_omegasub0 = fp8toIEEEfp(data, i);
            i += 8;
            m_cis = fp8toIEEEfp(data, i);
            i += 8;
            m_isub0 = fp8toIEEEfp(data, i);
            i += 8;
            m_crc = fp8toIEEEfp(data, i);
            i += 8;
            m_omega = fp8toIEEEfp(data, i);
            i += 8;
            m_omegadot = fp8toIEEEfp(data, i);
            i += 8;
            m_idot = fp8toIEEEfp(data, i);
            i += 8;
            // sisa is a single byte placed directly between the block of doubles and hsdvs.
            m_sisa = data[i++];
            m_hsdvs = u2tounsignedint(data, i);
            i += 2;
            // toc is unsigned, unlike tow and toe above.
            m_toc = u4tounsignedlong(data, i);
            i += 4;
            m_af0 = fp8toIEEEfp(data, i);
            i += 8;
            m_af1 = fp8toIEEEfp(data, i);
            i += 8;
            m_af2 = fp8toIEEEfp(data, i);
            i += 8;
            m_bgd1 = fp8toIEEEfp(data, i);
            i += 8;
            m_model1 = data[i++];
            m_bgd2 = fp8toIEEEfp(data, i);
            i += 8;
            // model2 is the last byte of the body, and i now points just past it for the caller.
            m_model2 = data[i++];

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
        /// Builds a new CdatType28_4 on every call. All copied values are value types, so later
        /// changes to this record do not reach the returned object. Fields map one to one under the
        /// same names.
        /// </summary>
        public CdatType28_4 ToDatType28_4()
        {
            CdatType28_4 x = new CdatType28_4();
            x.subType = 4;
            x.satelliteID = this.m_satelliteID;
            x.source = this.m_source;
            x.week = this.m_week;
            x.tow = this.m_tow;
            x.iodnav = this.m_iodnav;
            x.toe = this.m_toe;
            x.crs = this.m_crs;
            x.deltan = this.m_deltan;
            x.msub0 = this.m_msub0;
            x.cuc = this.m_cuc;
            x.eccent = this.m_eccent;
            x.cus = this.m_cus;
            x.sqrta = this.m_sqrta;
            x.cic = this.m_cic;
            x.omegasub0 = this.m_omegasub0;
            x.cis = this.m_cis;
            x.isub0 = this.m_isub0;
            x.crc = this.m_crc;
            x.omega = this.m_omega;
            x.omegadot = this.m_omegadot;
            x.idot = this.m_idot;
            x.sisa = this.m_sisa;
            x.hsdvs = this.m_hsdvs;
            x.toc = this.m_toc;
            x.af0 = this.m_af0;
            x.af1 = this.m_af1;
            x.af2 = this.m_af2;
            x.bgd1 = this.m_bgd1;
            x.model1 = this.m_model1;
            x.bgd2 = this.m_bgd2;
            x.model2 = this.m_model2;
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

        public Int32 tow
        {
            get { return m_tow; }
            set { m_tow = value; }
        }

        public UInt16 iodnav
        {
            get { return m_iodnav; }
            set { m_iodnav = value; }
        }

        public Int32 toe
        {
            get { return m_toe; }
            set { m_toe = value; }
        }

        public Double crs
        {
            get { return m_crs; }
            set { m_crs = value; }
        }

        public Double deltan
        {
            get { return m_deltan; }
            set { m_deltan = value; }
        }

        public Double msub0
        {
            get { return m_msub0; }
            set { m_msub0 = value; }
        }

        public Double cuc
        {
            get { return m_cuc; }
            set { m_cuc = value; }
        }

        public Double eccent
        {
            get { return m_eccent; }
            set { m_eccent = value; }
        }

        public Double cus
        {
            get { return m_cus; }
            set { m_cus = value; }
        }

        public Double sqrta
        {
            get { return m_sqrta; }
            set { m_sqrta = value; }
        }

        public Double cic
        {
            get { return m_cic; }
            set { m_cic = value; }
        }

        public Double isub0
        {
            get { return m_isub0; }
            set { m_isub0 = value; }
        }

        public Double crc
        {
            get { return m_crc; }
            set { m_crc = value; }
        }

        public Double omega
        {
            get { return m_omega; }
            set { m_omega = value; }
        }

        public Double omegadot
        {
            get { return m_omegadot; }
            set { m_omegadot = value; }
        }

        public Double idot
        {
            get { return m_idot; }
            set { m_idot = value; }
        }

        public Byte sisa
        {
            get { return m_sisa; }
            set { m_sisa = value; }
        }

        public UInt16 hsdvs
        {
            get { return m_hsdvs; }
            set { m_hsdvs = value; }
        }

        public UInt32 toc
        {
            get { return m_toc; }
            set { m_toc = value; }
        }

        public Double af0
        {
            get { return m_af0; }
            set { m_af0 = value; }
        }

        public Double af1
        {
            get { return m_af1; }
            set { m_af1 = value; }
        }

        public Double af2
        {
            get { return m_af2; }
            set { m_af2 = value; }
        }

        public Double bgd1
        {
            get { return m_bgd1; }
            set { m_bgd1 = value; }
        }

        public Byte model1
        {
            get { return m_model1; }
            set { m_model1 = value; }
        }

        public Double bgd2
        {
            get { return m_bgd2; }
            set { m_bgd2 = value; }
        }

        public Byte model2
        {
            get { return m_model2; }
            set { m_model2 = value; }
        }
    }
}
