/*
 * Holds a record built with type 30 and subtype 3 as three length-prefixed blocks: two 4-byte
 * memory values, three one-byte mask settings, and two 4-byte error values. It moves the record
 * between binary streams. As in the other type 30 records, each block's length byte decides which
 * fields are read or written. Bytes past the known fields are kept as spare arrays, and blocks
 * beyond the third are skipped on read.
 */
using System;
using System.IO;

namespace brimeto.file
{
    public class CdatType30_3 : CdatRecord
    {
        /// <summary>
        /// Passes type 30 and subtype 3 to CdatRecord.
        /// </summary>
        public CdatType30_3() : base ((datType)30, 3){}
		
        /// <summary>
        /// With the defaults the size is 1 + 3 + (8+3+8) = 23 bytes: the count byte, three length
        /// bytes and the three payloads.
        /// </summary>
        public override int bufferedSize (){
            return sizeof(byte)
                + m_nBlocks
                + m_memStatusLen
                + m_maskInfoLen
                + m_errInfoLen;
        }

        /// <summary>
        /// Decodes blocks in order while the file's count reaches them. Missing blocks keep their
        /// previous or default values, and the file's count is not stored.
        /// </summary>
        public override void readFromStream (BinaryReader inStream){
            byte nBlocks_inFile = inStream.ReadByte();
            
            if (nBlocks_inFile > 0){
                m_memStatusLen = inStream.ReadByte();
                if (m_memStatusLen > 0){
                    m_memMaxAvail = inStream.ReadUInt32();
                }
                // The second 4-byte value starts at offset 4, so it needs a length above 4, and
                // spare bytes begin at offset 8.
                if (m_memStatusLen > 4){
                    m_memUsed = inStream.ReadUInt32();
                }
                if (m_memStatusLen > 8){
                    m_memStatusSpare = inStream.ReadBytes(m_memStatusLen - 8);
                }
            }
            if (nBlocks_inFile > 1){
                m_maskInfoLen = inStream.ReadByte();
                if (m_maskInfoLen > 0){
                    m_maskElevation = inStream.ReadByte();
                }
                if (m_maskInfoLen > 1){
                    m_maskPDOP = inStream.ReadByte();
                }
                if (m_maskInfoLen > 2){
                    m_maskSNR = inStream.ReadByte();
                }
                if (m_maskInfoLen > 3){
                    m_maskInfoSpare = inStream.ReadBytes(m_maskInfoLen - 3);
                }
            }
            if (nBlocks_inFile > 2){
                m_errInfoLen = inStream.ReadByte();
                if (m_errInfoLen > 0){
                    m_errLastState = inStream.ReadUInt32();
                }
                if (m_errInfoLen > 4){
                    m_errLastStateTime = inStream.ReadUInt32();
                }
                if (m_errInfoLen > 8){
                    m_errInfoSpare = inStream.ReadBytes(m_errInfoLen - 8);
                }
            }
            // Extra blocks beyond the three known ones are read by their length byte and
            // discarded.
            for (int i = m_nBlocks; i < nBlocks_inFile; i++){
                byte nBytes = inStream.ReadByte();
                inStream.ReadBytes(nBytes);
            }
        }	// end of readFromStream()

        public override void writeToStream (BinaryWriter outStream){
            // Always writes a count of 3 and all three blocks, each with the length held in this
            // object.
            outStream.Write(m_nBlocks);

            outStream.Write(m_memStatusLen);
            if (m_memStatusLen > 0){
                outStream.Write(m_memMaxAvail);
            }
            if (m_memStatusLen > 4){
                outStream.Write(m_memUsed);
            }
            if (m_memStatusLen > 8){
                outStream.Write(m_memStatusSpare);
            }

            outStream.Write(m_maskInfoLen);
            if (m_maskInfoLen > 0){
                outStream.Write(m_maskElevation);
            }
            if (m_maskInfoLen > 1){
                outStream.Write(m_maskPDOP);
            }
            if (m_maskInfoLen > 2){
                outStream.Write(m_maskSNR);
            }
            if (m_maskInfoLen > 3){
                outStream.Write(m_maskInfoSpare);
            }

            outStream.Write(m_errInfoLen);
            if (m_errInfoLen > 0){
                outStream.Write(m_errLastState);
            }
            if (m_errInfoLen > 4){
                outStream.Write(m_errLastStateTime);
            }
            if (m_errInfoLen > 8){
                outStream.Write(m_errInfoSpare);
            }
        }	// end of writeToStream()

		public byte nBlocks{
            get { return m_nBlocks; }
		}

		public byte memStatusLen{
            get { return m_memStatusLen; }
		}

		public UInt32 memMaxAvail{
            get { return m_memMaxAvail; }
            set { m_memMaxAvail = value; }
		}

		public UInt32 memUsed{
            get { return m_memUsed; }
            set { m_memUsed = value; }
		}

		public byte maskInfoLen{
            get { return m_maskInfoLen; }
		}

		public byte maskElevation{
            get { return m_maskElevation; }
            set { m_maskElevation = value; }
		}

		public byte maskPDOP{
            get { return m_maskPDOP; }
            set { m_maskPDOP = value; }
		}

		public byte maskSNR{
            get { return m_maskSNR; }
            set { m_maskSNR = value; }
		}

		public byte errInfoLen{
            get { return m_errInfoLen; }
		}

		public UInt32 errLastState{
            get { return m_errLastState; }
            set { m_errLastState = value; }
		}

		public UInt32 errLastStateTime{
            get { return m_errLastStateTime; }
            set { m_errLastStateTime = value; }
		}

        //
        // Private data
        //

        private byte m_nBlocks = (byte)3;

        /// <summary>
        /// The default memory and error lengths of 8 cover two 4-byte values, and the mask length
        /// of 3 covers the three mask bytes. The non-zero mask defaults are written unless a read
        /// replaces them.
        /// </summary>
        private byte m_memStatusLen = (byte)8;
        private UInt32 m_memMaxAvail;
        private UInt32 m_memUsed;
        private byte[] m_memStatusSpare = new byte[0];

        private byte m_maskInfoLen = (byte)3;
        private byte m_maskElevation = (byte)10;
        private byte m_maskPDOP = (byte)7;
        private byte m_maskSNR = (byte)33;
        private byte[] m_maskInfoSpare = new byte[0];

        private byte m_errInfoLen = (byte)8;
        private UInt32 m_errLastState;
        private UInt32 m_errLastStateTime;
        private byte[] m_errInfoSpare = new byte[0];

	}	// end class CdatType30_3
}	// end namespace brimeto.file
