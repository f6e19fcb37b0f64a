/*
 * Holds one GNSS navigation-info record of subtype 13, reading and writing it as a fixed-order
 * binary block and exposing most fields as properties. Here svPRN, source, iode, wn, toe and
 * status come first, ahead of the coefficient doubles. On the wire a0 is stored before a1, even
 * though a1 is declared first. readFromStream, writeToStream and bufferedSize must agree on every
 * field's position and type.
 */
using System.IO;

namespace brimeto.file
{
	public class CdatType32_13 : CdatRecord
	{
		private byte m_subType;
		private byte m_svPRN;
		private byte m_source;
		private ushort m_iode;
		private ushort m_wn;
		private float m_toe;
		/// <summary>
		/// Has no property, so its value is only carried through readFromStream and writeToStream.
		/// </summary>
		private byte m_status;//health overall
		private double m_alpha0;
		private double m_alpha1;
		private double m_alpha2;
		private double m_alpha3;
		private double m_beta0;
		private double m_beta1;
		private double m_beta2;
		private double m_beta3;
		private ushort m_version;
		private double m_a1;
		private double m_a0;
		private double m_tot;
		private ushort m_tx_wn;
		private uint m_tx_tow;
		private double m_a2;
		private byte[] m_reserved = new byte[12];

		/// <summary>
		/// Registers the record under datType.GNSS_NAV_INFO with subtype 13.
		/// </summary>
		public CdatType32_13()
			: base(datType.GNSS_NAV_INFO, 13)
		{
		}

		public override int bufferedSize()
		{
			// 128 = 12 leading bytes (three single bytes, two ushorts, the 4-byte float toe,
			// status) + 8 doubles (64) + version (2) + a0, a1 and tot (24) + tx_wn (2) + tx_tow
			// (4) + a2 (8) + 12 reserved bytes.
			return 128; 
		}

		public override void readFromStream(BinaryReader inStream)
		{
			m_subType = inStream.ReadByte();
			m_svPRN = inStream.ReadByte();
			m_source = inStream.ReadByte();
			m_iode = inStream.ReadUInt16();
			m_wn = inStream.ReadUInt16();
			// toe is a 4-byte single, not a double, so it keeps only about seven significant
			// digits.
			m_toe = inStream.ReadSingle();
			m_status = inStream.ReadByte();
			m_alpha0 = inStream.ReadDouble();
			m_alpha1 = inStream.ReadDouble();
			m_alpha2 = inStream.ReadDouble();
			m_alpha3 = inStream.ReadDouble();
			m_beta0 = inStream.ReadDouble();
			m_beta1 = inStream.ReadDouble();
			m_beta2 = inStream.ReadDouble();
			m_beta3 = inStream.ReadDouble();
			m_version = inStream.ReadUInt16();
			// a0 is read before a1, and writeToStream keeps the same order. Swapping either pair
			// of lines alone would exchange the two values on a round trip.
			m_a0 = inStream.ReadDouble();
			m_a1 = inStream.ReadDouble();
			m_tot = inStream.ReadDouble();
			m_tx_wn = inStream.ReadUInt16();
			m_tx_tow = inStream.ReadUInt32();
			m_a2 = inStream.ReadDouble();
			for (int a = 0; a < 12; a++)
			{
				m_reserved[a] = inStream.ReadByte();
			}
		}

		/// <summary>
		/// Writes in the same order and with the same types as readFromStream, including the
		/// single-precision toe and the a0-before-a1 order.
		/// </summary>
		public override void writeToStream(BinaryWriter outStream)
		{
			outStream.Write(m_subType);
			outStream.Write(m_svPRN);
			outStream.Write(m_source);
			outStream.Write(m_iode);
			outStream.Write(m_wn);
			outStream.Write(m_toe);
			outStream.Write(m_status);
			outStream.Write(m_alpha0);
			outStream.Write(m_alpha1);
			outStream.Write(m_alpha2);
			outStream.Write(m_alpha3);
			outStream.Write(m_beta0);
			outStream.Write(m_beta1);
			outStream.Write(m_beta2);
			outStream.Write(m_beta3);
			outStream.Write(m_version);
			outStream.Write(m_a0);
			outStream.Write(m_a1);
			outStream.Write(m_tot);
			outStream.Write(m_tx_wn);
			outStream.Write(m_tx_tow);
			outStream.Write(m_a2);
			outStream.Write(m_reserved);
		}


		// Public access
		//////////////////////////////////////////////////////////////////
		public byte subType
		{
			get { return m_subType; }
			set { m_subType = value; }
		}
		public byte svPRN
		{
			get { return m_svPRN; }
			set { m_svPRN = value; }
		}
		public byte source
		{
			get { return m_source; }
			set { m_source = value; }
		}
		public ushort iode
		{
			get { return m_iode; }
			set { m_iode = value; }
		}
		public ushort wn
		{
			get { return m_wn; }
			set { m_wn = value; }
		}
		public float toe
		{
			get { return m_toe; }
			set { m_toe = value; }
		}

		public double alpha0
		{
			get { return m_alpha0; }
			set { m_alpha0 = value; }
		}
		public double alpha1
		{
			get { return m_alpha1; }
			set { m_alpha1 = value; }
		}
		public double alpha2
		{
			get { return m_alpha2; }
			set { m_alpha2 = value; }
		}
		public double alpha3
		{
			get { return m_alpha3; }
			set { m_alpha3 = value; }
		}

		public double beta0
		{
			get { return m_beta0; }
			set { m_beta0 = value; }
		}
		public double beta1
		{
			get { return m_beta1; }
			set { m_beta1 = value; }
		}
		public double beta2
		{
			get { return m_beta2; }
			set { m_beta2 = value; }
		}
		public double beta3
		{
			get { return m_beta3; }
			set { m_beta3 = value; }
		}


		public ushort version
		{
			get { return m_version; }
			set { m_version = value; }
		}

		public double a1
		{
			get { return m_a1; }
			set { m_a1 = value; }
		}
		public double a0
		{
			get { return m_a0; }
			set { m_a0 = value; }
		}
		public double tot
		{
			get { return m_tot; }
			set { m_tot = value; }
		}
		
		public ushort tx_wn
		{
			get { return m_tx_wn; }
			set { m_tx_wn = value; }
		}
		public uint tx_tow
		{
			get { return m_tx_tow; }
			set { m_tx_tow = value; }
		}
		public double a2
		{
			get { return m_a2; }
			set { m_a2 = value; }
		}
	}
}
