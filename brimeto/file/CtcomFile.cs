/*
 * Reads a stream of framed packets and turns them into DAT records. A packet starts with
 * c_Preamble (0x02) and continues with a 4-byte header of preamble, status, type and length, then
 * length data bytes, a checksum byte and c_Etx (0x03). readRecord(ref CtcomRecord) discards bytes
 * until a preamble, lets processBlock read and checkBlock verify the whole packet, and has
 * CtcomFactory build a packet object that is reused while type and sub-type repeat. readRecord(ref
 * CdatRecord) calls it, maps each packet type and sub-type to a DAT record, and updates fileStatus
 * times along the way. Each packet's bytes stay at the front of m_buffer until the next call
 * shifts them out by lastMessageSize.
 */
using System;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using System.Reflection;

namespace brimeto.file
{
	/// <summary>
	/// Summary description for CtcomFile.
	/// </summary>
	public class CtcomFile : CbrimetoFile
	{
		public CtcomFile():base()
		{
			// Each constructor replaces the static m_LocRM shared by all instances; the warning
			// and error texts of this class come from it.
			m_LocRM = new System.Resources.ResourceManager("brimeto.convertToRinex.convertToRinexProjectStrings", System.Reflection.Assembly.GetExecutingAssembly());
		}

		public CtcomFile(String pathName,FileMode mode):base(pathName,mode)
		{
			m_LocRM = new System.Resources.ResourceManager("brimeto.convertToRinex.convertToRinexProjectStrings", System.Reflection.Assembly.GetExecutingAssembly());
		}

		public CtcomFile(FileInfo info,FileMode mode):base(info,mode)
		{
			m_LocRM = new System.Resources.ResourceManager("brimeto.convertToRinex.convertToRinexProjectStrings", System.Reflection.Assembly.GetExecutingAssembly());
		}

		/// <summary>
		/// Dispose(false) from the finalizer skips disposing m_packetHeader and m_packetTail.
		/// </summary>
		~CtcomFile()
		{
			Dispose(false);
		}

		protected override void Dispose(bool disposing)
		{
			// The m_disposed test wraps the try, so base.Dispose is reached only on the first
			// call; if m_packetHeader.Dispose throws, base.Dispose still runs but m_disposed stays
			// false.
			if (!m_disposed)
			{
				try
				{
					if (disposing)
					{
						// Dispose of resources held by this instance.
						m_packetHeader.Dispose();
						m_packetTail.Dispose();
					}

					// Indicate that the instance has been disposed.
					m_disposed = true;
				}
				finally
				{
					// Dispose of unmanaged resources held by base class
					base.Dispose(disposing);
				}
			}
		}


		public override bool readRecord(ref CdatRecord inRecord)
		{
			// The placeholder CtcomUnknown only gives the ref argument a value; the inner
			// readRecord replaces it when it finds a packet.
			CtcomRecord packet = new CtcomUnknown();
			if (readRecord(ref packet))
			{
				// A packet that comes back as CtcomUnknown becomes a CdatUnknown.
				if (packet.GetType() == typeof(CtcomUnknown))
				{
					inRecord = new CdatUnknown();
				}
				else
				{
					switch ((tcomType)packet.header.type)
					{
						case tcomType.RET_TIME: {inRecord = new CdatUnknown(); break;}
						case tcomType.RET_SVDATA:
						{
							// Each known sub-type becomes the matching DAT type 21, 15 or 28
							// record; all but measurements (sub-type 3) then pass their time of
							// week and week to fileStatus.updateTime, with sub-type 23 using toe.
							switch (((CtcomTypex55)packet).subType)
							{
								case 1: {	// SV info at collection time
										inRecord = ((CtcomTypex55_1)packet).ToDatType21();
										fileStatus.updateTime(((CdatType21)inRecord).towCollect,((CdatType21)inRecord).week);
										break;
									}
								case 3: {	// Measurements
										inRecord = ((CtcomTypex55_3)packet).ToDatType15();
										break;
									}
								case 9: {	// Inferred Ephemeris
										inRecord = ((CtcomTypex55_9)packet).ToDatType28_2();
										fileStatus.updateTime((int)((CdatType28_2)inRecord).towCollect,((CdatType28_2)inRecord).week);
										break;
									}
								case 11: {	// UTC
										inRecord = ((CtcomTypex55_11)packet).ToDatType28_4();
										fileStatus.updateTime(((CdatType28_4)inRecord).tow,((CdatType28_4)inRecord).week);
										break;
									}
								case 14: {	// Ephemeris (QZSS)
										inRecord = ((CtcomTypex55_14)packet).ToDatType28_5();
										fileStatus.updateTime((int)((CdatType28_5)inRecord).tow,((CdatType28_5)inRecord).week);
										break;
									}
								case 21: {	// Ionosphere
										inRecord = ((CtcomTypex55_21)packet).ToDatType28_11();
										fileStatus.updateTime((int)((CdatType28_11)inRecord).tow,((CdatType28_11)inRecord).week);
										break;
									}
								case 23: {	// Ephemeris (GPS)
										inRecord = ((CtcomTypex55_23)packet).ToDatType28_1();
										fileStatus.updateTime((int)((CdatType28_1)inRecord).toe,((CdatType28_1)inRecord).week);
										break;
									}
								case 25: {	// Almanac (GPS)
										inRecord = ((CtcomTypex55_25)packet).ToDatType28_13();
										fileStatus.updateTime((int)((CdatType28_13)inRecord).tow,((CdatType28_13)inRecord).week);
										break;
									}
								case 28: {	// Orbit parameters (GPS)
										inRecord = ((CtcomTypex55_28)packet).ToDatType28_14();
										fileStatus.updateTime((int)((CdatType28_14)inRecord).tow_msg10,((CdatType28_14)inRecord).week);
										break;
									}
								case 27: {	// Integrity Data (GPS)
										inRecord = ((CtcomTypex55_27)packet).ToDatType28_15();
										fileStatus.updateTime((int)((CdatType28_15)inRecord).tow,((CdatType28_15)inRecord).week);
										break;
									}

								default: {inRecord = new CdatUnknown(); break;}
							}
							// The scan reads a type 28 sub-type from byte 4 of m_buffer, as in a DAT block.
							m_buffer[c_nPacketHeaderBytes] = inRecord.header.len2;
							break;
						}
						case tcomType.RET_RAWDATA:
						{	//	Raw data
							// Partial sets return at once, before any fileStatus update.
							if (((CtcomTypex57)packet).partialSet == true)
							{
								inRecord = new CdatUnknown(); // Don't want partial sets, will leave off a full set at end of epoch.
								return true;
							}
							switch (((CtcomTypex57)packet).subType)
							{
								case 0: {	// Meas Set Ready Sat Data
										inRecord = ((CtcomTypex57_0)packet).ToDatType17();
										// The fileStatus week replaces the converted one only
										// inside 1 to 9998; updateMeasTime then takes whatever
										// week the record holds.
										if (fileStatus.currentWeek > 0 && fileStatus.currentWeek < 9999)
										{
											((CdatType17)inRecord).gpsWeek = fileStatus.currentWeek;
										}
										fileStatus.updateMeasTime(Convert.ToInt32(((CdatType17)inRecord).tmeasRCVR / 1000),((CdatType17)inRecord).gpsWeek);
										break;
									}
								case 1: {	// Meas Set Ready Satellite Range
										inRecord = ((CtcomTypex57_1)packet).ToDatType11();
										break;
									}
								case 2: {	// Meas Meteo Tilt
										inRecord = ((CtcomTypex57_2)packet).ToDatType19();
										break;
									}
								case 3: {	// Base Station Coords
										inRecord = ((CtcomTypex57_3)packet).ToDatType16_254();
										break;
									}

								case 5: {	// Measurement Epoch
										inRecord = ((CtcomTypex57_5)packet).ToDatType26();
										break;
									}
								case 6: {	// Measurement Message
										inRecord = ((CtcomTypex57_6)packet).ToDatType27();
										// Sub-type 6 feeds the same time and week to both
										// updateMeasTime and updateTime.
										int adjTOW = Convert.ToInt32(((CdatType27)inRecord).epochHeader.tmeasRCVR / 1000);
										int adjWeek = ((CdatType27)inRecord).epochHeader.week;
										fileStatus.updateMeasTime(adjTOW, adjWeek);
										fileStatus.updateTime(adjTOW, adjWeek);
										break;
									}
								case 7: {	// Measurement Header
										inRecord = ((CtcomTypex57_7)packet).ToDatType29();
										// The cast binds before the division, so integer division
										// truncates: a tmeasRCVR of 345600999 gives 345600.
										fileStatus.updateTime((int)((CdatType29)inRecord).tmeasRCVR / 1000, ((CdatType29)inRecord).gpsWeek);
										break;
									}
								
								default: {inRecord = new CdatUnknown(); break;}
							}
							break;
						}
						default: {inRecord = new CdatUnknown(); break;}
					}
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// readRecord reads T02 records
		/// </summary>
		public bool readRecord(ref CtcomRecord inRecord)
		{
			// The loop alternates findPreamble and processBlock until a verified packet sits at
			// the front of m_buffer or haveInput turns false.
			int messageSize = 0;
			bool retVal = true;
			try
			{
				// The previous packet is shifted out at the start of the next call, so its bytes
				// stay in m_buffer until then; after a packet whose length byte is 10 this removes
				// 4 + 10 + 2 = 16 bytes, and after a failed call it removes 1.
				nLeftShiftBuffer(lastMessageSize);

				foundBlock = false;//	if false when we drop out of the while then we're out of file or have no input
				while(haveInput & !foundBlock)
				{
					if (findPreamble())
					{
						processBlock();
					}
				}
				if (foundBlock)
				{
					BinaryReader newStream = inBuffer();

					packetHeader.readFromStream(newStream);
					messageSize = c_nPacketHeaderBytes + packetHeader.length + c_nPacketTailBytes;	//	hdr+data+cksum & etx
	
					//	if the new packet type is different from the old, create a new packet object
					if (m_packet == null)
					{
						// A new packet object is made only when none exists, when the type
						// changed, or when the type has a sub-type and the first data byte differs
						// from m_packet.data[0]; otherwise the existing object is refilled.
						if (packetHeader.hasSubtype)
							m_packet = CtcomFactory.createRecord(packetHeader, m_buffer[c_nPacketHeaderBytes]);
						else
							m_packet = CtcomFactory.createRecord(packetHeader);
					}
					else if (m_packetType != packetHeader.type)
					{
						if (packetHeader.hasSubtype)
							m_packet = CtcomFactory.createRecord(packetHeader, m_buffer[c_nPacketHeaderBytes]);
						else
							m_packet = CtcomFactory.createRecord(packetHeader);
					}				
					else if (packetHeader.hasSubtype && 
							 (m_packet.data[0] != m_buffer[c_nPacketHeaderBytes]))
					{
						m_packet = CtcomFactory.createRecord(packetHeader,m_buffer[c_nPacketHeaderBytes]);
					}
					// Remembered for the type comparison on the next call.
					m_packetType = packetHeader.type;
					m_packet.readFromStream(newStream);
					inRecord = m_packet;
				}
				else
				{
					if (!haveInput)
					{
						retVal = false;
					}
					// Setting messageSize to 1 makes the next call drop a single byte and rescan
					// from there.
					messageSize = 1;
				}
			}
			catch (CbrimetoFileException)
			{
				// This handler and the three after it act the same: the exception is absorbed,
				// false is returned only when input has run out, and one byte is dropped on the
				// next call.
				if (!haveInput)
				{
					retVal = false;
				}
				messageSize = 1;
			}
			catch (CbrimetoReadingException)
			{
				if (!haveInput)
				{
					retVal = false;
				}
				messageSize = 1;
			}
			catch (CrequiredRecordMissingException)
			{
				if (!haveInput)
				{
					retVal = false;
				}
				messageSize = 1;
			}
			catch (Exception)
			{
				if (!haveInput)
				{
					retVal = false;
				}
				messageSize = 1;
			}
			// Stored even after failures, because the shift at the top of the next call depends on
			// it.
			lastMessageSize = messageSize;
			return retVal;
		}
		
		/// <summary>
		/// writeRecord takes DAT records
		/// </summary>
		public bool writeRecord(CdatRecord outRecord)
		{
			// This overload throws on every call; the CtcomRecord overload below is the one that
			// writes.
			throw new Exception(m_LocRM.GetString("strErrorMethodNotImplemented"));
		}

		/// <summary>
		/// writeRecord takes COM records
		/// </summary>
		public bool writeRecord(CtcomRecord outRecord)
		{
			try
			{
				// Any failure while writing is logged with the file name and reported by returning
				// false.
				outRecord.writeToStream(outputStream);
			}
			catch (Exception e)
			{
				String outVar = m_LocRM.GetString("strErrorCBrimetoFile");
				outVar += e.ToString();
				outVar += ": ";
				outVar += fileInfo.Name;
				outVar += "\n";
				appendToErrorMessages(outVar);
				return false;
			}
			return true;
		}


		/// <summary>
		/// checks the checksum byte and the ETX
		/// </summary>
		private bool checkBlock()
		{
			// Uses m_nBytesToProcess as set by processBlock; fewer than 2 bytes cannot hold the
			// tail.
			if (m_nBytesToProcess < 2)
				return false;

			//	ETX check
			if (m_buffer[m_nBytesToProcess - 1] == c_Etx)
			{	//	checksum check
				// The checksum is the byte sum, wrapping modulo 256, of everything between the
				// preamble and the checksum byte: status, type, length and data. For 02 00 55 01
				// 01 57 03, bytes 1 to 4 sum to 0x57, which matches byte 5, and byte 6 is c_Etx.
				byte xorbyte = m_buffer[m_nBytesToProcess - 2];
				byte test = 0;
				for (int i=1; i<(m_nBytesToProcess - 2); i++)
				{
					test += m_buffer[i];
				}
				bool retval = (test == xorbyte);
				return retval;
			}
			return false;
		}


		/// <summary>
		/// First drops buffered bytes until one equals c_Preamble, then reads new bytes straight
		/// into m_buffer[0] until one matches, each miss being overwritten by the next read. A
		/// match found by reading sets nBytesInBuffer to 1, and end of input leaves haveInput false
		/// and returns false.
		/// </summary>
		private bool findPreamble()
		{
			bool found = false;

			while ((nBytesInBuffer > 0) && !found)
			{
				if (m_buffer[0] == c_Preamble)
				{
					found = true;
				}
				else
				{
					leftShiftBuffer();
				}
			}
			while(!found && (haveInput = readByte(out m_buffer[0])))
			{
				found = (m_buffer[0] == c_Preamble);
			}
			if (found && nBytesInBuffer < 1)
			{
				nBytesInBuffer = 1;
			}
			return found;
		}

		/// <summary>
		/// Expects a preamble at m_buffer[0]: fills the header to 4 bytes when only the preamble is
		/// held, takes the packet size from the length byte plus header and tail, reads the rest
		/// after the bytes already held, and accepts the block only if the reads succeed and
		/// checkBlock passes. A length byte of 10 gives 16 bytes in all.
		/// </summary>
		private void processBlock()
		{
			//	check if first char = 02
			if ((int)nBytesInBuffer < 1)
			{
				String outVar = m_LocRM.GetString("strWarningEncounteredBadBlock");
				outVar += fileInfo.Name;
				outVar += "\n";
				appendToWarningMessages(outVar);
				return;
			}
			if ((int)nBytesInBuffer == 1)	//	haven't read the rest of the header yet, so read it
			{
				haveInput = readBytes(c_nPacketHeaderBytes - 1,ref m_buffer,nBytesInBuffer);
				if (haveInput)
				{
					nBytesInBuffer = c_nPacketHeaderBytes;
				}
				else
				{
					String outVar = m_LocRM.GetString("strWarningNoInputOrEOF");
					outVar += fileInfo.Name;
					outVar += "\n";
					appendToWarningMessages(outVar);
					return;
				}
			}
			BinaryReader newStream = inBuffer();

			packetHeader.readFromStream(newStream);

			m_nBytesToProcess = packetHeader.length;
			m_nBytesToProcess += c_nPacketHeaderBytes + c_nPacketTailBytes;  //	hdr+data+cksum & etx
			if (m_nBytesToProcess > (int)nBytesInBuffer)
			{	// need to look for another half of the record
				haveInput = readBytes(m_nBytesToProcess - (int)nBytesInBuffer, ref m_buffer, nBytesInBuffer);
				if (haveInput)
				{
					nBytesInBuffer = m_nBytesToProcess;
				}
			}
			// && skips checkBlock when a read failed; a rejected block shifts the buffer left
			// before findPreamble scans again.
			foundBlock = haveInput && checkBlock();
			if (!foundBlock)
			{
				leftShiftBuffer();
			}
		}

		public CtcomHeader packetHeader
		{
			get { return m_packetHeader; }
			set { m_packetHeader = value; }
		}
		public CtcomTail packetTail
		{
			get { return m_packetTail; }
			set { m_packetTail = value; }
		}
		public bool firstTimeCalled
		{
			get { return m_firstTimeCalled; }
			set { m_firstTimeCalled = value; }
		}

		private bool foundBlock
		{
			get { return m_foundBlock; }
			set { m_foundBlock = value; }
		}
		private int lastMessageSize
		{
			get { return m_lastMessageSize; }
			set { m_lastMessageSize = value; }
		}
		private tcomType recordType
		{
			get { return (tcomType)m_packetHeader.type; }
		}

		private const byte c_Preamble = (byte)0x02;
		private const byte c_Etx = (byte)0x03;
		/// <summary>
		/// The 4 header bytes and the 2 tail bytes (checksum and c_Etx) form the fixed frame around
		/// the data.
		/// </summary>
		private const byte c_nPacketHeaderBytes = 4;
		private const byte c_nPacketTailBytes = 2;
		private const byte c_lengthIndexInPacketHeader = 3;
		private const byte c_checksumIndexInPacketTail = 0;

		private CtcomHeader m_packetHeader = new CtcomHeader();
		private CtcomTail m_packetTail = new CtcomTail();
		/// <summary>
		/// Null until the first packet, then reused across calls as described for the class.
		/// </summary>
		private CtcomRecord m_packet;
		private byte m_packetType = (byte)0;
		private bool m_firstTimeCalled = true;
		private bool m_foundBlock;
		private int m_lastMessageSize;
		private int m_nBytesToProcess;
		private bool m_disposed;

		public static ResourceManager m_LocRM;
	}		// class CtcomFile

	/// <summary>
	/// Three pairs of names share a value, 0x57, 0xe2 and 0xe3. A byte cast to either value equals both
	/// names of its pair, and a switch cannot list both.
	/// </summary>
	public enum tcomType
	{		// source: Chapter 4 Binary Data Formats, 29653-02, page 4.16
		PING = 0x00,
		STOPRAW = 0x01,
		UTCTIME = 0x08,
		RET_TIME = 0x16,	//	same as RETSV?
		ACK = 0x20,
		STARTRAW = 0x24,
		SENDCALCCOORDS = 0x30,
		RETCALCCOORDS = 0x31,
		RETUTCTIME = 0x32,	//	same as RET_TIME?
		RET_SATINFO = 0x40,
		RETOPT = 0x44,
		STARTSURV = 0x4a,
		COMMCTRL = 0x4b,
		GET_SVDATA = 0x54,
		RET_SVDATA = 0x55,
		GET_RAWDATA = 0x56,
		RET_RAWDATA = 0x57,
		com57 = RET_RAWDATA,
		SENDSVDATA = 0x60,
		SEND_CMR = 0x61,
		SEND_MSG = 0x62,
		SEND_TOPO = 0x63,
		SEND_STATUS = 0x64,		// 100
		SEND_DATA_SIZE = 0x65,	// 101
		SEND_SVDATA = 0x70,		// 112
		GETXBASE = 0xba,		// 186
		RETXBASE = 0xbb,		// 187
		XBASECTRL = 0xbc,		// 188
		SETBASISINPUT = 0xe2,	// 226
		CHANGETOBASIS = 0xe3,	// 227
		GETALLXBASES = 0xe0,	// 224
		RETALLXBASES = 0xe1,	// 225
		GET_OPT = 0xc4,			// 196
		MET_RAW_REQ = 0xe4,		// 228?
		MET_RAW_CMD = 0xe5,		// 229?
		MET_DATA_C5 = 0xc5,		// 197?
		MET_TILT_REQ = 0xbd,	// 189	not sure, may be 0xe6?  
        MET_TILT_CMD = 0xbe,	// 190	not sure, may be 0xe7?
		CONFIG_SEN_C5 = 0xc1,	// 193	27578-01 - Files Formats for Precise Data Collection & Checking 
		PROGRESS = 0xe2,		// 226	Prelim User Manual TR-5 & TR-5S
		BASIS_COORD_TO_BASE = 0xe3,  // 227 Prelim User Manual TR-5 & TR-5S
		GET_RFDATA = 0xf2
	};

	/// <summary>
	/// Holds the four header bytes in wire order; the length byte counts data bytes only, so data
	/// is at most 255 bytes and a whole packet at most 4 + 255 + 2 = 261.
	/// </summary>
	public class CtcomHeader : IDisposable
	{
		public CtcomHeader()
		{
		}

		public CtcomHeader(tcomType type)
		{
		}

		public CtcomHeader(tcomType type, byte subType)
		{
		}

		~CtcomHeader()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing)
		{
			if (!m_disposed)
			{
				m_disposed = true;
			}
		}
		/// <summary>
		/// The types listed here carry a sub-type in their first data byte, which readRecord passes
		/// to CtcomFactory and compares to m_packet.data[0]; every other type is created from the
		/// header alone.
		/// </summary>
		public bool hasSubtype
		{
			get
			{
				bool retVal = false;
				switch ((tcomType)m_type)
				{
					case tcomType.RET_SATINFO: {retVal = true; break;}
					case tcomType.RETOPT: {retVal = true; break;}
					case tcomType.STARTSURV: {retVal = true; break;}
					case tcomType.COMMCTRL: {retVal = true; break;}
					case tcomType.GET_SVDATA: {retVal = true; break;}
					case tcomType.RET_SVDATA: {retVal = true; break;}
					case tcomType.GET_RAWDATA: {retVal = true; break;}
					case tcomType.RET_RAWDATA: {retVal = true; break;}
					case tcomType.GETXBASE: {retVal = true; break;}
					case tcomType.RETXBASE: {retVal = true; break;}
					case tcomType.MET_TILT_CMD: {retVal = true; break;}
					default: {retVal = false;break;}
				}
				return retVal;
			}
		}

		/// <summary>
		/// bufferedSize returns the expected number of bytes processed by the header
		/// </summary>
		public int bufferedSize()
		{
			// Matches c_nPacketHeaderBytes in CtcomFile.
			return 4;
		}

		public void readFromStream (BinaryReader inStream)
		{
			// readFromStream and writeToStream use the same byte order, so a header read and
			// written back is unchanged; reading overwrites the default preamble.
			m_preamble = inStream.ReadByte();
			m_status = inStream.ReadByte();
			m_type = inStream.ReadByte();
			m_length = inStream.ReadByte();
		}
		public void writeToStream (BinaryWriter outStream)
		{
			outStream.Write(m_preamble);
			outStream.Write(m_status);
			outStream.Write(m_type);
			outStream.Write(m_length);
		}

		public byte preamble
		{
			get { return m_preamble;}
		}
		public byte status
		{
			get { return m_status;}
			set { m_status = value;}
		}
		public byte type
		{
			get { return m_type;}
		}
		public byte length
		{
			get { return m_length;}
			set { m_length = value;}
		}

		//	data members
		private byte m_preamble = (byte)0x02;
		private byte m_status;
		private byte m_type;
		private byte m_length;

		private bool m_disposed;
	}

}
