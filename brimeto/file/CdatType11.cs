///<summary>
///The position data block is output in the nav file and text file at the epoch
///of every measurement from which a position is computed unless a specified
///error has occurred. A holdover position can be computed when valid SVs are
///being tracked but less than optimal. This epoch is marked with either an
///old (0) or new (1) marker in the posOldNew field. In these cases the
///receiver might not have measurement time alignment, so the position epoch
///time may not coincide with a measurement epoch or the rounded system time.
///The posTimeTag is the difference from the system time rounded to the
///nearest second in seconds and nominally is less than one second. The
///PDOP is the position DOP. The HDOP is horizontal DOP (latitude, longitude)
///and the VDOP is vertical DOP (altitude).
///When a position is unavailable, the position latitude, longitude
///and altitude values are left at the last position and byte 48 below
///is used to show why the position is not available. 
///If in test mode there was no position available, the receiver will
///compute a position and make it available if the test mode is active
///until goPtAvailable is set to a one.  The position data record will 
///then show the position was estimated for the indicated reason which
///would have caused the position to be unavailable..
///</summary>
namespace brimeto.file
{
	#region Using directives


	#endregion

	///<summary>CdatType11</summary>
	public class CdatType11: brimeto.file.CdatRecord
	{
		#region Constructor

		///<summary>Constructor</summary>
		public CdatType11(): base(datType.dt11_position_data_type)
		{
		}

		#endregion

		/// <summary>determine the number of bytes required to store the array</summary>
		/// <returns>number of bytes required to store the array</returns>
		public override int bufferedSize()
		{
			// Nine doubles (72 bytes) + the Int32 time tag (4) + old/new and SV count (2) + one
			// byte per entry in each array. With 6 SVs this is 6 + 6 + 2 + 4 + 72 = 90.
			return (chanID.Length + prn.Length + 2 + 4 + 8 * 9);
		}

		/// <summary>read the member properties from the data file</summary>
		public override void readFromStream(System.IO.BinaryReader inStream)
		{
			m_latitude = inStream.ReadDouble();
			m_longitude = inStream.ReadDouble();
			m_altitude = inStream.ReadDouble();
			m_clockOffset = inStream.ReadDouble();
			m_freqOffset = inStream.ReadDouble();
			m_pdop = inStream.ReadDouble();
			m_latDot = inStream.ReadDouble();
			m_lonDot = inStream.ReadDouble();
			m_altDot = inStream.ReadDouble();
			// The time tag is a 4-byte integer, not a double like the preceding fields.
			m_posTimeTag = inStream.ReadInt32();
			m_posOldNew = inStream.ReadByte();
			// The SV count sets how many bytes each of the two following arrays takes, so it must
			// be read before them.
			m_nSVs = inStream.ReadByte();
			// Each array is read as nSVs bytes. A count of 0 yields empty arrays, and ReadBytes
			// returns fewer bytes if the stream ends early.
			m_chanID = inStream.ReadBytes(m_nSVs);
			m_prn = inStream.ReadBytes(m_nSVs);
		}


		/// <summary>write the member properties to the data file</summary>
		public override void writeToStream(System.IO.BinaryWriter outStream)
		{
			outStream.Write(m_latitude);
			outStream.Write(m_longitude);
			outStream.Write(m_altitude);
			outStream.Write(m_clockOffset); 
			outStream.Write(m_freqOffset);
			outStream.Write(m_pdop);
			outStream.Write(m_latDot);
			outStream.Write(m_lonDot);
			outStream.Write(m_altDot);
			outStream.Write(m_posTimeTag);
			outStream.Write(m_posOldNew);
			// The count written is the stored nSVs, not the array lengths. If the arrays are set
			// to a different length, the written record no longer reads back.
			outStream.Write(m_nSVs);
			outStream.Write(m_chanID);
			outStream.Write(m_prn);
		}

		#region Members

		private double m_latitude;
		private double m_longitude;
		private double m_altitude;
		private double m_clockOffset;
		private double m_freqOffset;
		private double m_pdop;
		private double m_latDot;
		private double m_lonDot;
		private double m_altDot;
		private int m_posTimeTag;
		private byte m_posOldNew;
		private byte m_nSVs;
		/// <summary>
		/// Starting as empty arrays lets bufferedSize and writeToStream work before any read.
		/// </summary>
		private byte[] m_chanID = new byte[0];
		private byte[] m_prn = new byte[0];

		#endregion

		#region Accessors
		/// <summary>lat in radians</summary>
		public double latitude
		{
			get
			{
				return m_latitude;
			}
			set
			{
				m_latitude = value;
			}
		}
		/// <summary>lon in radians</summary>
		public double longitude
		{
			get
			{
				return m_longitude;
			}
			set
			{
				m_longitude = value;
			}
		}
		/// <summary>altitude in meters</summary>
		public double altitude
		{
			get
			{
				return m_altitude;
			}
			set
			{
				m_altitude = value;
			}
		}
		/// <summary>receiver clock offset(meter)  = clock*speed of light</summary>
		public double clockOffset
		{
			get
			{
				return m_clockOffset;
			}
			set
			{
				m_clockOffset = value;
			}
		}
		/// <summary>receiver clock frequency offset m/sec</summary>
		public double freqOffset
		{
			get
			{
				return m_freqOffset;
			}
			set
			{
				m_freqOffset = value;
			}
		}
		public double pdop
		{
			get
			{
				return m_pdop;
			}
			set
			{
				m_pdop = value;
			}
		}
		/// <summary>lat rates (rad/sec)deprecated; setto 0</summary>
		public double latDot
		{
			get
			{
				return m_latDot;
			}
			set
			{
				m_latDot = value;
			}
		}
		/// <summary>lon rates (rad/sec)deprecated; setto 0</summary>
		public double lonDot
		{
			get
			{
				return m_lonDot;
			}
			set
			{
				m_lonDot = value;
			}
		}
		/// <summary>alt rates (m/sec)deprecated; setto 0</summary>
		public double altDot
		{
			get
			{
				return m_altDot;
			}
			set
			{
				m_altDot = value;
			}
		}
		public int posTimeTag
		{
			get
			{
				return m_posTimeTag;
			}
			set
			{
				m_posTimeTag = value;
			}
		}
		/// <summary>0 = old; 1 = new, but beware of GPS outages.
		///In such a case, the position might never be new again</summary>
		public byte posOldNew
		{
			get
			{
				return m_posOldNew;
			}
			set
			{
				m_posOldNew = value;
			}
		}
		/// <summary>Number of SV's used for the position.</summary>
		public byte nSVs
		{
			get
			{
				return m_nSVs;
			}
			set
			{
				m_nSVs = value;
			}
		}
		/// <summary>array of channel IDs</summary>
		public byte[] chanID
		{
			get
			{
				return m_chanID;
			}
			set
			{
				m_chanID = value;
			}
		}
		/// <summary>array of SV PRNs</summary>
		public byte[] prn
		{
			get
			{
				return m_prn;
			}
			set
			{
				m_prn = value;
			}
		}
		#endregion
	}
}
