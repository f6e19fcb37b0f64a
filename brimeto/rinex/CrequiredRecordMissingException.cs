using System;

namespace brimeto.rinex{
	/// <summary>
	/// This checked exceptions used to flag that a required header 
	/// is mission in an cRINEX file
	/// </summary>
	public class CrequiredRecordMissingException : System.Exception
	{
		/// <summary>
		/// Raised when a header record that must be present is not found.
		/// </summary>
		public CrequiredRecordMissingException(string errorMsg) : base(errorMsg)
		{
		}
	}
}
