namespace brimeto.file
{
	#region Using directives


	#endregion

	///<summary>CdatType16</summary>
	public class CdatType16: brimeto.file.CdatRecord
	{
		#region Constructor

		///<summary>Constructor</summary>
		public CdatType16(): base(datType.dt16_user_event_type)
		{
		}

		#endregion
		/// <summary>the length of the offset fields are fixed</summary>
		public override int bufferedSize() 
		{
			// The size is whatever was last read. It is 0 for a record that was never read.
			return m_record.Length;
		}

		/// <summary>
		/// Read from the stream
		/// </summary>
		public override void readFromStream(System.IO.BinaryReader inStream)
		{
			// The payload length is the record's total length from the header minus the header's
			// own size, so the header must already be read before this call.
			m_record = inStream.ReadBytes(header.len1 - header.bufferedSize());
		}

		/// <summary>
		/// Write to the stream
		/// </summary>
		public override void writeToStream(System.IO.BinaryWriter outStream)
		{
			outStream.Write(m_record);
		}

		#region Members

		private byte[] m_record = new byte[0];

		public byte[] record { get { return m_record; } }

		#endregion
	}
}
