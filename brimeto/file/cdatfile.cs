/*
 * Reads a byte stream of framed records, turns each frame into a typed record object, and writes
 * records back out. A frame starts with the byte 0x74 and continues with the rest of a 4-byte
 * header. findPreamble locates that byte, processBlock reads the header and tops the shared buffer
 * up to the length the header gives, and readRecord then reads the header again from the buffer.
 * readRecord picks a record class from the record type, plus len2 or the first byte after the
 * header for some types. It leaves the frame in the buffer and remembers its length, so the next
 * call on the same instance shifts it out first. Timed record types push their week and time of
 * week into fileStatus, which later records use to fill in their own week.
 */
using System;
using System.IO;

namespace brimeto.file
{
	public class CdatFile : CbrimetoFile
	{

		/// <summary>
		/// Frame start byte, the same value CdatHeader uses as its default preamble; nBytesInHeader
		/// is the number of bytes CdatHeader.readFromStream consumes.
		/// </summary>
		private const byte preamble = 0x74;
		private const int nBytesInHeader = 4;

		/// <summary>
		/// A single header instance is reused for every frame: processBlock and readRecord
		/// overwrite its fields, and each returned record is given this same object, so the header
		/// fields a record sees change when the next frame is read.
		/// </summary>
		private CdatHeader m_datHeader = new CdatHeader();
		private bool m_foundBlock;
		private bool m_firstTimeCalled = true;
		/// <summary>
		/// Length of the frame returned by the previous readRecord, header bytes included; it is 0
		/// after a call that found no frame.
		/// </summary>
		private int m_lastMessageSize;
		private bool m_disposed;


		public CdatFile()
		{
		}

		public CdatFile(string pathName, FileMode mode)
			: base(pathName, mode)
		{
		}

		public CdatFile(FileInfo info, FileMode mode)
			: base(info, mode)
		{
		}

		~CdatFile()
		{
			Dispose(false);
		}

		/// <summary>
		/// The header is disposed only on an explicit Dispose, and the finally block makes sure the
		/// base class is disposed even if that throws. The m_disposed guard makes repeat calls do
		/// nothing, including the base call.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(!m_disposed)
			{
				try
				{
					if (disposing)
					{
						m_datHeader.Dispose();
					}
					m_disposed = true;
				}
				finally
				{
					base.Dispose(disposing);		// dispose the base class
				}
			}
		}


		public override bool readRecord(ref CdatRecord inRecord)
		{
			uint id;
			int blockSize = 0;
			bool success = true;

			// Drops the previous frame from the front of the buffer before searching. On the first
			// call lastMessageSize is 0. Example: a type 03 frame with len1 = 40 left
			// lastMessageSize at 40, so 40 bytes are shifted out now.
			nLeftShiftBuffer(this.lastMessageSize);
			foundBlock = false;
			// Each pass skips to the next 0x74 and tries to complete a frame there. A failed
			// attempt leaves foundBlock false, and the loop keeps going until input runs out.
			while (this.haveInput && !foundBlock)
			{
				if (this.findPreamble())
				{
					this.processBlock();
				}
			}
			if (foundBlock)
			{
				// The header is read a second time from a fresh buffer reader, consuming its 4
				// bytes, so each record's readFromStream continues with the body.
				System.IO.BinaryReader datStream = inBuffer();
				CdatRecord record;

				// The do/while(false) body runs exactly once.
				do
				{
					datHeader.readFromStream(datStream);
					// blockSize counts the 4 header bytes, matching the length processBlock filled
					// the buffer to.
					blockSize = datHeader.length();

					// For types whose length comes from len1 alone, len2 is free to act as a
					// subtype and selects the class. A subtype without a matching case falls back
					// to CdatUnknown, which keeps the body bytes unchanged.
					switch ((datType) datHeader.recordType)
					{
						case datType.t03:
							record = new CdatType03();
							record.header = datHeader;
							record.readFromStream(datStream);
							break;
						case datType.t05:
							switch (datHeader.len2)
							{
								case 0:
									record = new CdatType05_0();
									break;
								case 2:
									record = new CdatType05_2();
									break;
								default:
									record = new CdatUnknown();
									break;
							}
							record.header = datHeader;
							record.readFromStream(datStream);
							break;
						case datType.t11:
							record = new CdatType11();
							record.header = datHeader;
							record.readFromStream(datStream);
							break;
						case datType.t15:
							record = new CdatType15();
							record.header = datHeader;
							record.readFromStream(datStream);
							break;
						case datType.t16:
							switch (datHeader.len2)
							{
								case 3:
									record = new CdatType16_3();
									break;
								case 27: //0x1B:
									record = new CdatType16_27();
									break;
								case 29: //0x1D:
									record = new CdatType16_29();
									break;
								case 30: //0x1E:
									record = new CdatType16_30();
									break;
								case 31: //0x1F:
									record = new CdatType16_31();
									break;
								case 43: //0x2B:
									record = new CdatType16_43();
									break;
								case 199: //0xC7:
									record = new CdatType16_199();
									break;
								// Subtype 254 is given the week currently held in fileStatus, for
								// both gpsWeek and tiltGPSWeek, before it reads; this case applies
								// no range check.
								case 254: //0xFE:
									record = new CdatType16_254();
									((CdatType16_254)record).gpsWeek = ((CdatType16_254)record).tiltGPSWeek = this.fileStatus.currentWeek;
									break;

								default:
									record = new CdatUnknown();
									break;
							}
							record.header = datHeader;
							record.readFromStream(datStream);
							break;
						case datType.t17:
							record = new CdatType17();
							record.header = datHeader;
							record.readFromStream(datStream);
							// The receiver time is divided by 1000 and rounded by Convert.ToInt32,
							// which rounds halves to even: 2500 gives 2 and 3500 gives 4.
							// processWeek derives the record's week from that value and the
							// current week and time of week, and updateMeasTime then stores the
							// pair.
							int tmeas = Convert.ToInt32(((CdatType17)record).tmeasRCVR / 1000.0);
							((CdatType17)record).gpsWeek = fileStatus.processWeek (fileStatus.currentTimeOfWeek, fileStatus.currentWeek, tmeas);
							fileStatus.updateMeasTime(tmeas, ((CdatType17)record).gpsWeek);
							break;
						case datType.t19:
							switch (datHeader.len2)
							{
								case 0:
									record = new CdatType19_0();
									// A week is copied in before reading only when it is strictly
									// between 0 and 9999; otherwise the record keeps the week its
									// class starts with. The range also keeps Convert.ToUInt16
									// from failing on a negative week.
									if(fileStatus.currentWeek > 0 && fileStatus.currentWeek < 9999)
										((CdatType19_0)record).gpsWeek = Convert.ToUInt16(fileStatus.currentWeek);
									break;
								case 3:
									record = new CdatType19_3();
									break;
								case 5:
									record = new CdatType19_5();
									break;
								case 6:
									record = new CdatType19_6();
									if (fileStatus.currentWeek > 0 && fileStatus.currentWeek < 9999)
										((CdatType19_6)record).gpsWeek = Convert.ToUInt16(fileStatus.currentWeek);
									break;
								case 7:
									record = new CdatType19_7();
									if (fileStatus.currentWeek > 0 && fileStatus.currentWeek < 9999)
										((CdatType19_7)record).gpsWeek = Convert.ToUInt16(fileStatus.currentWeek);
									break;
								case 8:
									record = new CdatType19_8();
									break;
								default:
									record = new CdatUnknown();
									break;
							}
							record.header = datHeader;
							record.readFromStream(datStream);
							// Subtype 5 carries its own week and time of week, which become the
							// current time in fileStatus.
							if (datHeader.len2 == 5)
							{
								int tow = Convert.ToInt32(((CdatType19_5)record).gpsTimeOfWeek);
								int week = ((CdatType19_5)record).gpsWeek;
								fileStatus.updateTime(tow, week);
							}
							break;
						case datType.t20:
							if (datHeader.len2 == 0)
							{
								record = new CdatType20_0();
								if (fileStatus.currentWeek > 0 && fileStatus.currentWeek < 9999)
									((CdatType20_0)record).gpsWeek = fileStatus.currentWeek;
							}
							else if (datHeader.len2 == 1)
							{
								record = new CdatType20_1();
							}
							else
								record = new CdatUnknown();
							record.header = datHeader;
							record.readFromStream(datStream);
							break;
						case datType.t21:
							record = new CdatType21();
							record.header = datHeader;
							record.readFromStream(datStream);
							fileStatus.updateTime(((CdatType21)record).towCollect, ((CdatType21)record).week);
							break;
						case datType.t25:
							switch (datHeader.len2)
							{
								case 0:
									record = new CdatType25_0();
									break;
								case 2:
									record = new CdatType25_2();
									break;
								default:
									record = new CdatUnknown();
									break;
							}
							record.header = datHeader;
							record.readFromStream(datStream);
							break;
						case datType.t26:
							record = new CdatType26();
							record.header = datHeader;
							record.readFromStream(datStream);
							break;
						case datType.t27:
							record = new CdatType27();
							record.header = datHeader;
							record.readFromStream(datStream);
							// Type 27 updates both the measurement time and the current time from
							// its epoch header, using the same divide-by-1000 rounding as type 17.
							int tmeasRCVR = Convert.ToInt32(((CdatType27)record).epochHeader.tmeasRCVR / 1000.0);
							int week27 = ((CdatType27)record).epochHeader.week;
							fileStatus.updateMeasTime(tmeasRCVR, week27);
							fileStatus.updateTime(tmeasRCVR, week27);
							break;
						case datType.t28:
							// Types 28, 32 and 33 pick the class from m_buffer[4], the first byte
							// after the 4-byte header, instead of len2. Each recognised type 28 id
							// then sets the current time from its own week and time field.
							switch (m_buffer[4])
							{
								case 1:
									record = new CdatType28_1();
									record.header = datHeader;
									record.readFromStream(datStream);
									fileStatus.updateTime((int)((CdatType28_1)record).toe, ((CdatType28_1)record).week);
									break;
								case 2:
									record = new CdatType28_2();
									record.header = datHeader;
									record.readFromStream(datStream);
									fileStatus.updateTime((int)((CdatType28_2)record).towCollect, ((CdatType28_2)record).week);
									break;
								case 3:
									record = new CdatType28_3();
									record.header = datHeader;
									record.readFromStream(datStream);
									fileStatus.updateTime(((CdatType28_3)record).tow, ((CdatType28_3)record).week);
									break;
								case 4:
									record = new CdatType28_4();
									record.header = datHeader;
									record.readFromStream(datStream);
									fileStatus.updateTime(((CdatType28_4)record).tow, ((CdatType28_4)record).week);
									break;
								case 5:
									record = new CdatType28_5();
									record.header = datHeader;
									record.readFromStream(datStream);
									fileStatus.updateTime((int)((CdatType28_5)record).tow, ((CdatType28_5)record).week);
									break;
								case 11:
									record = new CdatType28_11();
									record.header = datHeader;
									record.readFromStream(datStream);
									fileStatus.updateTime((int)((CdatType28_11)record).tow, ((CdatType28_11)record).week);
									break;
								case 13:
									record = new CdatType28_13();
									record.header = datHeader;
									record.readFromStream(datStream);
									fileStatus.updateTime((int)((CdatType28_13)record).tow, ((CdatType28_13)record).week);
									break;
								case 14:
									record = new CdatType28_14();
									record.header = datHeader;
									record.readFromStream(datStream);
									fileStatus.updateTime((int)((CdatType28_14)record).tow_msg10, ((CdatType28_14)record).week);
									break;
								case 15:
									record = new CdatType28_15();
									record.header = datHeader;
									record.readFromStream(datStream);
									fileStatus.updateTime((int)((CdatType28_15)record).tow, ((CdatType28_15)record).week);
									break;
								case 16:
									record = new CdatType28_16();
									record.header = datHeader;
									record.readFromStream(datStream);
									fileStatus.updateTime((int)((CdatType28_16)record).tow_msg10, ((CdatType28_16)record).week);
									break;
								case 17:
									record = new CdatType28_17();
									record.header = datHeader;
									record.readFromStream(datStream);
									fileStatus.updateTime((int)((CdatType28_17)record).tow_msg10, ((CdatType28_17)record).week);
									break;
								default:
									record = new CdatUnknown();
									break;
							}
							break;
						case datType.t29:
							record = new CdatType29();
							record.header = datHeader;
							record.readFromStream(datStream);
							int tmeas29 = Convert.ToInt32(((CdatType29)record).tmeasRCVR / 1000.0);
							int week29 = ((CdatType29)record).gpsWeek;
							fileStatus.updateTime(tmeas29, week29);
							break;
						case datType.t30:
							switch (datHeader.len2)
							{
								case 0:
									record = new CdatType30_0();
									break;
								case 1:
									record = new CdatType30_1();
									break;
								case 2:
									record = new CdatType30_2();
									break;
								case 3:
									record = new CdatType30_3();
									break;
								default:
									record = new CdatUnknown();
									break;
							}
							record.header = datHeader;
							record.readFromStream(datStream);
							break;
						case datType.t32:
							// The recognised ids are 4 to 9 and 11 to 13. Any other id, including
							// 10, reads the body as CdatUnknown.
							id = m_buffer[4];
							if (id == (byte) 0x04)
							{
								record = new CdatType32_4();
								record.header = datHeader;
								record.readFromStream(datStream);
							}
							else if (id == (byte) 0x05)
							{
								record = new CdatType32_5();
								record.header = datHeader;
								record.readFromStream(datStream);
							}
							else if (id == (byte) 0x06)
							{
								record = new CdatType32_6();
								record.header = datHeader;
								record.readFromStream(datStream);
							}
							else if (id == (byte) 0x07)
							{
								record = new CdatType32_7();
								record.header = datHeader;
								record.readFromStream(datStream);
							}
							else if (id == (byte) 0x08)
							{
								record = new CdatType32_8();
								record.header = datHeader;
								record.readFromStream(datStream);
							}
							else if (id == (byte) 0x09)
							{
								record = new CdatType32_9();
								record.header = datHeader;
								record.readFromStream(datStream);
							}
							else if (id == (byte) 0x0B)
							{
								record = new CdatType32_11();
								record.header = datHeader;
								record.readFromStream(datStream);
							}
							else if (id == (byte) 0x0C)
							{
								record = new CdatType32_12();
								record.header = datHeader;
								record.readFromStream(datStream);
							}
							else if (id == (byte) 0x0D)
							{
								record = new CdatType32_13();
								record.header = datHeader;
								record.readFromStream(datStream);
							}
							else
							{
								record = new CdatUnknown();
								record.header = datHeader;
								record.readFromStream(datStream);
							}
							break;
						case datType.t33:
							// Only id 0x1E (30) has its own class.
							if (m_buffer[4] == (byte) 0x1E)
							{
								record = new CdatType33_30();
								record.header = datHeader;
								record.readFromStream(datStream);
							}
							else
							{
								record = new CdatUnknown();
								record.header = datHeader;
								record.readFromStream(datStream);
							}
							break;
						case datType.t40:
							record = new CdatType40();
							record.header = datHeader;
							record.readFromStream(datStream);
							break;
						// An unlisted type gets a CdatUnknown that carries the header but reads
						// nothing, so its record array stays empty. The frame is still skipped on
						// the next call through lastMessageSize.
						default:
							record = new CdatUnknown();
							record.header = datHeader;
							break;
					}     //end - switch (datHeader.recordType)

					// inRecord is replaced only when a frame was found; otherwise the caller's
					// object is left as it was.
					inRecord = record;

				} while (false);

			}   //end - if (foundBlock)

			else
			{
				// A call that finds no frame reports failure only once input has run out. Setting
				// blockSize to 0 means the next call shifts nothing.
				if(!haveInput)
					success = false;
				blockSize = 0;

			}
			lastMessageSize = blockSize;
			return success;

		}


		/// <summary>
		/// Writes through the record's own writeToStream. Any exception becomes an error message
		/// naming the exception and the file, and the method returns false instead of throwing.
		/// </summary>
		public bool writeRecord(CdatRecord outRecord)
		{
            try
            {
                outRecord.writeToStream(this.outputStream);
            }
            catch (Exception e)
            {
                string msg = "Error: CdatFile - ";
                msg += e.ToString();
                msg += ": ";
                msg += this.fileInfo.Name;
                msg += "\n";
                appendToErrorMessages(msg);
                return false;
            }
			return true;
		}


		/// <summary>
		/// First discards buffered bytes one at a time until m_buffer[0] holds the preamble. If the
		/// buffer empties, it reads single bytes from input into m_buffer[0] until one matches or
		/// readByte reports end of input, which also clears haveInput.
		/// </summary>
		protected bool findPreamble()
		{
			bool found = false;

			while (this.nBytesInBuffer > 0 && !found)
			{
				if (m_buffer[0] != preamble)
					this.leftShiftBuffer();
				else
					found = true;
			}
			while (!found && (haveInput = readByte(out m_buffer[0])))     //function returns false if EOF
			{
				found = m_buffer[0] == preamble;
			}
			// A preamble read straight from input sits in m_buffer[0] while the count is still 0,
			// so the count is raised to 1 to include it.
			if (found && this.nBytesInBuffer < 1)
				nBytesInBuffer = 1;     //didn't get shortened by leftShift

			return found;
		}


		/// <summary>
		/// Expects the preamble that findPreamble left at m_buffer[0]. It completes the header if
		/// only the preamble is buffered, reads the header to get the frame length, and appends the
		/// rest of the frame after the bytes already held.
		/// </summary>
		protected void processBlock()
		{
			int blockLength;
			BinaryReader reader;

			if (this.nBytesInBuffer < 1)
			{	//nBytesInBuffer is already 1 bytes from findPreamble - if 0, we didn't find a preamble
				string tempStr = "Warning: CdatFile - encountered bad block: ";
				tempStr += this.fileInfo.Name;
				tempStr += "\n";
				appendToWarningMessages(tempStr);
				return;     //EOF or other stream problem
			}
			if (this.nBytesInBuffer == 1)
			{
				// Reads the 3 remaining header bytes into m_buffer, starting at index 1.
				this.haveInput = readBytes(nBytesInHeader - this.nBytesInBuffer, ref m_buffer, nBytesInBuffer);
				if (this.haveInput)
					nBytesInBuffer = nBytesInHeader;
				else
				{
					string tempStr = "Warning: CdatFile - no input or EOF: ";
					tempStr += this.fileInfo.Name;
					tempStr += "\n";
					appendToWarningMessages(tempStr);
					return;
				}
			}
			reader = inBuffer();
			datHeader.readFromStream(reader);

			blockLength = datHeader.length();

			// No further read happens when the length is not above what is already buffered, for
			// example a header giving 4 or less. Example: with 4 bytes held and a length of 40, 36
			// more bytes are read at offset 4.
			if (blockLength > this.nBytesInBuffer)
			{
				this.haveInput = readBytes(blockLength - this.nBytesInBuffer, ref m_buffer, nBytesInBuffer);
				if (this.haveInput)
					nBytesInBuffer = blockLength;
			}

			// A short read leaves foundBlock false. The buffer is then shifted left, as
			// findPreamble does for non-matching bytes, so the next search starts past this
			// preamble.
			foundBlock = this.haveInput;


			if (!foundBlock)
				leftShiftBuffer();

		}


		public bool firstTimeCalled
		{
			get { return m_firstTimeCalled; }
			set { m_firstTimeCalled = value; }
		}


		public CdatHeader datHeader
		{
			get { return m_datHeader; }
			set { m_datHeader = value; }
		}


		private int lastMessageSize
		{
			get { return m_lastMessageSize; }
			set { m_lastMessageSize = value; }
		}


		private bool foundBlock
		{
			get { return m_foundBlock; }
			set { m_foundBlock = value; }
		}


		private datType recordType
		{
			get { return (datType) this.m_datHeader.recordType; }
		}


	}

}
