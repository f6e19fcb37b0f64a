/*
 * Serialises a fixed 120-byte record of fourteen doubles followed by eight single bytes, with its
 * record type passed to the base constructor. readFromStream and writeToStream move every field in
 * the same order, including the five reserved bytes, so no byte of the record is dropped between
 * reading and writing. bufferedSize reports the constant size, and each field is exposed through a
 * plain get/set property.
 */
namespace brimeto.file
{
	#region Using directives


	#endregion

	///<summary>CdatType15</summary>
	public class CdatType15: brimeto.file.CdatRecord
	{
		#region Constructor

		///<summary>Constructor</summary>
		public CdatType15(): base(datType.dt15_ionoutcParametersType)
		{
		}

		#endregion

		/// <summary> the length of the offset fields are fixed</summary>
		public override int bufferedSize() 
		{
			// 14 doubles at 8 bytes each give 112, plus 8 single bytes (three named and five
			// reserved), for a total of 120.
			return 120;
		}

		/// <summary>read the member properties from the data file</summary>
		public override void readFromStream(System.IO.BinaryReader inStream)
		{
			// BinaryReader takes each double as eight little-endian bytes, so the order of these
			// reads alone decides which stream offset lands in which field.
			m_alpha0 = inStream.ReadDouble();
			m_alpha1 = inStream.ReadDouble();
			m_alpha2 = inStream.ReadDouble();
			m_alpha3 = inStream.ReadDouble();
			m_beta0 = inStream.ReadDouble();
			m_beta1 = inStream.ReadDouble();
			m_beta2 = inStream.ReadDouble();
			m_beta3 = inStream.ReadDouble();
			// m_a1 comes before m_a0 in the stream, and writeToStream keeps the same order;
			// swapping either pair of calls would exchange the two values on a round trip.
			m_a1 = inStream.ReadDouble();
			m_a0 = inStream.ReadDouble();
			m_tsub0T = inStream.ReadDouble();
			m_deltaTsubLS = inStream.ReadDouble();
			m_deltaTsubLSF = inStream.ReadDouble();
			m_ionoReportTime = inStream.ReadDouble();
			// The byte fields begin at offset 112, directly after the fourteenth double.
			m_weeknsubT = inStream.ReadByte();
			m_weeknsubLSF = inStream.ReadByte();
			m_daysn = inStream.ReadByte();
			// The reserved bytes are stored rather than skipped, so they are written back exactly
			// as they were read.
			m_reservedb1 = inStream.ReadByte();
			m_reservedb2 = inStream.ReadByte();
			m_reservedb3 = inStream.ReadByte();
			m_reservedb4 = inStream.ReadByte();
			m_reservedb5 = inStream.ReadByte();
		}


		/// <summary>write the member properties to the data file</summary>
		public override void writeToStream(System.IO.BinaryWriter outStream)
		{
			// This sequence must stay in step with readFromStream. Each Write overload is chosen
			// by the field's declared type, giving eight bytes for a double and one for a byte.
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
			outStream.Write(m_reservedb1);
			outStream.Write(m_reservedb2);
			outStream.Write(m_reservedb3);
			outStream.Write(m_reservedb4);
			outStream.Write(m_reservedb5);
		}

		#region Members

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
		private byte m_reservedb1;
		private byte m_reservedb2;
		private byte m_reservedb3;
		private byte m_reservedb4;
		private byte m_reservedb5;
		
		#endregion

		#region Accessors
		public double alpha0
		{
			get
			{
				return m_alpha0;
			}
			set
			{
				m_alpha0 = value;
			}
		}
		public double alpha1
		{
			get
			{
				return m_alpha1;
			}
			set
			{
				m_alpha1 = value;
			}
		}
		public double alpha2
		{
			get
			{
				return m_alpha2;
			}
			set
			{
				m_alpha2 = value;
			}
		}
		public double alpha3
		{
			get
			{
				return m_alpha3;
			}
			set
			{
				m_alpha3 = value;
			}
		}

		public double beta0
		{
			get
			{
				return m_beta0;
			}
			set
			{
				m_beta0 = value;
			}
		}
		public double beta1
		{
			get
			{
				return m_beta1;
			}
			set
			{
				m_beta1 = value;
			}
		}
		public double beta2
		{
			get
			{
				return m_beta2;
			}
			set
			{
				m_beta2 = value;
			}
		}
		public double beta3
		{
			get
			{
				return m_beta3;
			}
			set
			{
				m_beta3 = value;
			}
		}
		public double a1
		{
			get
			{
				return m_a1;
			}
			set
			{
				m_a1 = value;
			}
		}
		public double a0
		{
			get
			{
				return m_a0;
			}
			set
			{
				m_a0 = value;
			}
		}
		public double tsub0T
		{
			get
			{
				return m_tsub0T;
			}
			set
			{
				m_tsub0T = value;
			}
		}
		///<summary>Leap Second</summary>
		public double deltaTsubLS
		{
			get
			{
				return m_deltaTsubLS;
			}
			set
			{
				m_deltaTsubLS = value;
			}
		}
		///<summary>Leap Second</summary>
		public double deltaTsubLSF
		{
			get
			{
				return m_deltaTsubLSF;
			}
			set
			{
				m_deltaTsubLSF = value;
			}
		}
		/// <summary>Iono Report Time</summary>
		public double ionoReportTime
		{
			get
			{
				return m_ionoReportTime;
			}
			set
			{
				m_ionoReportTime = value;
			}
		}
		public byte weeknsubT
		{
			get
			{
				return m_weeknsubT;
			}
			set
			{
				m_weeknsubT = value;
			}
		}
		/// <summary>Leap Second</summary>
		public byte weeknsubLSF
		{
			get
			{
				return m_weeknsubLSF;
			}
			set
			{
				m_weeknsubLSF = value;
			}
		}
		///<summary>Leap Second</summary>
		public byte daysn
		{
			get
			{
				return m_daysn;
			}
			set
			{
				m_daysn = value;
			}
		}
		/// <summary>
		/// The reserved bytes can also be set through these properties, and whatever they hold is
		/// written unchanged by writeToStream.
		/// </summary>
		public byte reservedb1
		{
			get
			{
				return m_reservedb1;
			}
			set
			{
				m_reservedb1 = value;
			}
		}
		public byte reservedb2
		{
			get
			{
				return m_reservedb2;
			}
			set
			{
				m_reservedb2 = value;
			}
		}
		public byte reservedb3
		{
			get
			{
				return m_reservedb3;
			}
			set
			{
				m_reservedb3 = value;
			}
		}
		public byte reservedb4
		{
			get
			{
				return m_reservedb4;
			}
			set
			{
				m_reservedb4 = value;
			}
		}
		public byte reservedb5
		{
			get
			{
				return m_reservedb5;
			}
			set
			{
				m_reservedb5 = value;
			}
		}
		#endregion
	}
}
