namespace brimeto.file
{
	#region Using directives


	#endregion

	///<summary>CdatType16_2</summary>
	public class CdatType16_2: brimeto.file.CdatRecord
	{
		#region Constructor

		///<summary>Constructor</summary>
		public CdatType16_2(): base(datType.dt16_user_event_type, (byte)dt16_user_event_type.dt16_sub2_USER_MARKER_EVENT)
		{
		}

		#endregion

		/// <summary>the length of the offset fields are fixed</summary>
		public override int bufferedSize() 
		{
			// This subtype has no body after the header. Its read and write methods consume and
			// emit nothing.
			return 0;
		}

		/// <summary>
		/// Read from the stream
		/// </summary>
		public override void readFromStream(System.IO.BinaryReader inStream)
		{
		}


		/// <summary>
		/// Write to the stream
		/// </summary>
		public override void writeToStream(System.IO.BinaryWriter outStream)
		{
		}

	}
}
