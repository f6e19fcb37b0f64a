using System;

namespace brimeto.rinex{
	/// <summary>
	/// This checked exception cover some of the problems that 
	/// can happen while handling cRINEX files
	/// </summary>
	public class CrinexFileException : System.Exception
	{
		/// <summary>
		/// Raised for general problems while handling these files.
		/// </summary>
		public CrinexFileException(string errorMsg) : base (errorMsg)
		{
		}
	}
}
