/*
 * Decodes the body of a subtype-10 record into two groups of fields. Each group is a week byte, a
 * time byte and a 32-byte table, read in that order after the fields the base class decodes. The
 * type works in one direction only: encodeData throws, so a record can be read from a buffer and
 * changed through its properties but not written back.
 */
using System;
using System.Text;

namespace brimeto.file
{
    public class CtcomTypex55_10:CtcomTypex55
    {
        private byte m_healthWeek;
        private byte m_healthToa;
        private byte m_configWeek;
        private byte m_configToa;

        /// <summary>
        /// Both tables are created once here, and decodeData refills them in place. An array taken
        /// from health or config before a later decode therefore shows the newly decoded bytes.
        /// </summary>
        private byte[] m_health = new byte[32];
        private byte[] m_config = new byte[32];

        public CtcomTypex55_10()
        {
            subType = 10;
        }

        internal override uint decodeData()
        {
            // base.decodeData returns the offset just past the common header. Reading continues
            // from there, and the method returns the offset after its 68 bytes (2 + 32 + 2 + 32).
            uint index = base.decodeData();

            m_healthWeek = data[index++];
            m_healthToa = data[index++];

            for (int idx = 0; idx < 32; idx++)
            {
                // The loop writes into whatever array m_health holds at this point. If an array
                // shorter than 32 was set through the health property, this write throws
                // IndexOutOfRangeException; the config loop below behaves the same way.
                m_health[idx] = (byte) data[index++];
            }

            m_configWeek = data[index++];
            m_configToa = data[index++];

            for (int idx = 0; idx < 32; idx++)
            {
                m_config[idx] = (byte)data[index++];
            }

            return index;
        }

        internal override uint encodeData()
        {
            throw new InvalidOperationException(m_LocRM.GetString("strErrorMethodNotImplemented"));
        }

        public byte healthWeek
        {
            get
            {
                return m_healthWeek;
            }
            set
            {
                m_healthWeek = value;
            }
        }

        public byte healthToa
        {
            get
            {
                return m_healthToa;
            }
            set
            {
                m_healthToa = value;
            }
        }

        public byte[] health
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

        public byte configWeek
        {
            get
            {
                return m_configWeek;
            }
            set
            {
                m_configWeek = value;
            }
        }

        public byte configToa
        {
            get
            {
                return m_configToa;
            }
            set
            {
                m_configToa = value;
            }
        }

        public byte[] config
        {
            get
            {
                return m_config;
            }
            set
            {
                m_config = value;
            }
        }
    }
}
