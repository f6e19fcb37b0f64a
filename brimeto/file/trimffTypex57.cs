/*
 * Two exception types, each carrying only a message string that its constructor passes unchanged
 * to the Exception base constructor.
 */
using System;
using System.Resources;

namespace brimeto.file
{
	public class CrequiredRecordMissingException : Exception
	{
        public CrequiredRecordMissingException(string errorMsg)
            : base(errorMsg)
		{}
	}
	
    public class CbrimetoReadingException : Exception {
        public CbrimetoReadingException(string errorMsg)
            : base(errorMsg)
        {}
    }
}
