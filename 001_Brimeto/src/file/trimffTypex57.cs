using System;
using System.Resources;

namespace brimeto.file
{
	/// <summary>
	/// Thrown for file-level problems.
	/// </summary>
	public class CbrimetoFileException : Exception
	{
		public CbrimetoFileException(string errorMsg)
			: base(errorMsg)
		{}
	}

	public class CrequiredRecordMissingException : Exception
	{
        public CrequiredRecordMissingException(string errorMsg)
            : base(errorMsg)
		{}
	}
	
    /// <summary>
    /// Thrown when record decoding meets a block length above its allowed maximum.
    /// </summary>
    public class CbrimetoReadingException : Exception {
        public CbrimetoReadingException(string errorMsg)
            : base(errorMsg)
        {}
    }
}
