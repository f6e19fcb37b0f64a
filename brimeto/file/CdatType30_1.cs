/*
 * Holds a record built with type 30 and subtype 1 as nine length-prefixed blocks, and moves it
 * between a BinaryReader and a BinaryWriter. readFromStream fills the private fields from a
 * block-count byte and the blocks that follow it; writeToStream emits the same fields in the same
 * order. bufferedSize sums the same length bytes to give the size of the written record. Each
 * block's length byte decides which of its fields are present, and only reading or the two string
 * setters change those lengths. So the lengths left by the last read decide what a later write
 * emits.
 */
using System;
using System.IO;
using System.Text;

namespace brimeto.file
{
    public class CdatType30_1 : CdatRecord
    {
        /// <summary>
        /// Passes type 30 and subtype 1 to CdatRecord; block lengths start at the defaults declared
        /// with the private fields.
        /// </summary>
        public CdatType30_1() : base ((datType)30, 1){}
		
        /// <summary>
        /// Counts one byte for the block count, one length byte per block (m_nBlocks), and each
        /// block's payload length. With the defaults that is 1 + 9 + (6+0+0+6+1+6+4+2+1) = 36. The
        /// size comes from the length bytes, not the arrays, so it matches what writeToStream emits
        /// only while each spare array holds the block length minus its fixed fields.
        /// </summary>
        public override int bufferedSize (){
            return sizeof(byte)
                + m_nBlocks
                + m_rxInfoLen
                + m_asciiSNLen
                + m_rxNameLen
                + m_verInfoLen
                + m_hwInfoLen
                + m_antInfoLen
                + m_chanInfoLen
                + m_miscInfoLen
                + m_radioInfoLen;
        }
        
        /// <summary>
        /// Reads the block count, then decodes blocks in fixed order, each only if the file's count
        /// reaches it. A file with fewer blocks leaves the later ones at their previous or default
        /// values. The file's count is not stored: m_nBlocks stays 9, and a later write emits all
        /// nine blocks.
        /// </summary>
        public override void readFromStream (BinaryReader inStream){
            byte nBlocks_inFile;

            nBlocks_inFile = inStream.ReadByte();

            // The length byte gates each field by its starting offset. For a length of 6, the
            // serial number (offset 0) and type (offset 4) are read with no spare bytes. A length
            // of 10 also reads 4 spare bytes, which are kept so writeToStream can copy them back
            // unchanged.
            if (nBlocks_inFile > 0){
                m_rxInfoLen = inStream.ReadByte();
                if (m_rxInfoLen > 0){
                    m_rxSerialNumber = inStream.ReadUInt32();
                }
                if (m_rxInfoLen > 4){
                    m_rxType = inStream.ReadUInt16();
                }
                if (m_rxInfoLen > 6){
                    m_rxInfoSpare = inStream.ReadBytes(m_rxInfoLen - 6);
                }
            }
            if (nBlocks_inFile > 1){
                // Here the length byte is the byte count of the serial text, and the raw bytes,
                // including any non-printable ones, are stored as read.
                m_asciiSNLen = inStream.ReadByte();
                m_asciiSerialNumber = inStream.ReadBytes(m_asciiSNLen);
            }
            if (nBlocks_inFile > 2){
                m_rxNameLen = inStream.ReadByte();
                m_rxName = inStream.ReadBytes(m_rxNameLen);
            }
            if (nBlocks_inFile > 3){
                // Three 2-byte version numbers occupy offsets 0, 2 and 4, so spare bytes start at
                // offset 6.
                m_verInfoLen = inStream.ReadByte();
                if (m_verInfoLen > 0){
                    m_gpsFirmwareVer = inStream.ReadUInt16();
                }
                if (m_verInfoLen > 2){
                    m_commsFirmwareVer = inStream.ReadUInt16();
                }
                if (m_verInfoLen > 4){
                    m_romFirmwareVer = inStream.ReadUInt16();
                }
                if (m_verInfoLen > 6){
                    m_verInfoSpare = inStream.ReadBytes(m_verInfoLen - 6);
                }
            }
            if (nBlocks_inFile > 4){
                m_hwInfoLen = inStream.ReadByte();
                if (m_hwInfoLen > 0){
                    m_nSerialPorts = inStream.ReadByte();
                }
                if (m_hwInfoLen > 1){
                    m_hwInfoSpare = inStream.ReadBytes(m_hwInfoLen - 1);
                }
            }
            if (nBlocks_inFile > 5){
                m_antInfoLen = inStream.ReadByte();
                if (m_antInfoLen > 0){
                    m_antSerialNumber = inStream.ReadUInt32();
                }
                if (m_antInfoLen > 4){
                    m_antType = inStream.ReadUInt16();
                }
                if (m_antInfoLen > 6){
                    m_antInfoSpare = inStream.ReadBytes(m_antInfoLen - 6);
                }
            }
            if (nBlocks_inFile > 6){
                m_chanInfoLen = inStream.ReadByte();
                if (m_chanInfoLen > 0){
                    // Each channel field is one byte, read in order, so the spare bytes past
                    // offset 4 follow them in the stream.
                    m_L1L2operation = inStream.ReadByte();
                }
                if (m_chanInfoLen > 1){
                    m_nL1Channels = inStream.ReadByte();
                }
                if (m_chanInfoLen > 2){
                    m_nL2Channels = inStream.ReadByte();
                }
                if (m_chanInfoLen > 3){
                    m_enigmaL2 = inStream.ReadByte();
                }
                if (m_chanInfoLen > 4){
                    // Spare length counts past the four one-byte channel fields, so a length of 7
                    // gives 3 spare bytes.
                    m_chanInfoSpare = inStream.ReadBytes(m_chanInfoLen - 4);
                }
            }
            if (nBlocks_inFile > 7){
                m_miscInfoLen = inStream.ReadByte();
                if (m_miscInfoLen > 0){
                    // As with the channel block, these two fields are one byte each, read from
                    // the stream.
                    m_syncTime = inStream.ReadByte();
                }
                if (m_miscInfoLen > 1){
                    m_maxMeasRate = inStream.ReadByte();
                }
                if (m_miscInfoLen > 2){
                    m_miscInfoSpare = inStream.ReadBytes(m_miscInfoLen - 2);
                }
            }
            if (nBlocks_inFile > 8){
                m_radioInfoLen = inStream.ReadByte();
                if (m_radioInfoLen > 0){
                    m_radioDrivers = inStream.ReadByte();
                }
                if (m_radioInfoLen > 1){
                    m_radioInfoSpare = inStream.ReadBytes(m_radioInfoLen - 1);
                }
            }
            // Blocks beyond the nine this class decodes are each read as a length byte plus that
            // many bytes and discarded. This leaves the stream at the end of the record even when
            // the file has extra blocks, but their content is not kept for writing.
            for (int i = m_nBlocks; i < nBlocks_inFile; i++){
                byte nBytes = inStream.ReadByte();
                inStream.ReadBytes(nBytes);
            }
        }	// end of readFromStream()

		public override void writeToStream (BinaryWriter outStream){
            // Writes the count as m_nBlocks (9), then all nine blocks in the reader's order, each
            // as its length byte followed by the fields that length covers. BinaryWriter writes
            // byte arrays raw with no prefix, so the preceding length byte is the only size
            // marker.
            outStream.Write(m_nBlocks);

            outStream.Write(m_rxInfoLen);
            if (m_rxInfoLen > 0){
                outStream.Write(m_rxSerialNumber);
            }
            if (m_rxInfoLen > 4){
                outStream.Write(m_rxType);
            }
            if (m_rxInfoLen > 6){
                outStream.Write(m_rxInfoSpare);
            }
            // The length byte is written even when zero, so an empty serial still takes one byte.
            outStream.Write(m_asciiSNLen);
            if (m_asciiSNLen > 0){
                outStream.Write(m_asciiSerialNumber);
            }
            outStream.Write(m_rxNameLen);
            if (m_rxNameLen > 0){
                outStream.Write(m_rxName);
            }
            outStream.Write(m_verInfoLen);
            if (m_verInfoLen > 0){
                outStream.Write(m_gpsFirmwareVer);
            }
            if (m_verInfoLen > 2){
                outStream.Write(m_commsFirmwareVer);
            }
            if (m_verInfoLen > 4){
                outStream.Write(m_romFirmwareVer);
            }
            if (m_verInfoLen > 6){
                outStream.Write(m_verInfoSpare);
            }
            outStream.Write(m_hwInfoLen);
            if (m_hwInfoLen > 0){
                outStream.Write(m_nSerialPorts);
            }
            if (m_hwInfoLen > 1){
                outStream.Write(m_hwInfoSpare);
            }
            outStream.Write(m_antInfoLen);
            if (m_antInfoLen > 0){
                outStream.Write(m_antSerialNumber);
            }
            if (m_antInfoLen > 4){
                outStream.Write(m_antType);
            }
            if (m_antInfoLen > 6){
                outStream.Write(m_antInfoSpare);
            }
            outStream.Write(m_chanInfoLen);
            if (m_chanInfoLen > 0){
                outStream.Write(m_L1L2operation);
            }
            if (m_chanInfoLen > 1){
                outStream.Write(m_nL1Channels);
            }
            if (m_chanInfoLen > 2){
                outStream.Write(m_nL2Channels);
            }
            if (m_chanInfoLen > 3){
                outStream.Write(m_enigmaL2);
            }
            if (m_chanInfoLen > 4){
                outStream.Write(m_chanInfoSpare);
            }
            outStream.Write(m_miscInfoLen);
            if (m_miscInfoLen > 0){
                outStream.Write(m_syncTime);
            }
            if (m_miscInfoLen > 1){
                outStream.Write(m_maxMeasRate);
            }
            if (m_miscInfoLen > 2){
                outStream.Write(m_miscInfoSpare);
            }
            outStream.Write(m_radioInfoLen);
            if (m_radioInfoLen > 0){
                outStream.Write(m_radioDrivers);
            }
            if (m_radioInfoLen > 1){
                outStream.Write(m_radioInfoSpare);
            }
		}	// end of writeToStream()

		public byte nBlocks{
            get { return m_nBlocks; }
		}

		/// <summary>
		/// Length properties are read-only and change only through readFromStream or the two string
		/// setters. Setting a field does not extend its block: for example, rxType is not written
		/// when rxInfoLen is 4 or less.
		/// </summary>
		public byte rxInfoLen{
            get { return m_rxInfoLen; }
		}

		public UInt32 rxSerialNumber{
            get { return m_rxSerialNumber; }
            set { m_rxSerialNumber = value; }
		}

		public UInt16 rxType{
            get { return m_rxType; }
            set { m_rxType = value;}
		}

		public byte asciiSNLen{
            get { return m_asciiSNLen; }
		}

		public const int maxSerialNumberLen = 10;
		public string asciiSerialNumber{
			get{
				string outString = "";
				// Keeps only printable ASCII bytes (32 to 126) and drops the rest, so stored bytes
				// 65, 66, 0, 0 give "AB".
				foreach(byte ch in m_asciiSerialNumber){
					if (ch >= (byte)32 && ch < (byte)127){
						outString += System.Convert.ToChar(ch).ToString();
					}
				}
				return outString;
			}
			set{
				Encoding enc = Encoding.ASCII;

				// Truncates to maxSerialNumberLen characters before ASCII encoding, so a
				// 12-character value keeps its first 10 and the block length becomes 10. The cap
				// keeps the length within Convert.ToByte's range. Encoding.ASCII turns each
				// non-ASCII character into one '?' byte, and a null value throws on value.Length.
				if (value.Length > maxSerialNumberLen){
					value = value.Remove(maxSerialNumberLen);
				}

				m_asciiSerialNumber = enc.GetBytes(value);
				this.m_asciiSNLen = System.Convert.ToByte(m_asciiSerialNumber.Length);
			}
		}

		public byte rxNameLen{
            get { return m_rxNameLen; }
		}

		public const int maxRcvrNameLen = 20;
		public string rxName{
			get{
				string outString = "";
				// Filters the stored name bytes with the same printable-ASCII rule as
				// asciiSerialNumber.
				foreach(byte ch in m_rxName){
					if (ch >= (byte)32 && ch < (byte)127){
						outString += System.Convert.ToChar(ch).ToString();
					}
				}
				return outString;
			}
			set{
				Encoding enc = Encoding.ASCII;
				// Same truncate-then-encode steps as asciiSerialNumber, capped at maxRcvrNameLen
				// (20) characters, and the name block length follows the encoded byte count.
				if (value.Length > maxRcvrNameLen){
					value = value.Remove(maxRcvrNameLen);
				}

				m_rxName = enc.GetBytes(value);
				this.m_rxNameLen = System.Convert.ToByte(m_rxName.Length);
			}
		}

		public byte verInfoLen{
            get { return m_verInfoLen; }
		}

		public UInt16 gpsFirmwareVer{
            get { return m_gpsFirmwareVer; }
            set { m_gpsFirmwareVer = value; }
		}

		public UInt16 commsFirmwareVer{
            get { return m_commsFirmwareVer; }
            set { m_commsFirmwareVer = value; }
		}

		public UInt16 romFirmwareVer{
            get { return m_romFirmwareVer; }
            set { m_romFirmwareVer = value; }
		}

		public byte hwInfoLen{
            get { return m_hwInfoLen; }
		}

		public byte nSerialPorts{
            get { return m_nSerialPorts; }
            set { m_nSerialPorts = value; }
		}

		public byte antInfoLen{
            get { return m_antInfoLen; }
		}

		public UInt32 antSerialNumber{
            get { return m_antSerialNumber; }
            set { m_antSerialNumber = value; }
		}

		public UInt16 antType{
            get { return m_antType; }
            set {m_antType = value;}
		}

		public byte chanInfoLen{
            get { return m_chanInfoLen; }
		}

		public byte L1L2operation{
            get { return m_L1L2operation; }
            set { m_L1L2operation = value; }
		}

		public byte nL1Channels{
            get { return m_nL1Channels; }
            set { m_nL1Channels = value; }
		}

		public byte nL2Channels{
            get { return m_nL2Channels; }
            set { m_nL2Channels = value; }
		}

		public byte enigmaL2{
            get { return m_enigmaL2; }
            set { m_enigmaL2 = value; }
		}

		public byte miscInfoLen{
            get { return m_miscInfoLen; }
		}

		public byte syncTime{
            get { return m_syncTime; }
            set { m_syncTime = value;}
		}

		public byte maxMeasRate{
            get { return m_maxMeasRate; }
            set { m_maxMeasRate = value;}
		}

		public byte radioInfoLen{
            get { return m_radioInfoLen; }
		}

		public byte radioDrivers{
            get { return m_radioDrivers; }
            set {m_radioDrivers = value;}
		}

        //
        // Private data
        //

        private byte m_nBlocks = (byte)9;

        /// <summary>
        /// Each default length equals its block's fixed fields: 4+2 here, 2+2+2 for versions, 1 for
        /// hardware, 4+2 for the antenna, 4 for channels, 2 for misc and 1 for radio. A new record
        /// therefore writes no spare bytes, and the two text blocks start empty with length 0.
        /// </summary>
        private byte m_rxInfoLen = (byte)6;
        private UInt32 m_rxSerialNumber;
        private UInt16 m_rxType;
        private byte[] m_rxInfoSpare = new byte[0];

        private byte m_asciiSNLen;
        private byte[] m_asciiSerialNumber = new byte[0];

        private byte m_rxNameLen;
        private byte[] m_rxName = new byte[0];

        private byte m_verInfoLen = (byte)6;
        private UInt16 m_gpsFirmwareVer;
        private UInt16 m_commsFirmwareVer;
        private UInt16 m_romFirmwareVer;
        private byte[] m_verInfoSpare = new byte[0];

        private byte m_hwInfoLen = (byte)1;
        private byte m_nSerialPorts;
        private byte[] m_hwInfoSpare = new byte[0];

        private byte m_antInfoLen = (byte)6;
        private UInt32 m_antSerialNumber;
        private UInt16 m_antType;
        private byte[] m_antInfoSpare = new byte[0];

        private byte m_chanInfoLen = 4;
        private byte m_L1L2operation;
        private byte m_nL1Channels;
        private byte m_nL2Channels;
        private byte m_enigmaL2;
        private byte[] m_chanInfoSpare = new byte[0];

        private byte m_miscInfoLen = 2;
        private byte m_syncTime;
        private byte m_maxMeasRate;
        private byte[] m_miscInfoSpare = new byte[0];

        private byte m_radioInfoLen = 1;
        private byte m_radioDrivers;
        private byte[] m_radioInfoSpare = new byte[0];

	}	// end class CdatType30_1
}	// end namespace brimeto.file
