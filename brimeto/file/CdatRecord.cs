using System;
using System.IO;
using System.Globalization;

namespace brimeto.file
{
    /// <summary>
    /// Base for all decoded blocks. Each block's header is held separately from its body.
    /// </summary>
    public abstract class CdatRecord : IDisposable
	{

        /// <summary>
        /// A single instance shared by all records.
        /// </summary>
        protected static NumberFormatInfo m_provider = new NumberFormatInfo();


        public abstract int bufferedSize();
		public abstract void readFromStream(BinaryReader inStream);
		public abstract void writeToStream(BinaryWriter outStream);


        CdatHeader m_header;
        private bool m_disposed;   

		public CdatRecord()
		{
			m_header = new CdatHeader();
		}


		public CdatRecord(datType type)
		{
			m_header = new CdatHeader(type);
		}


		public CdatRecord(datType type, byte subType)
		{
			m_header = new CdatHeader(type, subType);
		}

        ~CdatRecord()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // Use SupressFinalize in case a subclass of this type implements a finalizer.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposing a record also disposes its header, which readRecord may share with the file
        /// and with later records.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                if (disposing)
                {
                    m_header.Dispose();
                }
                m_disposed = true;
            }
        }


		public CdatHeader header
		{
			get { return m_header; }
			set { m_header = value; }
		}
	}


	/// <summary>
	/// Derived class for catching unknown record types in case it's a
	/// valid ascii field and allows these types to be recycled back
	/// into an ascii file as is.
	/// </summary>
    public class CdatUnknown : CdatRecord
    {
        byte[] m_record = new byte[0];
        public CdatUnknown() { }
        public override int bufferedSize()
        {
            return m_record.Length;
        }
        /// <summary>
        /// Reads len1 + 256*len2 less the 4 header bytes, so len1 0x10 and len2 0 give 12 bytes.
        /// ReadBytes returns fewer bytes at the end of the stream.
        /// </summary>
        public override void readFromStream(BinaryReader inStream)
        {
            m_record = inStream.ReadBytes(header.len1 + 256 * header.len2 - header.bufferedSize());
        }
        /// <summary>
        /// Writes the body only. The header is not written here.
        /// </summary>
        public override void writeToStream(BinaryWriter outStream)
        {
            outStream.Write(m_record);
        }
        public byte[] record
        {
            get { return m_record; }
        }
    }
}
