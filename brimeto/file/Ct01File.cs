/*
 * Decodes T01 input one byte at a time through a Ct01lib decoder and turns each record the decoder
 * yields into a typed DAT record object. readRecord feeds bytes to getRecordByByte until the
 * decoder reports a record. It then has m_t01Lib process that record and copy the raw DAT bytes
 * into m_buffer, parses the DAT header from the buffer, and picks a record class from the record
 * type and a sub-type. Many record types pass their time of week and week to fileStatus, and later
 * records read fileStatus.currentWeek, so the week a record gets depends on the records read
 * before it. Between calls the instance keeps the decoder state, a flag for records still cached
 * in the decoder, and the length of the last record left in m_buffer.
 */
using System;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using System.Reflection;
using brimeto.t01lib;

namespace brimeto.file
{
	/// <summary>
	/// Each call to readRecord returns at most one DAT record; the state that spans calls lives in
	/// the fields at the end of the class, and writeRecord only logs an error and returns false.
	/// </summary>
	public class Ct01File : CbrimetoFile
	{
		public Ct01File():base()
		{
			// Every constructor assigns the static m_LocRM, so each new instance replaces the
			// manager shared by all instances; in this class only writeRecord reads it.
			m_LocRM = new System.Resources.ResourceManager("brimeto.convertToRinex.convertToRinexProjectStrings", System.Reflection.Assembly.GetExecutingAssembly());
		}
		public Ct01File(String pathName,FileMode mode):base(pathName,mode)
		{
			m_LocRM = new System.Resources.ResourceManager("brimeto.convertToRinex.convertToRinexProjectStrings", System.Reflection.Assembly.GetExecutingAssembly());
		}
		public Ct01File(FileInfo info,FileMode mode):base(info,mode)
		{
			m_LocRM = new System.Resources.ResourceManager("brimeto.convertToRinex.convertToRinexProjectStrings", System.Reflection.Assembly.GetExecutingAssembly());
		}

		/// <summary>
		/// The finalizer passes false, so m_t01Lib and m_datHeader are left alone and only the base
		/// class cleanup runs; those two are disposed only on the Dispose(true) path.
		/// </summary>
		~Ct01File()
		{
			Dispose(false);
		}

		protected override void Dispose(bool disposing)
		{
			// The finally block makes base.Dispose run even when disposing a member throws, and
			// also on every repeated call after m_disposed is set.
			try
			{
				if (!m_disposed)
				{
					if (disposing)
					{
						// Dispose of resources held by this instance.
						m_t01Lib.Dispose();
						m_datHeader.Dispose();
					}

					// Indicate that the instance has been disposed.
					m_disposed = true;
				}
			}
			finally
			{
				// Dispose of unmanaged resources held by base class
				base.Dispose(disposing);
			}
		}
		/// <summary>
		/// Read a record, return the raw data.
		/// </summary>
		public override bool readRecord(ref CdatRecord inRecord)
		{
			// retVal turns false only when the input runs out without a block; a timeout leaves by
			// exception instead.
			bool retVal = true;
			byte inByte;
			Ct01lib.errors errorCode = default(Ct01lib.errors);

			// The previous record's bytes are zeroed before a new one is copied in at offset 0, so
			// a shorter record cannot leave stale bytes behind it; after a 40-byte record followed
			// by a 20-byte one, bytes 20 to 39 read as zero.
			if (lastMessageSize > 0)
			{	//	clear the old buffer to make sure we have good lengths
				Array.Clear(m_buffer,0,lastMessageSize);
				lastMessageSize = 0;
			}
			// With records still cached in the decoder, no byte is taken from the file: a 0 byte
			// stands in and haveInput is forced true, so the loop runs at least once with useCache
			// 0.
			if (!m_t01HasCachedRecords)
			{
				haveInput = readByte(out inByte);
			}
			else
			{
				haveInput = true;
				inByte = 0;
			}
			System.TimeSpan ts;
			// start marks the beginning of this call for the time limit checked after each further
			// byte.
			DateTime start = System.DateTime.Now;
			DateTime now = System.DateTime.Now;
			foundBlock = false;
			// Each pass hands one byte to the decoder; the loop ends by break once a block is
			// found or records remain cached, when haveInput turns false, or by exception on
			// timeout.
			while (!foundBlock & retVal & haveInput)
			{
				// useCache is 1 for an ordinary file byte and 0 on a pass made while the decoder
				// has reported cached records.
				byte useCache = 1;
				byte recordsLeft = 0;
				if (m_t01HasCachedRecords)
				{
					useCache = 0;
				}
				// A positive result is a record index to process, a negative one is a decoder
				// error described by errorCode and logged, and zero leads to no action, so the
				// next byte is read.
				short zeroBasedDatIndex = getRecordByByte(inByte,ref errorCode,useCache,ref recordsLeft);
				// Any nonzero recordsLeft raises the cached flag at once, so even a pass that
				// yields no block ends the loop below.
				if (recordsLeft != 0)
				{
					m_t01HasCachedRecords = true;
				}
				if (zeroBasedDatIndex > 0)
				{
					short datRecord = 0;
					// processT01Record returns the DAT length and sets datRecord; a zero length or
					// a datRecord of 35 skips retrieval, and a datRecord of 35 also skips the
					// warning.
					ushort datLength = m_t01Lib.processT01Record(zeroBasedDatIndex, ref datRecord, ref errorCode);
					if (datLength > 0 && datRecord != 35)
					{
						// Records whose length reaches maxBufferSize are reported and skipped
						// instead of being copied into m_buffer.
						if (datLength < maxBufferSize)
						{
							byte[] rawDATrecord = new byte[datLength];
							// foundBlock becomes true only through a successful retrieveDATRecord;
							// it ends the loop and selects the parsing branch below.
							foundBlock = m_t01Lib.retrieveDATRecord(datRecord, ref rawDATrecord, ref errorCode);
							if (foundBlock)
							{
								// lastMessageSize tells the next call how many bytes of m_buffer
								// to clear.
								rawDATrecord.CopyTo(m_buffer,0);
								lastMessageSize = datLength;
							}
							else if (zeroBasedDatIndex != 35)
							{	// suppress warning if end of block
								string outVar = String.Format("DAT Record = {0}, error = {1}",datRecord,errorCode);
								appendToWarningMessages(outVar);
							}
						}
						else
						{
							string outVar = String.Format("DAT Record = {0}, length greater than expected = {1}", datRecord, datLength);
							appendToWarningMessages(outVar);
						}
					}
					else
					{
						if (datRecord != 35)
						{	// suppress some warnings
							string outVar = String.Format("T01 Record = {0}, error = {1}",zeroBasedDatIndex,errorCode);
							appendToWarningMessages(outVar);
						}
					}
				}
				else if (zeroBasedDatIndex < 0)
				{
					string outVar = String.Format("T01 Error = {0}",errorCode);
					appendToWarningMessages(outVar);
				}
				// After a found block, or while records are cached, the loop stops and the cached
				// flag is set from this pass's recordsLeft, so the next call knows whether to
				// query the decoder again before reading more bytes. A pass with cached records
				// but no block thus returns true with a CdatUnknown.
				if (foundBlock || m_t01HasCachedRecords)
				{
					if (recordsLeft != 0)
					{
						m_t01HasCachedRecords = true;
					}
					else
					{
						m_t01HasCachedRecords = false;
					}
					break;
				}
				else
				{
					haveInput = readByte(out inByte);
					// The limit covers the whole call, not one byte: once more than 0.5 minutes
					// (30 seconds) have passed since start without a block, the error is logged
					// and an exception is thrown.
					ts = System.DateTime.Now - start;
					if (ts.TotalMinutes > 0.5)
					{
						string outVar = "File reading times out";
						appendToErrorMessages(outVar);
						throw new Exception(outVar);
					}
				}
			}
			if (foundBlock)
			{
				// The header is parsed from the start of the copied record, and the same reader
				// then goes on into the record body, so each record class reads from just past the
				// header.
				BinaryReader newStream = inBuffer();
				datHeader.readFromStream(newStream);

				CdatRecord returnRecord;
				// Most types choose their class by datHeader.len2, while types 28, 32 and 33 look
				// at byte 4 of m_buffer; an unrecognized type or sub-type becomes CdatUnknown,
				// which still reads from the stream.
				switch ((datType)datHeader.recordType)
				{
					case datType.t03:
					{
						// Like every other type, this record is given datHeader before
						// reading.
						returnRecord = new CdatType03();
						returnRecord.header = datHeader;
						returnRecord.readFromStream(newStream);
						break;
					}
					case datType.t05:
					{
						switch (datHeader.len2)
						{
							case 0: returnRecord = new CdatType05_0();
								break;
							case 2: returnRecord = new CdatType05_2();
								break;
							default: returnRecord = new CdatUnknown();
								break;
						}
						returnRecord.header = datHeader;
						returnRecord.readFromStream(newStream);
						break;
					}
					case datType.t11:
					{
						returnRecord = new CdatType11();
						returnRecord.header = datHeader;
						returnRecord.readFromStream(newStream);
						break;
					}
					case datType.t12:
					{
						returnRecord = new CdatType12();
						returnRecord.header = datHeader;
						returnRecord.readFromStream(newStream);
						break;
					}
					case datType.t15:
					{
						returnRecord = new CdatType15();
						returnRecord.header = datHeader;
						returnRecord.readFromStream(newStream);
						break;
					}
					case datType.t16:
					{
						switch (datHeader.len2)
						{
							case 3: returnRecord = new CdatType16_3();
								break;
							case 27: returnRecord = new CdatType16_27();
								break;
							case 29: returnRecord = new CdatType16_29();
								break;
							case 30: returnRecord = new CdatType16_30();
								break;
							case 31: returnRecord = new CdatType16_31();
								break;
							case 43: returnRecord = new CdatType16_43();
								break;
							case 199: returnRecord = new CdatType16_199();
								break;
							// For sub-type 254 both week fields are set from
							// fileStatus.currentWeek before readFromStream runs.
							case 254: returnRecord = new CdatType16_254();
									  ((CdatType16_254)returnRecord).gpsWeek =
										  ((CdatType16_254)returnRecord).tiltGPSWeek = fileStatus.currentWeek;
								break;
							default: returnRecord = new CdatUnknown();
								break;
						}
						returnRecord.header = datHeader;
						// Any failure while reading a type 16 record is rethrown as a plain
						// Exception carrying only the message, so callers see neither the original
						// exception type nor its stack trace.
						try
						{
							returnRecord.readFromStream(newStream);
						}
						catch (Exception ex)
						{
							throw new Exception(ex.Message);
						}
						break;
					}
					case datType.t17:
					{
						returnRecord = new CdatType17();
						returnRecord.header = datHeader;
						returnRecord.readFromStream(newStream);
						// tmeasRCVR divided by 1000 becomes the time of week, e.g. 345600000 gives
						// 345600. processWeek receives the previous time of week and week plus
						// this value, and its result is both stored in the record and passed to
						// updateMeasTime, which runs afterwards, so the week is derived from the
						// state left by earlier records.
						int adjTOW = Convert.ToInt32(((CdatType17)returnRecord).tmeasRCVR / 1000);
						((CdatType17)returnRecord).gpsWeek = fileStatus.processWeek(fileStatus.currentTimeOfWeek, fileStatus.currentWeek, adjTOW);
						fileStatus.updateMeasTime(adjTOW, ((CdatType17)returnRecord).gpsWeek);
						break;
					}
					case datType.t19:
					{
						switch (datHeader.len2)
						{
							case 0: returnRecord = new CdatType19_0();
								// The week is copied only when currentWeek lies between 1 and
								// 9998, which also keeps Convert.ToUInt16 in range; otherwise the
								// record keeps its own value.
								if (fileStatus.currentWeek > 0 && fileStatus.currentWeek < 9999)
								{
									((CdatType19_0)returnRecord).gpsWeek = Convert.ToUInt16(fileStatus.currentWeek);
								}
								break;
							case 3: returnRecord = new CdatType19_3();
								break;
							case 5: returnRecord = new CdatType19_5();
								break;
							case 6: returnRecord = new CdatType19_6();
								if (fileStatus.currentWeek > 0 && fileStatus.currentWeek < 9999)
								{
									((CdatType19_6)returnRecord).gpsWeek = Convert.ToUInt16(fileStatus.currentWeek);
								}
								break;
							case 7: returnRecord = new CdatType19_7();
								if (fileStatus.currentWeek > 0 && fileStatus.currentWeek < 9999)
								{
									((CdatType19_7)returnRecord).gpsWeek = Convert.ToUInt16(fileStatus.currentWeek);
								}
								break;
							case 8: returnRecord = new CdatType19_8();
								break;
							default: returnRecord = new CdatUnknown();
								break;
						}
						returnRecord.header = datHeader;
						returnRecord.readFromStream(newStream);
						// len2 5 always created a CdatType19_5 above, so the casts here match; its
						// time of week and week go to fileStatus.updateTime.
						if ((int)datHeader.len2 == 5)
						{
							int adjTOW = Convert.ToInt32(((CdatType19_5)returnRecord).gpsTimeOfWeek);
							int adjWeek = ((CdatType19_5)returnRecord).gpsWeek;
							fileStatus.updateTime(adjTOW, adjWeek);
						}
						break;
					}
					case datType.t20:
					{
						if ((int)datHeader.len2 == 0)
						{
							returnRecord = new CdatType20_0();
						}
						else if ((int)datHeader.len2 == 1)
						{
							returnRecord = new CdatType20_1();
						}
						else
						{
							returnRecord = new CdatUnknown();
						}
						returnRecord.header = datHeader;
						returnRecord.readFromStream(newStream);
						break;
					}
					case datType.t21:
					{
						returnRecord = new CdatType21();
						returnRecord.header = datHeader;
						returnRecord.readFromStream(newStream);
						fileStatus.updateTime(((CdatType21)returnRecord).towCollect, ((CdatType21)returnRecord).week);
						break;
					}
					case datType.t25:
					{
						switch (datHeader.len2)
						{
							case 0: returnRecord = new CdatType25_0();
								break;
							case 2: returnRecord = new CdatType25_2();
								break;
							default: returnRecord = new CdatUnknown();
								break;
						}
						returnRecord.header = datHeader;
						returnRecord.readFromStream(newStream);
						break;
					}
					case datType.t26:
					{
						returnRecord = new CdatType26();
						returnRecord.header = datHeader;
						returnRecord.readFromStream(newStream);
						break;
					}
					case datType.t27:
					{
						returnRecord = new CdatType27();
						returnRecord.header = datHeader;
						returnRecord.readFromStream(newStream);
						// Type 27 takes time of week and week from its epoch header and updates
						// only the measurement time.
						int adjTOW = Convert.ToInt32(((CdatType27)returnRecord).epochHeader.tmeasRCVR / 1000);
						int adjWeek = ((CdatType27)returnRecord).epochHeader.week;
						fileStatus.updateMeasTime(adjTOW, adjWeek);
						break;
					}
					case datType.t28:
					{
						// For type 28 the sub-type comes from byte 4 of m_buffer, the fifth byte
						// of the raw record, not from datHeader.len2. Each known sub-type then
						// reports its time and week to fileStatus.updateTime: sub-type 1 uses toe,
						// sub-type 2 uses towCollect, and sub-types 14, 16 and 17 use tow_msg10.
						byte subRecord = m_buffer[4];
						if (subRecord == 1)
						{
							returnRecord = new CdatType28_1();
							returnRecord.header = datHeader;
							returnRecord.readFromStream(newStream);
							fileStatus.updateTime((int)((CdatType28_1)returnRecord).toe,((CdatType28_1)returnRecord).week);
						}
						else if (subRecord == 3)
						{
							returnRecord = new CdatType28_3();
							returnRecord.header = datHeader;
							returnRecord.readFromStream(newStream);
							fileStatus.updateTime(((CdatType28_3)returnRecord).tow, ((CdatType28_3)returnRecord).week);
						}
						else if (subRecord == 4)
						{
							returnRecord = new CdatType28_4();
							returnRecord.header = datHeader;
							returnRecord.readFromStream(newStream);
							fileStatus.updateTime(((CdatType28_4)returnRecord).tow, ((CdatType28_4)returnRecord).week);
						}
						else if (subRecord == 5)
						{
							returnRecord = new CdatType28_5();
							returnRecord.header = datHeader;
							returnRecord.readFromStream(newStream);
							fileStatus.updateTime((int)((CdatType28_5)returnRecord).tow, ((CdatType28_5)returnRecord).week);
						}
						else if (subRecord == 11)
						{
							returnRecord = new CdatType28_11();
							returnRecord.header = datHeader;
							returnRecord.readFromStream(newStream);
							fileStatus.updateTime((int)((CdatType28_11)returnRecord).tow, ((CdatType28_11)returnRecord).week);
						}
						else if (subRecord == 13)
						{
							returnRecord = new CdatType28_13();
							returnRecord.header = datHeader;
							returnRecord.readFromStream(newStream);
							fileStatus.updateTime((int)((CdatType28_13)returnRecord).tow, ((CdatType28_13)returnRecord).week);
						}
						else if (subRecord == 14)
						{
							returnRecord = new CdatType28_14();
							returnRecord.header = datHeader;
							returnRecord.readFromStream(newStream);
							fileStatus.updateTime((int)((CdatType28_14)returnRecord).tow_msg10, ((CdatType28_14)returnRecord).week);
						}
						else if (subRecord == 15)
						{
							returnRecord = new CdatType28_15();
							returnRecord.header = datHeader;
							returnRecord.readFromStream(newStream);
							fileStatus.updateTime((int)((CdatType28_15)returnRecord).tow, ((CdatType28_15)returnRecord).week);
						}
						else if (subRecord == 16)
						{
							returnRecord = new CdatType28_16();
							returnRecord.header = datHeader;
							returnRecord.readFromStream(newStream);
							fileStatus.updateTime((int)((CdatType28_16)returnRecord).tow_msg10, ((CdatType28_16)returnRecord).week);
						}
						else if (subRecord == 17)
						{
							returnRecord = new CdatType28_17();
							returnRecord.header = datHeader;
							returnRecord.readFromStream(newStream);
							fileStatus.updateTime((int)((CdatType28_17)returnRecord).tow_msg10, ((CdatType28_17)returnRecord).week);
						}
						else if (subRecord == 2)
						{
							returnRecord = new CdatType28_2();
							returnRecord.header = datHeader;
							returnRecord.readFromStream(newStream);
							fileStatus.updateTime((int)((CdatType28_2)returnRecord).towCollect, ((CdatType28_2)returnRecord).week);
						}
						else
						{
							returnRecord = new CdatUnknown();
							returnRecord.header = datHeader;
							returnRecord.readFromStream(newStream);
						}
						break;
					}
					case datType.t29:
					{
						returnRecord = new CdatType29();
						returnRecord.header = datHeader;
						returnRecord.readFromStream(newStream);
						// Type 29 updates fileStatus through updateTime, not updateMeasTime.
						int adjTOW = Convert.ToInt32(((CdatType29)returnRecord).tmeasRCVR / 1000);
						int adjWeek = ((CdatType29)returnRecord).gpsWeek;
						fileStatus.updateTime(adjTOW, adjWeek);
						break;
					}
					case datType.t30:
					{
						switch (datHeader.len2)
						{
							case 0: returnRecord = new CdatType30_0();
								break;
							case 1: returnRecord = new CdatType30_1();
								break;
							case 2: returnRecord = new CdatType30_2();
								break;
							case 3: returnRecord = new CdatType30_3();
								break;
							default: returnRecord = new CdatUnknown();
								break;
						}
						returnRecord.header = datHeader;
						returnRecord.readFromStream(newStream);
						break;
					}
					case datType.t32:
					{
						// Type 32 also takes its sub-type from byte 4 of m_buffer, but updates no
						// time in fileStatus.
						byte subRecord = m_buffer[4];
						if (subRecord == 4)
						{
							returnRecord = new CdatType32_4();
							returnRecord.header = datHeader;
							returnRecord.readFromStream(newStream);
						}
						else if (subRecord == 5)
						{
							returnRecord = new CdatType32_5();
							returnRecord.header = datHeader;
							returnRecord.readFromStream(newStream);
						}
						else if (subRecord == 6)
						{
							returnRecord = new CdatType32_6();
							returnRecord.header = datHeader;
							returnRecord.readFromStream(newStream);
						}
						else if (subRecord == 7)
						{
							returnRecord = new CdatType32_7();
							returnRecord.header = datHeader;
							returnRecord.readFromStream(newStream);
						}
						else if (subRecord == 8)
						{
							returnRecord = new CdatType32_8();
							returnRecord.header = datHeader;
							returnRecord.readFromStream(newStream);
						}
						else if (subRecord == 9)
						{
							returnRecord = new CdatType32_9();
							returnRecord.header = datHeader;
							returnRecord.readFromStream(newStream);
						}
						else if (subRecord == 11)
						{
							returnRecord = new CdatType32_11();
							returnRecord.header = datHeader;
							returnRecord.readFromStream(newStream);
						}
						else if (subRecord == 12)
						{
							returnRecord = new CdatType32_12();
							returnRecord.header = datHeader;
							returnRecord.readFromStream(newStream);
						}
						else if (subRecord == 13)
						{
							returnRecord = new CdatType32_13();
							returnRecord.header = datHeader;
							returnRecord.readFromStream(newStream);
						}
						else
						{	// subRecord == 1 or 2 or null
							returnRecord = new CdatUnknown();
							returnRecord.header = datHeader;
							returnRecord.readFromStream(newStream);
						}
						break;
					}
					case datType.t33:
					{
						// Type 33 likewise tests byte 4 of m_buffer.
						if (m_buffer[4] == 30)
						{	// only good sub-record to process
							returnRecord = new CdatType33_30();
							returnRecord.header = datHeader;
							returnRecord.readFromStream(newStream);
						}
						else
						{
							returnRecord = new CdatUnknown();
							returnRecord.header = datHeader;
							returnRecord.readFromStream(newStream);
						}
						break;
					}
					case datType.t40:
					{
						returnRecord = new CdatType40();
						returnRecord.header = datHeader;
						returnRecord.readFromStream(newStream);
						break;
					}
					default:
					{
						returnRecord = new CdatUnknown();
						returnRecord.header = datHeader;
						returnRecord.readFromStream(newStream);
						break;
					}
				}
				inRecord = returnRecord;
			}
			else
			{
				// Without a block the caller still gets a new CdatUnknown, and false is returned
				// only when haveInput has gone false.
				inRecord = new CdatUnknown();
				if (!haveInput)
				{
					retVal = false;
				}
			}
			return retVal;
		}
		/// <summary>
		/// The exception is thrown and caught inside this method, so the resource message is logged
		/// with the file name and false is returned; nothing is written.
		/// </summary>
		public bool writeRecord(CdatRecord outRecord)
		{
			try
			{
				throw new Exception(m_LocRM.GetString("strErrWriteRecordNoImplemented"));
			}
			catch (Exception e)
			{
				String outVar = "Error: Ct01File - ";
				outVar += e.ToString();
				outVar += ": ";
				outVar += fileInfo.Name;
				outVar += "\n";
				appendToErrorMessages(outVar);
			}
			return false;
		}


		/// <summary>
		/// Completes a DAT record in m_buffer from the file: with one byte buffered it reads 3 more
		/// to fill the 4-byte header, takes the full length from datHeader.length() and reads what
		/// is missing. For a length of 20 with 4 bytes buffered it reads 16 more at offset 4.
		/// </summary>
		protected void processBlock()
		{
			int numBytesToProcess;

			//	check if first char = 0
			if ((int)nBytesInBuffer < 1)
			{	//	this is a bad thing, no dat, but what else would we do?
				String outVar = "Warning: Ct01File - encountered bad block: ";
				outVar += fileInfo.Name;
				outVar += "\n";
				appendToWarningMessages(outVar);
				return;
			}
			//	check if high bit is set to distinguish between tcom and dat record type
			if ((int)nBytesInBuffer == 1)
			{	//	high byte not read yet since the first char was 0, so read it
				haveInput = readBytes(3,ref m_buffer,1);
				if (haveInput)
				{
					nBytesInBuffer = 4;
				}
				else
				{
					String outVar = "Warning: Ct01File - no input or EOF: ";
					outVar += fileInfo.Name;
					outVar += "\n";
					appendToWarningMessages(outVar);
					return;
				}
			}
			BinaryReader newStream = inBuffer();
			datHeader.readFromStream(newStream);

			numBytesToProcess = datHeader.length();
			if (numBytesToProcess > (int)nBytesInBuffer)
			{	// need to look for another half of the record
				// The read starts at offset nBytesInBuffer, so it appends after the bytes already
				// held.
				haveInput = readBytes(numBytesToProcess - (int)nBytesInBuffer,ref m_buffer, nBytesInBuffer);
				if (haveInput)
				{
					nBytesInBuffer = numBytesToProcess;
				}
			}
			// foundBlock depends only on whether the reads succeeded; when it is false the
			// buffered bytes are shifted left.
			foundBlock = haveInput;
			if (!foundBlock)
			{
				leftShiftBuffer();
			}
		}

		/// <summary>
		/// Feeds one byte to the decoder. A T01 file may leave records cached (recordsLeft).
		/// </summary>
		protected virtual short getRecordByByte(byte inByte, ref Ct01lib.errors errorCode, byte useCache, ref byte recordsLeft)
		{
			// Virtual, so a derived class can change how a byte reaches the decoder while
			// readRecord keeps its handling of the returned index, errorCode and recordsLeft.
			return m_t01Lib.getT01RecordByByte(inByte,ref errorCode,useCache,ref recordsLeft);
		}

		/// <summary>
		/// Resetting the decoder together with the base position keeps decoder state in step with
		/// where reading resumes.
		/// </summary>
		protected override void rewind()
		{
			base.rewind();
			m_t01Lib.resetDecoder();
		}

		public CdatHeader datHeader
		{
			get { return m_datHeader; }
			set { m_datHeader = value; }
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

		private bool t01HasCachedRecords
		{
			get { return m_t01HasCachedRecords; }
			set { m_t01HasCachedRecords = value; }
		}


		/// <summary>
		/// Casts the header's raw type to datType, as readRecord does.
		/// </summary>
		private datType recordType
		{
			get { return (datType)m_datHeader.recordType; }
		}

		private const byte preamble = (byte)0x74; 
		private const int nBytesInHeader = 4;

		/// <summary>
		/// Protected so a derived class overriding getRecordByByte can reach the same decoder; it
		/// holds decoding state across readRecord calls.
		/// </summary>
		protected Ct01lib m_t01Lib = new Ct01lib(false);
		private CdatHeader m_datHeader = new CdatHeader();
		private bool m_firstTimeCalled = true;
		private bool m_foundBlock;
		private int m_lastMessageSize;
		/// <summary>
		/// True between calls while the decoder last reported records left; readRecord then skips
		/// reading a byte on its next call.
		/// </summary>
		private bool m_t01HasCachedRecords;
		private bool m_disposed;

		/// <summary>
		/// Public and static, so every instance, and code outside the class, shares the one manager
		/// that the latest constructor assigned.
		/// </summary>
		public static ResourceManager m_LocRM;
	}
}
