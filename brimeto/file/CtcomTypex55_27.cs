/*
 * Decodes one record body with a longer field set than the other record classes and converts it
 * into a CdatType28_15. decodeData starts at the offset returned by the base class and reads a
 * fixed 233-byte layout, advancing one shared offset, and returns the index just past it. In this
 * layout, toc and iodc come after the seventeen orbit doubles. The layout ends with clock and
 * group-delay doubles, a top time, five single-byte SIS values and an unsigned flags word.
 * ToDatType28_15 copies the decoded values and renames several of them. Encoding throws.
 */
using System;
using System.Text;

namespace brimeto.file
{
    public class CtcomTypex55_27 : CtcomTypex55
    {
        /// <summary>
        /// Starts at 27 and is set to 27 again by the constructor. ToDatType28_15 writes 15 on its
        /// result instead of copying this.
        /// </summary>
        private byte m_subType = 27;
        /// <summary>
        /// Filled from base.prn during decodeData; no byte of this layout supplies it.
        /// </summary>
        private byte m_satelliteID;
        /// <summary>
        /// Here, unlike in the _21 and _25 classes, source is read from the buffer, as the first
        /// byte after the base offset.
        /// </summary>
        private byte m_source;
        private ushort m_week;
        private uint m_tow;
        private uint m_toe;
        /// <summary>
        /// Passed to the target's orbitType property by ToDatType28_15.
        /// </summary>
        private byte m_satType;
        /// <summary>
        /// Decoded at +12 but not passed on by ToDatType28_15; it is reachable only through the
        /// reserved property.
        /// </summary>
        private byte m_reserved;
        private byte m_iode;
        private double m_delta_A;
        private double m_A_dot;
        private double m_delta_n0;
        private double m_delta_ndot;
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
        private double m_cuc;
        private double m_cus;
        private uint m_toc;
        private ushort m_iodc;
        private double m_a0;
        private double m_a1;
        private double m_a2;
        private double m_TGD_B1CP;
        private double m_TGD_B2AP;
        private double m_TGD_B2BI;
        private double m_ISC_B1CD;
        private double m_ISC_B2AD;
        private uint m_top;
        private byte m_SISMAI;
        private byte m_SISAI_OE;
        private byte m_SISAI_OCB;
        private byte m_SISAI_OC1;
        private byte m_SISAI_OC2;
        /// <summary>
        /// An unsigned 32-bit value here, where the _21 and _25 classes hold flags as a signed int.
        /// </summary>
        private uint m_flags;

        // Methods
        public CtcomTypex55_27() : base()
        {
            // Uses the subType property, which stores into m_subType.
            this.subType = 27;
        }

        /// <summary>
        /// The buffer length is not checked here, so data must hold at least 233 bytes after the
        /// offset the base call returns. All fields except m_subType are reassigned on each call.
        /// </summary>
        internal override uint decodeData()
        {
            // The base class consumes its own leading bytes and returns where these fields begin.
            // The offsets below are relative to it.
            uint rptr = base.decodeData();

            // The satellite ID is copied from base.prn and takes none of the 233 bytes.
            this.m_satelliteID = base.prn;

            // source is the single byte at +0.
            this.m_source = data[rptr++];

            // week occupies +1 and +2, so every multi-byte field after it starts at an odd or
            // otherwise unaligned offset.
            this.m_week = u2tounsignedint(data, rptr);
            rptr += sizeof(UInt16);

            // tow at +3 and toe at +7, four bytes each, ending at +11.
            this.m_tow = u4tounsignedlong(data, rptr);
            rptr += sizeof(UInt32);

            this.m_toe = u4tounsignedlong(data, rptr);
            rptr += sizeof(UInt32);

            // satType at +11, reserved at +12 and iode at +13, one byte each.
            this.m_satType = data[rptr++];
            this.m_reserved = data[rptr++];
            this.m_iode = data[rptr++];

            // Seventeen doubles, from m_delta_A to m_cus, run from +14 to +150 with no padding.
            // The read order differs from the _21 layout: inclination and node terms come before
            // the cis, cic, crs, crc, cuc and cus group.
            this.m_delta_A = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_A_dot = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_delta_n0 = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_delta_ndot = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_m0 = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_eccent = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_omega = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_omegasub0 = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_isub0 = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_omegadot = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_idot = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_cis = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_cic = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_crs = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_crc = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_cuc = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_cus = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            // toc follows the orbit doubles at +150 as four bytes.
            this.m_toc = u4tounsignedlong(data, rptr);
            rptr += sizeof(UInt32);

            // iodc is two bytes at +154, moving the offset to +156.
            this.m_iodc = u2tounsignedint(data, rptr);
            rptr += sizeof(UInt16);

            // a0, a1 and a2, then three TGD and two ISC values, are eight doubles from +156 to
            // +220.
            this.m_a0 = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_a1 = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_a2 = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_TGD_B1CP = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_TGD_B2AP = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_TGD_B2BI = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_ISC_B1CD = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_ISC_B2AD = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            // top is four bytes at +220.
            this.m_top = u4tounsignedlong(data, rptr);
            rptr += sizeof(UInt32);

            // Five single bytes, SISMAI and the four SISAI values, fill +224 to +228 in this
            // order.
            this.m_SISMAI = data[rptr++];
            this.m_SISAI_OE = data[rptr++];
            this.m_SISAI_OCB = data[rptr++];
            this.m_SISAI_OC1 = data[rptr++];
            this.m_SISAI_OC2 = data[rptr++];

            // flags takes the last four bytes, +229 to +232, read as unsigned.
            this.m_flags = u4tounsignedlong(data, rptr);
            rptr += sizeof(UInt32);

            // Start plus 233. For example, a start of 10 returns 243; because 233 is odd, the next
            // record's start parity flips.
            return rptr;
        }

        internal override uint encodeData()
        {
            // Every call fails with InvalidOperationException carrying the localized
            // strErrorMethodNotImplemented message from m_LocRM.
            throw new System.InvalidOperationException(m_LocRM.GetString("strErrorMethodNotImplemented"));
        }

        /// <summary>
        /// Builds a new CdatType28_15 with subType always 15, copying the current field values.
        /// m_reserved is not carried over.
        /// </summary>
        public CdatType28_15 ToDatType28_15()
        {

            // Several names change on the way across: m_satType becomes orbitType, m_A_dot becomes
            // a_dot, m_delta_n0 becomes deltan0, and m_delta_ndot becomes deltan0_dot. The SISAI
            // values are renamed to lower-case suffixes such as SISAI_oe. The rest map by matching
            // name.
            CdatType28_15 v = new CdatType28_15() {
                subType = 15,
                satelliteID = this.m_satelliteID,
                source = this.m_source,
                week = this.m_week,
                tow = this.m_tow,
                toe = this.m_toe,
                orbitType = this.m_satType,
                iode = this.m_iode,
                delta_A = this.m_delta_A,
                a_dot = this.m_A_dot,
                deltan0 = this.m_delta_n0,
                deltan0_dot = this.m_delta_ndot,
                m0 = this.m_m0,
                eccent = this.m_eccent,
                omega = this.m_omega,
                omegasub0 = this.m_omegasub0,
                isub0 = this.m_isub0,
                omegadot = this.m_omegadot,
                idot = this.m_idot,
                cis = this.m_cis,
                cic = this.m_cic,
                crs = this.m_crs,
                crc = this.m_crc,
                cuc = this.m_cuc,
                cus = this.m_cus,
                toc = this.m_toc,
                iodc = this.m_iodc,
                a0 = this.m_a0,
                a1 = this.m_a1,
                a2 = this.m_a2,
                TGD_B1CP = this.m_TGD_B1CP,
                TGD_B2AP = this.m_TGD_B2AP,
                TGD_B2BI = this.m_TGD_B2BI,
                ISC_B1CD = this.m_ISC_B1CD,
                ISC_B2AD = this.m_ISC_B2AD,
                top = this.m_top,
                SISMAI = this.m_SISMAI,
                SISAI_oe = this.m_SISAI_OE,
                SISAI_ocb = this.m_SISAI_OCB,
                SISAI_oc1 = this.m_SISAI_OC1,
                SISAI_oc2 = this.m_SISAI_OC2,
                flags = this.m_flags,
            };

            // A new object is returned each call, holding value copies, so later changes here do
            // not affect it.
            return v;
        }
        // Properties
        public byte subType
        {
            get
            {
                return this.m_subType;
            }
            // Setters here and below only store the value. decodeData overwrites every field it
            // reads, so assignments made before a decode are lost.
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
            // A value set here is replaced by base.prn on the next decodeData.
            set
            {
                this.m_satelliteID = value;
            }
        }
        /// <summary>
        /// Unlike in the _21 and _25 classes, this value is refreshed from the buffer on every
        /// decode.
        /// </summary>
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
        /// Exposed as satType here but delivered as orbitType on the converted object.
        /// </summary>
        public byte satType
        {
            get
            {
                return this.m_satType;
            }
            set
            {
                this.m_satType = value;
            }
        }

        /// <summary>
        /// The only decoded field that ToDatType28_15 leaves out of its result.
        /// </summary>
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

        public double delta_A
        {
            get
            {
                return this.m_delta_A;
            }
            set
            {
                this.m_delta_A = value;
            }
        }

        public double A_dot
        {
            get
            {
                return this.m_A_dot;
            }
            set
            {
                this.m_A_dot = value;
            }
        }

        public double delta_n0
        {
            get
            {
                return this.m_delta_n0;
            }
            set
            {
                this.m_delta_n0 = value;
            }
        }

        public double delta_ndot
        {
            get
            {
                return this.m_delta_ndot;
            }
            set
            {
                this.m_delta_ndot = value;
            }
        }

        /// <summary>
        /// The property is M0 while the backing field and the target property both use m0.
        /// </summary>
        public double M0
        {
            get
            {
                return this.m_m0;
            }
            set
            {
                this.m_m0 = value;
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

        /// <summary>
        /// Read after the orbit doubles, at +150, rather than next to tow and toe.
        /// </summary>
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

        public double a0
        {
            get
            {
                return this.m_a0;
            }
            set
            {
                this.m_a0 = value;
            }
        }

        public double a1
        {
            get
            {
                return this.m_a1;
            }
            set
            {
                this.m_a1 = value;
            }
        }

        public double a2
        {
            get
            {
                return this.m_a2;
            }
            set
            {
                this.m_a2 = value;
            }
        }

        public double TGD_B1CP
        {
            get
            {
                return this.m_TGD_B1CP;
            }
            set
            {
                this.m_TGD_B1CP = value;
            }
        }

        public double TGD_B2AP
        {
            get
            {
                return this.m_TGD_B2AP;
            }
            set
            {
                this.m_TGD_B2AP = value;
            }
        }

        public double TGD_B2BI
        {
            get
            {
                return this.m_TGD_B2BI;
            }
            set
            {
                this.m_TGD_B2BI = value;
            }
        }

        public double ISC_B1CD
        {
            get
            {
                return this.m_ISC_B1CD;
            }
            set
            {
                this.m_ISC_B1CD = value;
            }
        }

        public double ISC_B2AD
        {
            get
            {
                return this.m_ISC_B2AD;
            }
            set
            {
                this.m_ISC_B2AD = value;
            }
        }

        public uint top
        {
            get
            {
                return this.m_top;
            }
            set
            {
                this.m_top = value;
            }
        }

        /// <summary>
        /// SISMAI and the four SISAI properties each hold one raw byte from +224 to +228, copied as
        /// is with no scaling.
        /// </summary>
        public byte SISMAI
        {
            get
            {
                return this.m_SISMAI;
            }
            set
            {
                this.m_SISMAI = value;
            }
        }

        public byte SISAI_OE
        {
            get
            {
                return this.m_SISAI_OE;
            }
            set
            {
                this.m_SISAI_OE = value;
            }
        }

        public byte SISAI_OCB
        {
            get
            {
                return this.m_SISAI_OCB;
            }
            set
            {
                this.m_SISAI_OCB = value;
            }
        }

        public byte SISAI_OC1
        {
            get
            {
                return this.m_SISAI_OC1;
            }
            set
            {
                this.m_SISAI_OC1 = value;
            }
        }

        public byte SISAI_OC2
        {
            get
            {
                return this.m_SISAI_OC2;
            }
            set
            {
                this.m_SISAI_OC2 = value;
            }
        }

        /// <summary>
        /// Unsigned, so all four bytes give a value from 0 to 4294967295 and never a negative one.
        /// </summary>
        public uint flags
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
