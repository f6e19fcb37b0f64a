namespace brimeto.file
{
	#region Using directives


	#endregion

	///<summary>CdatType16_1</summary>
	public class CdatType16_1: brimeto.file.CdatRecord
	{
		#region Constructor

		///<summary>Constructor</summary>
		public CdatType16_1(): base(datType.dt16_user_event_type, (byte)dt16_user_event_type.dt16_sub1_CONFIG_CHANGE_EVENT)
		{
		}

		#endregion

		/// <summary>the length of the offset fields are fixed</summary>
		public override int bufferedSize() 
		{
			// This subtype carries no body beyond the header, so it reads and writes nothing.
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
