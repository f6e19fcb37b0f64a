///<summary>The receiver macro-measurement block contains the GPS 
///measurements, time, and receiver configuration flags.
///The time of a set of macro-measurements is indicated by the time tag.
///All measurements are relative to and synchronous with this time.
///GPS time of week is computed from the date and time contained within the
///data. The week number is referenced to midnight, January 6, 1980, and may
///hold values from 0 to 65,535. The time of day base is a 64-bit floating
///point number with units in seconds. This time is referenced to (start of)
///the current week. This is the time to which all measurements in the macro
///block are leveled. All other GPS measurement times may be derived from the
///pseudo range, which is corrected with the clock epoch count 
///to coincide with the time tag.
///
///Exceptions:
///
///1. The precision of the date and clock epoch count is limited by the number
///of bits, so the receiver may internally round or limit time below the
///resolution of those numbers.
///
///2. The L2 installed flag indicates whether the receiver had L2 in the
///signal processing hardware. Older generation receivers may have L2 signal
///processing hardware and may still process L1-only.
///
///The I/Q quantities are the receiver's best quality data. This data comes
///from the Quality Indicator Correlators (QIC) in the hardware. The I/Q data
///is of high quality and is also the data used by the receiver to demodulate
///the incoming satellite navigation data. This I/Q data is from a one
///millisecond integration for each satellite channel, at ten times the C/A
///chip rate.
///</summary>
namespace brimeto.file
{
	#region Using directives


	#endregion

	///<summary>CdatType12</summary>
	public class CdatType12: brimeto.file.CdatRecord
	{
		#region Constructor

		///<summary>Constructor</summary>
		public CdatType12(): base(datType.dt12_rcvr_meas_data_type)
		{
		}

		#endregion

		/// <summary>determine the number of bytes required to store the array</summary>
		/// <returns>number of bytes required to store the array</returns>
		public override int bufferedSize()
		{
			// Base size is 1+1+2+2+1+7 (reserved) +2+8+4×8+8 = 64 bytes.
			int bytes = 64;

			if (m_nChannels > 0)
			{
				// Each channel after the first adds a code and a carrier double (16 bytes). With
				// 12 channels: 64 + 11×16 = 240.
				bytes += ((m_nChannels - 1) * 8 * 2);
			}

			return bytes;
		}


		/// <summary>read the member properties from the data file</summary>
		public override void readFromStream(System.IO.BinaryReader inStream)
		{
			// The channel count is read first because it decides how many calibration pairs
			// follow.
			m_nChannels = inStream.ReadByte();
			m_L2installed = inStream.ReadByte();
			m_navVersion = inStream.ReadInt16();
			m_sigVersion = inStream.ReadInt16();
			m_rcvrType = inStream.ReadByte();
			m_reserved = inStream.ReadBytes(7);
			m_gpsWeek = inStream.ReadInt16();
			m_gpsTimeOfWeek = inStream.ReadDouble();
			m_reserved2[0] = inStream.ReadDouble();
			m_reserved2[1] = inStream.ReadDouble();
			m_reserved2[2] = inStream.ReadDouble();
			m_reserved2[3] = inStream.ReadDouble();
			m_antHeight = inStream.ReadDouble();

			// With 0 or 1 channels no calibration data is present, and the arrays stay as they
			// were (null on a fresh object).
			if (m_nChannels > 1)
			{
				m_codeCalibration = new double[m_nChannels - 1];
				m_carrierCalibration = new double[m_nChannels - 1];
				for (int i = 0; i < (m_nChannels - 1); i++)
				{
					// Code and carrier values are interleaved per channel in the file, not stored
					// as two separate blocks.
					m_codeCalibration[i] = inStream.ReadDouble();
					m_carrierCalibration[i] = inStream.ReadDouble();
				}
			}
		}


		/// <summary>write the member properties to the data file</summary>
		public override void writeToStream(System.IO.BinaryWriter outStream)
		{
			outStream.Write(m_nChannels);
			outStream.Write(m_L2installed);
			outStream.Write(m_navVersion);
			outStream.Write(m_sigVersion);
			outStream.Write(m_rcvrType);
			outStream.Write(m_reserved);
			outStream.Write(m_gpsWeek);
			outStream.Write(m_gpsTimeOfWeek);
			outStream.Write(m_reserved2[0]);
			outStream.Write(m_reserved2[1]);
			outStream.Write(m_reserved2[2]);
			outStream.Write(m_reserved2[3]);
			outStream.Write(m_antHeight);

			// m_nChannels - 1 is evaluated as an int, so 0 channels gives -1 and the loop does not
			// run. The arrays are then not touched even when null.
			for (int i = 0; i < (m_nChannels - 1); i++)
			{
				outStream.Write(m_codeCalibration[i]);
				outStream.Write(m_carrierCalibration[i]);
			}
		}


		#region Members

		private byte m_nChannels;
		private byte m_L2installed;
		private short m_navVersion;
		private short m_sigVersion;
		private byte m_rcvrType;
		/// <summary>
		/// The reserved bytes are kept so that a rewrite reproduces them exactly.
		/// </summary>
		private byte[] m_reserved = new byte[7];
		private short m_gpsWeek;
		private double m_gpsTimeOfWeek;
		private double[] m_reserved2 = new double[4];
		private double m_antHeight;
		private double[] m_codeCalibration;
		private double[] m_carrierCalibration;

		#endregion

		#region Accessors
		/// <summary>max channels for the receiver per enum chan_type;
		///m_n channels is the number of channels for which measurements were made
		///and may be less than or equal to receiver capacity</summary>
		public byte nChannels
		{
			get
			{
				return m_nChannels;
			}
		}
		public byte L2installed
		{
			get
			{
				return m_L2installed;
			}
		}
		/// <summary>was 2, n_vaversion from sub2 of record 5 is better</summary>
		public short navVersion
		{
			get
			{
				return m_navVersion;
			}
		}
		/// <summary>was 3, deprecated use sig_version from sub2 of record 5</summary>
		public short sigVersion
		{
			get
			{
				return m_sigVersion;
			}
		}
		/// <summary>per enum rx_type</summary>
		public byte rcvrType
		{
			get
			{
				return m_rcvrType;
			}
		}
		public byte[] reserved
		{
			get
			{
				return m_reserved;
			}
		}
		/// <summary>number of GPS weeks since 0 hrs 1/5/80, January 6</summary>
		public short gpsWeek
		{
			get
			{
				return m_gpsWeek;
			}
		}
		/// <summary>seconds of week since 0 hrs Sunday referenced to the
		///epoch at which the rounded system time fell</summary>
		public double gpsTimeOfWeek
		{
			get
			{
				return m_gpsTimeOfWeek;
			}
		}
		public double[] reserved2
		{
			get
			{
				return m_reserved2;
			}
		}
		public double antHeight
		{
			get
			{
				return m_antHeight;
			}
		}
		/// <summary>meters to APC</summary>
		public double[] codeCalibration
		{
			get
			{
				return m_codeCalibration;
			}
		}
		/// <summary>cycles to APC</summary>
		public double[] carrierCalibration
		{
			get
			{
				return m_carrierCalibration;
			}
		}
		#endregion
	}
}
