/*
 * Holds one fixed-length record made of two single bytes followed by twenty-five doubles, with its
 * record type passed to the base constructor. readFromStream and writeToStream walk the same
 * fields in the same order, so a record that is read and then written lays its fields back out at
 * the offsets it read them from. bufferedSize reports that fixed length, which never depends on
 * any field value.
 */
namespace brimeto.file
{
	#region Using directives


	#endregion

	///<summary>CdatType03</summary>
	public class CdatType03: brimeto.file.CdatRecord
	{
		#region Constructor

		///<summary>Constructor</summary>
		public CdatType03(): base (datType.dt03_ephemeris_type)
		{
		}

		#endregion

		/// <summary>the length of the offset fields are fixed</summary>
		public override int bufferedSize() 
		{
			// 2 single bytes (m_prn and m_reservedb1) plus 25 doubles at 8 bytes each gives 2 +
			// 200 = 202. If a field is added, removed or retyped in readFromStream or
			// writeToStream, this number must change too, or the reported size no longer matches
			// the bytes moved.
			return 202;
		}
		
		/// <summary>read the member properties from the data file</summary>
		public  override void readFromStream(System.IO.BinaryReader inStream)
		{
			// Fields are read strictly in this sequence. BinaryReader takes each double as eight
			// little-endian bytes, so inserting or reordering one read shifts every later field to
			// the wrong offset.
			m_prn = inStream.ReadByte();
			// The reserved byte is stored rather than skipped, so that writeToStream can emit it
			// back at the same position.
			m_reservedb1 = inStream.ReadByte();
			m_week = inStream.ReadDouble();
			m_tCollect = inStream.ReadDouble();
			m_tGD = inStream.ReadDouble();
			m_iodc = inStream.ReadDouble();
			m_toc = inStream.ReadDouble();
			m_af2 = inStream.ReadDouble();
			m_af1 = inStream.ReadDouble();
			m_af0 = inStream.ReadDouble();
			m_iode = inStream.ReadDouble();
			m_crs = inStream.ReadDouble();
			m_deltan = inStream.ReadDouble();
			m_msub0 = inStream.ReadDouble();
			m_cucSC = inStream.ReadDouble();
			m_eccent = inStream.ReadDouble();
			m_cusSC = inStream.ReadDouble();
			m_sqrta = inStream.ReadDouble();
			m_toe = inStream.ReadDouble();
			m_cicSC = inStream.ReadDouble();
			m_bigomega0 = inStream.ReadDouble();
			m_cisSC = inStream.ReadDouble();
			m_isub0 = inStream.ReadDouble();
			m_crc = inStream.ReadDouble();
			m_lilomega = inStream.ReadDouble();
			m_bigomegaDot = inStream.ReadDouble();
			m_idot = inStream.ReadDouble();
		}


		/// <summary>write the member properties to the data file</summary>
		public  override void writeToStream(System.IO.BinaryWriter outStream)
		{
			// Mirrors readFromStream field for field. The Write overload is chosen by each field's
			// declared type (one byte for a byte, eight for a double), which makes the output
			// exactly the 202 bytes reported by bufferedSize.
			outStream.Write(m_prn);
			outStream.Write(m_reservedb1);
			outStream.Write(m_week);
			outStream.Write(m_tCollect);
			outStream.Write(m_tGD);
			outStream.Write(m_iodc);
			outStream.Write(m_toc);
			outStream.Write(m_af2);
			outStream.Write(m_af1);
			outStream.Write(m_af0);
			outStream.Write(m_iode);
			outStream.Write(m_crs);
			outStream.Write(m_deltan);
			outStream.Write(m_msub0);
			outStream.Write(m_cucSC);
			outStream.Write(m_eccent);
			outStream.Write(m_cusSC);
			outStream.Write(m_sqrta);
			outStream.Write(m_toe);
			outStream.Write(m_cicSC);
			outStream.Write(m_bigomega0);
			outStream.Write(m_cisSC);
			outStream.Write(m_isub0);
			outStream.Write(m_crc);
			outStream.Write(m_lilomega);
			outStream.Write(m_bigomegaDot);
			outStream.Write(m_idot);
		}

		/// <summary>member properties</summary>
		private byte m_prn;
		private byte m_reservedb1;
		private double m_week;
		private double m_tCollect;
		private double m_tGD;
		private double m_iodc;
		private double m_toc;
		private double m_af2;
		private double m_af1;
		private double m_af0;
		private double m_iode;
		private double m_crs;
		private double m_deltan;
		private double m_msub0;
		private double m_cucSC;
		private double m_eccent;
		private double m_cusSC;
		private double m_sqrta;
		private double m_toe;
		private double m_cicSC;
		private double m_bigomega0;
		private double m_cisSC;
		private double m_isub0;
		private double m_crc;
		private double m_lilomega;
		private double m_bigomegaDot;
		private double m_idot;

		/// <summary>accessor methods for the member properties</summary>
		private byte prn { get { return m_prn; } set { m_prn = value; } }
		/// <summary>
		/// These properties are private, so no outside code can read or change the fields through
		/// them; values reach the record only through readFromStream.
		/// </summary>
		private byte reservedb1 { get { return m_reservedb1; } set { m_reservedb1 = value; } }
		private double week { get { return m_week; } set { m_week = value; } }
		private double tCollect { get { return m_tCollect; } set { m_tCollect = value; } }
		private double tGD { get { return m_tGD; } set { m_tGD = value; } }
		private double iodc { get { return m_iodc; } set { m_iodc = value; } }
		private double toc { get { return m_toc; } set { m_toc = value; } }
		private double af2 { get { return m_af2; } set { m_af2 = value; } }
		private double af1 { get { return m_af1; } set { m_af1 = value; } }
		private double af0 { get { return m_af0; } set { m_af0 = value; } }
		private double iode { get { return m_iode; } set { m_iode = value; } }
		private double crs { get { return m_crs; } set { m_crs = value; } }
		private double deltan { get { return m_deltan; } set { m_deltan = value; } }
		private double msub0 { get { return m_msub0; } set { m_msub0 = value; } }
		private double cucSC { get { return m_cucSC; } set { m_cucSC = value; } }
		private double eccent { get { return m_eccent; } set { m_eccent = value; } }
		private double cusSC { get { return m_cusSC; } set { m_cusSC = value; } }
		private double sqrta { get { return m_sqrta; } set { m_sqrta = value; } }
		private double toe { get { return m_toe; } set { m_toe = value; } }
		private double cicSC { get { return m_cicSC; } set { m_cicSC = value; } }
		private double bigomega0 { get { return m_bigomega0; } set { m_bigomega0 = value; } }
		private double cisSC { get { return m_cisSC; } set { m_cisSC = value; } }
		private double isub0 { get { return m_isub0; } set { m_isub0 = value; } }
		private double crc { get { return m_crc; } set { m_crc = value; } }
		private double lilomega { get { return m_lilomega; } set { m_lilomega = value; } }
		private double bigomegaDot { get { return m_bigomegaDot; } set { m_bigomegaDot = value; } }
		private double idot { get { return m_idot; } set { m_idot = value; } }
	}
}
