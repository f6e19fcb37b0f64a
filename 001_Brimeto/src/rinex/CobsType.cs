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
		/// Maps a record-27 block type and track type to a band and attribute. Block and track
		/// combinations not listed give attribute none. An unknown block type gives band X with
		/// attribute none.
		/// </summary>
		public static CobsType obsTypeFactory(byte svType, obsTypeV3 obsType, byte blockType, byte trackType)
		{
			obsBandV3 obsBand = obsBandV3.X;
			obsAttributeV3 attr = obsAttributeV3.none;

			switch (blockType)
			{
				case 0: // block L1 - GPS, GLONASS and Galileo
					obsBand = obsBandV3.L1;
					switch (trackType)
					{
						case 0: // Legacy C/A track
							// On this block, track 0 gives attribute X for svType 3 (Galileo) and
							// C for every other system.
							if (svType == 3)
							{
								attr = obsAttributeV3.X;
							}
							else
							{
								attr = obsAttributeV3.C;
							}
							break;
						case 1:
							attr = obsAttributeV3.P;
							break;
						case 9:
							attr = obsAttributeV3.Y;
							break;
						case 10:
							attr = obsAttributeV3.M;
							break;
						case 19:
							attr = obsAttributeV3.W;
							break;
						case 21:
							attr = obsAttributeV3.C;
							break;
						case 22:
							attr = obsAttributeV3.B; // galileo B
							break;
						case 42:
							attr = obsAttributeV3.E; // GLONASS CDMA not encrypted
							break;
					}
					break;

				case 1: // Block 2 - GPS, QZSS, GLONASS
					obsBand = obsBandV3.L2;
					switch (trackType)
					{
						case 0:
							attr = obsAttributeV3.C;
							break;
						case 1:
							attr = obsAttributeV3.P;
							break;
						case 2:
							attr = obsAttributeV3.D;
							break;
						case 3:
							attr = obsAttributeV3.S;
							break;
						case 4:
							attr = obsAttributeV3.L;
							break;
						case 5:
							attr = obsAttributeV3.X;
							break;
						case 9:
							attr = obsAttributeV3.Y;
							break;
						case 10:
							attr = obsAttributeV3.M;
							break;
						case 18:
							attr = obsAttributeV3.W;
							break;
					}
					break;

				case 2: // block L5 GPS, QZSS, IRNSS
					obsBand = obsBandV3.L5;
					switch (trackType)
					{
						case 6:
							attr = obsAttributeV3.I;
							break;
						case 7:
							attr = obsAttributeV3.Q;
							break;
						case 8:
							attr = obsAttributeV3.X;
							break;
						case 11: // IRNSS
							attr = obsAttributeV3.X;
							break;
						case 12:
							attr = obsAttributeV3.Q;
							break;
						case 13:
							attr = obsAttributeV3.I;
							break;
					}
					break;

				case 3: // Galileo E5b
					obsBand = obsBandV3.E5b;
					switch (trackType)
					{
						case 11:
							attr = obsAttributeV3.X;
							break;
						case 12:
							attr = obsAttributeV3.Q;
							break;
						case 13:
							attr = obsAttributeV3.I;
							break;
					}
					break;

				case 4: // galileo E5ab
					obsBand = obsBandV3.E5ab;
					switch (trackType)
					{
						case 14:
							attr = obsAttributeV3.X;
							break;
						case 15:
							attr = obsAttributeV3.Q;
							break;
						case 16:
							attr = obsAttributeV3.I;
							break;
					}
					break;

				case 5: // Galileo E6 = L6, QZSS L6
					obsBand = obsBandV3.E6;
					switch (trackType)
					{
						case 31: // QZSS L6 (C6S/L6S), counted with phase even without the half-cycle flag
							attr = obsAttributeV3.S;
							break;
						case 36: // galileo
							attr = obsAttributeV3.X;
							break;
						case 37: // galileo
							attr = obsAttributeV3.C;
							break;
						case 38: // galileo
							attr = obsAttributeV3.B;
							break;
					}
					break;

				// For block types 6, 7 and 8 the attribute stays none, whatever the track type.
				case 6: // IRNSS
					obsBand = obsBandV3.L1;
					break;
				case 7: // beidou B3 => E6
					obsBand = obsBandV3.B3;
					break;
				case 8: // beidou B1 => E2
					obsBand = obsBandV3.E1;
					break;

				case 9: // beidou CDMA 3B (or 3) Q, I, or X only track type not dependant
					obsBand = obsBandV3.G3;
					switch (trackType)
					{
						case 32:
							attr = obsAttributeV3.X;
							break;
						case 33:
							attr = obsAttributeV3.Q;
							break;
						case 34:
							attr = obsAttributeV3.I;
							break;
					}
					break;
			}
			return new CobsType(obsType, obsBand, attr);
		}
	}
}
