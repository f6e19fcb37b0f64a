/*
 * Holds a diagnostics record: a GPS week, a time of week, and a count of (id, value) pairs.
 * Reading and writing walk the pairs in the same interleaved order, one id byte followed by its
 * double. The properties are read-only but return the internal arrays themselves.
 */
using System.IO;

namespace brimeto.file
{
	public class CdatType40 : CdatRecord
	{
		private const int maxDiagnostics = 20;
		private short m_gpsWeek;
		private int m_gpsTimeOfWeek;
		private byte m_nDiagnostics;
		/// <summary>
		/// Both arrays have a fixed length of 20 and are reused across reads, and only the first
		/// m_nDiagnostics entries are refreshed. A count above 20 makes readFromStream throw
		/// IndexOutOfRangeException.
		/// </summary>
		private byte[] m_id = new byte[maxDiagnostics];
		private double[] m_diagnostic = new double[maxDiagnostics];

		public CdatType40()
			:base(datType.DIAGNOSTICS)
		{
		}

		public override int bufferedSize()
		{
			// Size depends on the count: 7 fixed bytes plus 9 per pair (1-byte id + 8-byte
			// double). For example, 3 pairs give 7 + 3 + 24 = 34.
			return 2 + 4 + 1 + m_nDiagnostics + (m_nDiagnostics * 8);  // bytes
		}

		public override void readFromStream(BinaryReader inStream)
		{
			m_gpsWeek = inStream.ReadInt16();
			m_gpsTimeOfWeek = inStream.ReadInt32();
			m_nDiagnostics = inStream.ReadByte();
			for (byte a = 0; a < m_nDiagnostics; a++)
			{
				m_id[a] = inStream.ReadByte();
				m_diagnostic[a] = inStream.ReadDouble();
			}
		}
		public override void writeToStream(BinaryWriter outStream)
		{
			outStream.Write(this.m_gpsWeek);
			outStream.Write(this.m_gpsTimeOfWeek);
			outStream.Write(this.m_nDiagnostics);
			for (byte a = 0; a < m_nDiagnostics; a++)
			{
				outStream.Write(this.m_id[a]);
				outStream.Write(this.m_diagnostic[a]);
			}
		}
		public short gpsWeek
		{
			get { return this.m_gpsWeek; }
		}
		public int gpsTimeOfWeek
		{
			get { return this.m_gpsTimeOfWeek; }
		}
		public byte nDiagnostics
		{
			get { return this.m_nDiagnostics; }
		}
		public byte[] id
		{
			get { return this.m_id; }
		}
		public double[] diagnostic
		{
			get { return this.m_diagnostic; }
		}
	}
}
