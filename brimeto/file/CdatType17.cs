using System;
using System.IO;

namespace brimeto.file
{
	/// <summary>
	/// DAT record 17: one raw L1/L2 measurement epoch of GPS and SBAS satellites, the predecessor
	/// of record 27. It is read from DAT blocks and built from RT17 messages (CtcomTypex57_0 and
	/// CtcomTypex57_6). tmeasRCVR and clockOffset are in milliseconds; the GPS week is not part of
	/// the body and is set by the reader afterwards (-1 until then).
	///
	/// Body layout after the 4-byte header, little-endian (the field set and widths of the RT17
	/// expanded block):
	///   0  double tmeasRCVR, 8 double clockOffset, 16 byte nMeasurementSets,
	///   17 nMeasurementSets satellite blocks of 48 bytes, or 72 when flags1 bit 0 is set:
	///      0 prn, 1 flags1, 2 flags2, 3 flagStatus, 4 int16 elevationDeg, 6 int16 azimuthDeg,
	///      8 double snCountsL1, 16 pseudorange, 24 phaseL1, 32 doppler, 40 lidcpr,
	///      then, only with flags1 bit 0: 48 double snCountsL2, 56 phaseL2, 64 pCodeL2minusCcodeL1.
	/// auxPseudorange and the phase biases are not stored.
	/// </summary>
	public class CdatType17 : CdatRecord
	{
		#region Attributes
		double		m_tmeasRCVR = 0.0;
		double		m_clockOffset = 0.0;
		byte		m_nMeasurementSets = 0;
		double		m_tmeasGPS = 0.0;
		int			m_gpsWeek = -1;
		int			m_clockRolloverCount = 0;
		measT[]		m_svMeas = new measT[0];
		#endregion

		#region Accessors and modifiers
		/// <summary>
		/// Receiver time of the measurement in milliseconds of the GPS week.
		/// </summary>
		public double tmeasRCVR
		{
			get{ return(m_tmeasRCVR);	}
			set{ m_tmeasRCVR = value;	}
		}

		/// <summary>
		/// Receiver clock offset in milliseconds.
		/// </summary>
		public double clockOffset
		{
			get{ return(m_clockOffset);	}
			set{ m_clockOffset = value;	}
		}

		/// <summary>
		/// Number of used entries at the start of svMeas. svMeas may be longer.
		/// </summary>
		public byte nMeasurementSets
		{
			get{ return(m_nMeasurementSets);	}
			set{ m_nMeasurementSets = value;	}
		}

		/// <summary>
		/// Measurement epoch in GPS time, in seconds.
		/// </summary>
		public double tmeasGPS
		{
			get{ return(m_tmeasGPS);	}
			set{ m_tmeasGPS = value;	}
		}

		public int gpsWeek
		{
			get{ return(m_gpsWeek);	}
			set{ m_gpsWeek = value;	}
		}

		public int clockRolloverCount
		{
			get{ return(m_clockRolloverCount);	}
			set{ m_clockRolloverCount = value;	}
		}

		public measT[] svMeas
		{
			get{ return(m_svMeas);	}
			set{ m_svMeas = value;	}
		}
		#endregion

		#region Constructor
		public CdatType17() : base((datType)17) {
		}
		#endregion

		/// <summary>
		/// Resizes svMeas to n entries and creates the missing ones. nMeasurementSets is left
		/// alone, so a caller may size for every satellite and count the used entries itself.
		/// </summary>
		public void svMeasResize(int n) {
			Array.Resize(ref m_svMeas, n);
			for(int i = 0; i < n; ++i) {
				if(m_svMeas[i] == null) {
					m_svMeas[i] = new measT();
				}
			}
		}

		#region Length computation
		/// <summary>
		/// 17 epoch bytes plus the used satellite blocks, e.g. one block without and one with L2
		/// gives 17 + 48 + 72 = 137.
		/// </summary>
		public override int bufferedSize() {
			int len = 17;
			for(int i = 0; i < m_nMeasurementSets; ++i)
				len += m_svMeas[i].bufferedSize();

			return(len);
		}
		#endregion

		#region I/O operations
		public override void readFromStream(BinaryReader inStream) {
			m_tmeasRCVR = inStream.ReadDouble();
			m_clockOffset = inStream.ReadDouble();
			m_nMeasurementSets = inStream.ReadByte();

			svMeasResize(m_nMeasurementSets);
			for(int s = 0; s < m_nMeasurementSets; ++s) {
				m_svMeas[s].readFromStream(inStream);
			}

			// Computed data, as for record 27: GPS time in seconds and the receiver time's offset
			// from the nearest 100 ms.
			m_tmeasGPS = (m_tmeasRCVR - m_clockOffset)/1000.0;
			double roundOff = Math.Floor((m_tmeasRCVR+50)/100)*100;
			m_clockRolloverCount = Convert.ToInt32(m_tmeasRCVR - roundOff);
		}

		/// <summary>
		/// Writes the body only, and only the first nMeasurementSets satellites. The header is not
		/// written here.
		/// </summary>
		public override void writeToStream(BinaryWriter outStream) {
			outStream.Write(m_tmeasRCVR);                   //0
			outStream.Write(m_clockOffset);                 //8
			outStream.Write(m_nMeasurementSets);            //16
			for(int s = 0; s < m_nMeasurementSets; ++s) {
				m_svMeas[s].writeToStream(outStream);
			}
		}
		#endregion

		/// <summary>
		/// One satellite's measurements. flags1: 0x01 L2 section present, 0x02 L1 loss of lock,
		/// 0x04 L2 loss of lock, 0x10 phase valid, 0x20 L2 code difference valid, 0x40 L1 C/A
		/// valid. flags2: 0x01 L1 tracked as P, 0x06 L2 track mode (0 = codeless, track 0),
		/// 0x10 L2 done as L1.
		/// </summary>
		public class measT {
			#region Attributes
			byte	m_prn = 0;
			byte	m_flags1 = 0;
			byte	m_flags2 = 0;
			byte	m_flagStatus = 0;
			short	m_elevationDeg = 0;
			short	m_azimuthDeg = 0;
			double	m_snCountsL1 = 0.0;
			double	m_pseudorange = 0.0;
			double	m_phaseL1 = 0.0;
			double	m_doppler = 0.0;
			double	m_lidcpr = 0.0;
			double	m_snCountsL2 = 0.0;
			double	m_phaseL2 = 0.0;
			double	m_pCodeL2minusCcodeL1 = 0.0;
			double	m_auxPseudorange = 0.0;
			#endregion

			#region Accessors and modifiers
			public byte     prn                 { get{return(m_prn);}                   set{m_prn = value;}                 }
			public byte     flags1              { get{return(m_flags1);}                set{m_flags1 = value;}              }
			public byte     flags2              { get{return(m_flags2);}                set{m_flags2 = value;}              }
			public byte     flagStatus          { get{return(m_flagStatus);}            set{m_flagStatus = value;}          }
			public short    elevationDeg        { get{return(m_elevationDeg);}          set{m_elevationDeg = value;}        }
			public short    azimuthDeg          { get{return(m_azimuthDeg);}            set{m_azimuthDeg = value;}          }
			public double   snCountsL1          { get{return(m_snCountsL1);}            set{m_snCountsL1 = value;}          }
			public double   pseudorange         { get{return(m_pseudorange);}           set{m_pseudorange = value;}         }
			public double   phaseL1             { get{return(m_phaseL1);}               set{m_phaseL1 = value;}             }
			public double   doppler             { get{return(m_doppler);}               set{m_doppler = value;}             }
			public double   lidcpr              { get{return(m_lidcpr);}                set{m_lidcpr = value;}              }
			public double   snCountsL2          { get{return(m_snCountsL2);}            set{m_snCountsL2 = value;}          }
			public double   phaseL2             { get{return(m_phaseL2);}               set{m_phaseL2 = value;}             }
			public double   pCodeL2minusCcodeL1 { get{return(m_pCodeL2minusCcodeL1);}   set{m_pCodeL2minusCcodeL1 = value;} }
			public double   auxPseudorange      { get{return(m_auxPseudorange);}        set{m_auxPseudorange = value;}      }
			#endregion

			/// <summary>
			/// Quarter-cycle bias of the L1 phase, as record 27 gives it for block 0: +0.25 when
			/// tracked as P (flags2 bit 0), otherwise none.
			/// </summary>
			public double phaseBiasL1 {
				get {
					return ((m_flags2 & 0x01) != 0) ? 0.25 : 0.0;
				}
			}

			/// <summary>
			/// Quarter-cycle bias of the L2 phase, as record 27 gives it for block 1: -0.25 for
			/// track 0 (flags2 bits 1 and 2 clear), otherwise none.
			/// </summary>
			public double phaseBiasL2 {
				get {
					return ((m_flags2 & 0x06) == 0) ? -0.25 : 0.0;
				}
			}

			public int bufferedSize() {
				// 1 + 1 + 1 + 1 + 2 + 2 + 5 × 8 = 48, and the L2 section adds 3 × 8.
				return ((m_flags1 & 0x01) != 0) ? 72 : 48;
			}

			public void readFromStream(BinaryReader inStream) {
				m_prn = inStream.ReadByte();
				m_flags1 = inStream.ReadByte();
				m_flags2 = inStream.ReadByte();
				m_flagStatus = inStream.ReadByte();
				m_elevationDeg = inStream.ReadInt16();
				m_azimuthDeg = inStream.ReadInt16();
				m_snCountsL1 = inStream.ReadDouble();
				m_pseudorange = inStream.ReadDouble();
				m_phaseL1 = inStream.ReadDouble();
				m_doppler = inStream.ReadDouble();
				m_lidcpr = inStream.ReadDouble();
				// The L2 section follows only when flags1 bit 0, just read, is set.
				if((m_flags1 & 0x01) != 0) {
					m_snCountsL2 = inStream.ReadDouble();
					m_phaseL2 = inStream.ReadDouble();
					m_pCodeL2minusCcodeL1 = inStream.ReadDouble();
				}
				else {
					m_snCountsL2 = 0.0;
					m_phaseL2 = 0.0;
					m_pCodeL2minusCcodeL1 = 0.0;
				}
			}

			public void writeToStream(BinaryWriter outStream) {
				outStream.Write(m_prn);                     // 0
				outStream.Write(m_flags1);                  // 1
				outStream.Write(m_flags2);                  // 2
				outStream.Write(m_flagStatus);              // 3
				outStream.Write(m_elevationDeg);            // 4
				outStream.Write(m_azimuthDeg);              // 6
				outStream.Write(m_snCountsL1);              // 8
				outStream.Write(m_pseudorange);             // 16
				outStream.Write(m_phaseL1);                 // 24
				outStream.Write(m_doppler);                 // 32
				outStream.Write(m_lidcpr);                  // 40
				if((m_flags1 & 0x01) != 0) {
					outStream.Write(m_snCountsL2);          // 48
					outStream.Write(m_phaseL2);             // 56
					outStream.Write(m_pCodeL2minusCcodeL1); // 64
				}
			}
		}
	}
}
