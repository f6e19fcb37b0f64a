/*
 * Holds one type 21 record as a fixed block of 186 bytes: two single bytes, two 16-bit values, two
 * more bytes, three 32-bit integers, nineteen doubles, a 32-bit flag word and ten reserved bytes.
 * readFromStream fills every field from a BinaryReader, and writeToStream emits the same fields in
 * the same order and widths. bufferedSize reports the constant 186, so a record's length is known
 * without parsing it. Every field is also exposed through a plain get/set property with no
 * checking.
 */
using System.IO;

namespace brimeto.file
{
    /// <summary>
    /// Summary description for CdatType21.
    /// </summary>
    public class CdatType21 : CdatRecord
    {
        /// <summary>
        /// Field order and widths here mirror the wire layout. readFromStream, writeToStream and
        /// the constant 186 in bufferedSize all depend on it, so adding, removing or resizing a
        /// field means changing all three together.
        /// </summary>
        private byte    m_prn;
        /// <summary>
        /// Reserved bytes carry no meaning in this class, but they are still read and written so
        /// that later fields keep their offsets and the stored bytes are copied through.
        /// </summary>
        private byte    m_reservedb1;
        /// <summary>
        /// Starts at -1 rather than 0, so a record that was never read or assigned reports week -1;
        /// readFromStream overwrites it.
        /// </summary>
        private short   m_week = -1;
        private short   m_iodc;
        private byte    m_reservedb2;
        private byte    m_iode;
        /// <summary>
        /// The three 32-bit integers occupy offsets 8, 12 and 16, directly after the eight bytes of
        /// byte and short fields.
        /// </summary>
        private int     m_towCollect;
        private int     m_toc;
        private int     m_toe;
        /// <summary>
        /// Nineteen consecutive 8-byte doubles run from offset 20 to 171, and their order here is
        /// the order on the wire.
        /// </summary>
        private double  m_tGD;
        private double  m_af2;
        private double  m_af1;
        private double  m_af0;
        private double  m_crs;
        private double  m_deltan;
        private double  m_msub0;
        private double  m_cucSC;
        private double  m_eccent;
        private double  m_cusSC;
        private double  m_sqrta;
        private double  m_cicSC;
        private double  m_bigomega0;
        private double  m_cisSC;
        private double  m_isub0;
        private double  m_crc;
        private double  m_lilomega;
        private double  m_bigomegaDot;
        private double  m_idot;
        /// <summary>
        /// A 32-bit flag word at offset 172, stored and copied whole; no bit of it is interpreted
        /// in this class.
        /// </summary>
        private int     m_ephemerisFlags;
        /// <summary>
        /// Ten reserved bytes at offsets 176 through 185 close the record, bringing the total to
        /// 186.
        /// </summary>
        private byte    m_reservedb3;
        private byte    m_reservedb4;
        private byte    m_reservedb5;
        private byte    m_reservedb6;
        private byte    m_reservedb7;
        private byte    m_reservedb8;
        private byte    m_reservedb9;
        private byte    m_reservedb10;
        private byte    m_reservedb11;
        private byte    m_reservedb12;

        /// <summary>
        /// Passes record type 21 to CdatRecord. All fields keep their defaults (zero, except week
        /// at -1) until readFromStream or the setters change them.
        /// </summary>
        public CdatType21() : base((datType)21)
        {
        }

        /// <summary>
        /// Get the total size of the original message in bytes.
        /// </summary>
        /// <returns> The original message size </returns>
        public override int bufferedSize()
        {
            // Prn + reservedb1 + week + iodc + reservedb2 + iode + towCollect + toc + 
            // toe + tGD + af2 + af1 + af0 + crs + deltan + msub0 + cucSC + eccent + cusSC 
            // + sqrta + cicSC + bigomega0 + cisSC + isub0 + crc + lilomega + bigomegaDot + idot + ephemerisFlags
            // +  reservedb3 + reservedb4 + reservedb5 + reservedb6 + reservedb7 + reservedb8  
            // + reservedb9 + reservedb10 + reservedb11 + reservedb12 
            return 186;
        }

        /// <summary>
        /// Reads the binary data into the Original GGRS/Shuttle message format data
        /// type.
        /// </summary>
        /// <param name="inStream"> Binary input stream. </param>
        public override void readFromStream(BinaryReader inStream) /* throws IOException */
        {
            // BinaryReader decodes multi-byte values as little-endian, and each call advances the
            // stream, so these reads must stay in the same order as the writes in writeToStream.
            // If the stream ends partway through, a read throws EndOfStreamException. The fields
            // read before that point keep their new values, and the rest keep their old ones.
            m_prn           = inStream.ReadByte();
            m_reservedb1     = inStream.ReadByte();
            // week and iodc are read as signed 16-bit values, so a stored value above 32767 comes
            // back negative; for example, 0xFFFF reads as -1.
            m_week          = inStream.ReadInt16();
            m_iodc          = inStream.ReadInt16();
            m_reservedb2     = inStream.ReadByte();
            m_iode          = inStream.ReadByte();
            m_towCollect    = inStream.ReadInt32();
            m_toc           = inStream.ReadInt32();
            m_toe           = inStream.ReadInt32();
            m_tGD           = inStream.ReadDouble();
            m_af2           = inStream.ReadDouble();
            m_af1           = inStream.ReadDouble();
            m_af0           = inStream.ReadDouble();
            m_crs           = inStream.ReadDouble();
            m_deltan        = inStream.ReadDouble();
            m_msub0         = inStream.ReadDouble();
            m_cucSC         = inStream.ReadDouble();
            m_eccent        = inStream.ReadDouble();
            m_cusSC         = inStream.ReadDouble();
            m_sqrta         = inStream.ReadDouble();
            m_cicSC         = inStream.ReadDouble();
            m_bigomega0     = inStream.ReadDouble();
            m_cisSC         = inStream.ReadDouble();
            m_isub0         = inStream.ReadDouble();
            m_crc           = inStream.ReadDouble();
            m_lilomega      = inStream.ReadDouble();
            m_bigomegaDot   = inStream.ReadDouble();
            m_idot          = inStream.ReadDouble();
            // The flag word is read whole as a signed 32-bit integer, so a value with its top bit
            // set appears negative.
            m_ephemerisFlags= inStream.ReadInt32();
            // Reading all ten trailing bytes leaves the stream 186 bytes past where this record
            // began, at whatever follows it.
            m_reservedb3     = inStream.ReadByte();
            m_reservedb4     = inStream.ReadByte();
            m_reservedb5     = inStream.ReadByte();
            m_reservedb6     = inStream.ReadByte();
            m_reservedb7     = inStream.ReadByte();
            m_reservedb8     = inStream.ReadByte();
            m_reservedb9     = inStream.ReadByte();
            m_reservedb10    = inStream.ReadByte();
            m_reservedb11    = inStream.ReadByte();
            m_reservedb12    = inStream.ReadByte();
        }

        /// <summary>
        /// Write this object to the specified binary output stream.  
        /// </summary>  
        /// <param name="outStream">   Stream to write the data to. </param>
        public override void writeToStream(BinaryWriter outStream)  /* throws IOException */
        {
            // BinaryWriter chooses the overload from each field's static type, so the byte, short,
            // int and double fields produce 1, 2, 4 and 8 bytes. Changing a field's type therefore
            // changes the layout and invalidates the 186 in bufferedSize.
            outStream.Write(m_prn);        			   // 0
            outStream.Write(m_reservedb1);              // 1
            outStream.Write(m_week);                   // 2
            outStream.Write(m_iodc);                   // 4
            outStream.Write(m_reservedb2);              // 6
            outStream.Write(m_iode);                   // 7
            outStream.Write(m_towCollect);             // 8
            outStream.Write(m_toc);                    // 12
            outStream.Write(m_toe);                    // 16
            outStream.Write(m_tGD);                    // 20
            outStream.Write(m_af2);                    // 28
            outStream.Write(m_af1);                    // 36
            outStream.Write(m_af0);                    // 44
            outStream.Write(m_crs);                    // 52
            outStream.Write(m_deltan);                 // 60
            outStream.Write(m_msub0);                  // 68
            outStream.Write(m_cucSC);                  // 76
            outStream.Write(m_eccent);                 // 84
            outStream.Write(m_cusSC);                  // 92
            outStream.Write(m_sqrta);                  // 100
            outStream.Write(m_cicSC);                  // 108
            outStream.Write(m_bigomega0);              // 116
            outStream.Write(m_cisSC);                  // 124
            outStream.Write(m_isub0);                  // 132
            outStream.Write(m_crc);                    // 140
            outStream.Write(m_lilomega);               // 148
            outStream.Write(m_bigomegaDot);            // 156
            outStream.Write(m_idot);                   // 164
            outStream.Write(m_ephemerisFlags);         // 172
            outStream.Write(m_reservedb3);              // 176
            outStream.Write(m_reservedb4);              // 177
            outStream.Write(m_reservedb5);              // 178
            outStream.Write(m_reservedb6);              // 179
            outStream.Write(m_reservedb7);              // 180
            outStream.Write(m_reservedb8);              // 181
            outStream.Write(m_reservedb9);              // 182
            outStream.Write(m_reservedb10);             // 183
            outStream.Write(m_reservedb11);             // 184
            // After this write exactly 186 bytes have been emitted, matching bufferedSize.
            outStream.Write(m_reservedb12);             // 185
        }

        /// <summary>
        /// The properties are plain pass-throughs with no range checks; any value the type allows
        /// is stored and later written unchanged.
        /// </summary>
        public byte prn
        {
            get
            {
                return m_prn;
            }
            set
            {
                m_prn = value;
            }
        }
        
        public byte reservedb1
        {
            get
            {
                return m_reservedb1;
            }
            set
            {
                m_reservedb1 = value;
            }
        }

        /// <summary>
        /// Returns -1 until the record is read or assigned, from the field initializer.
        /// </summary>
        public short week
        {
            get
            {
                return m_week;
            }
            set
            {
                m_week = value;
            }
        }
        
        public short iodc
        {
            get
            {
                return m_iodc;
            }
            set
            {
                m_iodc = value;
            }
        }

        public byte reservedb2
        {
            get
            {
                return m_reservedb2;
            }
            set
            {
                m_reservedb2 = value;
            }
        }
        
        /// <summary>
        /// Only one byte wide, unlike the 16-bit iodc, so its values are limited to 0 through 255.
        /// </summary>
        public byte iode
        {
            get
            {
                return m_iode;
            }
            set
            {
                m_iode = value;
        }
        }

        /// <summary>
        /// The integers and doubles from here on are stored exactly as received; no scaling or unit
        /// conversion is applied anywhere in this class.
        /// </summary>
        public int towCollect
        {
            get { return m_towCollect; }
            set { m_towCollect = value; }
        }

        public int toc
        {
            get { return m_toc; }
            set { m_toc = value; }
        }

        public int toe
        {
            get { return m_toe; }
            set { m_toe = value; }
        }

        public double tGD
        {
            get { return m_tGD; }
            set { m_tGD = value; }
        }

        public double af2
        {
            get { return m_af2; }
            set { m_af2 = value; }
        }

        public double af1
        {
            get { return m_af1; }
            set { m_af1 = value; }
        }

        public double af0
        {
            get { return m_af0; }
            set { m_af0 = value; }
        }

        public double crs
        {
            get { return m_crs; }
            set { m_crs = value; }
        }

        public double deltan
        {
            get { return m_deltan; }
            set { m_deltan = value; }
        }

        public double msub0
        {
            get { return m_msub0; }
            set { m_msub0 = value; }
        }

        public double cucSC
        {
            get { return m_cucSC; }
            set { m_cucSC = value; }
        }

        public double eccent
        {
            get { return m_eccent; }
            set { m_eccent = value; }
        }

        public double cusSC
        {
            get { return m_cusSC; }
            set { m_cusSC = value; }
        }

        public double sqrta
        {
            get { return m_sqrta; }
            set { m_sqrta = value; }
        }

        public double cicSC
        {
            get { return m_cicSC; }
            set { m_cicSC = value; }
        }

        public double bigomega0
        {
            get { return m_bigomega0; }
            set { m_bigomega0 = value; }
        }

        public double cisSC
        {
            get { return m_cisSC; }
            set { m_cisSC = value; }
        }

        public double isub0
        {
            get { return m_isub0; }
            set { m_isub0 = value; }
        }

        public double crc
        {
            get { return m_crc; }
            set { m_crc = value; }
        }

        public double lilomega
        {
            get { return m_lilomega; }
            set { m_lilomega = value; }
        }

        public double bigomegaDot
        {
            get { return m_bigomegaDot; }
            set { m_bigomegaDot = value; }
        }

        public double idot
        {
            get { return m_idot; }
            set { m_idot = value; }
        }

        /// <summary>
        /// Exposes the raw flag word; no bit of it is decoded in this class.
        /// </summary>
        public int ephemerisFlags
        {
            get { return m_ephemerisFlags; }
            set { m_ephemerisFlags = value; }
        }

        /// <summary>
        /// The reserved-byte properties let a caller read or replace these bytes, which
        /// writeToStream then copies out like any other field.
        /// </summary>
        public byte reservedb3
        {
            get { return m_reservedb3; }
            set { m_reservedb3 = value; }
        }

        public byte reservedb4
        {
            get { return m_reservedb4; }
            set { m_reservedb4 = value; }
        }
        
        public byte reservedb5
        {
            get { return m_reservedb5; }
            set { m_reservedb5 = value; }
        }
        
        public byte reservedb6
        {
            get { return m_reservedb6; }
            set { m_reservedb6 = value; }
        }
        
        public byte reservedb7
        {
            get { return m_reservedb7; }
            set { m_reservedb7 = value; }
        }
        
        public byte reservedb8
        {
            get { return m_reservedb8; }
            set { m_reservedb8 = value; }
        }

        public byte reservedb9
        {
            get { return m_reservedb9; }
            set { m_reservedb9 = value; }
        }

        public byte reservedb10
        {
            get { return m_reservedb10; }
            set { m_reservedb10 = value; }
        }
        
        public byte reservedb11
        {
            get { return m_reservedb11; }
            set { m_reservedb11 = value; }
        }
        
        public byte reservedb12
        {
            get { return m_reservedb12; }
            set { m_reservedb12 = value; }
        }
    }
}
