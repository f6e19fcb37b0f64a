/*
 * Decodes the body of a subtype-6 record: twelve unsigned 32-bit words read one after another from
 * the offset the base class returns. Nine of the words are exposed as properties. The last three
 * are reserved: they are read so that the returned offset lies past the whole 48-byte body, but
 * they have no accessors. encodeData throws.
 */
using System;
using System.Text;

namespace brimeto.file
{
    public class CtcomTypex55_6: CtcomTypex55
    {
        /// <summary>
        /// Each word is stored whole; this class extracts no bits from it or from the words that
        /// follow.
        /// </summary>
        private UInt32 m_flagsEphemeris;
        private UInt32 m_flagsAlmanac;
        private UInt32 m_flagsSVsDisabled;
        private UInt32 m_flagsSVsUnhealthy;
        private UInt32 m_stateBit0TrackingL1;
        private UInt32 m_stateBit0TrackingL2;
        private UInt32 m_flagsYCode;
        private UInt32 m_stateBit1TrackingL1;
        private UInt32 m_stateBit1TrackingL2;
        private UInt32 m_reserved1;
        private UInt32 m_reserved2;
        private UInt32 m_reserved3;

        public CtcomTypex55_6()
        {
            subType = 6;
        }

        internal override uint decodeData()
        {
            // Twelve reads of 4 bytes each. If the body starts at 10, the first word is at 10, the
            // fifth (stateBit0TrackingL1) at 26 and the tenth (reserved1) at 46, and the method
            // returns 58.
            uint index = base.decodeData();

            // u4tounsignedlong takes index by value and can't advance it, so each read is paired
            // with index += 4. Dropping one advance would misalign every later word.
            m_flagsEphemeris = u4tounsignedlong(data, index);
            index += 4;
            m_flagsAlmanac = u4tounsignedlong(data, index);
            index += 4;
            m_flagsSVsDisabled = u4tounsignedlong(data, index);
            index += 4;
            m_flagsSVsUnhealthy = u4tounsignedlong(data, index);
            index += 4;

            m_stateBit0TrackingL1 = u4tounsignedlong(data, index);
            index += 4;
            m_stateBit0TrackingL2 = u4tounsignedlong(data, index);
            index += 4;
            m_flagsYCode = u4tounsignedlong(data, index);
            index += 4;
            m_stateBit1TrackingL1 = u4tounsignedlong(data, index);
            index += 4;
            m_stateBit1TrackingL2 = u4tounsignedlong(data, index);
            index += 4;

            // The reserved words are stored in fields that nothing else in this class reads.
            m_reserved1 = u4tounsignedlong(data, index);
            index += 4;
            m_reserved2 = u4tounsignedlong(data, index);
            index += 4;
            m_reserved3 = u4tounsignedlong(data, index);
            index += 4;

            return index;
        }

        /// <summary>
        /// Throws on every call, so a subtype-6 record can be decoded but not encoded by this
        /// class.
        /// </summary>
        internal override uint encodeData()
        {
            throw new InvalidOperationException(m_LocRM.GetString("strErrorMethodNotImplemented"));
        }


        public UInt32 flagsEphemeris
        {
            get
            {
                return m_flagsEphemeris;
            }
            set
            {
                m_flagsEphemeris = value;
            }
        }

        public UInt32 flagsAlmanac
        {
            get
            {
                return m_flagsAlmanac;
            }
            set
            {
                m_flagsAlmanac = value;
            }
        }

        public UInt32 flagsSVsDisabled
        {
            get
            {
                return m_flagsSVsDisabled;
            }
            set
            {
                m_flagsSVsDisabled = value;
            }
        }

        public UInt32 flagsSVsUnhealthy
        {
            get
            {
                return m_flagsSVsUnhealthy;
            }
            set
            {
                m_flagsSVsUnhealthy = value;
            }
        }

        public UInt32 stateBit0TrackingL1
        {
            get
            {
                return m_stateBit0TrackingL1;
            }
            set
            {
                m_stateBit0TrackingL1 = value;
            }
        }

        public UInt32 stateBit0TrackingL2
        {
            get
            {
                return m_stateBit0TrackingL2;
            }
            set
            {
                m_stateBit0TrackingL2 = value;
            }
        }

        public UInt32 flagsYCode
        {
            get
            {
                return m_flagsYCode;
            }
            set
            {
                m_flagsYCode = value;
            }
        }

        public UInt32 stateBit1TrackingL1
        {
            get
            {
                return m_stateBit1TrackingL1;
            }
            set
            {
                m_stateBit1TrackingL1 = value;
            }
        }

        public UInt32 stateBit1TrackingL2
        {
            get
            {
                return m_stateBit1TrackingL2;
            }
            set
            {
                m_stateBit1TrackingL2 = value;
            }
        }



    }
}
