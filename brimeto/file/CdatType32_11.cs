/*
 * Holds one GNSS navigation-info record of subtype 11 and moves it to and from a binary stream.
 * readFromStream fills the private fields in a fixed order, and writeToStream emits them in that
 * same order. Between those calls, the properties let callers read or replace each value. The
 * order and types in the two stream methods are the byte layout, so a change to one must be
 * mirrored in the other and in bufferedSize. CgpsIonMSG.loadRecord copies the alpha and beta
 * coefficients, svPRN, source and ionoReportTime out of this type.
 */
using System.IO;

namespace brimeto.file
{
	public class CdatType32_11 : CdatRecord
	{
		private byte m_subType;
		private double m_alpha0;
		private double m_alpha1;
		private double m_alpha2;
		private double m_alpha3;
		private double m_beta0;
		private double m_beta1;
		private double m_beta2;
		private double m_beta3;
		private double m_a1;
		private double m_a0;
		private double m_tsub0T;
		private double m_deltaTsubLS;
		private double m_deltaTsubLSF;
		private double m_ionoReportTime;
		private byte m_weeknsubT;
		private byte m_weeknsubLSF;
		private byte m_daysn;
		private byte m_svPRN;
		private byte m_source;
		private double m_a2;
		/// <summary>
		/// This trailing block has no setter, so it always stays 12 bytes long. It is carried byte
		/// for byte, so a read followed by a write reproduces it unchanged.
		/// </summary>
		private byte[] m_reserved = new byte[12];

		/// <summary>
		/// Registers the record under datType.GNSS_NAV_INFO with subtype 11. Field values stay at
		/// zero until readFromStream or the setters fill them.
		/// </summary>
		public CdatType32_11()
			: base(datType.GNSS_NAV_INFO, 11)
		{
		}

		public override int bufferedSize()
		{
			// 138 is the sum of the layout readFromStream consumes: 1 subtype byte, 14 doubles
			// (112), 5 single bytes, the a2 double (8) and 12 reserved bytes, so 1 + 112 + 5 + 8 +
			// 12 = 138.
			return 138;  
		}

		/// <summary>
		/// Reads the fields in exactly their declaration order, as little-endian values. If the
		/// stream ends early, BinaryReader throws partway through, and the fields read before that
		/// point are already overwritten.
		/// </summary>
		public override void readFromStream(BinaryReader inStream)
		{		 
			m_subType = inStream.ReadByte();
			m_alpha0 = inStream.ReadDouble();
			m_alpha1 = inStream.ReadDouble();
			m_alpha2 = inStream.ReadDouble();
			m_alpha3 = inStream.ReadDouble();
			m_beta0 = inStream.ReadDouble();
			m_beta1 = inStream.ReadDouble();
			m_beta2 = inStream.ReadDouble();
			m_beta3 = inStream.ReadDouble();
			m_a1 = inStream.ReadDouble();
			m_a0 = inStream.ReadDouble();
			m_tsub0T = inStream.ReadDouble();
			m_deltaTsubLS = inStream.ReadDouble();
			m_deltaTsubLSF = inStream.ReadDouble();
			m_ionoReportTime = inStream.ReadDouble();
			// These five fields are one byte each on the wire, so each can only hold 0 to 255.
			m_weeknsubT = inStream.ReadByte();
			m_weeknsubLSF = inStream.ReadByte();
			m_daysn = inStream.ReadByte();
			m_svPRN = inStream.ReadByte();
			m_source = inStream.ReadByte();
			m_a2 = inStream.ReadDouble();
			for (int a = 0; a < 12; a++)
			{
				m_reserved[a] = inStream.ReadByte();
			}
		}

		/// <summary>
		/// Must write the same sequence and types that readFromStream consumes. BinaryWriter picks
		/// its overload from each field's type, so changing a field from byte to short would change
		/// the layout with no error.
		/// </summary>
		public override void writeToStream(BinaryWriter outStream)
		{
			outStream.Write(m_subType);
			outStream.Write(m_alpha0);
			outStream.Write(m_alpha1);
			outStream.Write(m_alpha2);
			outStream.Write(m_alpha3);
			outStream.Write(m_beta0);
			outStream.Write(m_beta1);
			outStream.Write(m_beta2);
			outStream.Write(m_beta3);
			outStream.Write(m_a1);
			outStream.Write(m_a0);
			outStream.Write(m_tsub0T);
			outStream.Write(m_deltaTsubLS);
			outStream.Write(m_deltaTsubLSF);
			outStream.Write(m_ionoReportTime);
			outStream.Write(m_weeknsubT);
			outStream.Write(m_weeknsubLSF);
			outStream.Write(m_daysn);
			outStream.Write(m_svPRN);
			outStream.Write(m_source);
			outStream.Write(m_a2);
			// Writes the whole 12-byte array as one raw block.
			outStream.Write(m_reserved);
		}


		// Public access
		//////////////////////////////////////////////////////////////////
		public byte subType
		{
			get { return m_subType; }
			set { m_subType = value; }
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
		public double tsub0T
		{
			get { return m_tsub0T; }
			set { m_tsub0T = value; }
		}
		public double deltaTsubLS
		{
			get { return m_deltaTsubLS; }
			set { m_deltaTsubLS = value; }
		}
		public double deltaTsubLSF
		{
			get { return m_deltaTsubLSF; }
			set { m_deltaTsubLSF = value; }
		}
		public double ionoReportTime
		{
			get { return m_ionoReportTime; }
			set { m_ionoReportTime = value; }
		}
		public byte weeknsubT
		{
			get { return m_weeknsubT; }
			set { m_weeknsubT = value; }
		}
		public byte weeknsubLSF
		{
			get { return m_weeknsubLSF; }
			set { m_weeknsubLSF = value; }
		}
		public byte daysn
		{
			get { return m_daysn; }
			set { m_daysn = value; }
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

		public double a2
        {
            get { return m_a2; }
            set { m_a2 = value; }
        }
	}
}
