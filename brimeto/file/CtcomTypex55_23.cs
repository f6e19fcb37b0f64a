/*
 * Decodes a record body of nine x/y/z doubles plus af0 and af1, along with week, toe, iode and
 * ura, and converts it into a CdatType28_1. decodeData starts at the offset returned by the base
 * class and reads a fixed 96-byte layout with one advancing offset, returning the index just past
 * it. ToDatType28_1 copies the current values, so it should follow decodeData. Encoding throws.
 */
using System;
using System.Text;

namespace brimeto.file
{
    public class CtcomTypex55_23 : CtcomTypex55
    {
        /// <summary>
        /// Initialized to 23 and written to 23 again by the constructor. ToDatType28_1 sets 1 on
        /// its result rather than copying this.
        /// </summary>
        private byte m_subType = 23;
        /// <summary>
        /// Taken from base.prn during decodeData, not from this record's bytes.
        /// </summary>
        private byte m_satelliteID;
        private ushort m_week;
        private uint m_toe;
        private byte m_iode;
        private byte m_ura;
        private double m_xPos;
        private double m_xVel;
        private double m_xAcc;
        private double m_yPos;
        private double m_yVel;
        private double m_yAcc;
        private double m_zPos;
        private double m_zVel;
        private double m_zAcc;
        private double m_af0;
        private double m_af1;

        // Methods
        public CtcomTypex55_23() : base()
        {
            // Routes through the subType property, which stores into m_subType.
            this.subType = 23;
        }

        /// <summary>
        /// No length check is made, so data must hold at least 96 bytes past the offset the base
        /// call returns.
        /// </summary>
        internal override uint decodeData()
        {
            // The base class reads its own part first and returns where these fields start. The
            // offsets below are relative to it.
            uint rptr = base.decodeData();

            // The satellite ID is copied from base.prn and uses none of the 96 bytes.
            this.m_satelliteID = base.prn;

            // week occupies +0 and +1; toe follows at +2 as four bytes.
            this.m_week = u2tounsignedint(data, rptr);
            rptr += sizeof(UInt16);

            this.m_toe = u4tounsignedlong(data, rptr);
            rptr += sizeof(UInt32);

            // iode at +6 and ura at +7 are single raw bytes.
            this.m_iode = data[rptr++];
            this.m_ura = data[rptr++];

            // Nine doubles follow from +8 with no padding, grouped per axis as Pos, Vel, Acc for
            // x, then y, then z, and ending at +80.
            this.m_xPos = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_xVel = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_xAcc = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_yPos = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_yVel = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_yAcc = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_zPos = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_zVel = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_zAcc = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            // af0 is read at +80 and af1 at +88, so af0 comes first in the buffer.
            this.m_af0 = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            this.m_af1 = fp8toIEEEfp(data, rptr);
            rptr += sizeof(Double);

            // Start plus 96. For example, a start of 12 returns 108.
            return rptr;
        }

        internal override uint encodeData()
        {
            // Every call throws InvalidOperationException with the localized
            // strErrorMethodNotImplemented message from m_LocRM.
            throw new System.InvalidOperationException(m_LocRM.GetString("strErrorMethodNotImplemented"));
        }

        /// <summary>
        /// Returns a new CdatType28_1 with subType fixed at 1. m_iode goes to the target's IODE
        /// property, and the other fields map by matching name.
        /// </summary>
        public CdatType28_1 ToDatType28_1()
        {
            CdatType28_1 v = new CdatType28_1() {
                subType = 1,
                satelliteID = this.m_satelliteID,
                week = this.m_week,
                toe = this.m_toe,
                IODE = this.m_iode,
                ura = this.m_ura,
                xPos = this.m_xPos,
                xVel = this.m_xVel,
                xAcc = this.m_xAcc,
                yPos = this.m_yPos,
                yVel = this.m_yVel,
                yAcc = this.m_yAcc,
                zPos = this.m_zPos,
                zVel = this.m_zVel,
                zAcc = this.m_zAcc,
                af1 = this.m_af1,
                af0 = this.m_af0,
            };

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
            // reads, so earlier assignments are lost on the next decode.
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
            // Replaced by base.prn on the next decodeData call.
            set
            {
                this.m_satelliteID = value;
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
        /// A raw byte copied as is from +7, with no scaling or lookup here.
        /// </summary>
        public byte ura
        {
            get
            {
                return this.m_ura;
            }
            set
            {
                this.m_ura = value;
            }
        }
        public double xPos
        {
            get
            {
                return this.m_xPos;
            }
            set
            {
                this.m_xPos = value;
            }
        }

        public double xVel
        {
            get
            {
                return this.m_xVel;
            }
            set
            {
                this.m_xVel = value;
            }
        }

        public double xAcc
        {
            get
            {
                return this.m_xAcc;
            }
            set
            {
                this.m_xAcc = value;
            }
        }

        public double yPos
        {
            get
            {
                return this.m_yPos;
            }
            set
            {
                this.m_yPos = value;
            }
        }

        public double yVel
        {
            get
            {
                return this.m_yVel;
            }
            set
            {
                this.m_yVel = value;
            }
        }

        public double yAcc
        {
            get
            {
                return this.m_yAcc;
            }
            set
            {
                this.m_yAcc = value;
            }
        }

        public double zPos
        {
            get
            {
                return this.m_zPos;
            }
            set
            {
                this.m_zPos = value;
            }
        }

        public double zVel
        {
            get
            {
                return this.m_zVel;
            }
            set
            {
                this.m_zVel = value;
            }
        }

        public double zAcc
        {
            get
            {
                return this.m_zAcc;
            }
            set
            {
                this.m_zAcc = value;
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
    }


}
