/*
 * Decodes the body of a subtype-8 record, 68 bytes in all: a 16-bit day number, a signed channel
 * byte, eight 8-byte floating-point orbit values and a health byte. Reading starts at the offset
 * base.decodeData returns, and the method returns the offset just after the health byte.
 * encodeData throws, so the type can read records but not write them.
 */
using System;
using System.Text;

namespace brimeto.file
{
    public class CtcomTypex55_8: CtcomTypex55
    {
        private UInt16 m_dayNumber;
        /// <summary>
        /// A signed byte, so channel numbers below zero can be held. The raw byte is reinterpreted
        /// during decoding, not range-checked.
        /// </summary>
        private SByte m_fdmaChannel;
        private double m_eccentricity;
        private double m_argOfPerigee;
        private double m_orbitPeriod;
        private double m_orbitPeriodCorr;
        private double m_lonOfAscendingNode;
        private double m_timeOfAscendingNode;
        private double m_inclination;
        private double m_a0;
        private byte m_health;

        public CtcomTypex55_8()
        {
            subType = 8;
        }

        internal override uint decodeData()
        {
            // Offsets if the body starts at 10: dayNumber at 10, fdmaChannel at 12, the eight
            // doubles from 13 to 76 and health at 77. The method returns 78 (10 + 68).
            uint index = base.decodeData();

            m_dayNumber = u2tounsignedint(data, index);
            index += 2;
            // In the default unchecked context, the cast maps raw bytes 128 to 255 onto -128 to
            // -1; for example, a raw 250 becomes -6.
            m_fdmaChannel = (SByte)data[index++];

            m_eccentricity = fp8toIEEEfp(data, index); index += 8;
            m_argOfPerigee = fp8toIEEEfp(data, index); index += 8;
            m_orbitPeriod = fp8toIEEEfp(data, index); index += 8;
            m_orbitPeriodCorr = fp8toIEEEfp(data, index); index += 8;
            m_lonOfAscendingNode = fp8toIEEEfp(data, index); index += 8;
            m_timeOfAscendingNode = fp8toIEEEfp(data, index); index += 8;
            m_inclination = fp8toIEEEfp(data, index); index += 8;
            m_a0 = fp8toIEEEfp(data, index); index += 8;

            // Kept as a plain byte; no health bits are interpreted here.
            m_health = data[index++];

            return index;
        }
        internal override uint encodeData()
        {
            throw new InvalidOperationException(m_LocRM.GetString("strErrorMethodNotImplemented"));
        }

        public UInt16 dayNumber
        {
            get
            {
                return m_dayNumber;
            }
            set
            {
                m_dayNumber = value;
            }
        }

        public SByte fdmaChannel
        {
            get
            {
                return m_fdmaChannel;
            }
            set
            {
                m_fdmaChannel = value;
            }
        }

        public double eccentricity
        {
            get
            {
                return m_eccentricity;
            }
            set
            {
                m_eccentricity = value;
            }
        }

        public double argOfPerigee
        {
            get
            {
                return m_argOfPerigee;
            }
            set
            {
                m_argOfPerigee = value;
            }
        }

        public double orbitPeriod
        {
            get
            {
                return m_orbitPeriod;
            }
            set
            {
                m_orbitPeriod = value;
            }
        }

        public double orbitPeriodCorr
        {
            get
            {
                return m_orbitPeriodCorr;
            }
            set
            {
                m_orbitPeriodCorr = value;
            }
        }

        public double lonOfAscendingNode
        {
            get
            {
                return m_lonOfAscendingNode;
            }
            set
            {
                m_lonOfAscendingNode = value;
            }
        }

        public double timeOfAscendingNode
        {
            get
            {
                return m_timeOfAscendingNode;
            }
            set
            {
                m_timeOfAscendingNode = value;
            }
        }

        public double inclination
        {
            get
            {
                return m_inclination;
            }
            set
            {
                m_inclination = value;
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
    }
}
