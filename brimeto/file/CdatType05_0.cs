/*
 * Serialises a station record whose layout ends in a variable tail. A fixed block holds the
 * version, a five-byte ID, the reference position and the antenna data. A flag byte follows it and
 * decides whether a length byte and a 51-byte name come next. readFromStream, writeToStream and
 * bufferedSize all test that same flag, so setting stnInfoValid changes both the bytes written and
 * the size reported. The text properties convert between the fixed byte arrays and strings. They
 * keep only printable ASCII when reading and zero-pad when storing.
 */
namespace brimeto.file
{
	#region Using directives

	using System;

	#endregion

	///<summary>CdatType05_0</summary>
	public class CdatType05_0: brimeto.file.CdatRecord
	{
		#region Constructor

		///<summary>Constructor</summary>
		public CdatType05_0(): base(datType.dt05_stn_data_type, (byte)dt05_stn_data_type.dt05_sub0_STN_ID)
		{
			// Both arrays are built at their full lengths by their initialisers, so an unset
			// record still writes a fixed-size ID field, and the name field once the flag is set.
			m_stnID.Initialize();
			m_stnLongName.Initialize();
		}

		#endregion

		/// <summary>the length of the offset fields are fixed</summary>
		public override int bufferedSize() 
		{
			// 2 (version) + 5 (ID) + 1 + 4×8 (doubles) + 1 + 1 + 1 (name length) + 51 (name) = 94
			// bytes. Without valid station info the length byte and name are absent, giving 42 bytes.
			return (m_stnInfoValid != 0) ? 94 : 42;
		}
		
		/// <summary>
		/// Read from the stream
		/// </summary>
		public override void readFromStream(System.IO.BinaryReader inStream)
		{
			m_version = inStream.ReadInt16();
			// The array returned by ReadBytes replaces the one built by the initialiser, so after
			// a read its contents come from the stream, with at most stnIDLen bytes.
			m_stnID = inStream.ReadBytes(stnIDLen);
			m_refAccuracy = inStream.ReadByte();
			m_refLat = inStream.ReadDouble();
			m_refLon = inStream.ReadDouble();
			m_refHt = inStream.ReadDouble();
			m_antennaHt = inStream.ReadDouble();
			m_antennaHtUnits = inStream.ReadByte();
			m_stnInfoValid = inStream.ReadByte();
			// When the flag is zero the layout has no length byte or name, so the read stops here
			// and the next bytes are left for whatever follows this record.
			if (m_stnInfoValid != 0)
			{
				m_stnLongNameLen = inStream.ReadByte();
				m_stnLongName = inStream.ReadBytes(stnNameLen);
			}
			else
			{
				// Only the length is reset; m_stnLongName keeps whatever it held before this read.
				m_stnLongNameLen = 0;
			}
		}


		/// <summary>
		/// Write to the stream
		/// </summary>
		public override void writeToStream(System.IO.BinaryWriter outStream)
		{
			outStream.Write(m_version);
			outStream.Write(m_stnID);
			outStream.Write(m_refAccuracy);
			outStream.Write(m_refLat);
			outStream.Write(m_refLon);
			outStream.Write(m_refHt);
			outStream.Write(m_antennaHt);
			outStream.Write(m_antennaHtUnits);
			outStream.Write(m_stnInfoValid);
			// Uses the same test as the read path, so a record round-trips with the same 42-byte
			// or 94-byte shape that bufferedSize reports.
			if (m_stnInfoValid != 0)
			{
				outStream.Write(m_stnLongNameLen);
				outStream.Write(m_stnLongName);
			}
		}

		#region Members

		private const int stnIDLen = 5;
		private const int stnNameLen = 51;
		
		private short m_version;
		private byte[] m_stnID = new byte[stnIDLen];
		private byte m_refAccuracy;
		private double m_refLat;
		private double m_refLon;
		private double m_refHt;
		private double m_antennaHt; 
		private byte m_antennaHtUnits; 
		private byte m_stnInfoValid; 
		private byte m_stnLongNameLen; 
		private byte[] m_stnLongName = new byte[stnNameLen]; 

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
		public string stnID
		{
			get
			{
				String s = "";
				// Bytes outside the range 32 to 126 are dropped, so zero padding disappears; for
				// example, stored bytes 'A','B',0,0,0 give "AB".
				foreach(byte b in m_stnID)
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
				byte[] buffer = System.Text.Encoding.ASCII.GetBytes(value);
				// Text longer than stnIDLen is cut, so for example "ABCDEFG" stores "ABCDE".
				int copyLength = (value.Length > stnIDLen) ? stnIDLen : value.Length;
				// Clearing first zero-pads a shorter ID, so no trailing bytes of an earlier,
				// longer value survive.
				System.Array.Clear(m_stnID, 0, m_stnID.Length);
				for (int i = 0; i < copyLength; i++)
				{
					m_stnID[i] = buffer[i];
				}
			}
		}
		public byte refAccuracy
		{
			get
			{
				return m_refAccuracy;
			}
			set
			{
				m_refAccuracy = value;
			}
		}
		public double refLat
		{
			get
			{
				return m_refLat;
			}
			set
			{
				m_refLat = value;
			}
		}
		public double refLon
		{
			get
			{
				return m_refLon;
			}
			set
			{
				m_refLon = value;
			}
		}
		public double refHt
		{
			get
			{
				return m_refHt;
			}
			set
			{
				m_refHt = value;
			}
		}
		public double antennaHt
		{
			get
			{
				return m_antennaHt;
			}
			set
			{
				m_antennaHt = value;
			}
		}
		public char antennaHtUnits
		{
			get
			{
				// Convert.ToByte throws OverflowException for a char whose code is above 255, so
				// the setter accepts only single-byte characters.
				return (System.Convert.ToChar(m_antennaHtUnits));
			}
			set
			{
				m_antennaHtUnits = System.Convert.ToByte(value);
			}
		}

		public byte stnInfoValid
		{
			get
			{
				return m_stnInfoValid;
			}
			set
			{
				// Changing this flag switches bufferedSize between 94 and 42 and decides whether
				// the length byte and the name are written.
				m_stnInfoValid = value;
			}
		}
		public byte stnLongNameLen
		{
			get
			{
				return m_stnLongNameLen;
			}
		}
		public string stnLongName
		{
			get
			{
				String s = "";
				foreach(byte b in m_stnLongName)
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
				byte[] buffer = System.Text.Encoding.ASCII.GetBytes(value);
				// The setter also sets the length byte that is written before the name; for
				// example, a 60-character value stores 51 bytes and a length of 51.
				m_stnLongNameLen = (value.Length > stnNameLen) ? System.Convert.ToByte(stnNameLen) : System.Convert.ToByte(value.Length);
				System.Array.Clear(m_stnLongName, 0, m_stnLongName.Length);
				for (int i = 0; i < m_stnLongNameLen; i++)
				{
					m_stnLongName[i] = buffer[i];
				}
			}
		}

		#endregion
	}
}
