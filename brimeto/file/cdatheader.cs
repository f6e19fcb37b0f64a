/*
 * Holds a frame's 4-byte header (preamble, len1, len2 and record type, read and written in that
 * order) and works out the frame length from it. Depending on the record type, the length is len2
 * alone, len1 alone, or len1 plus 256 times len2. For the types that use len1 alone, len2 is free
 * to serve as a subtype.
 */
using System;
using System.IO;

namespace brimeto.file
{
	public class CdatHeader : IDisposable
	{
		const int TWOto8 = 256;
		const int TWOto16 = 65536;

		/// <summary>
		/// Defaults to 0x74, the byte CdatFile searches for. readFromStream replaces it with the
		/// byte actually read, and no setter exists.
		/// </summary>
		private byte m_preamble = 0x74;

		private byte m_len1;
		private byte m_len2;
		private byte m_recordType;
        private bool m_disposed;


		public CdatHeader()
		{
		}

		public CdatHeader(datType type)
		{
			this.m_recordType = (byte) type;
		}

		/// <summary>
		/// The subtype is stored in len2, the byte CdatFile uses to choose a class for types whose
		/// length is len1 alone.
		/// </summary>
		public CdatHeader(datType type, byte subType)
		{
			m_len2 = subType;
			m_recordType = (byte) type;
		}

        ~CdatHeader()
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
        /// Only records that disposal has happened; there is nothing to release.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                m_disposed = true;
            }
        }

		/// <summary>
		/// Gives the length in bytes including this header, since CdatFile reads frames to this
		/// size. Example: t27 with len1 = 0x10 and len2 = 0x02 gives 16 + 256 * 2 = 528, while t03
		/// with the same bytes gives 16. Types t00 to t02 use len2 alone, and any type not listed
		/// uses len1.
		/// </summary>
		public int length()
		{
			int len = 0;

			switch((datType) this.m_recordType)
			{
				case datType.t00:
					len = this.len2;
					break;
				case datType.t01:
					len = this.len2;
					break;
				case datType.t02:
					len = this.len2;
					break;
				case datType.t03:
					len = this.len1;
					break;
				case datType.t05:
					len = this.len1;
					break;
				case datType.t06:
					len = this.len1;
					break;
				case datType.t07:
					len = this.len1;
					break;
				case datType.t08:
					len = this.len1;
					break;
				case datType.t09:
					len = this.len1;
					break;
				case datType.t10:
					len = this.len1;
					break;
				case datType.t11:
					len = this.len1;
					break;
				case datType.t12:
					len = this.len1 + TWOto8 * this.len2;
					break;
				case datType.t15:
					len = this.len1;
					break;
				case datType.t16:
					len = this.len1;
					break;
				case datType.t17:
					len = this.len1 + TWOto8 * this.len2;
					break;
				case datType.t19:
					len = this.len1;
					break;
				case datType.t20:
					len = this.len1;
					break;
				case datType.t21:
					len = this.len1;
					break;
				case datType.t25:
					len = this.len1;
					break;
				case datType.t26:
					len = this.len1;
					break;
				case datType.t27:
					len = this.len1 + TWOto8 * this.len2;
					break;
				case datType.t28:
					len = this.len1;
					break;
				case datType.t29:
					len = this.len1 + TWOto8 * this.len2;
					break;
				case datType.t32:
					len = this.len1;
					break;
				case datType.t33:
					len = this.len1;
					break;
				case datType.t40:
					len = this.len1;
					break;
				case datType.t101:
					len = this.len1 + TWOto8 * this.len2;
					break;
				case datType.t102:
					len = this.len1 + TWOto8 * this.len2;
					break;
				default:
					len = this.len1;
					break;
			}
			return len;
		}


        /// <summary>
        /// Always 4, the number of bytes readFromStream consumes; CdatUnknown subtracts this from
        /// the two-byte length to size its body.
        /// </summary>
        public int bufferedSize()
        {
            return 4;
        }

        
        public void readFromStream(BinaryReader inStream)
        {
            m_preamble = inStream.ReadByte();
            m_len1 = inStream.ReadByte();
            m_len2 = inStream.ReadByte();
            m_recordType = inStream.ReadByte();
        }


		public void writeToStream(BinaryWriter outStream)
		{
			outStream.Write(m_preamble);
			outStream.Write(m_len1);
			outStream.Write(m_len2);
			outStream.Write(m_recordType);
		}


        public byte preamble
        {
            get { return m_preamble; }
        }


		public byte len1
		{
			get { return m_len1; }
			set { m_len1 = value; }
		}


		public byte len2
		{
			get { return m_len2; }
			set { m_len2 = value; }
		}

 
		public byte recordType
		{
			get { return m_recordType; }
		}




	}
}
