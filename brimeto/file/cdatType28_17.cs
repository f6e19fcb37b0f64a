using System;
using System.IO;

namespace brimeto.file
{
    /// <summary>
    /// Implementation of C-NAV RINEX type 28.17 record.
    /// </summary>
    public class CdatType28_17 : CdatRecord
    {
        /// <summary>
        /// Fields are declared in the same order as the stream layout, except cus and cuc, whose
        /// stream order is reversed relative to their declaration.
        /// </summary>
        private byte m_subType;
        private byte m_satelliteID;
        private byte m_source;
        private UInt16 m_week;

        private UInt32 m_top;
        private UInt32 m_toe;
        private UInt32 m_tow_msg10;
        private UInt32 m_tow_msg11;

        private Double m_a0;
        private Double m_a_dot;
        private Double m_deltan0;
        private Double m_deltan0_dot;
        private Double m_m0;

        private Double m_eccent;
        private Double m_omega;
        private Double m_omegasub0;
        private Double m_omegadot;
        private Double m_isub0;
        private Double m_idot;
        private Double m_cis;
        private Double m_cic;
        private Double m_crs;
        private Double m_crc;
        private Double m_cuc;
        private Double m_cus;

        private sbyte m_ura_ed_Index;
        private byte m_flag1;
        private byte m_flag2;

        private UInt32 m_toc;
        private Double m_a_f0;
        private Double m_a_f1;
        private Double m_a_f2;
        private byte m_URAI_NED0;
        private byte m_URAI_NED1;
        private byte m_URAI_NED2;
        private Double m_T_GD;
        private Double m_ISC_L1CA;
        private Double m_ISC_L2C;
        private Double m_ISC_L5I5;
        private Double m_ISC_L5Q5;
        private UInt16 m_WN_OP;
        private Double m_ISC_L1CD;
        private Double m_ISC_L1CP;

        /// <summary>
        /// Constructor.
        /// </summary>
        public CdatType28_17()
            : base(datType._28, 17)
        {
        }

        /// <summary>Size of buffered record. Can be used for constructing buffer.</summary>
        public override int bufferedSize()
        {
            // Fixed layout: 5 header bytes, 4 UInt32 times (16), 17 doubles (136), 3 index/flag
            // bytes, toc (4), 3 clock doubles (24), 3 NED bytes, 5 group delays (40), WN_OP (2)
            // and 2 ISC doubles (16) give 249. Any field change in read or write must update this.
            return 249;
        }

        /// <summary>Read data from the passed binary stream. Should line up at 
        /// the start of the record.</summary>
        public override void readFromStream(BinaryReader inStream)
        {
            // Read order must match writeToStream exactly, since the record has no per-field tags
            // or lengths.
            m_subType = inStream.ReadByte();
            m_satelliteID = inStream.ReadByte();
            m_source = inStream.ReadByte();
            m_week = inStream.ReadUInt16();

            m_top = inStream.ReadUInt32();
            m_toe = inStream.ReadUInt32();
            m_tow_msg10 = inStream.ReadUInt32();
            m_tow_msg11 = inStream.ReadUInt32();

            m_a0 = inStream.ReadDouble();
            m_a_dot = inStream.ReadDouble();
            m_deltan0 = inStream.ReadDouble();
            m_deltan0_dot = inStream.ReadDouble();
            m_m0 = inStream.ReadDouble();

            m_eccent = inStream.ReadDouble();
            m_omega = inStream.ReadDouble();
            m_omegasub0 = inStream.ReadDouble();
            m_omegadot = inStream.ReadDouble();
            m_isub0 = inStream.ReadDouble();
            m_idot = inStream.ReadDouble();
            m_cis = inStream.ReadDouble();
            m_cic = inStream.ReadDouble();
            m_crs = inStream.ReadDouble();
            m_crc = inStream.ReadDouble();
            // cus comes before cuc in the stream, unlike the declaration and accessor order; keep
            // this order in both read and write.
            m_cus = inStream.ReadDouble();
            m_cuc = inStream.ReadDouble();

            // Signed byte, unlike the neighbouring flag bytes, so negative index values survive
            // the round trip.
            m_ura_ed_Index = inStream.ReadSByte();
            m_flag1 = inStream.ReadByte();
            m_flag2 = inStream.ReadByte();

            m_toc = inStream.ReadUInt32();
            m_a_f0 = inStream.ReadDouble();
            m_a_f1 = inStream.ReadDouble();
            m_a_f2 = inStream.ReadDouble();
            m_URAI_NED0 = inStream.ReadByte();
            m_URAI_NED1 = inStream.ReadByte();
            m_URAI_NED2 = inStream.ReadByte();
            m_T_GD = inStream.ReadDouble();
            m_ISC_L1CA = inStream.ReadDouble();
            m_ISC_L2C = inStream.ReadDouble();
            m_ISC_L5I5 = inStream.ReadDouble();
            m_ISC_L5Q5 = inStream.ReadDouble();
            m_WN_OP = inStream.ReadUInt16();
            m_ISC_L1CD = inStream.ReadDouble();
            m_ISC_L1CP = inStream.ReadDouble();
        }

        /// <summary>Write this record to a binary stream.</summary>
        public override void writeToStream(BinaryWriter outStream)
        {
            // Write order mirrors readFromStream field for field, so a record that is read and
            // then written reproduces the same 249 bytes.
            outStream.Write(m_subType);
            outStream.Write(m_satelliteID);
            outStream.Write(m_source);
            outStream.Write(m_week);

            outStream.Write(m_top);
            outStream.Write(m_toe);
            outStream.Write(m_tow_msg10);
            outStream.Write(m_tow_msg11);

            outStream.Write(m_a0);
            outStream.Write(m_a_dot);
            outStream.Write(m_deltan0);
            outStream.Write(m_deltan0_dot);
            outStream.Write(m_m0);

            outStream.Write(m_eccent);
            outStream.Write(m_omega);
            outStream.Write(m_omegasub0);
            outStream.Write(m_omegadot);
            outStream.Write(m_isub0);
            outStream.Write(m_idot);
            outStream.Write(m_cis);
            outStream.Write(m_cic);
            outStream.Write(m_crs);
            outStream.Write(m_crc);
            // Same cus-before-cuc order as the reader.
            outStream.Write(m_cus);
            outStream.Write(m_cuc);

            outStream.Write(m_ura_ed_Index);
            outStream.Write(m_flag1);
            outStream.Write(m_flag2);

            outStream.Write(m_toc);
            outStream.Write(m_a_f0);
            outStream.Write(m_a_f1);
            outStream.Write(m_a_f2);
            outStream.Write(m_URAI_NED0);
            outStream.Write(m_URAI_NED1);
            outStream.Write(m_URAI_NED2);
            outStream.Write(m_T_GD);
            outStream.Write(m_ISC_L1CA);
            outStream.Write(m_ISC_L2C);
            outStream.Write(m_ISC_L5I5);
            outStream.Write(m_ISC_L5Q5);
            outStream.Write(m_WN_OP);
            outStream.Write(m_ISC_L1CD);
            outStream.Write(m_ISC_L1CP);
        }

        /// <summary>Accessor for the subtype. Should be 17.</summary>
        public byte subType { get { return m_subType; } set { m_subType = value; } }

        /// <summary>Accessor for the satellite ID, either PRN or VCHN</summary>
        public byte satelliteID { get { return m_satelliteID; } set { m_satelliteID = value; } }

        /// <summary>Accessor for reserved source byte.</summary>
        public byte source { get { return m_source; } set { m_source = value; } }

        /// <summary>Accessor for GPS week number.</summary>
        public UInt16 week { get { return m_week; } set { m_week = value; } }

        /// <summary>Accessor for time of the ephemeris count 1 round from 
        /// sub-frame 2.</summary>
        public UInt32 top { get { return m_top; } set { m_top = value; } }

        /// <summary>Accessor for time of ephemeris, from subframe 2.</summary>
        public UInt32 toe { get { return m_toe; } set { m_toe = value; } }

        /// <summary>Accessor for time of the start of the sub-frame (TOW) from 
        /// message type 10.</summary>
        public UInt32 tow_msg10 { get { return m_tow_msg10; } set { m_tow_msg10 = value; } }

        /// <summary>Accessor for time of the start of the sub-frame (TOW) from 
        /// message type 11.</summary>
        public UInt32 tow_msg11 { get { return m_tow_msg11; } set { m_tow_msg11 = value; } }

        /// <summary>Accessor for semimajor axis.</summary>
        public Double a0 { get { return m_a0; } set { m_a0 = value; } }

        /// <summary>Accessor for rate of change of the semimajor axis..</summary>
        public Double a_dot { get { return m_a_dot; } set { m_a_dot = value; } }

        /// <summary>Accessor for mean motion difference from computed
        /// value.</summary>
        public Double deltan0 { get { return m_deltan0; } set { m_deltan0 = value; } }

        /// <summary>Accessor for rate of change of the mean motion 
        /// difference.</summary>
        public Double deltan0_dot { get { return m_deltan0_dot; } set { m_deltan0_dot = value; } }

        /// <summary>Accessor for mean anomaly at the reference time.</summary>
        public Double m0 { get { return m_m0; } set { m_m0 = value; } }

        /// <summary>Accessor for eccentricity.</summary>
        public Double eccent { get { return m_eccent; } set { m_eccent = value; } }

        /// <summary>Accessor for argument of perigee </summary>
        public Double omega { get { return m_omega; } set { m_omega = value; } }

        /// <summary>Accessor for longitude of ascending node.</summary>
        public Double omegasub0 { get { return m_omegasub0; } set { m_omegasub0 = value; } }

        /// <summary>Accessor for rate of change of right ascension.</summary>
        public Double omegadot { get { return m_omegadot; } set { m_omegadot = value; } }

        /// <summary>Accessor for inclination angle at the reference time.</summary>
        public Double isub0 { get { return m_isub0; } set { m_isub0 = value; } }

        /// <summary>Accessor for rate of change of the inclination angle.</summary>
        public Double idot { get { return m_idot; } set { m_idot = value; } }

        /// <summary>Accessor for amplitude of the sine harmonic correction 
        /// term to the orbit inclination.</summary>
        public Double cis { get { return m_cis; } set { m_cis = value; } }

        /// <summary>Accessor for amplitude of the cosine harmonic correction 
        /// term to the orbit inclination.</summary>
        public Double cic { get { return m_cic; } set { m_cic = value; } }

        /// <summary>Accessor for amplitude of the sine harmonic correction 
        /// term to the orbit radius.</summary>
        public Double crs { get { return m_crs; } set { m_crs = value; } }

        /// <summary>Accessor for amplitude of the cosine harmonic correction 
        /// term to the orbit radius.</summary>
        public Double crc { get { return m_crc; } set { m_crc = value; } }

        /// <summary>Accessor for amplitude of the cosine harmonic correction 
        /// term to the argument of latitude.</summary>
        public Double cuc { get { return m_cuc; } set { m_cuc = value; } }

        /// <summary>Accessor for amplitude of the sine harmonic correction 
        /// term to the argument of latitude.</summary>
        public Double cus { get { return m_cus; } set { m_cus = value; } }

        /// <summary>Accessor for the ephemeris  URA  index.</summary>
        public sbyte ura_ed_Index { get { return m_ura_ed_Index; } set { m_ura_ed_Index = value; } }

        /// <summary>Accessor for an enumerator with possible values for the 
        /// federal navigation message type.</summary>
        public byte flag1 { get { return m_flag1; } set { m_flag1 = value; } }

        /// <summary>Accessor for an enumerator with possible values for the 
        /// Civil Navigation message category.</summary>
        public byte flag2 { get { return m_flag2; } set { m_flag2 = value; } }
        /// <summary>Accessor for time of the clock count 1 round from 
        /// sub-frame 2.</summary>
        public UInt32 toc { get { return m_toc; } set { m_toc = value; } }

        /// <summary>Accessor for clock bias correction.</summary>
        public Double a_f0 { get { return m_a_f0; } set { m_a_f0 = value; } }

        /// <summary>Accessor for clock rate correction.</summary>
        public Double a_f1 { get { return m_a_f1; } set { m_a_f1 = value; } }

        /// <summary>Accessor for drift rate correction.</summary>
        public Double a_f2 { get { return m_a_f2; } set { m_a_f2 = value; } }

        /// <summary>Accessor for NedAccuracy value.</summary>
        public byte URAI_NED0 { get { return m_URAI_NED0; } set { m_URAI_NED0 = value; } }

        /// <summary>Accessor for NedAccuracy value.</summary>
        public byte URAI_NED1 { get { return m_URAI_NED1; } set { m_URAI_NED1 = value; } }

        /// <summary>Accessor for NedAccuracy value.</summary>
        public byte URAI_NED2 { get { return m_URAI_NED2; } set { m_URAI_NED2 = value; } }

        /// <summary>Accessor for group delay T_GD.</summary>
        public Double T_GD { get { return m_T_GD; } set { m_T_GD = value; } }

        /// <summary>Accessor for group delay ISC_L1CA.</summary>
        public Double ISC_L1CA { get { return m_ISC_L1CA; } set { m_ISC_L1CA = value; } }

        /// <summary>Accessor for group delay ISC_L2C.</summary>
        public Double ISC_L2C { get { return m_ISC_L2C; } set { m_ISC_L2C = value; } }

        /// <summary>Accessor for group delay ISC_L5I5.</summary>
        public Double ISC_L5I5 { get { return m_ISC_L5I5; } set { m_ISC_L5I5 = value; } }

        /// <summary>Accessor for group delay ISC_L5Q5.</summary>
        public Double ISC_L5Q5 { get { return m_ISC_L5Q5; } set { m_ISC_L5Q5 = value; } }

        /// <summary>Accessor for WN_OP.</summary>
        public UInt16 WN_OP { get { return m_WN_OP; } set { m_WN_OP = value; } }

        /// <summary>Accessor for ISC_L1CD.</summary>
        public Double ISC_L1CD { get { return m_ISC_L1CD; } set { m_ISC_L1CD = value; } }

        /// <summary>Accessor for ISC_L1CP.</summary>
        public Double ISC_L1CP { get { return m_ISC_L1CP; } set { m_ISC_L1CP = value; } }
    }
}
