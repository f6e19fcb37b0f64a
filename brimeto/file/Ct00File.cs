using System;
using System.IO;
using brimeto.t01lib;

namespace brimeto.file
{
	/// <summary>
	/// Reader for .T00 files. It reads exactly like Ct01File and hands on the same DAT records;
	/// only the bytes go to the decoder's T00 entry, which also takes raw6 and raw7 records and
	/// never leaves records cached.
	/// </summary>
	public class Ct00File : Ct01File
	{
		public Ct00File(FileInfo info,FileMode mode):base(info,mode)
		{
		}

		/// <summary>
		/// The T00 entry has no cache, so recordsLeft stays 0 and useCache is not used.
		/// </summary>
		protected override short getRecordByByte(byte inByte, ref Ct01lib.errors errorCode, byte useCache, ref byte recordsLeft)
		{
			return m_t01Lib.getT00RecordByByte(inByte,ref errorCode);
		}
	}
}
