/*
 * Holds one fixed-length 235-byte record as typed fields and converts it to and from its binary
 * form. readFromStream assigns every field from a BinaryReader in a fixed sequence and
 * writeToStream emits the same fields in the same sequence, so those two bodies define the layout
 * and must stay identical; bufferedSize returns the byte total they consume. Single bytes, 16-bit
 * and 32-bit unsigned values and doubles are packed with no padding, so a double such as m_a0
 * starts at offset 158, which is not a multiple of 8. The properties read and write the backing
 * fields with no checks.
 */
using System;
using System.IO;

namespace brimeto.file
{
    /// <summary>
    /// The constructor passes datType.type28 and 0x0F to the CdatRecord base and sets no field, so
    /// every value is zero until readFromStream or a setter assigns it.
    /// </summary>
    public class CdatType28_15 : CdatRecord
    {
        // data definitions
        private byte m_subType;
        /// <summary>
        /// With m_subType these occupy offsets 0, 1 and 2.
        /// </summary>
        private byte m_satelliteID;
        private byte m_source;
        /// <summary>
        /// Offsets 3 to 4, followed by two 4-byte values at offsets 5 and 9.
        /// </summary>
        private ushort m_week;
        private uint m_tow;
        private uint m_toe;
        /// <summary>
        /// One byte at offset 13, which puts m_iode at offsets 14 to 15.
        /// </summary>
        private byte m_orbitType;
        private ushort m_iode;
        /// <summary>
        /// Seventeen doubles at offsets 16 to 151; compared with CdatType28_14, m_isub0 comes
        /// before m_omegadot here and m_cuc before m_cus, following the read and write order.
        /// </summary>
        private double m_delta_A;
        private double m_a_dot;
        private double m_deltan0;
        private double m_deltan0_dot;
        private double m_m0;
        private double m_eccent;
        private double m_omega;
        private double m_omegasub0;
        private double m_isub0;
        private double m_omegadot;
        private double m_idot;
        private double m_cis;
        private double m_cic;
        private double m_crs;
        private double m_crc;
        private double m_cus;
        private double m_cuc;
        /// <summary>
        /// m_toc at offsets 152 to 155 and m_iodc at 156 to 157 separate the two runs of doubles.
        /// </summary>
        private uint m_toc;
        private ushort m_iodc;
        /// <summary>
        /// Three doubles at offsets 158 to 181.
        /// </summary>
        private double m_a0;
        private double m_a1;
        private double m_a2;
        /// <summary>
        /// Five doubles at offsets 182 to 221.
        /// </summary>
        private double m_TGD_B1CP;
        private double m_TGD_B2AP;
        private double m_TGD_B2BI;
        private double m_ISC_B1CD;
        private double m_ISC_B2AD;
        /// <summary>
        /// m_top sits near the end here, at offsets 222 to 225, not after the week as in
        /// CdatType28_14.
        /// </summary>
        private uint m_top;
        /// <summary>
        /// Five single bytes at offsets 226 to 230.
        /// </summary>
        private byte m_SISMAI;
        private byte m_SISAI_oe;
        private byte m_SISAI_ocb;
        private byte m_SISAI_oc1;
        private byte m_SISAI_oc2;
        /// <summary>
        /// A 4-byte value at offsets 231 to 234 that closes the record.
        /// </summary>
        private uint m_flags;

        // constructor
        public CdatType28_15()
            :
            base(datType.type28, 0x0F)
        {
        }

        public override Int32 bufferedSize()
        {
           // 3 single bytes + 2 (week) + 4 + 4 (tow, toe) + 1 (orbitType) + 2 (iode) + 17 x 8 + 4
           // (toc) + 2 (iodc) + 3 x 8 + 5 x 8 + 4 (top) + 5 single bytes + 4 (flags) = 16 + 136 +
           // 6 + 24 + 40 + 4 + 5 + 4 = 235. Nothing computes this from the fields, so any change
           // to them means recomputing it by hand.
           return 235; // must be 235 bytes
        }

        /// <summary>
        /// Consumes exactly 235 bytes in declaration order, with BinaryReader decoding multi-byte
        /// values little-endian. A stream that ends early throws EndOfStreamException from the
        /// short read, leaving the fields already read updated and the rest unchanged.
        /// </summary>
        public override void readFromStream(BinaryReader inStream)
        {
            m_subType = inStream.ReadByte();
            m_satelliteID = inStream.ReadByte();
            m_source = inStream.ReadByte();
            m_week = inStream.ReadUInt16();
            m_tow = inStream.ReadUInt32();
            m_toe = inStream.ReadUInt32();
            // One byte between the two uint values and m_iode, so the 2-byte m_iode starts at
            // offset 14.
            m_orbitType = inStream.ReadByte();
            m_iode= inStream.ReadUInt16();
            // Seventeen ReadDouble calls of 8 bytes each, 136 bytes in all, ending at offset 151.
            m_delta_A = inStream.ReadDouble();
            m_a_dot = inStream.ReadDouble();
            m_deltan0 = inStream.ReadDouble();
            m_deltan0_dot = inStream.ReadDouble();
            m_m0 = inStream.ReadDouble();
            m_eccent = inStream.ReadDouble();
            m_omega = inStream.ReadDouble();
            m_omegasub0 = inStream.ReadDouble();
            m_isub0 = inStream.ReadDouble();
            m_omegadot = inStream.ReadDouble();
            m_idot = inStream.ReadDouble();
            m_cis = inStream.ReadDouble();
            m_cic = inStream.ReadDouble();
            m_crs = inStream.ReadDouble();
            m_crc = inStream.ReadDouble();
            // m_cuc precedes m_cus in this record, matching writeToStream; the other two record
            // classes stream them the other way round.
            m_cuc = inStream.ReadDouble();
            m_cus = inStream.ReadDouble();
            // m_toc and m_iodc take 6 bytes, so the next double starts at offset 158.
            m_toc = inStream.ReadUInt32();
            m_iodc = inStream.ReadUInt16();
            m_a0 = inStream.ReadDouble();            
            m_a1 = inStream.ReadDouble();
            m_a2 = inStream.ReadDouble();
            // Five more doubles, offsets 182 to 221.
            m_TGD_B1CP = inStream.ReadDouble();
            m_TGD_B2AP = inStream.ReadDouble();            
            m_TGD_B2BI = inStream.ReadDouble();            
            m_ISC_B1CD = inStream.ReadDouble();                      
            m_ISC_B2AD = inStream.ReadDouble();            
            // The 4-byte m_top at offset 222 comes after all the doubles.
            m_top = inStream.ReadUInt32();            
            // Five unsigned bytes at offsets 226 to 230; 0xFF reads as 255.
            m_SISMAI = inStream.ReadByte();
            m_SISAI_oe = inStream.ReadByte();
            m_SISAI_ocb = inStream.ReadByte();
            m_SISAI_oc1 = inStream.ReadByte();            
            m_SISAI_oc2 = inStream.ReadByte();
            // The closing 4 bytes are taken as one uint; no individual bits are extracted or named
            // here.
            m_flags = inStream.ReadUInt32();

        }

        /// <summary>
        /// Writes every field in the same order readFromStream reads it, each through the
        /// BinaryWriter overload of its declared type, giving exactly the 235 bytes bufferedSize
        /// reports.
        /// </summary>
        public override void writeToStream(BinaryWriter outStream)
        {
            outStream.Write(m_subType);
            outStream.Write(m_satelliteID);
            outStream.Write(m_source);
            outStream.Write(m_week);
            outStream.Write(m_tow);
            outStream.Write(m_toe);
            // m_orbitType is a byte, so exactly one byte goes out; widening its type would shift
            // m_iode and every later value.
            outStream.Write(m_orbitType);
            outStream.Write(m_iode);
            outStream.Write(m_delta_A);
            outStream.Write(m_a_dot);
            outStream.Write(m_deltan0);
            outStream.Write(m_deltan0_dot);
            outStream.Write(m_m0);
            outStream.Write(m_eccent);
            outStream.Write(m_omega);
            outStream.Write(m_omegasub0);
            outStream.Write(m_isub0);
            outStream.Write(m_omegadot);
            outStream.Write(m_idot);
            outStream.Write(m_cis);
            outStream.Write(m_cic);
            outStream.Write(m_crs);
            outStream.Write(m_crc);
            // Keeps the read order: m_cuc, then m_cus.
            outStream.Write(m_cuc);
            outStream.Write(m_cus);
            // The uint and ushort overloads emit 4 and 2 bytes, so the next double lands at offset
            // 158.
            outStream.Write(m_toc);
            outStream.Write(m_iodc);
            outStream.Write(m_a0);
            outStream.Write(m_a1);
            outStream.Write(m_a2);
            outStream.Write(m_TGD_B1CP);
            outStream.Write(m_TGD_B2AP);
            outStream.Write(m_TGD_B2BI);
            outStream.Write(m_ISC_B1CD);
            outStream.Write(m_ISC_B2AD);
            outStream.Write(m_top);
            outStream.Write(m_SISMAI);
            outStream.Write(m_SISAI_oe);
            outStream.Write(m_SISAI_ocb);
            outStream.Write(m_SISAI_oc1);
            outStream.Write(m_SISAI_oc2);
            // The last 4 bytes, completing offset 234.
            outStream.Write(m_flags);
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
        /// Backs the 2-byte value at offsets 3 to 4; any ushort set is written back unchanged.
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
        public uint tow
        {
            get
            {
                return m_tow;
            }
            set
            {
                m_tow = value;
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
        public byte orbitType
        {
            get
            {
                return m_orbitType;
            }
            set
            {
                m_orbitType = value;
            }

        }
        /// <summary>
        /// Offsets 14 to 15.
        /// </summary>
        public ushort iode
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
        /// Offsets 16 to 23, the first of the seventeen doubles.
        /// </summary>
        public double delta_A
        {
            get
            {
                return m_delta_A;
            }
            set
            {
                m_delta_A = value;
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
        /// <summary>
        /// Offsets 152 to 155.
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
        public ushort iodc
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
        /// <summary>
        /// Offsets 158 to 165.
        /// </summary>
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
        public double a1
        {
            get
            {
                return m_a1;
            }
            set
            {
                m_a1 = value;
            }

        }
        public double a2
        {
            get
            {
                return m_a2;
            }
            set
            {
                m_a2 = value;
            }

        }
        public double TGD_B1CP
        {
            get
            {
                return m_TGD_B1CP;
            }
            set
            {
                m_TGD_B1CP = value;
            }

        }        
        public double TGD_B2AP
        {
            get
            {
                return m_TGD_B2AP;
            }
            set
            {
                m_TGD_B2AP = value;
            }

        }        
        public double TGD_B2BI
        {
            get
            {
                return m_TGD_B2BI;
            }
            set
            {
                m_TGD_B2BI = value;
            }

        }
        public double ISC_B1CD
        {
            get
            {
                return m_ISC_B1CD;
            }
            set
            {
                m_ISC_B1CD = value;
            }

        }
        public double ISC_B2AD
        {
            get
            {
                return m_ISC_B2AD;
            }
            set
            {
                m_ISC_B2AD = value;
            }

        }
        /// <summary>
        /// Offsets 222 to 225.
        /// </summary>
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
        /// <summary>
        /// Offset 226, the first of the five single bytes.
        /// </summary>
        public byte SISMAI
        {
            get
            {
                return m_SISMAI;
            }
            set
            {
                m_SISMAI = value;
            }

        }
        public byte SISAI_oe
        {
            get
            {
                return m_SISAI_oe;
            }
            set
            {
                m_SISAI_oe = value;
            }

        }
        public byte SISAI_ocb
        {
            get
            {
                return m_SISAI_ocb;
            }
            set
            {
                m_SISAI_ocb = value;
            }

        }
        public byte SISAI_oc1
        {
            get
            {
                return m_SISAI_oc1;
            }
            set
            {
                m_SISAI_oc1 = value;
            }

        }
        public byte SISAI_oc2
        {
            get
            {
                return m_SISAI_oc2;
            }
            set
            {
                m_SISAI_oc2 = value;
            }

        }
        /// <summary>
        /// The whole 32-bit value at offsets 231 to 234, with no masking in either direction.
        /// </summary>
        public uint flags
        {
            get
            {
                return m_flags;
            }
            set
            {
                m_flags = value;
            }

        }
                           
    }
}
