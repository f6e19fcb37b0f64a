/*
 * Decodes one record body into the same field set and byte order that CtcomTypex55_21 reads, and
 * converts it into a CdatType28_13. decodeData begins at the offset the base class returns and
 * reads a fixed 174-byte layout, advancing one shared offset. It returns the index just past the
 * record. ToDatType28_13 copies the decoded values, so it should be called after decodeData.
 * Encoding is not supported and throws.
 */
using System;
using System.Text;

namespace brimeto.file
{
    public class CtcomTypex55_25 : CtcomTypex55
    {
        /// <summary>
        /// Begins at 25 and is written to 25 again in the constructor. The conversion sets 13 on
        /// its result instead of using this.
        /// </summary>
        private byte m_subType = 25;
        /// <summary>
        /// Set from base.prn by decodeData rather than from the record bytes.
        /// </summary>
        private byte m_satelliteID;
        /// <summary>
        /// decodeData leaves this field alone, so it is zero unless assigned through the source
        /// property. ToDatType28_13 passes it on as it is.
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
        /// Called m_tgd here, but ToDatType28_13 stores it in the target's tgd1 property.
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
        /// Held as a signed int, so four bytes with the top bit set decode to a negative number.
        /// </summary>
        private int m_flags;

        // Methods
        public CtcomTypex55_25() : base()
        {
            // Uses the subType property setter, which writes m_subType.
            this.subType = 25;
        }

        /// <summary>
        /// The buffer is not length-checked here and must contain at least 174 bytes after the base
        /// call's returned offset. m_source and m_subType are the only fields this leaves
        /// unchanged.
        /// </summary>
        internal override uint decodeData()
        {
            // The base class reads its own leading bytes and hands back the index where this
            // layout begins. All offsets noted below are relative to it.
            uint rptr = base.decodeData();

            // The satellite ID comes from base.prn and takes no bytes of the layout.
            this.m_satelliteID = base.prn;

            // week at +0 and iodc at +2, each two bytes wide.
            this.m_week = u2tounsignedint(data, rptr);
            rptr += sizeof(UInt16);

            this.m_iodc = u2tounsignedint(data, rptr);
            rptr += sizeof(UInt16);

            // reserved at +4 and iode at +5, one byte each, with post-increment stepping past
            // them.
            this.m_reserved = data[rptr++];
            this.m_iode = data[rptr++];

            // tow at +6, toc at +10 and toe at +14, four bytes apiece.
            this.m_tow = u4tounsignedlong(data, rptr);
            rptr += sizeof(UInt32);

            this.m_toc = u4tounsignedlong(data, rptr);
            rptr += sizeof(UInt32);

            this.m_toe = u4tounsignedlong(data, rptr);
            rptr += sizeof(UInt32);

            // The nineteen doubles run from +18 to +170 with no padding, 8 bytes each, in the
            // order m_tgd through m_idot.
            this.m_tgd = fp8toIEEEfp(data, rptr);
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

            // flags fills the final four bytes, +170 to +173.
            this.m_flags = u4tosignedlong(data, rptr);
            rptr += sizeof(Int32);

            // Start plus 174. For example, a start of 20 gives 194, which the caller can use as
            // the next read position.
            return rptr;
        }

        internal override uint encodeData()
        {
            // Any call throws InvalidOperationException with the localized
            // strErrorMethodNotImplemented message from m_LocRM.
            throw new System.InvalidOperationException(m_LocRM.GetString("strErrorMethodNotImplemented"));
        }

        /// <summary>
        /// Creates a new CdatType28_13 with subType always 13. m_tgd maps to tgd1, and every other
        /// field maps to the property with its own name.
        /// </summary>
        public CdatType28_13 ToDatType28_13()
        {
            CdatType28_13 v = new CdatType28_13() {
                subType = 13,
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
                flags = this.m_flags,
            };

            // Each call returns a new object holding value copies, so it is not tied to this
            // instance afterwards.
            return v;
        }
        // Properties
        public byte subType
        {
            get
            {
                return this.m_subType;
            }
            // Setters here and below store the value with no validation. A later decodeData
            // replaces whatever was set for each field it reads.
            set
            {
                this.m_subType = value;
            }
        }

        public byte satelliteID
        {
            get
            {
                return this.m_satelliteID;
            }
            // Overwritten from base.prn when decodeData next runs.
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
        /// Exposed as tgd, while the converted object calls the same value tgd1.
        /// </summary>
        public double tgd
        {
            get
            {
                return this.m_tgd;
            }
            set
            {
                this.m_tgd = value;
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
        /// May be negative, since decodeData stores the four bytes as a signed int.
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
