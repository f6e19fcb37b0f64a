/*
 * Decodes the body of a subtype-7 record, 83 bytes in all. It holds a collection time, a signed
 * week, a reference time, seven 8-byte floating-point values, a health byte and two more 8-byte
 * values. The fields are read in exactly that order from the offset base.decodeData returns, and
 * the returned offset points past the body. encodeData throws.
 */
using System;
using System.Text;

namespace brimeto.file
{
    public class CtcomTypex55_7 : CtcomTypex55
    {
        private UInt32 m_towCollect;
        /// <summary>
        /// A signed 16-bit value, read with u2tosignedint rather than the unsigned 2-byte reader
        /// that the other subtypes use for their week fields.
        /// </summary>
        private Int16 m_week;
        private UInt32 m_toa;
        private double m_sqrta;
        private double m_eccent;
        private double m_isub0;
        private double m_bigomegaDot;
        private double m_bigomega0;
        private double m_lilomega;
        private double m_msub0;
        private byte m_health;
        private double m_asubf0;
        private double m_asubf1;

        public CtcomTypex55_7()
        {
            subType = 7;
        }

        internal override uint decodeData()
        {
            // Offsets if the body starts at 10: towCollect at 10, week at 14, toa at 16, the seven
            // doubles from 20 to 75, health at 76, asubf0 at 77 and asubf1 at 85. The method
            // returns 93 (10 + 83).
            uint index = base.decodeData();

            // Each multi-byte reader gets index by value, so the following line must advance it by
            // that field's width.
            m_towCollect = u4tounsignedlong(data, index);
            index += 4;

            m_week = u2tosignedint(data, index);
            index += 2;
            m_toa = u4tounsignedlong(data, index);
            index += 4;

            m_sqrta = fp8toIEEEfp(data, index);
            index += 8;
            m_eccent = fp8toIEEEfp(data, index);
            index += 8;
            m_isub0 = fp8toIEEEfp(data, index);
            index += 8;
            m_bigomegaDot = fp8toIEEEfp(data, index);
            index += 8;
            m_bigomega0 = fp8toIEEEfp(data, index);
            index += 8;
            m_lilomega = fp8toIEEEfp(data, index);
            index += 8;
            m_msub0 = fp8toIEEEfp(data, index);
            index += 8;

            // The single health byte sits between doubles, so asubf0 and asubf1 start at offsets
            // that are not multiples of 8 from the start of the body.
            m_health = data[index++];

            m_asubf0 = fp8toIEEEfp(data, index);
            index += 8;
            m_asubf1 = fp8toIEEEfp(data, index);
            index += 8;

            return index;
        }

        internal override uint encodeData()
        {
            throw new InvalidOperationException(m_LocRM.GetString("strErrorMethodNotImplemented"));
        }

        public UInt32 towCollect
        {
            get
            {
                return m_towCollect;
            }
            set
            {
                m_towCollect = value;
            }
        }

        public Int16 week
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

        public UInt32 toa
        {
            get
            {
                return m_toa;
            }
            set
            {
                m_toa = value;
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

        public double bigomegaDot
        {
            get
            {
                return m_bigomegaDot;
            }
            set
            {
                m_bigomegaDot = value;
            }
        }

        public double bigomega0
        {
            get
            {
                return m_bigomega0;
            }
            set
            {
                m_bigomega0 = value;
            }
        }

        public double lilomega
        {
            get
            {
                return m_lilomega;
            }
            set
            {
                m_lilomega = value;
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

        public byte health
        {
            get
            {
                return m_health;
            }
            set
            {
                m_health = value;
            }
        }

        public double asubf0
        {
            get
            {
                return m_asubf0;
            }
            set
            {
                m_asubf0 = value;
            }
        }

        public double asubf1
        {
            get
            {
                return m_asubf1;
            }
            set
            {
                m_asubf1 = value;
            }
        }
    }
}
