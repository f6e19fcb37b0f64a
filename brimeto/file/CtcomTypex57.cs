using System;
using System.Text;
using System.Resources;
using System.Reflection;

namespace brimeto.file
{
    /// <summary>
    /// Base class for multi-page raw messages. Pages are accumulated into the 4096-byte data buffer
    /// across successive decodeData calls on the same instance, and subclasses parse only the
    /// assembled set.
    /// </summary>
    public abstract class CtcomTypex57 : CtcomRecord
    {
        /// <summary>
        /// The resource manager is static, so every construction of any subclass replaces the
        /// shared instance.
        /// </summary>
        public static System.Resources.ResourceManager m_LocRM;
        private Byte m_subType = 0;
        private Byte m_pageCount;
        private Byte m_pageTotal;
        private Byte m_replyNumber;
        private Byte m_flags;
        private Boolean m_partialSet;
        private UInt32 m_nextPageOffset;
        private UInt32 m_length;
        private Byte[] m_data = new Byte[4096];

        public CtcomTypex57() : base(tcomType.com57)
        {
            m_LocRM = new System.Resources.ResourceManager("brimeto.convertToRinex.convertToRinexProjectStrings", System.Reflection.Assembly.GetExecutingAssembly());
        }

        /// <summary>
        /// Parses the 4-byte page header, then appends this page's payload to the reassembly
        /// buffer. It returns 0 so that subclasses read the assembled buffer from its start, not
        /// from this page.
        /// </summary>
        internal override UInt32 decodeData()
        {
            UInt32 i = 0;
            m_subType = base.data[i++];
            // The high nibble of the second byte is this page's number and the low nibble is the
            // page total. Both therefore range from 0 to 15.
            Byte tempPageCount = Convert.ToByte((base.data[i] >> 4) & 0xf); //2274.00 - retrieved page count is right-justified
            m_pageTotal = Convert.ToByte(base.data[i++] & 0xf);
            Byte tempReplyNumber = base.data[i++];
            m_flags = base.data[i++];
            // A new set starts when no set is pending or with a first page, which drops a pending
            // set that lost its last pages. Its reply number is recorded, and the write offset and
            // page counter are reset.
            if (!m_partialSet || tempPageCount == 1)
            {
                m_replyNumber = tempReplyNumber;
                m_nextPageOffset = 0;
                m_pageCount = 0;
                m_data.Initialize();
            }
            else if (m_replyNumber != tempReplyNumber)
            {
                m_partialSet = false;
                throw new CbrimetoReadingException(m_LocRM.GetString("strErrorBrokenDataSet"));
            }
            // The set stays partial until a page arrives whose number equals the total. For
            // example, with a total of 3, pages 1 and 2 leave it partial and page 3 completes it.
            m_partialSet = (m_pageTotal == tempPageCount) ? false : true;
            UInt32 localLength = Convert.ToUInt32(base.data.Length) - i;
            // The sum is widened to 64 bits so a large offset plus length cannot wrap and slip
            // past the check. Clearing partialSet first makes the next page start a fresh set.
            if ((UInt64)m_nextPageOffset + localLength > (UInt64)m_data.Length)
            {
                m_partialSet = false;
                throw new CbrimetoReadingException(m_LocRM.GetString("strErrorBrokenDataSet"));
            }

            for (UInt32 j = 0; j < localLength; j++)
            {
                m_data[j + m_nextPageOffset] = base.data[j + i];
            }
            m_nextPageOffset += localLength;
            m_pageCount++;
            i = 0;

            // When the set is complete, the number of pages actually received must equal the
            // announced total, or pages went missing. A total of 0 skips this check, so a set sent
            // all at once is accepted.
            if ((!m_partialSet) && (m_pageTotal != 0) && (m_pageCount != m_pageTotal))
            {
                //2560.00 - the 57_1 control message handler was reading pages that it didn't ask for and possibly even
                //throwing a broken dataset exception too. The 57_1 control message handler now
                //handles both datasets that come in multiple chunks and datasets that come all
                //at once.
                throw new CbrimetoReadingException(m_LocRM.GetString("strErrorBrokenDataSet"));
            }
            return i;
        }

        /// <summary>
        /// Writes only the 4-byte page header, packing the page count into the high nibble and the
        /// total into the low nibble.
        /// </summary>
        internal override UInt32 encodeData()
        {
            UInt32 i = 0;
            base.data[i++] = m_subType;
            base.data[i] = Convert.ToByte((m_pageCount << 4) & 0xf0);
            base.data[i++] |= Convert.ToByte((m_pageTotal & 0xf));
            base.data[i++] = m_replyNumber;
            base.data[i++] = m_flags;
            return i;
        }
        public Byte subType
        {
            get { return m_subType; }
            set { m_subType = value; }
        }
        public Byte pageCount
        {
            get { return m_pageCount; }
            // Masked to 4 bits because the value must fit its header nibble.
            set { m_pageCount = Convert.ToByte(value & 0xf); }
        }
        public Byte pageTotal
        {
            get { return m_pageTotal; }
            set { m_pageTotal = Convert.ToByte(value & 0xf); }
        }
        public Byte replyNumber
        {
            get { return m_replyNumber; }
            set { m_replyNumber = value; }
        }
        public Byte flags
        {
            get { return m_flags; }
            set { m_flags = value; }
        }
        public Boolean partialSet
        {
            get { return m_partialSet; }
        }
        public Byte[] data
        {
            get { return m_data; }
            set { m_data = value; }
        }
    }
}
