/*
 * Holds one fixed-length 249-byte record as typed fields and converts it to and from its binary
 * form. Its first 160 bytes follow the same sequence and sizes as CdatType28_14, except that
 * ura_ed_Index is read as a signed byte, and another 89 bytes follow from offset 160.
 * readFromStream and writeToStream must list the fields in identical order, because that order
 * alone defines the layout, and bufferedSize returns the total. The properties store values with
 * no checks, and the signed bytes keep their bit patterns across a read and a write.
 */
using System;
using System.IO;


namespace brimeto.file
{
    /// <summary>
    /// The constructor passes datType.type28 and 0x10 to the CdatRecord base and assigns no field,
    /// so everything starts at zero until it is read or set.
    /// </summary>
    public class CdatType28_16 : CdatRecord
    {        
        // define
        private byte m_subType;
        /// <summary>
        /// With m_subType these occupy offsets 0, 1 and 2.
        /// </summary>
        private byte m_satelliteID;
        private byte m_source;
        /// <summary>
        /// Offsets 3 to 4, then four 4-byte values at offsets 5, 9, 13 and 17.
        /// </summary>
        private ushort m_week;
        private uint m_top;
        private uint m_toe;
        private uint m_tow_msg10;
        private uint m_tow_msg11;
        /// <summary>
        /// Seventeen doubles at offsets 21 to 156; they are declared with m_cuc before m_cus but
        /// streamed with m_cus first.
        /// </summary>
        private double m_a0;
        private double m_a_dot;
        private double m_deltan0;
        private double m_deltan0_dot;
        private double m_m0;
        private double m_eccent;
        private double m_omega;
        private double m_omegasub0;
        private double m_omegadot;
        private double m_isub0;
        private double m_idot;
        private double m_cis;
        private double m_cic;
        private double m_crs;
        private double m_crc;
        private double m_cuc;
        private double m_cus;
        /// <summary>
        /// Offset 157, the same position CdatType28_14 reads unsigned; here 0xFF reads as -1 and
        /// there as 255.
        /// </summary>
        private sbyte m_ura_ed_Index;
        /// <summary>
        /// Offsets 158 and 159, the end of the part shared with CdatType28_14.
        /// </summary>
        private byte m_flag1;
        private byte m_flag2;
        /// <summary>
        /// Offsets 160 to 163, followed by three doubles at 164 to 187.
        /// </summary>
        private uint m_toc;
        private double m_a_f0;
        private double m_a_f1;
        private double m_a_f2;
        /// <summary>
        /// Offsets 188, 189 and 190; only the first of the three is signed.
        /// </summary>
        private sbyte m_URAI_NED0;
        private byte m_URAI_NED1; 
        private byte m_URAI_NED2;
        /// <summary>
        /// Five doubles at offsets 191 to 230.
        /// </summary>
        private double m_T_GD;
        private double m_ISC_L1CA; 
        private double m_ISC_L2C;
        private double m_ISC_L5I5;
        private double m_ISC_L5Q5;
        /// <summary>
        /// A 2-byte value at offsets 231 to 232, which leaves the two final doubles at 233 and 241.
        /// </summary>
        private ushort m_WN_OP;
        private double m_ISC_L1CD;
        private double m_ISC_L1CP;


        // constructor
        public CdatType28_16()
            :
            base(datType.type28, 0x10)
        {
        }

        public override Int32 bufferedSize()
        {
            // The 160 bytes shared with CdatType28_14 + 4 (toc) + 3 x 8 + 3 single bytes + 5 x 8 +
            // 2 (WN_OP) + 2 x 8 = 160 + 4 + 24 + 3 + 40 + 2 + 16 = 249. Any change to the fields
            // means recomputing it by hand.
            return (249);
        }

        /// <summary>
        /// Consumes exactly 249 bytes, assigning each field as its bytes arrive, with multi-byte
        /// values decoded little-endian by BinaryReader. An early end of stream throws
        /// EndOfStreamException from the short read, leaving the earlier fields updated and the
        /// later ones as they were.
        /// </summary>
        public override void readFromStream(BinaryReader inStream)
        {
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
            // m_cus before m_cuc, as in writeToStream; changing one order without the other swaps
            // the two values.
            m_cus = inStream.ReadDouble();
            m_cuc = inStream.ReadDouble();
            // ReadSByte takes one byte as two's complement: 0x80 gives -128, 0x7F gives 127.
            m_ura_ed_Index = inStream.ReadSByte();
            m_flag1 = inStream.ReadByte();
            m_flag2 = inStream.ReadByte();
            // From here the record runs past the 160 bytes where CdatType28_14 stops.
            m_toc = inStream.ReadUInt32();
            m_a_f0 = inStream.ReadDouble();
            m_a_f1 = inStream.ReadDouble();
            m_a_f2 = inStream.ReadDouble();
            // Signed, unlike the two bytes that follow it.
            m_URAI_NED0 = inStream.ReadSByte();
            m_URAI_NED1 = inStream.ReadByte();
            m_URAI_NED2 = inStream.ReadByte();
            m_T_GD = inStream.ReadDouble();
            m_ISC_L1CA = inStream.ReadDouble();
            m_ISC_L2C = inStream.ReadDouble();
            m_ISC_L5I5 = inStream.ReadDouble();
            m_ISC_L5Q5 = inStream.ReadDouble();
            // Two bytes, so the two doubles after it start at offsets 233 and 241.
            m_WN_OP = inStream.ReadUInt16();
            m_ISC_L1CD = inStream.ReadDouble();
            m_ISC_L1CP = inStream.ReadDouble();

        }

        /// <summary>
        /// Writes every field in read order through the overload of its declared type, so the
        /// bytes, sbytes, ushorts, uints and doubles emit 1, 1, 2, 4 and 8 bytes each, totalling
        /// the 249 bytes bufferedSize reports.
        /// </summary>
        public override void writeToStream(BinaryWriter outStream)
        {           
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
            outStream.Write(m_cus);
            outStream.Write(m_cuc);
            // Write(sbyte) emits the single two's-complement byte, so -16 goes out as 0xF0, the
            // same byte that was read.
            outStream.Write(m_ura_ed_Index);
            outStream.Write(m_flag1);
            outStream.Write(m_flag2);
            outStream.Write(m_toc);
            outStream.Write(m_a_f0);
            outStream.Write(m_a_f1);
            outStream.Write(m_a_f2);
            // Same signed single-byte write as for m_ura_ed_Index.
            outStream.Write(m_URAI_NED0);
            outStream.Write(m_URAI_NED1);
            outStream.Write(m_URAI_NED2);
            outStream.Write(m_T_GD);
            outStream.Write(m_ISC_L1CA);
            outStream.Write(m_ISC_L2C);
            outStream.Write(m_ISC_L5I5);
            outStream.Write(m_ISC_L5Q5);
            // m_WN_OP is a ushort, so this emits 2 bytes; a wider type would shift the two final
            // doubles.
            outStream.Write(m_WN_OP);
            outStream.Write(m_ISC_L1CD);
            // The last 8 bytes, ending at offset 248.
            outStream.Write(m_ISC_L1CP);
        }

        // public get/set methods for fields
        public byte subType
        {
           get
           {
              return m_subType;
           }
           set
           {
              m_subType = value;
           }

        }
        public byte satelliteID
        {
            get
            {
                return m_satelliteID;
            }
            set
            {
                m_satelliteID = value;
            }

        }        
        public byte source
        {
            get
            {
                return m_source;
            }
            set
            {
                m_source = value;
            }

        }        
        /// <summary>
        /// Backs the 2-byte value at offsets 3 to 4.
        /// </summary>
        public ushort week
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
        public uint top
        {
            get
            {
                return m_top;
            }
            set
            {
                m_top = value;
            }

        }
        public uint toe
        {
            get
            {
                return m_toe;
            }
            set
            {
                m_toe = value;
            }

        }
        public uint tow_msg10
        {
            get
            {
                return m_tow_msg10;
            }
            set
            {
                m_tow_msg10 = value;
            }

        }
        public uint tow_msg11
        {
            get
            {
                return m_tow_msg11;
            }
            set
            {
                m_tow_msg11 = value;
            }

        }
        public double a0
        {
            get
            {
                return m_a0;
            }
            set
            {
                m_a0 = value;
            }

        }
        public double a_dot
        {
            get
            {
                return m_a_dot;
            }
            set
            {
                m_a_dot = value;
            }

        }
        public double deltan0
        {
            get
            {
                return m_deltan0;
            }
            set
            {
                m_deltan0 = value;
            }

        }
        public double deltan0_dot
        {
            get
            {
                return m_deltan0_dot;
            }
            set
            {
                m_deltan0_dot = value;
            }

        }
        public double m0
        {
            get
            {
                return m_m0;
            }
            set
            {
                m_m0 = value;
            }

        }
        public double eccent
        {
            get
            {
                return m_eccent;
            }
            set
            {
                m_eccent = value;
            }

        }
        public double omega
        {
            get
            {
                return m_omega;
            }
            set
            {
                m_omega = value;
            }

        }
        public double omegasub0
        {
            get
            {
                return m_omegasub0;
            }
            set
            {
                m_omegasub0 = value;
            }

        }
        public double omegadot
        {
            get
            {
                return m_omegadot;
            }
            set
            {
                m_omegadot = value;
            }

        }
        public double isub0
        {
            get
            {
                return m_isub0;
            }
            set
            {
                m_isub0 = value;
            }

        }
        public double idot
        {
            get
            {
                return m_idot;
            }
            set
            {
                m_idot = value;
            }

        }
        public double cis
        {
            get
            {
                return m_cis;
            }
            set
            {
                m_cis = value;
            }

        }
        public double cic
        {
            get
            {
                return m_cic;
            }
            set
            {
                m_cic = value;
            }

        }
        public double crs
        {
            get
            {
                return m_crs;
            }
            set
            {
                m_crs = value;
            }

        }
        public double crc
        {
            get
            {
                return m_crc;
            }
            set
            {
                m_crc = value;
            }

        }
        public double cuc
        {
            get
            {
                return m_cuc;
            }
            set
            {
                m_cuc = value;
            }

        }
        public double cus
        {
            get
            {
                return m_cus;
            }
            set
            {
                m_cus = value;
            }

        }
        /// <summary>
        /// Offset 157, signed, range -128 to 127.
        /// </summary>
        public sbyte ura_ed_Index
        {
            get
            {
                return m_ura_ed_Index;
            }
            set
            {
                m_ura_ed_Index = value;
            }

        }
        public byte flag1
        {
            get
            {
                return m_flag1;
            }
            set
            {
                m_flag1 = value;
            }

        }
        public byte flag2
        {
            get
            {
                return m_flag2;
            }
            set
            {
                m_flag2 = value;
            }

        }
        /// <summary>
        /// Offsets 160 to 163, the first field beyond the part shared with CdatType28_14.
        /// </summary>
        public uint toc
        {
            get
            {
                return m_toc;
            }
            set
            {
                m_toc = value;
            }

        }
        public double a_f0
        {
            get
            {
                return m_a_f0;
            }
            set
            {
                m_a_f0 = value;
            }

        }
        public double a_f1
        {
            get
            {
                return m_a_f1;
            }
            set
            {
                m_a_f1 = value;
            }

        }
        public double a_f2
        {
            get
            {
                return m_a_f2;
            }
            set
            {
                m_a_f2 = value;
            }

        }
        /// <summary>
        /// Offset 188, signed, so a stored 0xFE reads back as -2.
        /// </summary>
        public sbyte URAI_NED0
        {
            get
            {
                return m_URAI_NED0;
            }
            set
            {
                m_URAI_NED0 = value;
            }

        }
        public byte URAI_NED1
        {
            get
            {
                return m_URAI_NED1;
            }
            set
            {
                m_URAI_NED1 = value;
            }

        }
        public byte URAI_NED2
        {
            get
            {
                return m_URAI_NED2;
            }
            set
            {
                m_URAI_NED2 = value;
            }

        }
        public double T_GD
        {
            get
            {
                return m_T_GD;
            }
            set
            {
                m_T_GD = value;
            }

        }
        public double ISC_L1CA
        {
            get
            {
                return m_ISC_L1CA;
            }
            set
            {
                m_ISC_L1CA = value;
            }

        }
        public double ISC_L2C
        {
            get
            {
                return m_ISC_L2C;
            }
            set
            {
                m_ISC_L2C = value;
            }

        }
        public double ISC_L5I5
        {
            get
            {
                return m_ISC_L5I5;
            }
            set
            {
                m_ISC_L5I5 = value;
            }

        }
        public double ISC_L5Q5
        {
            get
            {
                return m_ISC_L5Q5;
            }
            set
            {
                m_ISC_L5Q5 = value;
            }

        }
        /// <summary>
        /// Offsets 231 to 232, range 0 to 65535.
        /// </summary>
        public ushort WN_OP
        {
            get
            {
                return m_WN_OP;
            }
            set
            {
                m_WN_OP = value;
            }

        }
        public double ISC_L1CD
        {
            get
            {
                return m_ISC_L1CD;
            }
            set
            {
                m_ISC_L1CD = value;
            }

        }
        /// <summary>
        /// Offsets 241 to 248, the last field of the record.
        /// </summary>
        public double ISC_L1CP
        {
            get
            {
                return m_ISC_L1CP;
            }
            set
            {
                m_ISC_L1CP = value;
            }

        }
    }
}
