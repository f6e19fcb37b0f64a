/*
 * Decodes one record body into a flat set of satellite fields and converts it into a
 * CdatType28_11. decodeData lets the base class consume its part first and uses the offset it
 * returns as the start. It then reads a fixed 174-byte layout field by field, advancing one shared
 * read offset, and returns the offset just past the last byte. ToDatType28_11 copies the current
 * field values, so its result means something only after decodeData has run. Encoding is not
 * supported and throws.
 */
using System;
using System.Text;

namespace brimeto.file
{
    public class CtcomTypex55_21 : CtcomTypex55
    {
        /// <summary>
        /// Starts at 21, and the constructor writes 21 again through the property. decodeData never
        /// changes it, and ToDatType28_11 puts 11 on the target instead of this value.
        /// </summary>
        private byte m_subType = 21;
        /// <summary>
        /// Filled from base.prn during decodeData, not from the bytes this class reads.
        /// </summary>
        private byte m_satelliteID;
        /// <summary>
        /// decodeData does not assign this field, so it stays zero unless set through the source
        /// property. ToDatType28_11 forwards it unchanged.
        /// </summary>
        private byte m_source;
        private ushort m_week;
        private ushort m_iodc;
        private byte m_reserved;
        private byte m_iode;
        private uint m_tow;
        private uint m_toc;
        private uint m_toe;
        /// <summary>
        /// The nineteen doubles from m_tgd1 through m_idot are read in exactly this declaration
        /// order, and each takes 8 bytes of the buffer.
        /// </summary>
        private double m_tgd1;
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
        /// Stored as a signed 32-bit int, so four bytes with the top bit set come out negative.
        /// </summary>
        private int m_flags;

        // Methods
        public CtcomTypex55_21() : base()
        {
            // Goes through the subType property, which stores into m_subType.
            this.subType = 21;
        }

        /// <summary>
        /// Nothing here checks the buffer length, so data must hold at least 174 bytes beyond the
        /// offset the base call returns. Every field is reassigned on each call except m_source and
        /// m_subType.
        /// </summary>
        internal override uint decodeData()
        {
            // The base class reads its own leading part and returns the index of the first byte
            // that belongs to these fields. Every offset noted below is relative to this start.
            uint rptr = base.decodeData();

            // The satellite ID comes from the base class's prn and takes no bytes of this layout.
            this.m_satelliteID = base.prn;

            // week sits at +0 and iodc at +2, two bytes each, and each read is followed by a
            // 2-byte advance.
            this.m_week = u2tounsignedint(data, rptr);
            rptr += sizeof(UInt16);

            this.m_iodc = u2tounsignedint(data, rptr);
            rptr += sizeof(UInt16);

            // reserved at +4 and iode at +5 are single raw bytes. The post-increment moves the
            // offset past each one.
            this.m_reserved = data[rptr++];
            this.m_iode = data[rptr++];

            // tow, toc and toe occupy +6, +10 and +14, four bytes each, ending at +18.
            this.m_tow = u4tounsignedlong(data, rptr);
            rptr += sizeof(UInt32);

            this.m_toc = u4tounsignedlong(data, rptr);
            rptr += sizeof(UInt32);

            this.m_toe = u4tounsignedlong(data, rptr);
            rptr += sizeof(UInt32);

            // The doubles begin at +18 with no padding, so they sit at offsets that are not
            // multiples of 8. Nineteen of them take 152 bytes and end at +170.
            this.m_tgd1 = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_af2 = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_af1 = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_af0 = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_crs = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_deltan = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_msub0 = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_cuc = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_eccent = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_cus = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_sqrta = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_cic = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_omegasub0 = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_cis = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_isub0 = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_crc = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_omega = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_omegadot = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_idot = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            // flags takes the last four bytes, +170 to +173.
            this.m_flags = u4tosignedlong(data, rptr);
            rptr += sizeof(Int32);

            // The return value is the start plus 174. For example, a start of 10 returns 184, the
            // index just past this record, which the caller can use to continue reading.
            return rptr;
        }

        internal override uint encodeData()
        {
            // Any call fails with InvalidOperationException, using the message looked up from
            // m_LocRM under the strErrorMethodNotImplemented key.
            throw new System.InvalidOperationException(m_LocRM.GetString("strErrorMethodNotImplemented"));
        }

        /// <summary>
        /// Builds a new CdatType28_11 from the current field values. subType on the result is
        /// always 11, whatever m_subType holds.
        /// </summary>
        public CdatType28_11 ToDatType28_11()
        {
            // Each target property takes the field of the same name here, including reserved and
            // source. Every value is a byte, ushort, uint, int or double, so the result holds
            // copies.
            CdatType28_11 v = new CdatType28_11() {
                subType = 11,
                satelliteID = this.m_satelliteID,
                source = this.m_source,
                week = this.m_week,
                iodc = this.m_iodc,
                reserved = this.m_reserved,
                iode = this.m_iode,
                tow = this.m_tow,
                toc = this.m_toc,
                toe = this.m_toe,
                tgd1 = this.m_tgd1,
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
                flags = this.m_flags,
            };

            // A new object is returned on each call, so later changes to this instance do not
            // reach an earlier result.
            return v;
        }

        // Properties
        public byte subType
        {
            // Plain pass-through; the constructor has already written 21 through the setter below.
            get
            {
                return this.m_subType;
            }
            // Setters here and below only store the value with no range check. decodeData
            // overwrites every field it reads, so values set beforehand do not survive a decode.
            set
            {
                this.m_subType = value;
            }
        }

        /// <summary>
        /// A value set here is replaced by base.prn the next time decodeData runs.
        /// </summary>
        public byte satelliteID
        {
            get
            {
                return this.m_satelliteID;
            }
            set
            {
                this.m_satelliteID = value;
            }
        }

        public byte source
        {
            get
            {
                return this.m_source;
            }
            set
            {
                this.m_source = value;
            }
        }

        /// <summary>
        /// A ushort, so it holds 0 to 65535, as decoded from the two bytes at +0.
        /// </summary>
        public ushort week
        {
            get
            {
                return this.m_week;
            }
            set
            {
                this.m_week = value;
            }
        }

        public ushort iodc
        {
            get
            {
                return this.m_iodc;
            }
            set
            {
                this.m_iodc = value;
            }
        }

        public byte reserved
        {
            get
            {
                return this.m_reserved;
            }
            set
            {
                this.m_reserved = value;
            }
        }

        public byte iode
        {
            get
            {
                return this.m_iode;
            }
            set
            {
                this.m_iode = value;
            }
        }

        /// <summary>
        /// tow, toc and toe are unsigned 32-bit values, each read from four bytes.
        /// </summary>
        public uint tow
        {
            get
            {
                return this.m_tow;
            }
            set
            {
                this.m_tow = value;
            }
        }

        public uint toc
        {
            get
            {
                return this.m_toc;
            }
            set
            {
                this.m_toc = value;
            }
        }

        public uint toe
        {
            get
            {
                return this.m_toe;
            }
            set
            {
                this.m_toe = value;
            }
        }

        /// <summary>
        /// The name matches CdatType28_11's tgd1 directly, so ToDatType28_11 needs no renaming for
        /// it.
        /// </summary>
        public double tgd1
        {
            get
            {
                return this.m_tgd1;
            }
            set
            {
                this.m_tgd1 = value;
            }
        }

        public double af2
        {
            get
            {
                return this.m_af2;
            }
            set
            {
                this.m_af2 = value;
            }
        }

        public double af1
        {
            get
            {
                return this.m_af1;
            }
            set
            {
                this.m_af1 = value;
            }
        }

        public double af0
        {
            get
            {
                return this.m_af0;
            }
            set
            {
                this.m_af0 = value;
            }
        }

        public double crs
        {
            get
            {
                return this.m_crs;
            }
            set
            {
                this.m_crs = value;
            }
        }

        public double deltan
        {
            get
            {
                return this.m_deltan;
            }
            set
            {
                this.m_deltan = value;
            }
        }

        public double msub0
        {
            get
            {
                return this.m_msub0;
            }
            set
            {
                this.m_msub0 = value;
            }
        }

        public double cuc
        {
            get
            {
                return this.m_cuc;
            }
            set
            {
                this.m_cuc = value;
            }
        }

        public double eccent
        {
            get
            {
                return this.m_eccent;
            }
            set
            {
                this.m_eccent = value;
            }
        }

        public double cus
        {
            get
            {
                return this.m_cus;
            }
            set
            {
                this.m_cus = value;
            }
        }

        public double sqrta
        {
            get
            {
                return this.m_sqrta;
            }
            set
            {
                this.m_sqrta = value;
            }
        }

        public double cic
        {
            get
            {
                return this.m_cic;
            }
            set
            {
                this.m_cic = value;
            }
        }

        public double omegasub0
        {
            get
            {
                return this.m_omegasub0;
            }
            set
            {
                this.m_omegasub0 = value;
            }
        }

        public double cis
        {
            get
            {
                return this.m_cis;
            }
            set
            {
                this.m_cis = value;
            }
        }

        public double isub0
        {
            get
            {
                return this.m_isub0;
            }
            set
            {
                this.m_isub0 = value;
            }
        }

        public double crc
        {
            get
            {
                return this.m_crc;
            }
            set
            {
                this.m_crc = value;
            }
        }

        public double omega
        {
            get
            {
                return this.m_omega;
            }
            set
            {
                this.m_omega = value;
            }
        }

        public double omegadot
        {
            get
            {
                return this.m_omegadot;
            }
            set
            {
                this.m_omegadot = value;
            }
        }

        public double idot
        {
            get
            {
                return this.m_idot;
            }
            set
            {
                this.m_idot = value;
            }
        }

        /// <summary>
        /// Can be negative, because decodeData stores the four bytes as a signed int.
        /// </summary>
        public int flags
        {
            get
            {
                return this.m_flags;
            }
            set
            {
                this.m_flags = value;
            }
        }
    }


}
