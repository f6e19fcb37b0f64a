/*
 * Holds one GNSS navigation-info record of subtype 12 and converts it to and from a binary stream.
 * readFromStream and writeToStream walk the fields in the same fixed order, and properties expose
 * each value. Unlike subtype 11, it carries a tot double, five signed 16-bit fields, a tx_wn and
 * tx_tow pair, and no separate report-time double. The order and types in the two stream methods
 * form the wire layout, so any edit must be made in both and in the count returned by
 * bufferedSize.
 */
using System.IO;

namespace brimeto.file
{
	public class CdatType32_12 : CdatRecord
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
        private double m_tot;  
        private short m_delta_t_LS;
        private short m_delta_t_LSF;
        private short m_WN_t;
        private short m_WN_LSF;
        private short m_DN;
        private byte m_svPRN;
        private byte m_source;
        private ushort m_tx_wn;
        private uint m_tx_tow;
        private double m_a2;
        /// <summary>
        /// Has no setter, so the array stays 12 bytes and keeps the record at its fixed size.
        /// </summary>
        private byte[] m_reserved = new byte[12];
		
		/// <summary>
		/// Registers the record under datType.GNSS_NAV_INFO with subtype 12.
		/// </summary>
		public CdatType32_12()
			: base(datType.GNSS_NAV_INFO, 12)
		{
		}

		public override int bufferedSize()
		{
            // 127 = 1 subtype byte + 11 doubles (88) + 5 shorts (10) + svPRN and source (2) +
            // tx_wn (2) + tx_tow (4) + a2 (8) + 12 reserved bytes.
            return 127;
		}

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
			m_tot = inStream.ReadDouble();
			// These five are signed 16-bit values, so each ranges from -32768 to 32767, where
			// subtype 11 stores comparable fields as single bytes.
			m_delta_t_LS = inStream.ReadInt16();
			m_delta_t_LSF = inStream.ReadInt16();
			m_WN_t = inStream.ReadInt16();
			m_WN_LSF = inStream.ReadInt16();
			m_DN = inStream.ReadInt16();
			m_svPRN = inStream.ReadByte();
			m_source = inStream.ReadByte();
			// tx_wn is unsigned 16-bit and tx_tow unsigned 32-bit. writeToStream sends them back
			// out as exactly 2 and 4 bytes.
			m_tx_wn = inStream.ReadUInt16();
			m_tx_tow = inStream.ReadUInt32();
			m_a2 = inStream.ReadDouble();
			for (int a = 0; a < 12; a++)
			{
				m_reserved[a] = inStream.ReadByte();
			}
		}

		/// <summary>
		/// Mirrors readFromStream field for field. Reordering or retyping any line here without the
		/// matching change there shifts every later field on the next read.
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
			outStream.Write(m_tot);
			outStream.Write(m_delta_t_LS);
			outStream.Write(m_delta_t_LSF);
			outStream.Write(m_WN_t);
			outStream.Write(m_WN_LSF);
			outStream.Write(m_DN);
			outStream.Write(m_svPRN);
			outStream.Write(m_source);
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
		public double tot
		{
			get { return m_tot; }
			set { m_tot = value; }
		}

		public short delta_t_LS
		{
			get { return m_delta_t_LS; }
			set { m_delta_t_LS = value; }
		}
		public short delta_t_LSF
		{
			get { return m_delta_t_LSF; }
			set { m_delta_t_LSF = value; }
		}
		public short WN_t
		{
			get { return m_WN_t; }
			set { m_WN_t = value; }
		}
		public short WN_LSF
		{
			get { return m_WN_LSF; }
			set { m_WN_LSF = value; }
		}
		public short DN
		{
			get { return m_DN; }
			set { m_DN = value; }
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
