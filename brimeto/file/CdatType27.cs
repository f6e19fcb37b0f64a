/*
 * Reads and writes a type 27 record whose length depends on its contents. The record is an epoch
 * header, an optional system offset block, then one measurement entry per satellite, each a header
 * followed by some number of 27-byte data blocks. CdatType27 drives the work by calling
 * readFromStream, writeToStream and bufferedSize on the nested types in a fixed order, and bits in
 * epochFlags and in the per-entry flags bytes decide which optional parts are present. The counts
 * nSVs and nBlocks steer reading, while writing walks the arrays as they are, so counts and array
 * lengths must agree for output to read back.
 */
using System;
using System.IO;

namespace brimeto.file
{
	/// <summary>
	/// Summary description for CdatType27.
	/// </summary>
	public class CdatType27 : CdatRecord
	{
		#region Attributes
		/// <summary>
		/// Reused across reads; each readFromStream overwrites its fields.
		/// </summary>
		epochHeaderT	m_epochHeader = new epochHeaderT();
		/// <summary>
		/// Has no public accessor, so it only gets content from readFromStream. When epochFlags bit
		/// 0x20 is clear it is neither read nor written and keeps whatever an earlier read left in
		/// it.
		/// </summary>
		sysOffsetT		m_sysOffset = new sysOffsetT();
		/// <summary>
		/// Starts empty, so a new record writes only its header; readFromStream replaces it with a
		/// fresh array of nSVs entries.
		/// </summary>
		measT[]			m_meas = new measT[0];
		#endregion

		#region Accessors and modifiers
		public epochHeaderT epochHeader
		{
			get{ return(m_epochHeader);	}
			set{ m_epochHeader = value;	}
		}

		/// <summary>
		/// The setter does not update epochHeader.nSVs. A caller that replaces this array must set
		/// nSVs to its length, because writeToStream writes every element while readFromStream
		/// reads only nSVs of them.
		/// </summary>
		public measT[] meas
		{
			get{ return(m_meas);	}
			set{ m_meas = value;	}
		}
        #endregion        

        #region Constructor
        public CdatType27() : base((datType)27) {
        }
        #endregion
        
        #region Length computation
        /// <summary>
        /// The size is summed from the parts, because the header and offset block vary with their
        /// flags and counts. For example, a 17-byte header, no offset block and 2 satellites with 1
        /// block each gives 17 + 2 × (10 + 27).
        /// </summary>
        public override int bufferedSize() {
            int len = m_epochHeader.bufferedSize();
            // The 0x20 test matches the one in readFromStream and writeToStream, so all three
            // methods agree on whether the offset block is present.
            if((m_epochHeader.epochFlags & 0x20) != 0)
                len += m_sysOffset.bufferedSize();
            // Each entry adds its own header and block sizes, so the total grows with both the
            // satellite count and each satellite's nBlocks.
            for(int i = 0; i < m_meas.Length; ++i)
                len += m_meas[i].bufferedSize();

            return(len);
        }
        #endregion

        #region I/O operations
        /// <summary>
        /// The header must be read first because its epochFlags and nSVs decide what follows. A
        /// stream that ends early throws from the underlying BinaryReader and leaves the record
        /// partly filled.
        /// </summary>
        public override void readFromStream(BinaryReader inStream) {
            // Read header
            m_epochHeader.readFromStream(inStream);
            
            // Read the SysOffsetT section if the 5th bit is set.
            if((m_epochHeader.epochFlags & 0x20) != 0) {
                m_sysOffset.readFromStream(inStream);
            }
            
            // Create and read measurements
            m_meas = new measT[m_epochHeader.nSVs];
            // Each entry is built new, so nothing from a previous read survives in meas. An nSVs
            // of 0 gives an empty array, and nothing further is read.
            for(int s=0; s < m_meas.Length; ++s) {
                m_meas[s] = new measT();
                m_meas[s].readFromStream(inStream);
            }
        }

        /// <summary>
        /// Writes in the same order readFromStream reads: the header, the offset block only when
        /// bit 0x20 is set, then every element of meas.
        /// </summary>
        public override void writeToStream(BinaryWriter outStream) {
            // Write header
            m_epochHeader.writeToStream(outStream);
            if((m_epochHeader.epochFlags & 0x20) != 0) {
                m_sysOffset.writeToStream(outStream);
            }
            
            // Write measurements
            foreach(measT meas in m_meas) {
                meas.writeToStream(outStream);
            }

        }
        #endregion
		/// <summary>
		/// Epoch header of 17 bytes plus optional fields; its own bufferedSize is what
		/// writeToStream stores as blockLength.
		/// </summary>
		public class epochHeaderT {
			#region Attributes
			/// <summary>
			/// Derived in readFromStream and never written, so setting it changes nothing in the
			/// output. For example, tmeasRCVR 345600050.0 and clockOffset 50 give (345600050 - 50)
			/// / 1000 = 345600.0.
			/// </summary>
			double		m_tmeasGPS = 0.0;
			/// <summary>
			/// Derived from tmeasRCVR on read and never written. It has no setter, so it stays 0 on
			/// a header that was never read.
			/// </summary>
			int			m_clockRolloverCount = 0;
			/// <summary>
			/// writeToStream overwrites this with the computed size, so a value set through the
			/// property does not reach the stream.
			/// </summary>
			byte		m_blockLength = 0;
			ushort		m_week = 0;
			double		m_tmeasRCVR = 0;
			float		m_clockOffset = 0.0f;
			byte		m_nSVs = 0;
			byte		m_epochFlags = 0;
			float		m_tauGPS = 0.0f;
			byte		m_raimInfo = 0;
			#endregion

			#region Accessors and modifiers
			public double tmeasGPS
			{
				get{	return(m_tmeasGPS);		}
                set{	m_tmeasGPS = value;		}
			}

			public int clockRolloverCount
			{
				get{	return(m_clockRolloverCount);	}
			}

			public byte blockLength
			{
				get{	return(m_blockLength);	}
				set{	m_blockLength = value;	}
			}

			public ushort week
			{
				get{	return(m_week);		}
				set{	m_week = value;		}
			}

			public double tmeasRCVR
			{
				get{	return(m_tmeasRCVR);	}
				set{	m_tmeasRCVR = value;	}
			}

			public float clockOffset
			{
				get{	return(m_clockOffset);	}
				set{	m_clockOffset = value;	}
			}

			public byte nSVs
			{
				get{	return(m_nSVs);		}
				set{	m_nSVs = value;		}
			}

			public byte epochFlags
			{
				get{	return(m_epochFlags);	}
				set{	m_epochFlags = value;	}
			}

			public float tauGPS
			{
				get{	return(m_tauGPS);	}
				set{	m_tauGPS = value;	}
			}

			public byte raimInfo
			{
				get{	return(m_raimInfo);		}
				set{	m_raimInfo = value;		}
			}
			#endregion

            public int bufferedSize() {
                // The base 17 covers blockLength, week, tmeasRCVR, clockOffset, nSVs and
                // epochFlags (1 + 2 + 8 + 4 + 1 + 1). Bit 0x02 adds the 4-byte tauGPS and bit 0x10
                // the 1-byte raimInfo, so the result is 17, 18, 21 or 22.
                int bufferSize = 17;
                if((m_epochFlags & 0x02) != 0) {
                    bufferSize += 4;
                }
                if((m_epochFlags & 0x10) != 0) {
                    bufferSize += 1;
                }
                return(bufferSize);
            }

            public void readFromStream(BinaryReader inStream) {
                m_blockLength = inStream.ReadByte();
                m_week = inStream.ReadUInt16();
                m_tmeasRCVR = inStream.ReadDouble();
                m_clockOffset = inStream.ReadSingle();
                m_nSVs = inStream.ReadByte();
                m_epochFlags = inStream.ReadByte();
                // The optional fields are read only when their flag bit is set; otherwise they
                // keep their previous values, which are 0 on a fresh header.
                if((m_epochFlags & 0x02) != 0) {
                    m_tauGPS = inStream.ReadSingle();
                }
                if((m_epochFlags & 0x10) != 0) {
                    m_raimInfo = inStream.ReadByte();
                }
                // Computed data now
                
                // Measurement epoch in GPS time, in seconds.
    			m_tmeasGPS = (m_tmeasRCVR - m_clockOffset)/1000.0;
                
    			// Rolling clock counter.  This needs to be computed from TmeasRCVR and
    			// incremented by 100 msecs every time it rolls over.  Note that the 
    			// rounded off value of TmeasRCVR no longer has meaningful sub-second
    			// content, since this information is encoded in the clock rollover
    			// counter.  So, we store just the fractional part here.  The remaining
    			// integral part is encoded as clock rollover count.
    			double roundOff = Math.Floor((m_tmeasRCVR+50)/100)*100;
    			// roundOff is tmeasRCVR rounded to the nearest multiple of 100, and the difference
    			// is converted to an integer by rounding to nearest, so the count falls between
    			// -50 and 50. For example, tmeasRCVR 1234.7 gives floor(1284.7 / 100) × 100 = 1200
    			// and a count of 35. tmeasRCVR 1260 gives 1300 and a count of -40.
    			m_clockRolloverCount = Convert.ToInt32(m_tmeasRCVR - roundOff);
            }

            public void writeToStream(BinaryWriter outStream) {
                // blockLength is recomputed from the flags before writing, so the stored length
                // always matches the header bytes that follow. The largest possible value, 22,
                // fits in the byte.
                m_blockLength = Convert.ToByte(bufferedSize());
                outStream.Write(m_blockLength);                 //0
                outStream.Write(m_week);                        //1
                outStream.Write(m_tmeasRCVR);                   //3
                outStream.Write(m_clockOffset);                 //11
                outStream.Write(m_nSVs);                        //15
                outStream.Write(m_epochFlags);                  //16
                if((m_epochFlags & 0x02) != 0) {
                    outStream.Write(m_tauGPS);                   //17
                }
                if((m_epochFlags & 0x10) != 0) {
                    outStream.Write(m_raimInfo);                 //21
                }
            }
		}

		/// <summary>
		/// Optional block holding one clock offset per satellite system; its size is 3 bytes plus 9
		/// per system, a type byte followed by an 8-byte double.
		/// </summary>
		public class sysOffsetT {
			#region Attributes
			byte		m_blockLength = 0;
			byte		m_referenceSystem = 0;
			byte		m_numSystems = 0;
			/// <summary>
			/// The two arrays stay parallel: readFromStream resizes both to numSystems, and
			/// writeToStream indexes both with the same counter.
			/// </summary>
			byte[]		m_rt_sattype = new byte[0];
			double[]	m_systemClockOffset = new double[0];
			#endregion

			#region Accessors and modifiers
			public byte blockLength
			{
				get{	return(m_blockLength);	}
				set{	m_blockLength = value;	}
			}

			public byte referenceSystem
			{
				get{	return(m_referenceSystem);	}
				set{	m_referenceSystem = value;	}
			}

			/// <summary>
			/// Setting numSystems does not resize the arrays, which have no accessors.
			/// writeToStream indexes up to this count, so it must not exceed the length left by the
			/// last read.
			/// </summary>
			public byte numSystems
			{
				get{	return(m_numSystems);	}
				set{	m_numSystems = value;	}
			}
			#endregion

            public int bufferedSize() {
                // For example, two systems give 3 + 2 + 16 = 21 bytes.
                return(1 + 1 + 1 + numSystems + numSystems*8);
            }

            public void readFromStream(BinaryReader inStream) {
                m_blockLength = inStream.ReadByte();
                m_referenceSystem = inStream.ReadByte();
                m_numSystems = inStream.ReadByte();
                // Array.Resize keeps existing elements up to the new length, and the loop then
                // overwrites every slot below numSystems.
                Array.Resize(ref m_rt_sattype, m_numSystems);
                Array.Resize(ref m_systemClockOffset, m_numSystems);
                // Entries are interleaved on the wire, each type byte immediately followed by its
                // double, rather than all types and then all offsets.
                for(uint sys = 0; sys < m_numSystems; ++sys) {                    
                    m_rt_sattype[sys] = inStream.ReadByte();
                    m_systemClockOffset[sys] = inStream.ReadDouble();
                }                
                // Not converting SatSys enum to sat sys char
            }

            public void writeToStream(BinaryWriter outStream) {
                // Unlike in the epoch header, blockLength is written as stored rather than
                // recomputed, so it matches the content only if it was read or set to match.
                outStream.Write(m_blockLength);                 //0
                outStream.Write(m_referenceSystem);             //1
                outStream.Write(m_numSystems);                  //2
                for(byte sys = 0; sys < m_numSystems; ++sys) {
                    outStream.Write(m_rt_sattype[sys]);         //3
                    outStream.Write(m_systemClockOffset[sys]);
                }
            }
        }

		/// <summary>
		/// Per-satellite header with a 10-byte base layout. flags bit 0x80 adds flags2, and
		/// flags2's own bit 0x80 adds three more bytes.
		/// </summary>
		public class measHeaderT {
			#region Attributes
            byte	 m_blockLength = 0;

            byte     m_svID = 0;
            byte     m_svType = 0;

            // Initially we pack the antenna number on the svType register
            // Once read in we unpack the data.
            byte     m_antennaNumber = 0;
            byte     m_svChannel = 0;
            byte     m_nBlocks = 0;
            /// <summary>
            /// For example, a stored 180 means 45 degrees; the type is signed, so negative values
            /// can be held, while azimuth below is unsigned.
            /// </summary>
            short    m_elevation = 0; // deg * 4
            ushort   m_azimuth = 0;   // deg * 4
            byte     m_flags = 0;   
            byte     m_flags2 = 0;   
            byte     m_geometricSlipCounter = 0;   
            byte     m_ionSlipCounter = 0;   
            byte     m_reserved = 0;   
			#endregion

            #region Accessors and modifiers
            public byte     blockLength         { get{return(m_blockLength);}           set{m_blockLength = value;}             }
		    public byte     svID                { get{return(m_svID);}                  set{m_svID        = value;}             }
		    public byte     svType              { get{return(m_svType);}                set{m_svType      = value;}             }
		    public byte     antennaNumber       { get{return(m_antennaNumber);}         set{m_antennaNumber      = value;}      }
		    public byte     svChannel           { get{return(m_svChannel);}             set{m_svChannel   = value;}             }
		    public byte     nBlocks             { get{return(m_nBlocks);}               set{m_nBlocks     = value;}             }
		    public short    elevation           { get{return(m_elevation);}             set{m_elevation   = value;}             }
		    public ushort   azimuth             { get{return(m_azimuth);}               set{m_azimuth     = value;}             }
			public byte     flags               { get{return(m_flags);}                 set{m_flags       = value;}             }   
			public byte     flags2              { get{return(m_flags2);}                set{m_flags2      = value;}             }   
			public byte     geometricSlipCounter{ get{return(m_geometricSlipCounter);}  set{m_geometricSlipCounter = value;}    }   
			public byte     ionSlipCounter      { get{return(m_ionSlipCounter);}        set{m_ionSlipCounter = value;}          }   
			public byte     reserved            { get{return(m_reserved);}              set{m_reserved = value;}                }   
			#endregion

            /// <summary>
            /// Counts only the 10 base bytes, up to and including flags; flags2 and the three bytes
            /// after it are not included.
            /// </summary>
            public int bufferedSize() {
                return(10);
            }

            public void readFromStream(BinaryReader inStream) {
                m_blockLength = inStream.ReadByte();
                m_svID = inStream.ReadByte();
                m_svType = inStream.ReadByte();
                // The raw byte packs two values: the top two bits are the antenna number and the
                // low six bits the satellite type. For example, 0x83 gives antennaNumber 2 and
                // svType 3.
                m_antennaNumber = Convert.ToByte(m_svType >> 6);
                m_svType = Convert.ToByte(m_svType & 0x3F); // clears the 2 leftmost bits of m_svType
                m_svChannel = inStream.ReadByte();
                m_nBlocks = inStream.ReadByte();
                m_elevation = inStream.ReadInt16(); // deg * 4
                m_azimuth = inStream.ReadUInt16(); // deg * 4
                m_flags = inStream.ReadByte();
                // flags2, and then the three bytes after it, are present only when the top bit of
                // the preceding flag byte is set; otherwise they stay 0 on a fresh header.
                if((m_flags & 0x80) != 0) {
                    m_flags2 = inStream.ReadByte();
                    if((m_flags2 & 0x80) != 0) {
                        geometricSlipCounter = inStream.ReadByte();
                        ionSlipCounter = inStream.ReadByte();
                        reserved = inStream.ReadByte();
                    }
                }
            }

            public void writeToStream(BinaryWriter outStream) {
                outStream.Write(m_blockLength);             // 0
                outStream.Write(m_svID);                    // 1
                // The round trip holds only while svType stays within 0 to 63 and antennaNumber
                // within 0 to 3; larger values overlap or are cut off by the byte cast. For
                // example, svType 3 and antennaNumber 2 give 3 | 128 = 0x83.
                outStream.Write((byte)(m_svType | (m_antennaNumber << 6))); // 2, antenna number in the top two bits
                outStream.Write(m_svChannel);               // 3
                outStream.Write(m_nBlocks);                 // 4
                outStream.Write(m_elevation);               // 5
                outStream.Write(m_azimuth);                 // 7
                outStream.Write(m_flags);                   // 9
                // Mirrors the nested flag tests in readFromStream, so the optional bytes are
                // written exactly when a reader will expect them.
                if((m_flags & 0x80) != 0) {
                    outStream.Write(m_flags2);              // 10
                    if((m_flags2 & 0x80) != 0) {
                        outStream.Write(m_geometricSlipCounter);    // 11
                        outStream.Write(m_ionSlipCounter);          // 12
                        outStream.Write(m_reserved);                // 13
                    }
                }
            }
        }

		/// <summary>
		/// One measurement block of 27 bytes, optionally extended by flags2 and flags3 through the
		/// same chained 0x80 bits used in the header.
		/// </summary>
		public class measBlockT {
            byte   m_blockLength = 0;
            byte   m_blockType = 0;
            byte   m_trackType = 0;
            ushort m_snr = 0;
            double m_range = 0.0;
            double m_phase = 0.0;
            float  m_doppler = 0;
            byte   m_cycleSlipCount = 0;
            byte   m_flags = 0;
            byte   m_flags2 = 0;
            /// <summary>
            /// flags3 has no property, so it can only be filled by readFromStream, and it is
            /// written back unchanged.
            /// </summary>
            byte   m_flags3 = 0;

            public byte   blockLength      { get{return(m_blockLength);}    set{m_blockLength = value;}  }
            public byte   blockType        { get{return(m_blockType);}      set{m_blockType = value;}    }
            public byte   trackType        { get{return(m_trackType);}      set{m_trackType = value;}    }
            public ushort snr              { get{return(m_snr);}            set{m_snr = value;}          }
            public double range            { get{return(m_range);}          set{m_range = value;}        }
            public double phase            { get{return(m_phase);}          set{m_phase = value;}        }
            public float  doppler          { get{return(m_doppler);}        set{m_doppler = value;}      }
            public byte   cycleSlipCount   { get{return(m_cycleSlipCount);} set{m_cycleSlipCount = value;}   }
            public byte   flags            { get{return(m_flags);}          set{m_flags = value;}        }
            public byte   flags2           { get{return(m_flags2);}         set{m_flags2 = value;}       }
            
            /// <summary>
            /// Looks up a fixed bias from the pair of blockType and trackType, and any pair not
            /// listed gives 0.0. For example, blockType 0 with trackType 19 gives 0.25, blockType 1
            /// with trackType 0 gives -0.25, blockType 5 with trackType 37 gives -0.25, and
            /// blockType 2 with trackType 8 gives 0.0.
            /// </summary>
            public double phaseBias {
                get {
				double PhaseBias = 0.0;

				if( blockType == 0 )
				{
					if( trackType == 0 )
					{
						PhaseBias = 0.0; // No bias.
					}
					if( trackType == 1
						|| trackType == 19
						|| trackType == 23 )
					{
						PhaseBias = 0.25;
					}
				}
				else if( blockType == 1 )
				{
					if( trackType == 0 )
					{
						PhaseBias = -0.25;
					}
					else if( trackType == 1
						|| trackType == 3
						|| trackType == 4
						|| trackType == 5
						|| trackType == 18 )
					{
						// Assign no bias:
						PhaseBias = 0.0;
					}
				}
				else if( blockType == 2 )
				{
					if( trackType == 7 )
					{
						PhaseBias = -0.25;
					}
				}
				else if( blockType == 3 )
				{
					if( trackType == 12 )
					{
						PhaseBias = -0.25;
					}
				}
				else if( blockType == 4 )
				{
					if( trackType == 15 )
					{
						PhaseBias = -0.25;
					}
				}
				else if( blockType == 5 )
				{
					if( trackType == 38 )
					{
						PhaseBias = 0.0;					// cw
					}
					else if( trackType == 37 )
					{
						PhaseBias = -0.25;					// start
					}
				}
				else if( blockType == 6 )
				{
					if( trackType == 26 )
					{
						PhaseBias = 0.0;
					}
				}
                else if(blockType == 7)
				{
					if( trackType == 29 )
					{
						PhaseBias = 0.0;
					}
				}

				return PhaseBias;
			}
            }

            /// <summary>
            /// The 27 is 1 + 1 + 1 + 2 + 8 + 8 + 4 + 1 + 1, up to and including flags; the optional
            /// flags2 and flags3 are not counted.
            /// </summary>
            public int bufferedSize() {
				// Return the fixed base 27 bytes for length.
                return(27);
            }

            public void readFromStream(BinaryReader inStream) {
                m_blockLength = inStream.ReadByte();
                m_blockType = inStream.ReadByte();
                m_trackType = inStream.ReadByte();
                m_snr = inStream.ReadUInt16();
                m_range = inStream.ReadDouble();
                m_phase = inStream.ReadDouble();
                m_doppler = inStream.ReadSingle();
                m_cycleSlipCount = inStream.ReadByte();
                m_flags = inStream.ReadByte();
                // Flag bit 0x80 means flags2 follows, and flags2 bit 0x80 means flags3 follows.
                if((m_flags & 0x80) != 0) {
                    m_flags2 = inStream.ReadByte();
                    if((m_flags2 & 0x80) != 0) {
                        m_flags3 = inStream.ReadByte();
                    }
                }        
            }

            public void writeToStream(BinaryWriter outStream) {
                outStream.Write(m_blockLength);						// 0
                outStream.Write(m_blockType);							// 1
                outStream.Write(m_trackType);							// 2
                outStream.Write(m_snr);								// 3
                outStream.Write(m_range);								// 5
                outStream.Write(m_phase);								// 13
                outStream.Write(m_doppler);							// 21
                outStream.Write(m_cycleSlipCount);					// 25
                outStream.Write(m_flags);								// 26
                if((m_flags & 0x80) != 0) {
                    outStream.Write(m_flags2);							// 27
                    if((m_flags2 & 0x80) != 0) {
                        outStream.Write(m_flags3);						// 28
                    }														   
                }																   
            }
        }

		/// <summary>
		/// One satellite's entry: a header whose nBlocks gives how many measBlockT follow it on the
		/// wire.
		/// </summary>
		public class measT {
			#region Attributes
			measHeaderT		m_header = new measHeaderT();
			measBlockT[]	m_data = new measBlockT[0];	
			#endregion

			#region Accessors and modifiers
			public measHeaderT header
			{
				get{ return(m_header);	}
				set{ m_header = value;	}
			}

			/// <summary>
			/// Replacing this array does not update header.nBlocks. The two must match, because
			/// writeToStream writes every element but readFromStream reads only nBlocks of them.
			/// </summary>
			public measBlockT[] data
			{
				get{ return(m_data);	}
				set{ m_data = value;	}
			}
			#endregion

            /// <summary>
            /// For example, 3 blocks give 10 + 3 × 27 = 91.
            /// </summary>
            public int bufferedSize() {
                int bufSz = m_header.bufferedSize();
                foreach(measBlockT data in m_data) {
                    bufSz += data.bufferedSize();
                }
                return(bufSz);
            }

            public void readFromStream(BinaryReader inStream) {
                // Read measurement header
                m_header.readFromStream(inStream);
                // Dynamically create measurement data arrays
                Array.Resize(ref m_data, m_header.nBlocks);
                // Read measurement data
                for(int i = 0; i < m_header.nBlocks; ++i) {
                    // Array.Resize keeps existing block objects when this entry is read again, so
                    // only new slots need creating. Reused blocks are refilled completely, except
                    // for optional flag bytes whose bits are now clear.
                    if(m_data[i] == null){
                        m_data[i] = new measBlockT();
                    }
                    m_data[i].readFromStream(inStream);
                }
            }

            /// <summary>
            /// Writes the header and then every block in array order; the only count on the wire is
            /// the one already in the header.
            /// </summary>
            public void writeToStream(BinaryWriter outStream) {
                m_header.writeToStream(outStream);
                foreach(measBlockT data in m_data) {
                    data.writeToStream(outStream);
                }
            }
        }
    }
}
