using System;

namespace brimeto.rinex{
	/// <summary>
	/// This checked exception cover some of the problems that 
	/// can happen while reading cRINEX files
	/// </summary>
	public class CrinexReadingException : System.Exception
	{
		/// <summary>
		/// Raised for problems met while reading these files.
		/// </summary>
		public CrinexReadingException(string errorMsg) : base (errorMsg)
		{
		}
	}
}
