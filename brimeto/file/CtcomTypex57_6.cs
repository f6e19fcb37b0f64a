/*
 * Decodes one binary measurement epoch of subtype 6 from the message bytes in `data`, then
 * optionally converts it into a `CdatType17` or a `CdatType27`. The outer `decodeData` gets a
 * start offset from the base class and passes `data` and a running offset through the nested
 * decoders in stream order: epoch header, optional system time offsets, then one measurement per
 * SV. Each measurement is a header followed by its blocks. Each decoder returns the offset just
 * past what it read, so the calls must follow the byte order. After decoding, `epochHeader.nSVs`
 * holds only the count of antenna-0 measurements packed at the front of `measurement`, and both
 * converters rely on that count. Every `encodeData` throws.
 */
using System;
using System.Linq;
using System.Text;

namespace brimeto.file
{
/// <summary>
/// Provides the decoding and storage requirements for message Subtype 6 on message Type 57
/// </summary>
	public class CtcomTypex57_6 : CtcomTypex57
	{
		private Cx57_6epochHeader m_epochHeader = new Cx57_6epochHeader();
		private Cx57_6sysOffsets m_sysOffsets = new Cx57_6sysOffsets();
		/// <summary>
		/// Starts empty. After a decode, only the first `epochHeader.nSVs` entries are meaningful;
		/// the array itself may be longer.
		/// </summary>
		private Cx57_6measurement[] m_measurement = new Cx57_6measurement[0];
		
		/// <summary>
		/// Set subtype to 6 when initiated
		/// </summary>
		public CtcomTypex57_6()
		{
			this.subType = 6;
		}

		internal override uint decodeData()
		{
			// The base class supplies the offset where this subtype's payload begins. When
			// `partialSet` is true, nothing here is parsed and that offset is returned unchanged.
			uint start = base.decodeData();

			if (!this.partialSet) {
				start = this.m_epochHeader.decodeData(this.data, start);

				// The system offsets block is present only when bit 0x20 of `epochFlags` is set.
				// Without it, `m_sysOffsets` keeps whatever it held before.
				if ((this.m_epochHeader.epochFlags & 32) != 0) {
					start = this.m_sysOffsets.decodeData(this.data, start);
				}

				// Every record must be decoded to advance the offset past it, even records that
				// are later dropped, so a scratch array holds all of them.
				Cx57_6measurement[] measurements = new Cx57_6measurement[0];
				
				Array.Resize(ref measurements, (int)this.m_epochHeader.nSVs );
				// This is sized to the full decoded count as an upper bound. `Array.Resize` keeps
				// existing elements, so slots past the final count may be null or hold objects
				// from an earlier decode.
				Array.Resize(ref this.m_measurement, (int)this.m_epochHeader.nSVs);

				byte goodMeasurements = 0;

				// Example: nSVs 3 with antenna numbers 0, 1, 0 gives `m_measurement[0]` = the
				// first record and `[1]` = the third. `nSVs` then becomes 2.
				for (int i = 0; i < this.m_epochHeader.nSVs; i++) {
					if(measurements[i]== null) measurements[i] = new Cx57_6measurement();
					start = measurements[i].decodeData(this.data, start);
					
					/* Only want the measurements from the 'main' antenna and not the real time kinematics */
					if (measurements[i].header.antennaNumber == 0) {
						if (this.m_measurement[goodMeasurements]== null) this.m_measurement[goodMeasurements] = new Cx57_6measurement();
						this.m_measurement[goodMeasurements] =measurements[i];
						goodMeasurements++;
					}
				}
				// This overwrites the decoded count with the kept count, and it can become 0. Both
				// converters read this value, not the array length.
				this.m_epochHeader.nSVs = goodMeasurements;
			}
			return start;
		}

		internal override uint encodeData()
		{
			// Encoding is not supported for this subtype. The call throws
			// `InvalidOperationException` with a localized message.
			throw new InvalidOperationException(m_LocRM.GetString("strMethodNotImplemented"));
		}

		/// <summary>
		/// Convert the type57_6 into a type17. May loose all sorts of useful measurements!
		/// </summary>
		/// <returns></returns>
		public CdatType17 ToDatType17() {
			// Copies the epoch time and clock offset, then copies only measurements whose `svType`
			// is 0. `nMeasurementSets` is both the write index and the final count.
			CdatType17 type17 = new CdatType17();
			type17.tmeasRCVR = this.m_epochHeader.tmeasRCVR;
			type17.clockOffset = this.m_epochHeader.clockOffset;
			type17.nMeasurementSets = 0;

			// This allocates room for every kept measurement, but only the first
			// `nMeasurementSets` entries are filled. Entries with other `svType` values are
			// skipped.
			type17.svMeasResize(this.m_epochHeader.nSVs);
			
			for (uint i = 0; i < this.m_epochHeader.nSVs; i++) {
				if (this.m_measurement[i].header.svType == 0) {
					type17.svMeas[type17.nMeasurementSets].prn = this.m_measurement[i].header.prn;
					type17.svMeas[type17.nMeasurementSets].elevationDeg = Convert.ToInt16(this.m_measurement[i].header.elevation);
					type17.svMeas[type17.nMeasurementSets].azimuthDeg = Convert.ToInt16(this.m_measurement[i].header.azimuth);
					type17.svMeas[type17.nMeasurementSets].flags1 = 0;
					type17.svMeas[type17.nMeasurementSets].flags2 = 0;
					type17.svMeas[type17.nMeasurementSets].flagStatus = 0;
					// Blocks are read in stored order. A type 0 block fills the L1 fields and a
					// type 1 block fills the L2 fields; other block types only reach the per-block
					// status lines below.
					for (uint j = 0; j < this.m_measurement[i].header.nBlocks; j++) {
						if (this.m_measurement[i].block[j].blockType == 0) {
							// The stored SNR is divided by 10, so raw 452 becomes 45.2.
							type17.svMeas[type17.nMeasurementSets].snCountsL1 = this.m_measurement[i].block[j].snr / 10.0;
							type17.svMeas[type17.nMeasurementSets].pseudorange = this.m_measurement[i].block[j].pseudorange;
							type17.svMeas[type17.nMeasurementSets].phaseL1 = this.m_measurement[i].block[j].phase;
							type17.svMeas[type17.nMeasurementSets].doppler = 0;
							type17.svMeas[type17.nMeasurementSets].lidcpr = 0;
							// Bit 64 marks that L1 data was filled for this entry. The type 1
							// branch below tests it, so L2 data is taken only after a type 0 block
							// has appeared earlier in the same measurement.
							type17.svMeas[type17.nMeasurementSets].flags1 |= 64;
							type17.svMeas[type17.nMeasurementSets].flags1 |= 128;
							// Measurement flag bits map as 8→2, 64→8 and 32→16 in `flags1`, and
							// bit 4 of `svFlags` maps to bit 8 of `flags2`.
							if ((this.m_measurement[i].block[j].measurementFlags & 8) != 0) {
								type17.svMeas[type17.nMeasurementSets].flags1 |= 2;
							}
							if ((this.m_measurement[i].block[j].measurementFlags & 64) != 0) {
								type17.svMeas[type17.nMeasurementSets].flags1 |= 8;
							}
							if ((this.m_measurement[i].block[j].measurementFlags & 32) != 0) {
								type17.svMeas[type17.nMeasurementSets].flags1 |= 16;
							}
							if ((this.m_measurement[i].header.svFlags & 4) != 0) {
								type17.svMeas[type17.nMeasurementSets].flags2 |= 8;
							}
							// Track type 0 clears bit 1 of `flags2` and track type 1 sets it; any
							// other track type leaves it as it is.
							if (this.m_measurement[i].block[j].trackType == 0) {
								type17.svMeas[type17.nMeasurementSets].flags2 &= 0xfe;
							}
							if (this.m_measurement[i].block[j].trackType == 1) {
								type17.svMeas[type17.nMeasurementSets].flags2 |= 1;
							}
						}
						if (this.m_measurement[i].block[j].blockType == 1 && (type17.svMeas[type17.nMeasurementSets].flags1 & 64) != 0) {
							type17.svMeas[type17.nMeasurementSets].snCountsL2 = this.m_measurement[i].block[j].snr / 10.0;
							type17.svMeas[type17.nMeasurementSets].phaseL2 = this.m_measurement[i].block[j].phase;
							// For a block after the first, `pseudorange` holds the difference
							// decoded by `Cx57_6measurementBlock.decodeData`, not an absolute
							// range.
							type17.svMeas[type17.nMeasurementSets].pCodeL2minusCcodeL1 = this.m_measurement[i].block[j].pseudorange;
							type17.svMeas[type17.nMeasurementSets].flags1 |= 1;
							type17.svMeas[type17.nMeasurementSets].flags1 |= 32;
							// In the L2 branch, measurement flag bit 8 maps to `flags1` bit 4
							// instead of bit 2. The other flag mappings match the L1 branch.
							if ((this.m_measurement[i].block[j].measurementFlags & 8) != 0) {
								type17.svMeas[type17.nMeasurementSets].flags1 |= 4;
							}
							if ((this.m_measurement[i].block[j].measurementFlags & 64) != 0) {
								type17.svMeas[type17.nMeasurementSets].flags1 |= 8;
							}
							if ((this.m_measurement[i].block[j].measurementFlags & 32) != 0) {
								type17.svMeas[type17.nMeasurementSets].flags1 |= 16;
							}
							if ((this.m_measurement[i].header.svFlags & 4) != 0) {
								type17.svMeas[type17.nMeasurementSets].flags2 |= 8;
							}
							// Track types 0 and 2 clear bit 2 of `flags2`, types 1 and 9 set it,
							// and types 2 and 9 also set bit 4.
							if (this.m_measurement[i].block[j].trackType == 0) {
								type17.svMeas[type17.nMeasurementSets].flags2 &= 0xfd;
							}				
							else if (this.m_measurement[i].block[j].trackType == 2) {
								type17.svMeas[type17.nMeasurementSets].flags2 &= 0xfd;
								type17.svMeas[type17.nMeasurementSets].flags2 |= 4;
							}
							else if (this.m_measurement[i].block[j].trackType == 1) {
								type17.svMeas[type17.nMeasurementSets].flags2 |= 2;
							}
							else if (this.m_measurement[i].block[j].trackType == 9) {
								type17.svMeas[type17.nMeasurementSets].flags2 |= 2;
								type17.svMeas[type17.nMeasurementSets].flags2 |= 4;
							}

						}
						// These run once per block, so a measurement with zero blocks leaves
						// `flagStatus` at 0.
						type17.svMeas[type17.nMeasurementSets].auxPseudorange = 0;
						type17.svMeas[type17.nMeasurementSets].flagStatus |= 1;
						type17.svMeas[type17.nMeasurementSets].flagStatus |= 2;
					}
					type17.nMeasurementSets++;
				}
			}
			return type17;
		}


		/// <summary>
		/// Convert the type57_6 measurement set into a type27 ready for further conversion into a type 20
		/// may loose data in translation errors are also possible
		/// </summary>
		/// <returns></returns>
		public CdatType27 ToDatType27() {
			// Copies the epoch header and every kept measurement with all of its blocks. Block
			// ranges are rebuilt from the first block's absolute value plus the later blocks'
			// differences.
			CdatType27 type27 = new CdatType27();
			
			type27.epochHeader.week = m_epochHeader.gpsWeek;
			type27.epochHeader.tmeasRCVR = m_epochHeader.tmeasRCVR;
			type27.epochHeader.clockOffset = Convert.ToSingle(m_epochHeader.clockOffset);
			type27.epochHeader.nSVs = m_epochHeader.nSVs;
			type27.epochHeader.epochFlags = m_epochHeader.epochFlags;
			
			// The GPS–GLONASS offset and the RAIM info are decoded only when their epoch flag bits
			// (2 and 16) are set. Otherwise they are written as 0, so stale values from earlier
			// decodes are not copied.
			if ((type27.epochHeader.epochFlags & 2) != 0) {
				type27.epochHeader.tauGPS = Convert.ToSingle(m_epochHeader.gpsGlonassOffset);
			}
			else {
				type27.epochHeader.tauGPS = 0;
			}
			
			if ((type27.epochHeader.epochFlags & 16) != 0) {
				type27.epochHeader.raimInfo = m_epochHeader.raimInfo;
			}
			else {
				type27.epochHeader.raimInfo = 0;
			}
			
			type27.epochHeader.blockLength = m_epochHeader.blockLength;
			
			// Sizing `meas` from `nSVs` keeps the loop below within the kept measurements of
			// `m_measurement`.
			if(type27.meas.Length != type27.epochHeader.nSVs) {
				type27.meas = new CdatType27.measT[type27.epochHeader.nSVs];
			}

			for (uint nMeasurements = 0; nMeasurements < type27.meas.LongLength; nMeasurements++) {
				if(type27.meas[nMeasurements] == null) type27.meas[nMeasurements] = new CdatType27.measT();
				type27.meas[nMeasurements].header.svID = m_measurement[nMeasurements].header.prn;
				type27.meas[nMeasurements].header.svType = m_measurement[nMeasurements].header.svType;
				type27.meas[nMeasurements].header.antennaNumber = m_measurement[nMeasurements].header.antennaNumber;
				type27.meas[nMeasurements].header.svChannel = m_measurement[nMeasurements].header.svChannel;
				type27.meas[nMeasurements].header.nBlocks = m_measurement[nMeasurements].header.nBlocks;
				type27.meas[nMeasurements].header.elevation = Convert.ToInt16(m_measurement[nMeasurements].header.elevation);
				type27.meas[nMeasurements].header.azimuth = Convert.ToUInt16(m_measurement[nMeasurements].header.azimuth);
				type27.meas[nMeasurements].header.flags = m_measurement[nMeasurements].header.svFlags;
				// This is computed after the header fields are set, so `bufferedSize` reflects the
				// filled header. `Convert.ToByte` throws `OverflowException` if the size exceeds
				// 255.
				type27.meas[nMeasurements].header.blockLength = Convert.ToByte(type27.meas[nMeasurements].header.bufferedSize());
				
				// The type 27 block array is reallocated only when its length differs from
				// `nBlocks`.
				if (type27.meas[nMeasurements].data.Length != (int)type27.meas[nMeasurements].header.nBlocks) {
					type27.meas[nMeasurements].data = new CdatType27.measBlockT[type27.meas[nMeasurements].header.nBlocks];
				}
				// Holds the first block's absolute range so the later blocks of the same
				// measurement can add their differences to it.
				double tempRange = 0;
				for (int dataBlock = 0; dataBlock < m_measurement[nMeasurements].header.nBlocks; dataBlock++) {
					if(type27.meas[nMeasurements].data[dataBlock] ==null) type27.meas[nMeasurements].data[dataBlock] = new CdatType27.measBlockT();
					type27.meas[nMeasurements].data[dataBlock].blockType = m_measurement[nMeasurements].block[dataBlock].blockType;
					type27.meas[nMeasurements].data[dataBlock].trackType = m_measurement[nMeasurements].block[dataBlock].trackType;
					type27.meas[nMeasurements].data[dataBlock].snr = m_measurement[nMeasurements].block[dataBlock].snr;
					// if first block - the absolute range, otherwise it's a diff to the first
					if (dataBlock == 0) {
						if (m_measurement[nMeasurements].header.svType == 1) {
							// For `svType` 1 the first range is doubled. Example: a pseudorange of
							// 10,000,000 gives a range of 20,000,000, and a later block difference
							// of 2.5 then gives 20,000,002.5.
							tempRange = m_measurement[nMeasurements].block[dataBlock].pseudorange * 2.0;
						}
						else {
							tempRange = m_measurement[nMeasurements].block[dataBlock].pseudorange;
						}
						type27.meas[nMeasurements].data[dataBlock].range = tempRange;
					}
					else {
						type27.meas[nMeasurements].data[dataBlock].range = m_measurement[nMeasurements].block[dataBlock].pseudorange + tempRange;
					}
					type27.meas[nMeasurements].data[dataBlock].phase = m_measurement[nMeasurements].block[dataBlock].phase;
					type27.meas[nMeasurements].data[dataBlock].doppler = 0;
					type27.meas[nMeasurements].data[dataBlock].cycleSlipCount = m_measurement[nMeasurements].block[dataBlock].cycleSlipCount;
					type27.meas[nMeasurements].data[dataBlock].flags = m_measurement[nMeasurements].block[dataBlock].measurementFlags;
					// Doppler is 0 unless the block's Doppler flag was set during decoding.
					type27.meas[nMeasurements].data[dataBlock].doppler = Convert.ToSingle(m_measurement[nMeasurements].block[dataBlock].doppler);

					// Computed last so the buffered size covers all the fields set above.
					type27.meas[nMeasurements].data[dataBlock].blockLength = Convert.ToByte(type27.meas[nMeasurements].data[dataBlock].bufferedSize());
				}
			}
			
			return type27;
		}

		public override string ToString()
		{
			return base.ToString();
		}

		public Cx57_6epochHeader epochHeader
		{
			get { return this.m_epochHeader; }
			set { this.m_epochHeader = value; }
		}

		public Cx57_6sysOffsets sysOffsets
		{
			get { return this.m_sysOffsets; }
			set { this.m_sysOffsets = value; }
		}

		public Cx57_6measurement[] measurement
		{
			get { return this.m_measurement; }
			set { this.m_measurement = value; }
		}

		/// <summary>
		/// Class definition for Epoch Header
		/// </summary>

		public class Cx57_6epochHeader : CbyteBasher
		{
			private byte m_blockLength;
			private ushort m_gpsWeek;
			private double m_tmeasRCVR;
			private double m_clockOffset;
			private byte m_nSVs;
			private byte m_epochFlags;
			private double m_gpsGlonassOffset;
			private byte m_raimInfo;
			
			/// <summary>
			/// Reads 12 fixed bytes: length 1, week 2, time 4, clock offset 3, SV count 1, flags 1.
			/// It then reads up to 5 optional bytes depending on flag bits 0x02, 0x10 and 0x80. The
			/// offset advances by the fields read, not by `blockLength`.
			/// </summary>
			public uint decodeData(byte[] data, uint offset)
			{
				this.m_blockLength = data[offset++];

				// Trap illegal block length to prevent subsequent code from breaking catastrophically
				if (this.m_blockLength > 16 ) { 
					// A length over 16 or an SV count over 88 aborts the whole decode with
					// `CbrimetoReadingException` before any later field is read.
					throw new CbrimetoReadingException(CtcomTypex57.m_LocRM.GetString("strErrorType27BlockTooLong"));
				}
				this.m_gpsWeek = u2tounsignedint(data, offset);
				offset +=2;
				this.m_tmeasRCVR = u4toIEEEfp(data, offset);
				offset +=4;
				// The signed 3-byte value is scaled by 2^-19, so a raw 524288 becomes 1.0.
				this.m_clockOffset = s3toIEEEfp(data, offset) / Math.Pow(2, 19);
				offset += 3;
				this.m_nSVs = data[offset++];
				// As above for the nSV's
				if (this.m_nSVs > 88) {
					throw new CbrimetoReadingException(CtcomTypex57.m_LocRM.GetString("strErrorType27TooManySVs"));
				}
				this.m_epochFlags = data[offset++];
				if ((this.m_epochFlags & 0x02) != 0) {
					// Scaled by 2^-22. This field is read only when flag bit 0x02 is set;
					// otherwise the property keeps its previous value.
					this.m_gpsGlonassOffset = (s3toIEEEfp(data,offset) / Math.Pow(2, 22));
					offset += 3;
				}
				if ((this.m_epochFlags & 0x10) != 0) {
					this.m_raimInfo = data[offset++];
				}
				// Bit 0x80 signals one further byte that is skipped without being stored.
				if ((this.m_epochFlags & 0x80) != 0) {
					offset +=1;
				}
				return offset;
			}
			
			public uint encodeData(byte[] data, uint offset)
			{
				throw new InvalidOperationException(CtcomTypex57.m_LocRM.GetString("strMethodNotImplemented"));
			}
			public byte blockLength
			{
				get {
					return this.m_blockLength;
				}
				set {
					this.m_blockLength = value;
				}
			}
			public ushort gpsWeek
			{
				get {
					return this.m_gpsWeek;
				}
				set {
					this.m_gpsWeek = value;
				}
			}
			public double tmeasRCVR
			{
				get {
					return this.m_tmeasRCVR;
				}
				set {
					this.m_tmeasRCVR = value;
				}
			}
			public double clockOffset
			{
				get {
					return this.m_clockOffset;
				}
				set {
					this.m_clockOffset = value;
				}
			}
			public byte nSVs
			{
				get {
					return this.m_nSVs;
				}
				set {
					this.m_nSVs = value;
				}
			}
			public byte epochFlags
			{
				get {
					return this.m_epochFlags;
				}
				set {
					this.m_epochFlags = value;
				}
			}
			public double gpsGlonassOffset
			{
				get {
					return this.m_gpsGlonassOffset;
				}
				set {
					this.m_gpsGlonassOffset = value;
				}
			}
			public byte raimInfo
			{
				get {
					return this.m_raimInfo;
				}
				set {
					this.m_raimInfo = value;
				}
			}
		}

		/// <summary>
		/// Class definition for System Time Offsets
		/// </summary>

		public class Cx57_6sysOffsets : CbyteBasher
		{
			private byte m_blockLength;
			private byte m_referenceSystem;
			private byte m_numSystems;
			private byte[] m_satelliteSystem = new byte[0];
			private double[] m_systemClockOffset = new double[0];
			private byte m_offsetHeader;
			private byte m_offsetInfo;
			private byte m_offsetBytes;

			/// <summary>
			/// Rejects a length over 75. It then reads one header byte and, for each system, one
			/// info byte followed by a signed value whose width in bytes comes from that info byte.
			/// </summary>
			public uint decodeData(byte[] data, uint offset)
			{
				this.m_blockLength = data[offset++];
				// Trap illegal block length to prevent subsequent code from breaking catastrophically
				if (this.m_blockLength > 75 ) { 
					throw new CbrimetoReadingException(CtcomTypex57.m_LocRM.GetString("strErrorType27OffsetTooLong"));
				}
				this.m_offsetHeader = data[offset++];
				// Example: a header byte of 0x21 gives reference system 1 and 2 systems. The count
				// uses bits 4–6, so it ranges from 0 to 7.
				this.m_referenceSystem = (byte)(this.m_offsetHeader & 0x0F);
				this.m_numSystems = (byte)((this.m_offsetHeader >> 4) & 0x07);
				if (this.m_numSystems > 0) {
					// With a count of 0, neither array is resized, so both keep their previous
					// lengths.
					System.Array.Resize(ref m_satelliteSystem, (int)this.m_numSystems);
				   	System.Array.Resize(ref m_systemClockOffset, (int)this.m_numSystems);
				   	for (int i = 0; i < this.m_numSystems; i++) {
						this.m_offsetInfo = data[offset++];
						this.m_satelliteSystem[i] = (byte)(this.m_offsetInfo & 0x0F);
						// Example: an info byte of 0x33 gives satellite system 3 and a 3-byte
						// value read with `s3toIEEEfp`.
						this.m_offsetBytes = (byte)((this.m_offsetInfo >> 4) & 0x07);
						/* EVIL, EVIL, EVIL - Problems with generic code ;-( */
						if (this.m_offsetBytes == 1) {
							m_systemClockOffset[i] = s1toIEEEfp(data, offset);
						}
						else if (this.m_offsetBytes == 2) {
							m_systemClockOffset[i] = s2toIEEEfp(data, offset);
						}
						else if (this.m_offsetBytes == 3) {
							m_systemClockOffset[i] = s3toIEEEfp(data, offset);
						}
						else if (this.m_offsetBytes == 4) {
							m_systemClockOffset[i] = s4toIEEEfp(data, offset);
						}
						else if (this.m_offsetBytes == 5) {
							m_systemClockOffset[i] = s5toIEEEfp(data, offset);
						}
						else if (this.m_offsetBytes == 6) {
							m_systemClockOffset[i] = s6toIEEEfp(data, offset);
						}
						else if (this.m_offsetBytes == 7) {
							m_systemClockOffset[i] = s7toIEEEfp(data, offset);
						}
						// Every offset value is scaled by 2^-28, whatever its width.
						m_systemClockOffset[i] = m_systemClockOffset[i] / Math.Pow(2, 28);

						// Advances by the declared width, so the next info byte is read from the
						// right place even though widths vary from entry to entry.
						offset +=this.m_offsetBytes;
					}
				}
				return offset;
			}
			
			public uint encodeData(byte[] data, uint offset)
			{
				throw new InvalidOperationException(CtcomTypex57.m_LocRM.GetString("strMethodNotImplemented"));
			}
			public byte blockLength
			{
				get {
					return this.m_blockLength;
				}
				set {
					this.m_blockLength = value;
				}
			}
			public byte referenceSystem
			{
				get {
					return this.m_referenceSystem;
				}
				set {
					this.m_referenceSystem = value;
				}
			}
			public byte numSystems
			{
				get {
					return this.m_numSystems;
				}
				set {
					this.m_numSystems = value;
				}
			}
		}

		/// <summary>
		/// Class definition for the measurement block header
		/// </summary>

		public class Cx57_6measurementHeader : CbyteBasher
		{
			private byte m_blockLength;
			private byte m_prn;
			private byte m_svType;
			private byte m_antennaNumber;
			private byte m_svChannel;
			private byte m_nBlocks;
			private double m_elevation;
			private double m_azimuth;
			private byte m_svFlags;
			private byte m_svFlags2;
			private uint m_pseudoiode;

			/// <summary>
			/// Reads 8 fixed bytes. An extra flags byte is read if `svFlags` bit 0x80 is set, a
			/// 4-byte `pseudoiode` if bit 0x40 is set, and one skipped byte if `svFlags2` bit 0x80
			/// is set. Lengths over 13 and block counts over 6 throw.
			/// </summary>
			public uint decodeData(byte[] data, uint offset)
			{
				this.m_blockLength = data[offset++];
				// Trap illegal block length to prevent subsequent code from breaking catastrophically
				if (this.m_blockLength > 13 ) {
					throw new CbrimetoReadingException(CtcomTypex57.m_LocRM.GetString("strErrorType27BlockTooLong"));
				}
				this.m_prn = data[offset++];
				this.m_svType = data[offset++];
				// The antenna number is the top two bits of this byte and `svType` is the low six.
				// Example: 0x41 gives antenna 1 and `svType` 1.
				this.m_antennaNumber = (byte)(this.m_svType >> 6);
				this.m_svType = (byte)(this.m_svType & 0x3f);
				this.m_svChannel = data[offset++];
				this.m_nBlocks = data[offset++];
				// Trap illegal block length to prevent subsequent code from breaking catastrophically
				if (this.m_nBlocks > 6 ) {
					throw new CbrimetoReadingException(CtcomTypex57.m_LocRM.GetString("strErrorType27TooManyMeaBlocks"));
				}
				this.m_elevation = (s1toIEEEfp(data, offset ++));
				// Dividing by 2^-1 doubles the raw byte, so a raw 90 becomes 180.
				this.m_azimuth = u1toIEEEfp(data, offset++) / Math.Pow(2, -1);
				this.m_svFlags = data[offset++];
				if ((this.m_svFlags & 0x80) != 0) {
					this.m_svFlags2 = data[offset++];
				}
				else {
					// Reset here so the `svFlags2` test below never sees a value left over from a
					// previous record.
					this.m_svFlags2 = 0;
				}
				if ((this.m_svFlags & 0x40) != 0) {
					this.m_pseudoiode = u4tounsignedlong(data, offset);
					offset += 4;
				}
				else {
					this.m_pseudoiode = 0;
				}
				if ((this.m_svFlags2 & 0x80) != 0) {
					offset +=1;
				}
				return offset;
			}
			
			public uint encodeData(byte[] data, uint offset)
			{
				throw new InvalidOperationException(CtcomTypex57.m_LocRM.GetString("strMethodNotImplemented"));
			}
			public byte blockLength
			{
				get {
					return this.m_blockLength;
				}
				set {
					this.m_blockLength = value;
				}
			}
			public byte prn
			{
				get {
					return this.m_prn;
				}
				set {
					this.m_prn = value;
				}
			}
			public byte svType
			{
				get {
					return this.m_svType;
				}
				set {
					this.m_svType = value;
				}
			}
			public byte antennaNumber
			{
				get {
					return this.m_antennaNumber;
				}
				set {
					this.m_antennaNumber = value;
				}
			}
			public byte svChannel
			{
				get {
					return this.m_svChannel;
				}
				set {
					this.m_svChannel = value;
				}
			}
			public byte nBlocks
			{
				get {
					return this.m_nBlocks;
				}
				set {
					this.m_nBlocks = value;
				}
			}
			public double elevation
			{
				get {
					return this.m_elevation;
				}
				set {
					this.m_elevation = value;
				}
			}
			public double azimuth
			{
				get {
					return this.m_azimuth;
				}
				set {
					this.m_azimuth = value;
				}
			}
			public byte svFlags
			{
				get {
					return this.m_svFlags;
				}
				set {
					this.m_svFlags = value;
				}
			}
			public byte svFlags2
			{
				get {
					return this.m_svFlags2;
				}
				set {
					this.m_svFlags2 = value;
				}
			}
			public uint pseudoiode
			{
				get {
					return this.m_pseudoiode;
				}
				set {
					this.m_pseudoiode = value;
				}
			}
		}

		/// <summary>
		/// Class definition for Measurement Block
		/// </summary>

		public class Cx57_6measurementBlock : CbyteBasher
		{
			private byte m_blockLength;
			private byte m_blockType;
			private byte m_trackType;
			private ushort m_snr;
			private double m_pseudorange;
			private double m_phase;
			private byte m_cycleSlipCount;
			private byte m_measurementFlags;
			private byte m_measurementFlags2;
			private byte m_measurementFlags3;
			private byte m_measurementFlags4;
			private byte m_measurementFlags5;
			private double m_doppler;

			/// <summary>
			/// Decode from the byte array
			/// </summary>
			/// <param name="data"></param>
			/// <param name="offset"></param>
			/// <param name="blockNum"></param>
			/// <param name="measHeader"></param>
			/// <returns></returns>
			public uint decodeData(byte[] data, uint offset, int blockNum, Cx57_6measurementHeader measHeader)
			{
				// Scratch space for the split difference. Slots 1 and 2 take the early bytes and
				// slot 0 takes the late optional byte.
				byte[] tempBytes = new byte[4];
				
				this.m_blockLength = data[offset++];
				// Trap illegal block length to prevent subsequent code from breaking catastrophically
				if (this.m_blockLength > 23 ) {
					// A block length over 23 aborts with `CbrimetoReadingException`.
					throw new CbrimetoReadingException(CtcomTypex57.m_LocRM.GetString("strErrorType27TooManyMeaBlocks"));
				}
				this.m_blockType = data[offset++];
				this.m_trackType = data[offset++];
				this.m_snr = u2tounsignedint(data, offset);
				offset +=2;
				if (blockNum == 0) {
					// `svType` 1 or 4 uses a scale of 2^-6; every other type uses 2^-7.
					if (measHeader.svType == 1 || measHeader.svType == 4) {
						this.m_pseudorange = u4toIEEEfp(data, offset) / Math.Pow(2, 6);
					}
					else {
						this.m_pseudorange = u4toIEEEfp(data, offset) / Math.Pow(2, 7);
					}
					offset += 4;
				}
				else {
					tempBytes[1] = data[offset++];
					tempBytes[2] = data[offset++];
				}
				// The phase is a signed 6-byte value scaled by 2^-15, so a raw 32768 becomes 1.0.
				this.m_phase = s6toIEEEfp(data, offset) / Math.Pow(2, 15);
				offset += 6;
				this.m_cycleSlipCount = data[offset++];
				this.m_measurementFlags = data[offset++];
				// All these flags must be lopped off, otherwise subsequent fields won't work
				
				if ((this.m_measurementFlags & 0x80) != 0) {
					this.m_measurementFlags2 = data[offset++];
					if ((this.m_measurementFlags2 & 0x80) != 0) {
						this.m_measurementFlags3 = data[offset++];
						if ((this.m_measurementFlags3 & 0x80) != 0) {
							this.m_measurementFlags4 = data[offset++];
							if ((this.m_measurementFlags4 & 0x80) != 0) {
								this.m_measurementFlags5 = data[offset++];
							}
						}
					}
				}
				
				// Process Doppler
				if ((this.m_measurementFlags & 4) != 0) {
					this.m_doppler = s3toIEEEfp(data, offset) / Math.Pow(2, 8);
					offset += 3;
				}
				else {
					this.m_doppler = 0;
				}
				// Process the (high resolution pseudorange if required)
				if (blockNum > 0) {
					// When bit 1 of `measurementFlags2` is set, a third byte goes into slot 0 and
					// all three bytes are decoded as a signed 3-byte value. Otherwise slots 1 and
					// 2 are decoded as a signed 2-byte value. Both are scaled by 2^-8.
					if ((this.m_measurementFlags2 & 0x01) != 0) {
						tempBytes[0] = data[offset++];
						this.m_pseudorange = Convert.ToDouble(s3toIEEEfp(tempBytes, 0) / Math.Pow(2, 8));
					}
					else {
						this.m_pseudorange = Convert.ToDouble(s2toIEEEfp(tempBytes, 1) / Math.Pow(2, 8));
					}
				}
				// Process the satellite specific flag
				if ((this.m_measurementFlags2 & 0x02) != 0) {
					this.m_pseudorange += 33554431.0;
				}
				return offset;
			}
			public uint encodeData(byte[] data, uint offset)
			{
				throw new InvalidOperationException(CtcomTypex57.m_LocRM.GetString("strMethodNotImplemented"));
			}
			public byte blockLength
			{
				get {
					return this.m_blockLength;
				}
				set {
					this.m_blockLength = value;
				}
			}
			public byte blockType
			{
				get {
					return this.m_blockType;
				}
				set {
					this.m_blockType = value;
				}
			}
			public byte trackType
			{
				get {
					return this.m_trackType;
				}
				set {
					this.m_trackType = value;
				}
			}
			public ushort snr
			{
				get {
					return this.m_snr;
				}
				set {
					this.m_snr = value;
				}
			}
			public double pseudorange
			{
				get {
					return this.m_pseudorange;
				}
				set {
					this.m_pseudorange = value;
				}
			}
			public double phase
			{
				get {
					return this.m_phase;
				}
				set {
					this.m_phase = value;
				}
			}
			public byte cycleSlipCount
			{
				get {
					return this.m_cycleSlipCount;
				}
				set {
					this.m_cycleSlipCount = value;
				}
			}
			public byte measurementFlags
			{
				get {
					return this.m_measurementFlags;
				}
				set {
					this.m_measurementFlags = value;
				}
			}
			public byte measurementFlags2
			{
				get {
					return this.m_measurementFlags2;
				}
				set {
					this.m_measurementFlags2 = value;
				}
			}
			public byte measurementFlags3
			{
				get {
					return this.m_measurementFlags3;
				}
				set {
					this.m_measurementFlags3 = value;
				}
			}
			public double doppler
			{
				get {
					return this.m_doppler;
				}
				set {
					this.m_doppler = value;
				}
			}
		}

		/// <summary>
		/// Define the individual measurement
		/// </summary>

		public class Cx57_6measurement : CbyteBasher
		{
			private Cx57_6measurementHeader m_header = new Cx57_6measurementHeader();
			private Cx57_6measurementBlock[] m_block = new Cx57_6measurementBlock[0];
			/// <summary>
			/// Decodes the header first, because its `nBlocks` sizes the block array and its
			/// `svType` selects the first block's scale. It then decodes each block with its index,
			/// so block 0 takes the absolute-range path. Existing block objects are reused.
			/// </summary>
			public uint decodeData(byte[] data, uint offset)
			{
				offset = this.m_header.decodeData(data, offset);
				Array.Resize(ref this.m_block, (int)this.m_header.nBlocks);
				for (int i = 0; i < this.m_header.nBlocks; i++) {
					if (this.m_block[i] == null) { this.m_block[i] = new Cx57_6measurementBlock(); } 
					offset = m_block[i].decodeData(data, offset, i, this.m_header);
				}
				return offset;
			}
			
			public uint encodeData(byte[] data, uint offset)
			{
				throw new InvalidOperationException(CtcomTypex57.m_LocRM.GetString("strMethodNotImplemented"));
			}
			
			public Cx57_6measurementHeader header
			{
				get {
					return this.m_header;
				}
				set {
					this.m_header = value;
				}
			}
			public Cx57_6measurementBlock[] block
			{
				get {
					return this.m_block;
				}
				set {
					this.m_block = value;
				}
			}
		}
	}
}
