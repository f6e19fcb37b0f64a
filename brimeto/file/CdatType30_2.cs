/*
 * Holds a record built with type 30 and subtype 2 as five length-prefixed blocks of one-byte
 * settings, covering RTK, CMR, RTCM, options and receiver capabilities, and moves it between
 * binary streams. readFromStream decodes the blocks from a block-count byte, and writeToStream
 * emits them in the same order. bufferedSize sums the block lengths that decide how much is
 * written. Each block's length byte, set only by reading, decides which fields are present. Any
 * bytes past the known fields are kept as spare arrays so they survive a read and write.
 */
using System.IO;

namespace brimeto.file
{
    public class CdatType30_2 : CdatRecord
    {
        /// <summary>
        /// Passes type 30 and subtype 2 to CdatRecord.
        /// </summary>
        public CdatType30_2() : base ((datType)30, 2){}
		
        /// <summary>
        /// Counts the block-count byte, one length byte per block and each block's payload. With
        /// the defaults that gives 1 + 5 + (3+3+3+8+3) = 26. It matches the written size only while
        /// each spare array holds its block length minus the known fields.
        /// </summary>
        public override int bufferedSize (){
            return sizeof(byte)
                + m_nBlocks
                + m_rtkInfoLen
                + m_cmrInfoLen
                + m_rtcmInfoLen
                + m_optInfoLen
                + m_rxInfoLen;
        }

        /// <summary>
        /// Decodes up to five blocks in fixed order, each only when the file's block count reaches
        /// it. Blocks missing from the file keep their earlier or default values. The file's count
        /// is not stored, so a later write still emits all five blocks.
        /// </summary>
        public override void readFromStream (BinaryReader inStream){
            byte nBlocks_inFile;

            nBlocks_inFile = inStream.ReadByte();
            
            // Every field here is one byte, so the field at offset k is read when the length
            // exceeds k, and spare bytes start after the last field. A length of 5 reads the three
            // RTK bytes plus 2 spare.
            if (nBlocks_inFile > 0){
                m_rtkInfoLen = inStream.ReadByte();
                if (m_rtkInfoLen > 0){
                    m_rtkMovingBase = inStream.ReadByte();
                }
                if (m_rtkInfoLen > 1){
                    m_rtkFastStatic = inStream.ReadByte();
                }
                if (m_rtkInfoLen > 2){
                    m_rtkOTF = inStream.ReadByte();
                }
                if (m_rtkInfoLen > 3){
                    m_rtkInfoSpare = inStream.ReadBytes(m_rtkInfoLen - 3);
                }
            }
            if (nBlocks_inFile > 1){
                m_cmrInfoLen = inStream.ReadByte();
                if (m_cmrInfoLen > 0){
                    m_cmrInput = inStream.ReadByte();
                }
                if (m_cmrInfoLen > 1){
                    m_cmrOutput = inStream.ReadByte();
                }
                if (m_cmrInfoLen > 2){
                    m_cmrPlus = inStream.ReadByte();
                }
                if (m_cmrInfoLen > 3){
                    m_cmrInfoSpare = inStream.ReadBytes(m_cmrInfoLen - 3);
                }
            }
            if (nBlocks_inFile > 2){
                m_rtcmInfoLen = inStream.ReadByte();
                if (m_rtcmInfoLen > 0){
                    m_rtcmInput = inStream.ReadByte();
                }
                if (m_rtcmInfoLen > 1){
                    m_rtcmOutput = inStream.ReadByte();
                }
                if (m_rtcmInfoLen > 2){
                    m_rtcmVersion = inStream.ReadByte();
                }
                if (m_rtcmInfoLen > 3){
                    m_rtcmInfoSpare = inStream.ReadBytes(m_rtcmInfoLen - 3);
                }
            }
            // The options block holds eight one-byte flags at offsets 0 to 7, so spare bytes begin
            // at 8. A length of 6 reads only the first six flags and leaves the two measurement
            // flags at their prior values.
            if (nBlocks_inFile > 3){
                m_optInfoLen = inStream.ReadByte();
                if (m_optInfoLen > 0){
                    m_optRT17SupportEnabled = inStream.ReadByte();
                }
                if (m_optInfoLen > 1){
                    m_optEventMarkerEnabled = inStream.ReadByte();
                }
                if (m_optInfoLen > 2){
                    m_opt1ppsEnabled = inStream.ReadByte();
                }
                if (m_optInfoLen > 3){
                    m_optExtTimeInput = inStream.ReadByte();
                }
                if (m_optInfoLen > 4){
                    m_optDatalogging = inStream.ReadByte();
                }
                if (m_optInfoLen > 5){
                    m_optTrimCAN = inStream.ReadByte();
                }
                if (m_optInfoLen > 6){
                    m_opt10HzMeasurements = inStream.ReadByte();
                }
                if (m_optInfoLen > 7){
                    m_opt20HzMeasurements = inStream.ReadByte();
                }
                if (m_optInfoLen > 8){
                    m_optInfoSpare = inStream.ReadBytes(m_optInfoLen - 8);
                }
            }
            if (nBlocks_inFile > 4){
                m_rxInfoLen = inStream.ReadByte();
                if (m_rxInfoLen > 0){
                    m_rxPCodeSupport = inStream.ReadByte();
                }
                if (m_rxInfoLen > 1){
                    m_rxMultipathSuppressionType = inStream.ReadByte();
                }
                if (m_rxInfoLen > 2){
                    m_rxMultibaseSupport = inStream.ReadByte();
                }
                if (m_rxInfoLen > 3){
                    m_rxInfoSpare = inStream.ReadBytes(m_rxInfoLen - 3);
                }
            }
            // Blocks past the fifth are skipped using their own length byte, so the stream ends up
            // after the whole record; their content is not kept.
            for (int i = m_nBlocks; i < nBlocks_inFile; i++){
                byte nBytes = inStream.ReadByte();
                inStream.ReadBytes(nBytes);
            }
		}	// end of readFromStream()

		public override void writeToStream (BinaryWriter outStream){
            // Writes the fixed count of 5, then every block with its current length, mirroring the
            // reader. A record that is read and written again therefore keeps its spare bytes.
            outStream.Write(m_nBlocks);

            // Each length byte is written before its fields even when zero, so readers can still
            // step over an empty block.
            outStream.Write(m_rtkInfoLen);
            if (m_rtkInfoLen > 0){
                outStream.Write(m_rtkMovingBase);
            }
            if (m_rtkInfoLen > 1){
                outStream.Write(m_rtkFastStatic);
            }
            if (m_rtkInfoLen > 2){
                outStream.Write(m_rtkOTF);
            }
            if (m_rtkInfoLen > 3){
                outStream.Write(m_rtkInfoSpare);
            }
            
            outStream.Write(m_cmrInfoLen);
            if (m_cmrInfoLen > 0){
                outStream.Write(m_cmrInput);
            }
            if (m_cmrInfoLen > 1){
                outStream.Write(m_cmrOutput);
            }
            if (m_cmrInfoLen > 2){
                outStream.Write(m_cmrPlus);
            }
            if (m_cmrInfoLen > 3){
                outStream.Write(m_cmrInfoSpare);
            }
            
            outStream.Write(m_rtcmInfoLen);
            if (m_rtcmInfoLen > 0){
                outStream.Write(m_rtcmInput);
            }
            if (m_rtcmInfoLen > 1){
                outStream.Write(m_rtcmOutput);
            }
            if (m_rtcmInfoLen > 2){
                outStream.Write(m_rtcmVersion);
            }
            if (m_rtcmInfoLen > 3){
                outStream.Write(m_rtcmInfoSpare);
            }
            
            outStream.Write(m_optInfoLen);
            if (m_optInfoLen > 0){
                outStream.Write(m_optRT17SupportEnabled);
            }
            if (m_optInfoLen > 1){
                outStream.Write(m_optEventMarkerEnabled);
            }
            if (m_optInfoLen > 2){
                outStream.Write(m_opt1ppsEnabled);
            }
            if (m_optInfoLen > 3){
                outStream.Write(m_optExtTimeInput);
            }
            if (m_optInfoLen > 4){
                outStream.Write(m_optDatalogging);
            }
            if (m_optInfoLen > 5){
                outStream.Write(m_optTrimCAN);
            }
            if (m_optInfoLen > 6){
                outStream.Write(m_opt10HzMeasurements);
            }
            if (m_optInfoLen > 7){
                outStream.Write(m_opt20HzMeasurements);
            }
            if (m_optInfoLen > 8){
                outStream.Write(m_optInfoSpare);
            }
            
            outStream.Write(m_rxInfoLen);
            if (m_rxInfoLen > 0){
                outStream.Write(m_rxPCodeSupport);
            }
            if (m_rxInfoLen > 1){
                outStream.Write(m_rxMultipathSuppressionType);
            }
            if (m_rxInfoLen > 2){
                outStream.Write(m_rxMultibaseSupport);
            }
            if (m_rxInfoLen > 3){
                outStream.Write(m_rxInfoSpare);
            }
		}	// end of writeToStream()

		/// <summary>
		/// Read-only and stays 5 after any read, since the file's own block count is used only
		/// while reading.
		/// </summary>
		public byte nBlocks{
            get { return m_nBlocks; }
		}

		//
		// RTK
		//

		public byte rtkInfoLen{
            get { return m_rtkInfoLen; }
		}

		/// <summary>
		/// Setting a field never changes its block length, so a field beyond the block's length is
		/// neither counted by bufferedSize nor written.
		/// </summary>
		public byte rtkMovingBase{
            get { return m_rtkMovingBase; }
            set { m_rtkMovingBase = value; }
		}

		public byte rtkFastStatic{
            get { return m_rtkFastStatic; }
            set { m_rtkFastStatic = value; }
		}

		public byte rtkOTF{
            get { return m_rtkOTF; }
            set { m_rtkOTF = value; }
		}

		//
		// compact measurement records (CMR, etc.)
		//

		public byte cmrInfoLen{
            get { return m_cmrInfoLen; }
		}

		public byte cmrInput{
            get { return m_cmrInput; }
            set { m_cmrInput = value; }
		}

		public byte cmrOutput{
            get { return m_cmrOutput; }
            set { m_cmrOutput = value; }
		}

		public byte cmrPlus{
            get { return m_cmrPlus; }
            set { m_cmrPlus = value; }
		}

		//
		// RTCM
		//
		
		public byte rtcmInfoLen{
            get { return m_rtcmInfoLen; }
		}

		public byte rtcmInput{
            get { return m_rtcmInput; }
            set { m_rtcmInput = value; }
		}

		public byte rtcmOutput{
            get { return m_rtcmOutput; }
            set { m_rtcmOutput = value; }
		}

		public byte rtcmVersion{
            get { return m_rtcmVersion; }
            set { m_rtcmVersion = value; }
		}

		//
		// optional features
		//
		
		public byte optInfoLen{
            get { return m_optInfoLen; }
		}

		/// <summary>
		/// Option flags are written only up to optInfoLen. Its default of 8 covers all eight, but a
		/// shorter length read from a file drops the later flags on write.
		/// </summary>
		public byte optRT17SupportEnabled{
            get { return m_optRT17SupportEnabled; }
            set { m_optRT17SupportEnabled = value; }
		}

		public byte optEventMarkerEnabled{
            get { return m_optEventMarkerEnabled; }
            set { m_optEventMarkerEnabled = value; }
		}

		public byte opt1ppsEnabled{
            get { return m_opt1ppsEnabled; }
            set { m_opt1ppsEnabled = value; }
		}

		public byte optExtTimeInput{
            get { return m_optExtTimeInput; }
            set { m_optExtTimeInput = value; }
		}

		public byte optDatalogging{
            get { return m_optDatalogging; }
            set { m_optDatalogging = value; }
		}

		public byte optTrimCAN{
            get { return m_optTrimCAN; }
            set { m_optTrimCAN = value; }
		}

		public byte opt10HzMeasurements{
            get { return m_opt10HzMeasurements; }
            set { m_opt10HzMeasurements = value; }
		}

		public byte opt20HzMeasurements{
            get { return m_opt20HzMeasurements; }
            set { m_opt20HzMeasurements = value; }
		}

		//
		// more receiver capability info
		//

		public byte rxInfoLen{
            // Comes from the fifth block; a file with fewer than five blocks leaves it at the
            // default of 3.
            get { return m_rxInfoLen; }
		}

		public byte rxPCodeSupport{
            get { return m_rxPCodeSupport; }
            set { m_rxPCodeSupport = value; }
		}

		public byte rxMultipathSuppressionType{
            get { return m_rxMultipathSuppressionType; }
            set { m_rxMultipathSuppressionType = value; }
		}

		public byte rxMultibaseSupport{
            get { return m_rxMultibaseSupport; }
            set { m_rxMultibaseSupport = value; }
		}

        //
        // Private data
        //

        private byte m_nBlocks = (byte)5;

        /// <summary>
        /// Default lengths equal the count of one-byte fields in each block (3, 3, 3, 8 and 3), so
        /// a new record carries no spare bytes.
        /// </summary>
        private byte m_rtkInfoLen = (byte)3;
        private byte m_rtkMovingBase;
        private byte m_rtkFastStatic;
        private byte m_rtkOTF;
        private byte[] m_rtkInfoSpare = new byte[0];

        private byte m_cmrInfoLen = (byte)3;
        private byte m_cmrInput;
        private byte m_cmrOutput;
        private byte m_cmrPlus;
        private byte[] m_cmrInfoSpare = new byte[0];

        private byte m_rtcmInfoLen = (byte)3;
        private byte m_rtcmInput;
        private byte m_rtcmOutput;
        private byte m_rtcmVersion;
        private byte[] m_rtcmInfoSpare = new byte[0];

        private byte m_optInfoLen = (byte)8;
        private byte m_optRT17SupportEnabled;
        private byte m_optEventMarkerEnabled;
        private byte m_opt1ppsEnabled;
        private byte m_optExtTimeInput;
        private byte m_optDatalogging;
        private byte m_optTrimCAN;
        private byte m_opt10HzMeasurements;
        private byte m_opt20HzMeasurements;
        private byte[] m_optInfoSpare = new byte[0];

        private byte m_rxInfoLen = (byte)3;
        private byte m_rxPCodeSupport;
        private byte m_rxMultipathSuppressionType;
        private byte m_rxMultibaseSupport;
        private byte[] m_rxInfoSpare = new byte[0];
	}	// end class CdatType30_2
}	// end namespace brimeto.file
