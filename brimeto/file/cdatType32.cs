/*
 * Defines six record classes, one for each of type-32 subtypes 4 through 9, that each hold a
 * decoded parameter set in private fields and move it to and from a binary stream. Each
 * constructor passes type 32 and its own subtype number to the CdatRecord base. readFromStream
 * fills the fields from a BinaryReader in a fixed order, and writeToStream emits the same fields
 * in the same order and widths through a BinaryWriter. The wire layout has no tags or length
 * prefixes, so the reader must sit exactly on a record's first byte, which is the subtype byte.
 * Every public property is a plain get/set pass-through with no validation or unit conversion.
 */
using System;
using System.IO;

namespace brimeto.file
{
    /// <summary>
    /// Almanac information
    /// </summary>
    public class CdatType32_4 : CdatRecord
    {
        /// <summary>
        /// Holds the subtype byte exactly as it was read. readFromStream never compares it with the
        /// 4 given to the base constructor, so a record carrying another subtype byte still loads
        /// into this layout.
        /// </summary>
        private byte m_subType;
        private byte m_satelliteID;
        private byte m_source;
        private byte m_flags;
        /// <summary>
        /// The week is an unsigned 16-bit value (0..65535) and is stored with no range check.
        /// </summary>
        private ushort m_week;
        private uint m_tow;
        /// <summary>
        /// The three coefficients are 8-byte doubles on the wire, read and written in ai0, ai1, ai2
        /// order.
        /// </summary>
        private double m_ai0;    /* Ionospheric correction coefficients */
        private double m_ai1;
        private double m_ai2;
        /// <summary>
        /// This lone byte sits between two runs of doubles, so the doubles after it start at odd
        /// offsets in the stream. BinaryReader reads unaligned values, so this causes no problem
        /// here.
        /// </summary>
        private byte m_sf;     /* Leap second file correction section */
        private double m_a0;
        private double m_a1;
        /// <summary>
        /// These fields are signed 16-bit (−32768..32767), so negative values survive a round trip.
        /// The matching counters in subtype 7 are unsigned.
        /// </summary>
        private short m_deltaTls;
        private uint m_tot;
        private ushort m_wnot;
        private ushort m_wnlsf;
        private ushort m_dn;
        private short m_deltaTlsf;
        private double m_a0g;  /* Futura (GLONASS) time conversion administrative parameters */
        private double m_a1g;  /* Correction section */
        private uint m_t0g;
        private ushort m_wn0g;

        /// <summary>
        /// Cdat Type 32 Subtype 4 Constructor
        /// </summary>
        public CdatType32_4()
            :
            base((datType)32, 4)
        { }

        //Virtual method for reading and writing
        public override int bufferedSize() { return 41; }
        /// <summary>
        /// Each Read call advances the stream by the width of its type, in little-endian order as
        /// BinaryReader defines it, so the sequence of calls here is the wire layout. If the stream
        /// ends partway, the failing call throws EndOfStreamException. Fields already assigned keep
        /// their new values and the rest keep their old ones, which leaves the object half-updated.
        /// </summary>
        public override void readFromStream(BinaryReader inStream)
        {
            // The subtype byte comes first. If the caller has already consumed it, every later
            // field is read one byte off.
            m_subType = inStream.ReadByte();
            m_satelliteID = inStream.ReadByte();
            m_source = inStream.ReadByte();
            m_flags = inStream.ReadByte();
            m_week = inStream.ReadUInt16();
            m_tow = inStream.ReadUInt32();
            m_ai0 = inStream.ReadDouble();
            m_ai1 = inStream.ReadDouble();
            m_ai2 = inStream.ReadDouble();
            // sf is read as a single byte between the ai2 double and the a0 double. Moving this
            // line shifts every following field.
            m_sf = inStream.ReadByte();
            m_a0 = inStream.ReadDouble();
            m_a1 = inStream.ReadDouble();
            // deltaTls is read with ReadInt16, so it is signed on the wire as well as in memory.
            m_deltaTls = inStream.ReadInt16();
            m_tot = inStream.ReadUInt32();
            m_wnot = inStream.ReadUInt16();
            m_wnlsf = inStream.ReadUInt16();
            m_dn = inStream.ReadUInt16();
            m_deltaTlsf = inStream.ReadInt16();
            m_a0g = inStream.ReadDouble();
            m_a1g = inStream.ReadDouble();
            m_t0g = inStream.ReadUInt32();
            m_wn0g = inStream.ReadUInt16();
        }
        //Virtual method for reading and writing
        public override void writeToStream(BinaryWriter outStream)
        {
            // BinaryWriter chooses the Write overload from each field's static type, so each
            // field's declared type sets its width on the wire. Changing m_week from ushort to
            // uint, for example, would write 4 bytes instead of 2 and shift everything after it.
            outStream.Write(m_subType);
            outStream.Write(m_satelliteID);
            outStream.Write(m_source);
            outStream.Write(m_flags);
            // The week is written as 2 little-endian bytes. For example, week 2100 (0x0834) is
            // written as 0x34 followed by 0x08.
            outStream.Write(m_week);
            outStream.Write(m_tow);
            outStream.Write(m_ai0);
            outStream.Write(m_ai1);
            outStream.Write(m_ai2);
            // sf is written as one byte, matching the ReadByte that reads it.
            outStream.Write(m_sf);
            outStream.Write(m_a0);
            outStream.Write(m_a1);
            outStream.Write(m_deltaTls);
            outStream.Write(m_tot);
            outStream.Write(m_wnot);
            outStream.Write(m_wnlsf);
            outStream.Write(m_dn);
            outStream.Write(m_deltaTlsf);
            outStream.Write(m_a0g);
            outStream.Write(m_a1g);
            outStream.Write(m_t0g);
            outStream.Write(m_wn0g);
        }

        /// <summary>
        /// Subtype
        /// </summary>
        /// \return Byte
        public byte subType
        {
            // A value set here is written unchanged by the next writeToStream and replaced by the
            // next readFromStream.
            get { return m_subType; }
            set { m_subType = value; }
        }

        /// <summary>
        /// Satellite ID
        /// </summary>
        /// \return Byte
        public byte satelliteID
        {
            get { return m_satelliteID; }
            set { m_satelliteID = value; }
        }

        /// <summary>
        /// Source
        /// </summary>
        /// \return Byte
        public byte source
        {
            get { return m_source; }
            set { m_source = value; }
        }

        /// <summary>
        /// Flags
        /// </summary>
        /// \return Byte
        public byte flags
        {
            get { return m_flags; }
            set { m_flags = value; }
        }

        /// <summary>
        /// Week
        /// </summary>
        /// \return UShort
        public ushort week
        {
            // No rollover or range handling: any ushort value can be set and is written as is.
            get { return m_week; }
            set { m_week = value; }
        }

        /// <summary>
        /// TOW
        /// </summary>
        /// \return UInt
        public uint tow
        {
            get { return m_tow; }
            set { m_tow = value; }
        }

        /// <summary>
        /// Ionospheric correction coefficients: ai0
        /// </summary>
        /// <para>Ionospheric correction coefficients: ai0</para>
        /// <returns> Double </returns>
        public double ai0
        {
            get { return m_ai0; }
            set { m_ai0 = value; }
        }

        /// <summary>
        /// Ionospheric correction coefficients: ai1
        /// </summary>
        /// <para>Ionospheric correction coefficients: ai1</para>
        /// <returns> Double </returns>
        public double ai1
        {
            get { return m_ai1; }
            set { m_ai1 = value; }
        }

        /// <summary>
        /// Ionospheric correction coefficients: ai2
        /// </summary>
        /// <para>Ionospheric correction coefficients: ai2</para>
        /// <returns> Double </returns>
        public double ai2
        {
            get { return m_ai2; }
            set { m_ai2 = value; }
        }

        /// <summary>
        /// Leap second file: sf
        /// </summary>
        /// <para>Leap second file: sf</para>
        /// <returns> Byte </returns>
        public byte sf
        {
            get { return m_sf; }
            set { m_sf = value; }
        }

        /// <summary>
        /// Universal coordinated time administrative parameters: a0
        /// </summary>
        /// <returns> Double </returns>
        public double a0
        {
            get { return m_a0; }
            set { m_a0 = value; }
        }

        /// <summary>
        /// Universal coordinated time administrative parameters: a1
        /// </summary>
        /// <returns> Double </returns>
        public double a1
        {
            get { return m_a1; }
            set { m_a1 = value; }
        }

        /// <summary>
        /// Universal coordinated time administrative parameters: deltaTls
        /// </summary>
        /// \return Short
        public short deltaTls
        {
            // This is signed, unlike most of the counters in this class, so a setter can store
            // negative values.
            get { return m_deltaTls; }
            set { m_deltaTls = value; }
        }

        /// <summary>
        /// Universal coordinated time administrative parameters: tot
        /// </summary>
        /// \return UInt
        public uint tot
        {
            get { return m_tot; }
            set { m_tot = value; }
        }

        /// <summary>
        /// Universal coordinated time administrative parameters: wnot
        /// </summary>
        /// \return UShort
        public ushort wnot
        {
            get { return m_wnot; }
            set { m_wnot = value; }
        }

        /// <summary>
        /// Universal coordinated time administrative parameters: wnlsf
        /// </summary>
        /// \return UShort
        public ushort wnlsf
        {
            get { return m_wnlsf; }
            set { m_wnlsf = value; }
        }

        /// <summary>
        /// Universal coordinated time administrative parameters: dn
        /// </summary>
        /// \return UShort
        public ushort dn
        {
            get { return m_dn; }
            set { m_dn = value; }
        }

        /// <summary>
        /// Universal coordinated time administrative parameters: deltaTlsf
        /// </summary>
        /// \return Short
        public short deltaTlsf
        {
            get { return m_deltaTlsf; }
            set { m_deltaTlsf = value; }
        }

        /// <summary>
        /// Futura time conversion adminsitrative parameters: a0g
        /// </summary>
        public double a0g
        {
            get { return m_a0g; }
            set { m_a0g = value; }
        }

        /// <summary>
        /// Futura time conversion adminsitrative parameters
        /// </summary>
        /// \return Double
        public double a1g
        {
            get { return m_a1g; }
            set { m_a1g = value; }
        }

        /// <summary>
        /// Futura time conversion adminsitrative parameters: t0g
        /// </summary>
        /// \return UInt
        public uint t0g
        {
            get { return m_t0g; }
            set { m_t0g = value; }
        }

        /// <summary>
        /// Futura time conversion adminsitrative parameters: wn0g
        /// </summary>
        /// \return UShort
        public ushort wn0g
        {
            get { return m_wn0g; }
            set { m_wn0g = value; }
        }

    } // end class CdatType32_4

    /// <summary>
    /// Type 32 Subtype 5 Leap second structure
    /// </summary>
    public class CdatType32_5 : CdatRecord
    {
        /// <summary>
        /// In this layout every parameter except the subtype byte and the five trailing counters is
        /// an 8-byte double.
        /// </summary>
        private byte m_subType;
        private double m_alpha0;
        private double m_alpha1;
        private double m_alpha2;
        private double m_alpha3;
        private double m_beta0;
        private double m_beta1;
        private double m_beta2;
        private double m_beta3;
        /// <summary>
        /// The fields are declared a1 then a0, and the stream uses the same order. That is the
        /// reverse of subtype 6, which reads a0 before a1.
        /// </summary>
        private double m_a1;
        private double m_a0;
        /// <summary>
        /// Here tot is an 8-byte double, whereas subtype 4 stores tot as a 4-byte uint.
        /// </summary>
        private double m_tot;
        /// <summary>
        /// All five counters are signed 16-bit, so each holds −32768..32767. A stored value above
        /// 32767 reads back as negative.
        /// </summary>
        private short m_delta_t_LS;
        private short m_delta_t_LSF;
        private short m_WN_t;
        private short m_WN_LSF;
        private short m_DN;

        /// <summary>
        /// CdatType32_5 Constructor
        /// </summary>
        public CdatType32_5()
            :
            base((datType)32, 5)
        { }

        //Virtual method for reading and writing
        public override int bufferedSize() { return 99; }
        /// <summary>
        /// Consumes 1 + 11×8 + 5×2 = 99 bytes, which equals the 99 returned by bufferedSize. Adding
        /// or retyping a field means updating that constant as well.
        /// </summary>
        public override void readFromStream(BinaryReader inStream)
        {
            m_subType = inStream.ReadByte();
            // alpha0 to alpha3 and then beta0 to beta3 occupy eight consecutive doubles, 64 bytes
            // in all.
            m_alpha0 = inStream.ReadDouble();
            m_alpha1 = inStream.ReadDouble();
            m_alpha2 = inStream.ReadDouble();
            m_alpha3 = inStream.ReadDouble();
            m_beta0 = inStream.ReadDouble();
            m_beta1 = inStream.ReadDouble();
            m_beta2 = inStream.ReadDouble();
            m_beta3 = inStream.ReadDouble();
            // a1 is read before a0. This is the wire order, so the pair must not be swapped to
            // read in a0, a1 order.
            m_a1 = inStream.ReadDouble();
            m_a0 = inStream.ReadDouble();
            m_tot = inStream.ReadDouble();
            // The five shorts close the record. With the 89 bytes before them, they bring the
            // total to 99.
            m_delta_t_LS = inStream.ReadInt16();
            m_delta_t_LSF = inStream.ReadInt16();
            m_WN_t = inStream.ReadInt16();
            m_WN_LSF = inStream.ReadInt16();
            m_DN = inStream.ReadInt16();
        }
        //Virtual method for reading and writing
        public override void writeToStream(BinaryWriter outStream)
        {
            // This must emit the fields in exactly the order readFromStream consumes them, or a
            // written record would not read back.
            outStream.Write(m_subType);
            outStream.Write(m_alpha0);
            outStream.Write(m_alpha1);
            outStream.Write(m_alpha2);
            outStream.Write(m_alpha3);
            outStream.Write(m_beta0);
            outStream.Write(m_beta1);
            outStream.Write(m_beta2);
            outStream.Write(m_beta3);
            outStream.Write(m_a1);
            outStream.Write(m_a0);
            outStream.Write(m_tot);
            outStream.Write(m_delta_t_LS);
            outStream.Write(m_delta_t_LSF);
            outStream.Write(m_WN_t);
            outStream.Write(m_WN_LSF);
            outStream.Write(m_DN);
        }

        /// <summary>
        /// Setting this changes only the first byte that writeToStream emits. It has no effect on
        /// the subtype value passed to the base constructor.
        /// </summary>
        public byte subType
        {
            get { return m_subType; }
            set { m_subType = value; }
        }

        /// <summary>
        /// Like every property in this class, this one stores and returns the field with no
        /// conversion.
        /// </summary>
        public double alpha0
        {
            get { return m_alpha0; }
            set { m_alpha0 = value; }
        }

        public double alpha1
        {
            get { return m_alpha1; }
            set { m_alpha1 = value; }
        }

        public double alpha2
        {
            get { return m_alpha2; }
            set { m_alpha2 = value; }
        }

        public double alpha3
        {
            get { return m_alpha3; }
            set { m_alpha3 = value; }
        }

        public double beta0
        {
            get { return m_beta0; }
            set { m_beta0 = value; }
        }

        public double beta1
        {
            get { return m_beta1; }
            set { m_beta1 = value; }
        }

        public double beta2
        {
            get { return m_beta2; }
            set { m_beta2 = value; }
        }

        public double beta3
        {
            get { return m_beta3; }
            set { m_beta3 = value; }
        }

        public double a1
        {
            get { return m_a1; }
            set { m_a1 = value; }
        }

        public double a0
        {
            get { return m_a0; }
            set { m_a0 = value; }
        }

        /// <summary>
        /// tot is a double in this class, so fractional values are kept.
        /// </summary>
        public double tot
        {
            get { return m_tot; }
            set { m_tot = value; }
        }

        public short delta_t_LS
        {
            get { return m_delta_t_LS; }
            set { m_delta_t_LS = value; }
        }

        public short delta_t_LSF
        {
            get { return m_delta_t_LSF; }
            set { m_delta_t_LSF = value; }
        }

        /// <summary>
        /// This is signed 16-bit, so values must stay within −32768..32767 to be stored.
        /// </summary>
        public short WN_t
        {
            get { return m_WN_t; }
            set { m_WN_t = value; }
        }

        public short WN_LSF
        {
            get { return m_WN_LSF; }
            set { m_WN_LSF = value; }
        }

        public short DN
        {
            get { return m_DN; }
            set { m_DN = value; }
        }

    } // end CdatType32_5 : public CdatRecord

    /// <summary>
    /// Holds a parameter set tagged with a PRN, source, IODE, week and toe, followed by the
    /// alpha/beta coefficients, a version number, and a0, a1 and tot. It follows the same
    /// read/write pattern as the other subtypes.
    /// </summary>
    public class CdatType32_6 : CdatRecord
    {
        private byte m_subType;
        private byte m_svPRN;
        private byte m_source;
        private ushort m_iode;
        private ushort m_wn;
        /// <summary>
        /// toe is a 4-byte single here, so it keeps about seven significant decimal digits.
        /// </summary>
        private float m_toe;
        private byte m_status;
        private double m_alpha0;
        private double m_alpha1;
        private double m_alpha2;
        private double m_alpha3;
        private double m_beta0;
        private double m_beta1;
        private double m_beta2;
        private double m_beta3;
        /// <summary>
        /// version is a ushort that sits between the beta coefficients and the trailing doubles in
        /// the stream.
        /// </summary>
        private ushort m_version;
        private double m_a1;
        private double m_a0;
        private double m_tot;

        /// <summary>
        /// CdatType32_6 Constructor
        /// </summary>
        public CdatType32_6()
            :
            base((datType)32, 6)
        { }

        //Virtual method for reading and writing
        public override int bufferedSize() { return 101; }
        /// <summary>
        /// The layout is three single-byte fields, two ushorts, a single, a status byte, eight
        /// doubles, a ushort and three doubles, read in that order.
        /// </summary>
        public override void readFromStream(BinaryReader inStream)
        {
            m_subType = inStream.ReadByte();
            m_svPRN = inStream.ReadByte();
            m_source = inStream.ReadByte();
            // iode and wn are each read as unsigned 16-bit values.
            m_iode = inStream.ReadUInt16();
            m_wn = inStream.ReadUInt16();
            // ReadSingle reads 4 bytes, not 8, so the fields that follow start 4 bytes later than
            // they would after a double.
            m_toe = inStream.ReadSingle();
            m_status = inStream.ReadByte();
            m_alpha0 = inStream.ReadDouble();
            m_alpha1 = inStream.ReadDouble();
            m_alpha2 = inStream.ReadDouble();
            m_alpha3 = inStream.ReadDouble();
            m_beta0 = inStream.ReadDouble();
            m_beta1 = inStream.ReadDouble();
            m_beta2 = inStream.ReadDouble();
            m_beta3 = inStream.ReadDouble();
            m_version = inStream.ReadUInt16();
            // a0 is read before a1 here, which is the opposite of subtype 5.
            m_a0 = inStream.ReadDouble();
            m_a1 = inStream.ReadDouble();
            m_tot = inStream.ReadDouble();
        }
        //Virtual method for reading and writing
        public override void writeToStream(BinaryWriter outStream)
        {
            // This writes the same sequence that readFromStream consumes, with each width fixed by
            // the field's declared type.
            outStream.Write(m_subType);
            outStream.Write(m_svPRN);
            outStream.Write(m_source);
            outStream.Write(m_iode);
            outStream.Write(m_wn);
            // m_toe is a float field, so this writes 4 bytes.
            outStream.Write(m_toe);
            outStream.Write(m_status);
            outStream.Write(m_alpha0);
            outStream.Write(m_alpha1);
            outStream.Write(m_alpha2);
            outStream.Write(m_alpha3);
            outStream.Write(m_beta0);
            outStream.Write(m_beta1);
            outStream.Write(m_beta2);
            outStream.Write(m_beta3);
            outStream.Write(m_version);
            outStream.Write(m_a0);
            outStream.Write(m_a1);
            outStream.Write(m_tot);
        }

        public byte subType
        {
            get { return m_subType; }
            set { m_subType = value; }
        }

        public byte svPRN
        {
            get { return m_svPRN; }
            set { m_svPRN = value; }
        }

        public byte source
        {
            get { return m_source; }
            set { m_source = value; }
        }

        public ushort iode
        {
            get { return m_iode; }
            set { m_iode = value; }
        }

        public ushort wn
        {
            get { return m_wn; }
            set { m_wn = value; }
        }

        /// <summary>
        /// A value set here is stored in single precision. For example, 0.1 becomes
        /// 0.100000001490116….
        /// </summary>
        public float toe
        {
            get { return m_toe; }
            set { m_toe = value; }
        }

        public double alpha0
        {
            get { return m_alpha0; }
            set { m_alpha0 = value; }
        }

        public double alpha1
        {
            get { return m_alpha1; }
            set { m_alpha1 = value; }
        }

        public double alpha2
        {
            get { return m_alpha2; }
            set { m_alpha2 = value; }
        }

        public double alpha3
        {
            get { return m_alpha3; }
            set { m_alpha3 = value; }
        }

        public double beta0
        {
            get { return m_beta0; }
            set { m_beta0 = value; }
        }

        public double beta1
        {
            get { return m_beta1; }
            set { m_beta1 = value; }
        }

        public double beta2
        {
            get { return m_beta2; }
            set { m_beta2 = value; }
        }

        public double beta3
        {
            get { return m_beta3; }
            set { m_beta3 = value; }
        }

        /// <summary>
        /// version is exposed as a raw ushort and is not interpreted anywhere in this class.
        /// </summary>
        public ushort version
        {
            get { return m_version; }
            set { m_version = value; }
        }

        public double a1
        {
            get { return m_a1; }
            set { m_a1 = value; }
        }

        public double a0
        {
            get { return m_a0; }
            set { m_a0 = value; }
        }

        public double tot
        {
            get { return m_tot; }
            set { m_tot = value; }
        }

    } // end CdatType32_6 : public CdatRecord

    /// <summary>
    /// ION-UTC static almanac data structure (including GPS type 18+19 ION/UTC data derived from a
    ///subframe 4, page 18), that is created once per file.
    /// </summary>
    public class CdatType32_7 : CdatRecord
    {

        private byte m_subType;
        /// <summary>
        /// haveION is stored as a raw byte. Neither readFromStream nor writeToStream checks it, so
        /// the alpha/beta fields are always read and written whatever its value.
        /// </summary>
        private byte m_haveION;
        private double m_alpha0;  /* Ionospheric correction coefficients */
        private double m_alpha1;
        private double m_alpha2;
        private double m_alpha3;
        private double m_beta0;
        private double m_beta1;
        private double m_beta2;
        private double m_beta3;
        /// <summary>
        /// haveUTC is not consulted either. The four doubles after it are always present in the
        /// stream.
        /// </summary>
        private byte m_haveUTC;
        private double m_a0;  /* Universal coordinated time administrative parameters */
        private double m_a1;
        private double m_a2;
        private double m_Tsub0T;
        /// <summary>
        /// These counters are unsigned 16-bit (0..65535), unlike the signed shorts used for similar
        /// fields in subtypes 4 and 5.
        /// </summary>
        private ushort m_deltaT_subLS;
        private ushort m_deltaT_subLSF;
        private ushort m_wn_subT;
        private ushort m_wn_subLSF;
        private ushort m_dn;
        private ushort m_tx_wn;
        private uint m_tx_tow;

        /// <summary>
        /// The array is allocated once with 12 bytes. readFromStream fills it in place and
        /// writeToStream writes all of it, so reserved bytes read from a stream are written back
        /// unchanged. A fresh instance writes 12 zero bytes.
        /// </summary>
        private byte[] m_reserved = new byte[12];

        /// <summary>
        /// CdatType32_7 Constructor
        /// </summary>
        public CdatType32_7()
            :
            base((datType)32, 7)
        { }


        //Virtual method for reading and writing
        public override int bufferedSize() { return 127; }

        /// <summary>
        /// Consumes 2 + 8×8 + 1 + 4×8 + 6×2 + 4 + 12 = 127 bytes, which equals bufferedSize. The 12
        /// reserved bytes are part of that count.
        /// </summary>
        public override void readFromStream(BinaryReader inStream)
        {
            m_subType = inStream.ReadByte();
            m_haveION = inStream.ReadByte();
            m_alpha0 = inStream.ReadDouble();
            m_alpha1 = inStream.ReadDouble();
            m_alpha2 = inStream.ReadDouble();
            m_alpha3 = inStream.ReadDouble();
            m_beta0 = inStream.ReadDouble();
            m_beta1 = inStream.ReadDouble();
            m_beta2 = inStream.ReadDouble();
            m_beta3 = inStream.ReadDouble();
            // haveUTC sits between the beta3 double and the a0 double, so a0 starts at offset 67
            // within the record.
            m_haveUTC = inStream.ReadByte();
            m_a0 = inStream.ReadDouble();
            m_a1 = inStream.ReadDouble();
            m_a2 = inStream.ReadDouble();
            // Tsub0T is the fourth of the four UTC doubles, read after a2.
            m_Tsub0T = inStream.ReadDouble();
            m_deltaT_subLS = inStream.ReadUInt16();
            m_deltaT_subLSF = inStream.ReadUInt16();
            m_wn_subT = inStream.ReadUInt16();
            m_wn_subLSF = inStream.ReadUInt16();
            m_dn = inStream.ReadUInt16();
            m_tx_wn = inStream.ReadUInt16();
            // tx_tow is the last value field. The 12 reserved bytes follow it.
            m_tx_tow = inStream.ReadUInt32();
            // This reads exactly 12 bytes one at a time into the existing array. Reading a second
            // record into the same instance overwrites all 12 bytes.
            for (int a = 0; a < 12; a++)
            {
                m_reserved[a] = inStream.ReadByte();
            }
        }
        //Virtual method for reading and writing
        public override void writeToStream(BinaryWriter outStream)
        {
            // This writes the fields in the same order readFromStream uses, ending with the
            // reserved block.
            outStream.Write(m_subType);
            outStream.Write(m_haveION);
            outStream.Write(m_alpha0);
            outStream.Write(m_alpha1);
            outStream.Write(m_alpha2);
            outStream.Write(m_alpha3);
            outStream.Write(m_beta0);
            outStream.Write(m_beta1);
            outStream.Write(m_beta2);
            outStream.Write(m_beta3);
            outStream.Write(m_haveUTC);
            outStream.Write(m_a0);
            outStream.Write(m_a1);
            outStream.Write(m_a2);
            outStream.Write(m_Tsub0T);
            outStream.Write(m_deltaT_subLS);
            outStream.Write(m_deltaT_subLSF);
            outStream.Write(m_wn_subT);
            outStream.Write(m_wn_subLSF);
            outStream.Write(m_dn);
            outStream.Write(m_tx_wn);
            outStream.Write(m_tx_tow);
            outStream.Write(m_reserved);
        }

        /// <summary>
        /// Subtype
        /// </summary>
        /// \return Byte
        public byte subType
        {
            get { return m_subType; }
            set { m_subType = value; }
        }

        /// <summary>
        /// haveION flag
        /// <para>Flag telling whether Ionospheric data present or not</para>
        /// </summary>
        /// \return Byte
        public byte haveION
        {
            // The getter returns the raw flag byte. Nothing in this class converts it to a bool or
            // checks it against the data.
            get { return m_haveION; }
            set { m_haveION = value; }
        }

        /// <summary>
        /// Ionospheric alpha0 coefficient
        /// </summary>
        public double alpha0
        {
            // This stores the value as a double, the same width used on the wire.
            get { return m_alpha0; }
            set { m_alpha0 = value; }
        }

        /// <summary>
        /// Ionospheric alpha1 coeficient
        /// </summary>
        /// \return Double
        public double alpha1
        {
            get { return m_alpha1; }
            set { m_alpha1 = value; }
        }

        /// <summary>
        /// Ionospheric alpha2 coeficient
        /// </summary>
        /// \return Double
        public double alpha2
        {
            get { return m_alpha2; }
            set { m_alpha2 = value; }
        }

        /// <summary>
        /// Ionospheric alpha3 coeficient
        /// </summary>
        /// \return Double
        public double alpha3
        {
            get { return m_alpha3; }
            set { m_alpha3 = value; }
        }

        /// <summary>
        /// Ionospheric beta0 coefficient
        /// </summary>
        /// \return Double
        public double beta0
        {
            get { return m_beta0; }
            set { m_beta0 = value; }
        }

        /// <summary>
        /// Ionospheric beta1 coefficient
        /// </summary>
        /// \return Double
        public double beta1
        {
            get { return m_beta1; }
            set { m_beta1 = value; }
        }

        /// <summary>
        /// Ionospheric beta2 coefficient
        /// </summary>
        /// \return Double
        public double beta2
        {
            get { return m_beta2; }
            set { m_beta2 = value; }
        }

        /// <summary>
        /// Ionospheric beta3 coefficient
        /// </summary>
        /// \return Double
        public double beta3
        {
            get { return m_beta3; }
            set { m_beta3 = value; }
        }
        /// <summary>
        /// Flag telling whether UTC Parameters present or not
        /// </summary>
        /// <returns> Byte </returns>
        public byte haveUTC
        {
            // The getter returns the raw flag byte, which is written back as is.
            get { return m_haveUTC; }
            set { m_haveUTC = value; }
        }

        /// <summary>
        /// Universal coordinated time administrative parameters: a0
        /// </summary>
        /// <returns></returns>
        public double a0
        {
            get { return m_a0; }
            set { m_a0 = value; }
        }

        /// <summary>
        /// Universal coordinated time administrative parameters: a1
        /// </summary>
        /// <returns></returns>
        public double a1
        {
            get { return m_a1; }
            set { m_a1 = value; }
        }

        /// <summary>
        /// Universal coordinated time administrative parameters: a2
        /// </summary>
        /// <returns></returns>
        public double a2
        {
            get { return m_a2; }
            set { m_a2 = value; }
        }

        /// <summary>
        /// Universal coordinated time administrative parameters: Tsub0T
        /// </summary>
        /// <returns></returns>
        public double Tsub0T
        {
            get { return m_Tsub0T; }
            set { m_Tsub0T = value; }
        }

        /// <summary>
        /// Universal coordinated time administrative parameters: deltaT_subLS
        /// </summary>
        /// <returns></returns>
        public ushort deltaT_subLS
        {
            // The setter accepts only 0..65535 by its type. Nothing else limits the value.
            get { return m_deltaT_subLS; }
            set { m_deltaT_subLS = value; }
        }

        /// <summary>
        /// Universal coordinated time administrative parameters: deltaT_subLSF
        /// </summary>
        /// <returns></returns>
        public ushort deltaT_subLSF
        {
            get { return m_deltaT_subLSF; }
            set { m_deltaT_subLSF = value; }
        }

        /// <summary>
        /// Universal coordinated time administrative parameters: wn_subT
        /// </summary>
        /// <returns></returns>
        public ushort wn_subT
        {
            get { return m_wn_subT; }
            set { m_wn_subT = value; }
        }

        /// <summary>
        /// Universal coordinated time administrative parameters: wn_subLSF
        /// </summary>
        /// <returns></returns>
        public ushort wn_subLSF
        {
            get { return m_wn_subLSF; }
            set { m_wn_subLSF = value; }
        }

        /// <summary>
        /// Universal coordinated time administrative parameters: dn
        /// </summary>
        /// <returns></returns>
        public ushort dn
        {
            get { return m_dn; }
            set { m_dn = value; }
        }

        /// <summary>
        /// the producer of the data synthesised tx_wn
        /// </summary>
        /// <returns> UShort </returns>
        public ushort tx_wn
        {
            // tx_wn is a ushort and occupies 2 bytes at offset 111 of the record.
            get { return m_tx_wn; }
            set { m_tx_wn = value; }
        }
        /// <summary>
        /// the producer of the data synthesised tx_tow
        /// </summary>
        /// <returns> UInt </returns>
        public uint tx_tow
        {
            // tx_tow is a uint and occupies the 4 bytes just before the reserved block.
            get { return m_tx_tow; }
            set { m_tx_tow = value; }
        }
    } // end class CdatType32_7

    /// <summary>
    /// Type 32 Subtype 8 EOP Additional Map Data
    /// </summary>
    public class CdatType32_8 : CdatRecord
    {
        private byte m_subType;
        /// <summary>
        /// gnss_type is a raw byte that is read and written unchanged. The property exposing it is
        /// named gnssType.
        /// </summary>
        private byte m_gnss_type;
        private byte m_svPRN;
        private byte m_source;
        private ushort m_wn;
        private uint m_tow;
        /// <summary>
        /// t_eop is an unsigned 32-bit value, read immediately after tow.
        /// </summary>
        private uint m_t_eop;
        /// <summary>
        /// The six doubles from PM_X to delta_UT1dot are contiguous on the wire, 48 bytes in all.
        /// </summary>
        private double m_PM_X;
        private double m_PM_Xdot;
        private double m_PM_Y;
        private double m_PM_Ydot;
        private double m_delta_UT1;
        private double m_delta_UT1dot;

        /// <summary>
        /// These 12 bytes are read into this array and written back verbatim, as in subtype 7.
        /// </summary>
        private byte[] m_reserved = new byte[12];

        /// <summary>
        /// CdatType32_8 Constructor
        /// </summary>
        public CdatType32_8()
            :
            base((datType)32, 8)
        { }

        //Virtual method for reading and writing
        public override int bufferedSize() { return 74; }

        /// <summary>
        /// Consumes 4 + 2 + 4 + 4 + 6×8 + 12 = 74 bytes, which equals bufferedSize.
        /// </summary>
        public override void readFromStream(BinaryReader inStream)
        {
            m_subType = inStream.ReadByte();
            m_gnss_type = inStream.ReadByte();
            m_svPRN = inStream.ReadByte();
            m_source = inStream.ReadByte();
            m_wn = inStream.ReadUInt16();
            m_tow = inStream.ReadUInt32();
            // t_eop follows tow directly, so two 4-byte unsigned values sit back to back here.
            m_t_eop = inStream.ReadUInt32();
            m_PM_X = inStream.ReadDouble();
            m_PM_Xdot = inStream.ReadDouble();
            m_PM_Y = inStream.ReadDouble();
            m_PM_Ydot = inStream.ReadDouble();
            m_delta_UT1 = inStream.ReadDouble();
            m_delta_UT1dot = inStream.ReadDouble();
            // This fills the preallocated 12-byte array in place. It does not reallocate the
            // array.
            for (int a = 0; a < 12; a++)
            {
                m_reserved[a] = inStream.ReadByte();
            }
        }

        /// <summary>
        /// This writes the same fields in the same order as readFromStream, finishing with the
        /// reserved array.
        /// </summary>
        public override void writeToStream(BinaryWriter outStream)
        {
            outStream.Write(m_subType);
            outStream.Write(m_gnss_type);
            outStream.Write(m_svPRN);
            outStream.Write(m_source);
            outStream.Write(m_wn);
            outStream.Write(m_tow);
            outStream.Write(m_t_eop);
            outStream.Write(m_PM_X);
            outStream.Write(m_PM_Xdot);
            outStream.Write(m_PM_Y);
            outStream.Write(m_PM_Ydot);
            outStream.Write(m_delta_UT1);
            outStream.Write(m_delta_UT1dot);
            // All 12 reserved bytes are written, so the record length stays at 74.
            outStream.Write(m_reserved);
        }
        /// <summary>
        /// the producer of the data synthesised gnss_type
        /// </summary>
        /// <returns> Byte </returns>
        public byte gnssType
        {
            // The property name differs from the field name, but it is a direct pass-through.
            get { return m_gnss_type; }
            set { m_gnss_type = value; }
        }

        /// <summary>
        /// the producer of the data synthesised svPRN
        /// </summary>
        /// <returns> Byte </returns>
        public byte svPRN
        {
            get { return m_svPRN; }
            set { m_svPRN = value; }
        }

        /// <summary>
        /// the producer of the data synthesised source
        /// </summary>
        public byte source
        {
            get { return m_source; }
            set { m_source = value; }
        }

        /// <summary>
        /// parameter reference week
        /// </summary>
        /// <returns> UShort </returns>
        public ushort wn
        {
            get { return m_wn; }
            set { m_wn = value; }
        }
        /// <summary>
        /// parameter reference time of week
        /// </summary>
        /// <returns> UInt </returns>
        public uint tow
        {
            get { return m_tow; }
            set { m_tow = value; }
        }

        /// <summary>
        /// t_eop
        /// </summary>
        public uint t_eop
        {
            get { return m_t_eop; }
            set { m_t_eop = value; }
        }

        /// <summary>
        /// Polar Motion X
        /// </summary>
        /// <para> Polar Motion X </para>
        /// <returns> Double </returns>
        public double PM_X
        {
            // This stores and returns the double unchanged. No units are applied.
            get { return m_PM_X; }
            set { m_PM_X = value; }
        }

        /// <summary>
        /// Polar Motion X dot
        /// </summary>
        public double PM_Xdot
        {
            get { return m_PM_Xdot; }
            set { m_PM_Xdot = value; }
        }

        /// <summary>
        /// Polar Motion Y
        /// </summary>
        /// <para>Polar Motion Y</para>
        /// <returns> Double </returns>
        public double PM_Y
        {
            get { return m_PM_Y; }
            set { m_PM_Y = value; }
        }

        /// <summary>
        /// Polar Motion Y dot
        /// </summary>
        /// <para>Polar Motion Y dot</para>
        /// <returns> Double </returns>
        public double PM_Ydot
        {
            get { return m_PM_Ydot; }
            set { m_PM_Ydot = value; }
        }
        /// <summary>
        /// Delta UT1
        /// </summary>
        /// <para>Delta UT1</para>
        /// <returns> Double </returns>
        public double delta_UT1
        {
            get { return m_delta_UT1; }
            set { m_delta_UT1 = value; }
        }
        /// <summary>
        /// Delta UT1 dot
        /// </summary>
        public double delta_UT1dot
        {
            get { return m_delta_UT1dot; }
            set { m_delta_UT1dot = value; }
        }
    }

    /// <summary>
    /// Type 32, Subtype 9 Galileo Ephemeris
    /// </summary>
    public class CdatType32_9 : CdatRecord
    {
        /// <summary>
        /// As in the other subtypes, the subtype byte leads the record and is not compared with the
        /// 9 given to the base.
        /// </summary>
        private byte m_subType;
        private byte m_svPRN;
        private byte m_source;
        private ushort m_weeknum;
        private double m_toe;
        private ushort m_tx_wn;
        private uint m_tx_tow;
        /// <summary>
        /// have_utc and have_ion are raw flag bytes that no code here consults. The fields that
        /// follow each flag are always read and written.
        /// </summary>
        private byte m_have_utc;
        private double m_a0;  /* Universal coordinated time administrative parameters */
        private double m_a1;
        private double m_a2;
        private byte m_have_ion;
        /// <summary>
        /// These nine fields are doubles in memory, but each is a 4-byte single on the wire, so the
        /// nine take 36 bytes rather than 72.
        /// </summary>
        private double m_alpha1;  /* Galileo ionosphere correction parameters def a(i) */
        private double m_alpha2;
        private double m_alpha3;
        private double m_alpha4;  /* These coefficients are reserved */
        private double m_alpha5;
        private double m_alpha6;
        private double m_alpha7;
        private double m_alpha8;
        private double m_alpha9;

        /// <summary>
        /// These 12 bytes are carried through from read to write untouched.
        /// </summary>
        private byte[] m_reserved = new byte[12];

        /// <summary>
        /// CdatType32_9 Constructor
        /// </summary>
        public CdatType32_9()
            :
            base((datType)32, 9)
        { }


        //Virtual method for reading and writing
        public override int bufferedSize() { return 89; }

        /// <summary>
        /// Consumes 3 + 2 + 4 + 2 + 4 + 1 + 3×8 + 1 + 9×4 + 12 = 89 bytes, which equals
        /// bufferedSize.
        /// </summary>
        public override void readFromStream(BinaryReader inStream)
        {
            m_subType = inStream.ReadByte();
            m_svPRN = inStream.ReadByte();
            m_source = inStream.ReadByte();
            m_weeknum = inStream.ReadUInt16();
            // ReadSingle returns a float, which widens to double exactly. Writing it back with a
            // float cast therefore reproduces the original 4 bytes.
            m_toe = inStream.ReadSingle();
            m_tx_wn = inStream.ReadUInt16();
            m_tx_tow = inStream.ReadUInt32();
            m_have_utc = inStream.ReadByte();
            // a0, a1 and a2 are full 8-byte doubles, unlike the single-precision values around
            // them.
            m_a0 = inStream.ReadDouble();
            m_a1 = inStream.ReadDouble();
            m_a2 = inStream.ReadDouble();
            m_have_ion = inStream.ReadByte();
            // alpha1 to alpha9 are each read with ReadSingle, so 36 bytes are consumed here.
            m_alpha1 = inStream.ReadSingle();
            m_alpha2 = inStream.ReadSingle();
            m_alpha3 = inStream.ReadSingle();
            m_alpha4 = inStream.ReadSingle();
            m_alpha5 = inStream.ReadSingle();
            m_alpha6 = inStream.ReadSingle();
            m_alpha7 = inStream.ReadSingle();
            m_alpha8 = inStream.ReadSingle();
            m_alpha9 = inStream.ReadSingle();
            // This fills the existing 12-byte array, as the other subtypes do.
            for (int a = 0; a < 12; a++)
            {
                m_reserved[a] = inStream.ReadByte();
            }
        }
        //Virtual method for reading and writing
        public override void writeToStream(BinaryWriter outStream)
        {
            // Each field's width matches readFromStream. The float casts below are needed to keep
            // toe and the alphas at 4 bytes each.
            outStream.Write(m_subType);
            outStream.Write(m_svPRN);
            outStream.Write(m_source);
            outStream.Write(m_weeknum);
            // The cast narrows to single precision. Setting toe to 0.1 writes the float nearest
            // 0.1, which reads back as 0.10000000149011612. Values beyond the float range are
            // written as infinity.
            outStream.Write((float)m_toe);
            outStream.Write(m_tx_wn);
            outStream.Write(m_tx_tow);
            outStream.Write(m_have_utc);
            outStream.Write(m_a0);
            outStream.Write(m_a1);
            outStream.Write(m_a2);
            outStream.Write(m_have_ion);
            // Without the (float) casts, Write would pick the double overload and emit 8 bytes per
            // alpha, shifting the reserved block by 36 bytes.
            outStream.Write((float)m_alpha1);
            outStream.Write((float)m_alpha2);
            outStream.Write((float)m_alpha3);
            outStream.Write((float)m_alpha4);
            outStream.Write((float)m_alpha5);
            outStream.Write((float)m_alpha6);
            outStream.Write((float)m_alpha7);
            outStream.Write((float)m_alpha8);
            outStream.Write((float)m_alpha9);
            // This writes the 12 reserved bytes last, completing the 89-byte record.
            outStream.Write(m_reserved);
        }

        public byte subType
        {
            get { return m_subType; }
            set { m_subType = value; }
        }

        public byte svPRN
        {
            get { return m_svPRN; }
            set { m_svPRN = value; }
        }

        public byte source
        {
            get { return m_source; }
            set { m_source = value; }
        }

        public ushort weeknum
        {
            get { return m_weeknum; }
            set { m_weeknum = value; }
        }

        /// <summary>
        /// A value set here keeps full double precision only until writeToStream narrows it to a
        /// float.
        /// </summary>
        public double toe
        {
            get { return m_toe; }
            set { m_toe = value; }
        }

        public ushort tx_wn
        {
            get { return m_tx_wn; }
            set { m_tx_wn = value; }
        }

        public uint tx_tow
        {
            get { return m_tx_tow; }
            set { m_tx_tow = value; }
        }

        public byte have_utc
        {
            get { return m_have_utc; }
            set { m_have_utc = value; }
        }
        public double a0
        {
            get { return m_a0; }
            set { m_a0 = value; }
        }

        public double a1
        {
            get { return m_a1; }
            set { m_a1 = value; }
        }

        public double a2
        {
            get { return m_a2; }
            set { m_a2 = value; }
        }
        public byte have_ion
        {
            get { return m_have_ion; }
            set { m_have_ion = value; }
        }

        /// <summary>
        /// Values set here are held as doubles but lose precision to single when written.
        /// </summary>
        public double alpha1
        {
            get { return m_alpha1; }
            set { m_alpha1 = value; }
        }

        public double alpha2
        {
            get { return m_alpha2; }
            set { m_alpha2 = value; }
        }

        public double alpha3
        {
            get { return m_alpha3; }
            set { m_alpha3 = value; }
        }

        public double alpha4
        {
            get { return m_alpha4; }
            set { m_alpha4 = value; }
        }

        public double alpha5
        {
            get { return m_alpha5; }
            set { m_alpha5 = value; }
        }

        public double alpha6
        {
            get { return m_alpha6; }
            set { m_alpha6 = value; }
        }

        public double alpha7
        {
            get { return m_alpha7; }
            set { m_alpha7 = value; }
        }

        public double alpha8
        {
            get { return m_alpha8; }
            set { m_alpha8 = value; }
        }

        public double alpha9
        {
            get { return m_alpha9; }
            set { m_alpha9 = value; }
        }
    }
}
