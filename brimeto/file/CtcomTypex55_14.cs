/*
 * Decodes the body of a subtype-14 record for one satellite and can copy the result into a
 * CdatType28_5. The body holds a week, issue counters, three time values, nineteen 8-byte
 * floating-point coefficients and a signed flags word. decodeData starts at the offset
 * base.decodeData returns and reads the fields strictly in order with a running offset. Calling
 * ToDatType28_5 before decodeData copies zeros, because every field still holds its default.
 * encodeData throws, so records of this type can't be written back.
 */
using System;
using System.Text;

namespace brimeto.file
{
    public class CtcomTypex55_14: CtcomTypex55
    {

        /// <summary>
        /// Backs the subType property declared in this class. It starts at 14, and the constructor
        /// assigns 14 again through that property.
        /// </summary>
        private byte m_subType = 14;
        /// <summary>
        /// Set during decodeData from the inherited prn, not from any byte of the body.
        /// </summary>
        private byte m_satelliteID;
        private byte m_source;
        private UInt16 m_week;
        private UInt16 m_iodc;
        /// <summary>
        /// One byte between iodc and iode. It is decoded, exposed through a property and copied
        /// into CdatType28_5 unchanged.
        /// </summary>
        private byte m_reserved;
        private byte m_iode;
        private UInt32 m_tow;
        private UInt32 m_toc;
        private UInt32 m_toe;

        /// <summary>
        /// First of the nineteen 8-byte floating-point fields, which are decoded consecutively in
        /// this declaration order. tgd is the only one renamed in the conversion, where it becomes
        /// tgd1.
        /// </summary>
        private double m_tgd;
        private double m_af2;
        private double m_af1;
        private double m_af0;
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
        /// <summary>
        /// Held as Int32, unlike the UInt32 time fields, so it can carry negative values.
        /// </summary>
        private Int32 m_flags;

        public CtcomTypex55_14()
        {
            subType = 14;
        }

        internal override uint decodeData()
        {
            // From here the body spans 175 bytes: 19 bytes of integer fields, 152 bytes of doubles
            // (19 × 8) and a 4-byte flags word. If a read fails partway, the fields assigned
            // before it have already been overwritten.
            uint index = base.decodeData();

            // The satellite ID comes from the inherited prn as it stands at this point. No byte of
            // the body is used for it.
            m_satelliteID = prn;
            m_source = data[index++];
            // The readers receive index by value and can't move it. Each read is therefore
            // followed by an explicit advance equal to the field's width; a wrong advance would
            // shift every later field.
            m_week = u2tounsignedint(data, index);
            index += 2;
            m_iodc = u2tounsignedint(data, index);
            index += 2;
            m_reserved = data[index++];
            m_iode = data[index++];
            m_tow = u4tounsignedlong(data, index);
            index += 4;
            m_toc = u4tounsignedlong(data, index);
            index += 4;
            m_toe = u4tounsignedlong(data, index);
            index += 4;
            // Running offsets, if the body starts at 10: source is at 10, week at 11, iodc at 13,
            // reserved at 15, iode at 16, tow at 17, toc at 21 and toe at 25, so tgd begins at 29.
            m_tgd = fp8toIEEEfp(data, index);
            index += 8;
            m_af2 = fp8toIEEEfp(data, index);
            index += 8;
            m_af1 = fp8toIEEEfp(data, index);
            index += 8;
            m_af0 = fp8toIEEEfp(data, index);
            index += 8;
            m_crs = fp8toIEEEfp(data, index);
            index += 8;
            m_deltan = fp8toIEEEfp(data, index);
            index += 8;
            m_msub0 = fp8toIEEEfp(data, index);
            index += 8;
            m_cuc = fp8toIEEEfp(data, index);
            index += 8;
            m_eccent = fp8toIEEEfp(data, index);
            index += 8;
            m_cus = fp8toIEEEfp(data, index);
            index += 8;
            m_sqrta = fp8toIEEEfp(data, index);
            index += 8;
            m_cic = fp8toIEEEfp(data, index);
            index += 8;
            m_omegasub0 = fp8toIEEEfp(data, index);
            index += 8;
            m_cis = fp8toIEEEfp(data, index);
            index += 8;
            m_isub0 = fp8toIEEEfp(data, index);
            index += 8;
            m_crc = fp8toIEEEfp(data, index);
            index += 8;
            m_omega = fp8toIEEEfp(data, index);
            index += 8;
            m_omegadot = fp8toIEEEfp(data, index);
            index += 8;
            m_idot = fp8toIEEEfp(data, index);
            index += 8;
            // With the body starting at 10, the nineteen doubles run from 29 to 180, flags sits at
            // 181 and the method returns 185 (10 + 175).
            m_flags = u4tosignedlong(data, index);
            index += 4;
            return index;
        }

        internal override uint encodeData()
        {
            throw new InvalidOperationException(m_LocRM.GetString("strErrorMethodNotImplemented"));
        }

        /// <summary>
        /// Copies every decoded field into a new CdatType28_5 and sets its subType to 5. The names
        /// match except that tgd becomes tgd1. All copied fields are value types, so later changes
        /// to this object don't reach the returned one.
        /// </summary>
        public CdatType28_5 ToDatType28_5()
        {
            return new CdatType28_5{
                subType = 5,
                satelliteID = this.m_satelliteID,
                source = this.m_source,
                week = this.m_week,
                iodc = this.m_iodc,
                reserved = this.m_reserved,
                iode = this.m_iode,
                tow = this.m_tow,
                toc = this.m_toc,
                toe = this.m_toe,
                tgd1 = this.m_tgd,
                af2 = this.m_af2,
                af1 = this.m_af1,
                af0 = this.m_af0,
                crs = this.m_crs,
                deltan = this.m_deltan,
                msub0 = this.m_msub0,
                cuc = this.m_cuc,
                eccent = this.m_eccent,
                cus = this.m_cus,
                sqrta = this.m_sqrta,
                cic = this.m_cic,
                omegasub0 = this.m_omegasub0,
                cis = this.m_cis,
                isub0 = this.m_isub0,
                crc = this.m_crc,
                omega = this.m_omega,
                omegadot = this.m_omegadot,
                idot = this.m_idot,
                flags = this.m_flags
            };

        }

        /// <summary>
        /// Because this property is declared on the class itself, every use of subType inside it,
        /// including the constructor, reads and writes m_subType.
        /// </summary>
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

        public UInt16 week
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

        public UInt16 iodc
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

        public byte reserved
        {
            get
            {
                return m_reserved;
            }
            set
            {
                m_reserved = value;
            }
        }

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

        public UInt32 tow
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

        public UInt32 toc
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

        public UInt32 toe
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

        public double tgd
        {
            get
            {
                return m_tgd;
            }
            set
            {
                m_tgd = value;
            }
        }

        public double af2
        {
            get
            {
                return m_af2;
            }
            set
            {
                m_af2 = value;
            }
        }

        public double af1
        {
            get
            {
                return m_af1;
            }
            set
            {
                m_af1 = value;
            }
        }

        public double af0
        {
            get
            {
                return m_af0;
            }
            set
            {
                m_af0 = value;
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

        public double deltan
        {
            get
            {
                return m_deltan;
            }
            set
            {
                m_deltan = value;
            }
        }

        public double msub0
        {
            get
            {
                return m_msub0;
            }
            set
            {
                m_msub0 = value;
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

        public double sqrta
        {
            get
            {
                return m_sqrta;
            }
            set
            {
                m_sqrta = value;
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

        public Int32 flags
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
