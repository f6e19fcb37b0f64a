namespace brimeto.rinex
{
	/// <summary>
	/// One observation type: type, band and attribute, written as the RINEX 3 code (e.g. "C1C",
	/// "L2X") or, with version2 set, as the RINEX 2 code (e.g. "C1", "P2"). Two instances are equal
	/// when type, band and attribute are equal; version2 only changes the text, so a key may be
	/// switched to RINEX 2 after it went into a dictionary.
	/// </summary>
	public class CobsType
	{
		obsTypeV3		m_type = obsTypeV3.none;
		obsBandV3		m_band = obsBandV3.X;
		obsAttributeV3	m_attribute = obsAttributeV3.none;
		bool			m_version2 = false;

		public CobsType() {}

		public CobsType(obsTypeV3 type, obsBandV3 band)
		{
			m_type = type;
			m_band = band;
		}

		public CobsType(obsTypeV3 type, obsBandV3 band, obsAttributeV3 attribute)
		{
			m_type = type;
			m_band = band;
			m_attribute = attribute;
		}

		public obsTypeV3 type
		{
			get { return m_type; }
			set { m_type = value; }
		}
		public obsBandV3 band
		{
			get { return m_band; }
			set { m_band = value; }
		}
		public obsAttributeV3 attribute
		{
			get { return m_attribute; }
			set { m_attribute = value; }
		}
		public bool version2
		{
			get { return m_version2; }
			set { m_version2 = value; }
		}

		/// <summary>
		/// The factory gives attribute none for combinations it does not know and band X for an
		/// unknown block, so such a type is not valid.
		/// </summary>
		public bool IsValid()
		{
			return m_type != obsTypeV3.none && m_band != obsBandV3.X && m_attribute != obsAttributeV3.none;
		}

		/// <summary>
		/// Type letter, band digit and attribute letter; no attribute letter for attribute none.
		/// BeiDou B3 is written as band 6 and BeiDou B1 as band 2. In RINEX 2 the attribute is
		/// dropped, and a code with attribute P, W, Y or D (P code or codeless tracking) is
		/// written as P, so C1P gives "P1" and C2D gives "P2" while C2X gives "C2".
		/// </summary>
		public override string ToString()
		{
			string typeLetter = (m_type == obsTypeV3.none) ? "" : m_type.ToString();
			char bandDigit;
			switch (m_band)
			{
				case obsBandV3.B3:
					bandDigit = '6';
					break;
				case obsBandV3.E1:
					bandDigit = '2';
					break;
				default:
					bandDigit = (char)('0' + (int)m_band);
					break;
			}
			if (m_version2)
			{
				if (m_type == obsTypeV3.C
					&& (m_attribute == obsAttributeV3.P
						|| m_attribute == obsAttributeV3.W
						|| m_attribute == obsAttributeV3.Y
						|| m_attribute == obsAttributeV3.D))
				{
					typeLetter = "P";
				}
				return typeLetter + bandDigit;
			}
			if (m_attribute == obsAttributeV3.none)
			{
				return typeLetter + bandDigit;
			}
			return typeLetter + bandDigit + m_attribute.ToString();
		}

		public override bool Equals(object obj)
		{
			CobsType other = obj as CobsType;
			if (other == null)
			{
				return false;
			}
			return m_type == other.m_type && m_band == other.m_band && m_attribute == other.m_attribute;
		}

		public override int GetHashCode()
		{
			return ((int)m_type << 16) ^ ((int)m_band << 8) ^ (int)m_attribute;
		}

		/// <summary>
		/// Maps a record-27 block type and track type to a band and attribute (the table is
		/// CfileStatus.CsvStatus.obsTypeFactory).
		/// </summary>
		public static CobsType obsTypeFactory(byte svType, obsTypeV3 obsType, byte blockType, byte trackType)
		{
			return brimeto.file.CfileStatus.CsvStatus.obsTypeFactory(svType, obsType, blockType, trackType);
		}
	}
}
