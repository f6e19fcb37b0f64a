/*
 * Holds one fixed-length 160-byte record as typed fields and moves it to and from its binary form.
 * readFromStream fills every field from a BinaryReader in one fixed sequence, writeToStream emits
 * the same fields in the same sequence, and bufferedSize reports the byte total those two calls
 * consume. The two method bodies alone define the layout, so they must always list the fields
 * identically. The properties get and set the backing fields with no range checks, so any value
 * set is written unchanged by the next writeToStream.
 */
using System;
using System.IO;

namespace brimeto.file
{
    /// <summary>
    /// The constructor passes datType.type28 and 0x0E to the CdatRecord base and sets nothing
    /// itself, so a new instance holds zero in every field until readFromStream or the setters fill
    /// it.
    /// </summary>
    public class CdatType28_14 : CdatRecord
    {
        // data definitions
        private byte m_subType;
        /// <summary>
        /// Together with m_subType these three bytes sit at offsets 0, 1 and 2; no padding is read
        /// between fields, so every later offset is the running sum of the sizes before it.
        /// </summary>
        private byte m_satelliteID;
        private byte m_source;
        private ushort m_week;
        /// <summary>
        /// Four 4-byte unsigned values at offsets 5, 9, 13 and 17, so the first double starts at
        /// offset 21.
        /// </summary>
        private uint m_top;
        private uint m_toe;
        private uint m_tow_msg10;
        private uint m_tow_msg11;
        /// <summary>
        /// Seventeen 8-byte doubles covering offsets 21 to 156; their stream order comes from
        /// readFromStream and writeToStream, not from this declaration order, which lists m_cuc
        /// before m_cus.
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
        /// The last three single bytes, at offsets 157, 158 and 159.
        /// </summary>
        private byte m_ura_ed_Index;
        private byte m_flag1;
        private byte m_flag2;

        // constructor
        public CdatType28_14()
            :
            base(datType.type28, 0x0E)
        {
        }

        public override Int32 bufferedSize()
        {
            // The sum of the sizes read: 3 single bytes + 2 for the week + 4 x 4 for the uint
            // values + 17 x 8 for the doubles + 3 trailing bytes = 3 + 2 + 16 + 136 + 3 = 160. It
            // is not derived from the fields, so adding, removing or retyping one means
            // recomputing it by hand.
            return (160);
        }

        /// <summary>
        /// Consumes exactly 160 bytes, assigning each field as soon as its bytes are read;
        /// BinaryReader decodes multi-byte values little-endian. If the stream ends early the short
        /// read throws EndOfStreamException, leaving earlier fields with new values and later ones
        /// with their old values.
        /// </summary>
        public override void readFromStream(BinaryReader inStream)
        {
            m_subType = inStream.ReadByte();
            m_satelliteID = inStream.ReadByte();
            m_source = inStream.ReadByte();
            // Two bytes, low byte first: 0x10 then 0x08 give 0x0810 = 2064.
            m_week = inStream.ReadUInt16();
            m_top = inStream.ReadUInt32();
            m_toe = inStream.ReadUInt32();
            m_tow_msg10 = inStream.ReadUInt32();
            m_tow_msg11 = inStream.ReadUInt32();
            // Each ReadDouble takes 8 bytes as an IEEE 754 double with no scaling, so the
            // properties expose the stored value as is.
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
            // m_cus is read before m_cuc; writeToStream keeps the same order, and both must change
            // together or the two values trade places on a round trip.
            m_cus = inStream.ReadDouble();
            m_cuc = inStream.ReadDouble();
            m_ura_ed_Index = inStream.ReadByte();
            m_flag1 = inStream.ReadByte();
            m_flag2 = inStream.ReadByte();
        }

        /// <summary>
        /// Emits the fields in exactly the order readFromStream reads them, each through the
        /// BinaryWriter overload matching its declared type, so a byte gives 1 byte, a ushort 2, a
        /// uint 4 and a double 8, totalling the 160 that bufferedSize reports.
        /// </summary>
        public override void writeToStream(BinaryWriter outStream)
        {
            outStream.Write(m_subType);
            outStream.Write(m_satelliteID);
            outStream.Write(m_source);
            // m_week is a ushort, so this picks the 2-byte overload; widening the field to int
            // would emit 4 bytes and shift every later value by two.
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
            outStream.Write(m_ura_ed_Index);
            outStream.Write(m_flag1);
            outStream.Write(m_flag2);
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
        /// <summary>
        /// Offsets 21 to 28, the first of the seventeen doubles.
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
        /// <summary>
        /// Offsets 149 to 156, after cus in the stream.
        /// </summary>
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
        /// Offset 157, read unsigned in this record, so 0xFF gives 255.
        /// </summary>
        public byte ura_ed_Index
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
        /// <summary>
        /// Offset 159, the final byte of the record.
        /// </summary>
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
       
    }
}
