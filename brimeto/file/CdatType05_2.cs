/*
 * Serialises a fixed 60-byte receiver information record. It holds six version shorts, two 12-byte
 * serial numbers and a run of status bytes, followed by a temperature double, an alarm time, a
 * battery short and two counters. readFromStream and writeToStream handle the fields in one shared
 * order, and that order alone defines each field's position in the stream. The serial-number
 * properties translate between the byte arrays and strings, and the other properties expose each
 * field directly.
 */
namespace brimeto.file
{
	#region Using directives

	using System;

	#endregion

	/// <summary>CdatType05_2</summary>
	public class CdatType05_2: brimeto.file.CdatRecord
	{
		#region Constructor

		/// <summary>Constructor</summary>
		public CdatType05_2(): base(datType.dt05_stn_data_type, (byte)dt05_stn_data_type.dt05_sub2_RX_INFO)
		{
		}

		#endregion

		/// <summary>the length of the offset fields are fixed</summary>
		public override int bufferedSize() 
		{
			// 6 shorts (12 bytes) + two 12-byte serials (24) + 8 single bytes + one double (8) + a
			// UInt32 (4) + a short (2) + 2 bytes = 60. Any change to the field list must be
			// reflected here.
			return 60;
		}

		/// <summary>
		/// Read from the stream
		/// </summary>
		public override void readFromStream(System.IO.BinaryReader inStream)
		{
			// Each read consumes the width of the field's type (two bytes for Int16, one for a
			// byte), so the order of these calls fixes the byte offset of every later field.
			m_version = inStream.ReadInt16();
			m_navVersion = inStream.ReadInt16();
			m_sigVersion = inStream.ReadInt16();
			m_dlMajVersion = inStream.ReadInt16();
			m_dlMinVersion = inStream.ReadInt16();
			m_dlSubVersion = inStream.ReadInt16();
			// Both serial arrays are replaced by what ReadBytes returns, with up to antSerialLen
			// and rxSerialLen bytes respectively.
			m_antennaSerial = inStream.ReadBytes(antSerialLen);
			m_rxSerial = inStream.ReadBytes(rxSerialLen);
			m_rxType = inStream.ReadByte();
			m_maxChannels = inStream.ReadByte();
			m_L2Installed = inStream.ReadByte();
			m_testMode = inStream.ReadByte();
			m_stInfoValid = inStream.ReadByte();
			m_alarmSet = inStream.ReadByte();
			m_alarmWoke = inStream.ReadByte();
			m_alarmSession = inStream.ReadByte();
			// Eight bytes are consumed here, matching the double that holds the value.
			m_internalTemp = inStream.ReadDouble();
			// Reads four bytes as an unsigned value, matching the UInt32 Write overload used on
			// output.
			m_alarmDate = inStream.ReadUInt32();
			m_battery = inStream.ReadInt16();
			m_sleepDuring = inStream.ReadByte();
			m_powerFail = inStream.ReadByte();
		}


		/// <summary>Write to the stream
		/// </summary>
		public override void writeToStream(System.IO.BinaryWriter outStream)
		{
			// Mirrors readFromStream one to one. The byte arrays are written at their current
			// lengths, so the 60-byte total holds only while both serial arrays keep twelve bytes.
			outStream.Write(m_version);
			outStream.Write(m_navVersion);
			outStream.Write(m_sigVersion);
			outStream.Write(m_dlMajVersion);
			outStream.Write(m_dlMinVersion);
			outStream.Write(m_dlSubVersion);
			outStream.Write(m_antennaSerial);
			outStream.Write(m_rxSerial);
			outStream.Write(m_rxType);
			outStream.Write(m_maxChannels);
			outStream.Write(m_L2Installed);
			outStream.Write(m_testMode);
			outStream.Write(m_stInfoValid);
			outStream.Write(m_alarmSet);
			outStream.Write(m_alarmWoke);
			outStream.Write(m_alarmSession);
			outStream.Write(m_internalTemp);
			outStream.Write(m_alarmDate);
			outStream.Write(m_battery);
			outStream.Write(m_sleepDuring);
			outStream.Write(m_powerFail);
		}

		#region Members

		
		/// <summary>
		/// These lengths set how many bytes readFromStream takes for each serial and the longest
		/// string the setters copy.
		/// </summary>
		private const int rxSerialLen = 12;
		private const int antSerialLen = 12;
		
		private short m_version; 
		private short m_navVersion;
		private short m_sigVersion;
		private short m_dlMajVersion;
		private short m_dlMinVersion;
		private short m_dlSubVersion;
		private byte[] m_antennaSerial = new byte[antSerialLen]; 
		private byte[] m_rxSerial = new byte[rxSerialLen];
		private byte m_rxType;
		private byte m_maxChannels;
		private byte m_L2Installed;
		private byte m_testMode;
		private byte m_stInfoValid;
		private byte m_alarmSet;
		private byte m_alarmWoke;
		private byte m_alarmSession;
		private double m_internalTemp;
		private UInt32 m_alarmDate;
		private short m_battery;
		private byte m_sleepDuring;
		private byte m_powerFail;

		#endregion

		#region Accessors
		public short version
		{
			get
			{
				return m_version;
			}
			set
			{
				m_version = value;
			}
		}
		public short navVersion
		{
			get
			{
				return m_navVersion;
			}
			set
			{
				m_navVersion = value;
			}
		}
		public short sigVersion
		{
			get
			{
				return m_sigVersion;
			}
			set
			{
				m_sigVersion = value;
			}
		}
		public short dlMajVersion
		{
			get
			{
				return m_dlMajVersion;
			}
			set
			{
				m_dlMajVersion = value;
			}
		}
		public short dlMinVersion
		{
			get
			{
				return m_dlMinVersion;
			}
			set
			{
				m_dlMinVersion = value;
			}
		}
		public short dlSubVersion
		{
			get
			{
				return m_dlSubVersion;
			}
			set
			{
				m_dlSubVersion = value;
			}
		}
		/// <summary>12 characters</summary>
		public string antennaSerial
		{
			get
			{
				String s = "";
				foreach(byte b in m_antennaSerial)
				{
					// Only printable ASCII from 32 to 126 is kept, so zero bytes in an unused tail
					// are dropped rather than returned as control characters.
					if (b >= 32 && b < 127) 
					{
						s += System.Convert.ToChar(b);
					}
				}
				return s;
			}
			set
			{
				// At most antSerialLen characters are copied; for example, a 15-character value
				// keeps its first 12.
				int copyLength = antSerialLen;
				if (value.Length < antSerialLen)
				{
					copyLength = value.Length;
				}
				for (int i = 0; i < copyLength; i++)
				{
					// Each char's code is stored directly as a byte; Convert.ToByte throws
					// OverflowException for codes above 255.
					m_antennaSerial[i] = System.Convert.ToByte(value[i]);
				}
			}
		}
		public string rxSerial
		{
			get
			{
				String s = "";
				foreach(byte b in m_rxSerial)
				{
					if (b >= 32 && b < 127) 
					{
						s += System.Convert.ToChar(b);
					}
				}
				return s;
			}
			set
			{
				// Applies the same limits as antennaSerial: at most 12 characters, each stored as
				// its char code.
				int copyLength = rxSerialLen;
				if (value.Length < rxSerialLen)
				{
					copyLength = value.Length;
				}
				for (int i = 0; i < copyLength; i++)
				{
					m_rxSerial[i] = System.Convert.ToByte(value[i]);
				}
			}
		}
		/// <summary>(per enum rx_type)</summary>
		public byte rxType
		{
			get
			{
				return m_rxType;
			}
			set
			{
				m_rxType = value;
			}
		}
		/// <summary>Maximum possible channels of the receiver</summary>
		public byte maxChannels
		{
			get
			{
				return m_maxChannels;
			}
			set
			{
				m_maxChannels = value;
			}
		}

		public byte L2Installed
		{
			get
			{
				return m_L2Installed;
			}
			set
			{
				m_L2Installed = value;
			}
		}
		/// <summary>Was used to when reciver in test mode</summary>
		public byte testMode
		{
			get
			{
				return m_testMode;
			}
			set
			{
				m_testMode = value;
			}
		}
	
		public byte stInfoValid
		{
			get
			{
				return m_stInfoValid;
			}
			set
			{
				m_stInfoValid = value;
			}
		}
		/// <summary>Hour alarm set to wake receiver</summary>
		public byte alarmSet
		{
			get
			{
				return m_alarmSet;
			}
			set
			{
				m_alarmSet = value;
			}
		}
		/// <summary>hour alarm woke receiver up from sleep</summary>
		public byte alarmWoke
		{
			get
			{
				return m_alarmWoke;
			}
			set
			{
				m_alarmWoke = value;
			}
		}
		public byte alarmSession
		{
			get
			{
				return m_alarmSession;
			}
			set
			{
				m_alarmSession = value;
			}
		}
		public double internalTemp
		{
			get
			{
				return m_internalTemp;
			}
			set
			{
				m_internalTemp = value;
			}
		}
		/// <summary>date/time alarm occurred during sleep system time</summary>
		public UInt32 alarmDate
		{
			get
			{
				return m_alarmDate;
			}
			set
			{
				m_alarmDate = value;
			}
		}
		/// <summary>backup battery voltage * 100, deprecated; use sub9</summary>
		public short battery
		{
			get
			{
				return m_battery;
			}
			set
			{
				m_battery = value;
			}
		}
		/// <summary>number of times sleep entered</summary>
		public byte sleepDuring
		{
			get
			{
				return m_sleepDuring;
			}
			set
			{
				m_sleepDuring = value;
			}
		}
		/// <summary>count of power failures</summary>
		public byte powerFail
		{
			get
			{
				return m_powerFail;
			}
			set
			{
				m_powerFail = value;
			}
		}
		#endregion
	}
}
