using System;
using System.Runtime.InteropServices;

namespace brimeto.t01lib
{
	/// <summary>
	/// Wraps one native state handle, chosen at construction: an expand state for decoding, or an
	/// encode state for DAT-59 output. The other handle stays Zero, so the decoding methods need an
	/// instance built with encoding false, and processRecord and finalizeDATProcessing need one
	/// built with encoding true.
	/// </summary>
	public class Ct01lib: IDisposable
	{

		//
		// Summary: Error Codes Returned by the dll
		//
		public enum errors
		{
		    /// <summary>
		    /// The wrappers reset the error code to none before each call. A nonzero value is only
		    /// read back when the native call reports failure. The value comes from a single byte
		    /// cast to this enum, so a native code outside 0 to 7 becomes an unnamed enum value
		    /// rather than an error.
		    /// </summary>
		    none = 0,
		    eof = 1,
			checksum = 2,
		    length = 3,
		    preamble = 4,
		    postamble = 5,
		    huffmanReset = 6,
			decompression = 7
		};

		#region constructor & destructor

		/// <summary>
		/// encoding false creates the expand state used by the byte-by-byte getters,
		/// processT01Record, retrieveDATRecord and resetDecoder. encoding true creates the encode
		/// state used by processRecord and finalizeDATProcessing.
		/// </summary>
		public Ct01lib(bool encoding)
		{	
			System.Threading.Interlocked.Increment(ref s_instanceCount);
			if (encoding == false)
			{
				m_t01Info = t01dll_newExpandState();
				m_datInfo = System.IntPtr.Zero;
			}
			else
			{		
				m_t01Info = System.IntPtr.Zero;
				m_datInfo = t01dll_newEncodeState();
			}
		}

		#endregion
		
		#region cleanup
		
		~Ct01lib()
		{
			Dispose(false);
		}
			
		public void Dispose()
		{
			Dispose(true);
			// Called after the teardown so the finalizer does not repeat it.
			GC.SuppressFinalize(this);
		}
		
		// Implementation of Dispose pattern.
		private void Dispose(bool disposing)
		{
			// Stops the library teardown from running twice when Dispose is called more than once.
			if (m_disposed)
				return;
		
			if (m_t01Info != System.IntPtr.Zero)
			{
				t01dll_freeExpandState(m_t01Info);
				m_t01Info = System.IntPtr.Zero;
			}
			if (m_datInfo != System.IntPtr.Zero)
			{
				t01dll_freeEncodeState(m_datInfo);
				m_datInfo = System.IntPtr.Zero;
			}
		
			// Takes no state handle. It runs only when the last live instance is released, whatever
			// the disposing flag is, so it also runs on the finalizer thread when Dispose was never called.
			if (System.Threading.Interlocked.Decrement(ref s_instanceCount) == 0)
				t01dll_freeT01Lib();
			m_disposed = true;
		}

		#endregion

		//
		//*************** Ct01lib interface ***************************************
		// This interface is specific for CF, DAT-59 records.
		// It handles CF, DAT-59 as the only data layer format.


		//
		// Summary: returns T01 record from byte stream
		// 
		// Parameter: byte aByte - Input byte
		// The function jumps between three different locations :
		// - UNINITIALIZED
		// - COLLECTING_T01
		// - COLLECTING_PAYLOAD
		//
		// Input bytes must be a stream of t01/rcv bytes
		//
		// Input bytes are consumed one at a time. Processing is dictated by the
		// byte values together with their sequence.
		//
		// There are 2 output states:
		// Payload Out :
		// PAYLOAD_OUT_OF_RANGE	Input range error for retrieval
		// PAYLOAD_CHECK_SUM	Payload Check Sum Error
		// PAYLOAD_REC_LENGTH	The record length exceed the input range
		// PAYLOAD_PREAMBLE		T01 Preamble Error
		// PAYLOAD_POSTAMBLE	T01 Postamble Error
		// PAYLOAD_HUFFMAN		rcv Reset Error
		//						Payload Decompression Error
		//
		// T01 packet JUST complete if return value is 1
		//
		
		public short getT01RecordByByte(byte aByte, ref errors errorCode, byte moreData, ref byte pMoreRecords)
		{
			errorCode = errors.none;
			// These are one-byte unmanaged out-slots that the native call writes the error code
			// and the more-records flag into. They are allocated on every call and freed before
			// returning, so nothing is retained between bytes.
			IntPtr pError = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(Byte)));
			IntPtr pMoreRec = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(Byte)));

			short retVal = t01dll_getT01RecordByByte(m_t01Info, aByte, pError, moreData, pMoreRec);

			// The error slot is read when the return value is 0 or negative (an error). On a
			// completed record, errorCode stays none.
			if (retVal <= 0)
				errorCode = (errors) Marshal.ReadByte(pError);

			// pMoreRecords is read whatever the return value is.
			pMoreRecords = Marshal.ReadByte(pMoreRec);
			
			// Both slots are freed only after both reads. Moving these lines above the reads would
			// read freed memory.
			Marshal.FreeCoTaskMem(pError);
			Marshal.FreeCoTaskMem(pMoreRec);
		
			return (retVal);
		}

		// Returns raw6, raw7, t00 records
		public short getT00RecordByByte(byte aByte, ref errors errorCode)
		{
			// Passes the same m_t01Info as getT01RecordByByte, so calling both on one instance
			// drives a single native state.
			errorCode = errors.none;
			IntPtr pError = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(Byte)));

			short retVal = t01dll_getT00RecordByByte(m_t01Info, aByte, pError);
				
			if (retVal <= 0)
				errorCode = (errors) Marshal.ReadByte(pError);

			Marshal.FreeCoTaskMem(pError);
		
			return (retVal);
		}
	
		/// <summary>
		/// The incoming value of datRecType is never passed to the native side. It only sizes the
		/// out-slot: Marshal.SizeOf of a short is 2 bytes, which matches the ReadInt16 below.
		/// </summary>
		public ushort processT01Record(short t01RecType, ref short datRecType, ref errors errorCode)
		{
			errorCode = errors.none;
			IntPtr pError = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(Byte)));
			IntPtr pDatRecType = Marshal.AllocCoTaskMem(Marshal.SizeOf(datRecType));
			
			// A return of 0 marks a failure, and the error byte is only read then.
			ushort retVal = t01dll_processT01Record(m_t01Info, t01RecType, pDatRecType, pError);
			
			if (retVal == 0)
				errorCode = (errors) Marshal.ReadByte(pError);
		

			// datRecType is overwritten from the slot on every call, including on failure.
			datRecType = Marshal.ReadInt16(pDatRecType);

			Marshal.FreeCoTaskMem(pError);
			Marshal.FreeCoTaskMem(pDatRecType);
		
			return (retVal);
		}

		//Returns DAT-59 record
		public bool retrieveDATRecord(short datRecType, ref byte[] datRec, ref errors errorCode)
		{
			errorCode = errors.none;
			IntPtr pError = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(Byte)));
			// No length is passed to the native call. datRec must therefore already be allocated,
			// and large enough for the record the library writes for datRecType.
			IntPtr pBuffer = Marshal.AllocCoTaskMem(datRec.Length);
			
			bool retVal = t01dll_retrieveDATRecord(m_t01Info, datRecType, pBuffer, pError);
			if (!retVal)
			{
				// On failure, datRec is left untouched.
				errorCode = (errors) Marshal.ReadByte(pError);
			}
			else
			{
				// On success, the full datRec.Length bytes are copied back, so the whole array is
				// overwritten, including any bytes past the record itself.
				Marshal.Copy(pBuffer, datRec, 0, datRec.Length);
			}
			Marshal.FreeCoTaskMem(pError);
			Marshal.FreeCoTaskMem(pBuffer);

			return (retVal);
		}

		//
		//*************** other functions ***************************************
		//
		private ushort convertRec27toRec17(byte[] rec27, ref byte[] header, ref byte[] rec17, byte LoadL2C)
		{
			// header and rec17 are outputs only. Their unmanaged copies are not filled before the
			// native call, and their managed lengths fix how much is copied back.
			IntPtr pHeader = Marshal.AllocCoTaskMem(header.Length);
			IntPtr pRec27 = Marshal.AllocCoTaskMem(rec27.Length);
			IntPtr pRec17 = Marshal.AllocCoTaskMem(rec17.Length);
			
			Marshal.Copy(rec27, 0, pRec27, rec27.Length);
			ushort retVal = t01dll_convertRec27toRec17(pHeader, pRec27, pRec17, LoadL2C);
			// The outputs are copied back only on a nonzero return. On 0, the caller's header and
			// rec17 keep their previous contents.
			if(retVal > 0)
			{
				Marshal.Copy(pRec17, rec17, 0, rec17.Length);
				Marshal.Copy(pHeader, header, 0, header.Length);
			}
			Marshal.FreeCoTaskMem(pHeader);
			Marshal.FreeCoTaskMem(pRec27);
			Marshal.FreeCoTaskMem(pRec17);
			
			return retVal;
		}

		private ushort convertRec17toRec27(byte[] rec17, ref byte[] header, ref byte[] rec27, ushort weekNum)
		{
			IntPtr pHeader = Marshal.AllocCoTaskMem(header.Length);
			IntPtr pRec27 = Marshal.AllocCoTaskMem(rec27.Length);
			IntPtr pRec17 = Marshal.AllocCoTaskMem(rec17.Length);
			
			Marshal.Copy(rec17, 0, pRec17, rec17.Length);
			// The argument order differs from the other converters: the week number comes first,
			// then header, then rec17 as input and rec27 as output.
			ushort retVal = t01dll_convertRec17toRec27(weekNum, pHeader, pRec17, pRec27);
			if(retVal > 0)
			{
				Marshal.Copy(pRec27, rec27, 0, rec27.Length);
				Marshal.Copy(pHeader, header, 0, header.Length);
			}
			Marshal.FreeCoTaskMem(pHeader);
			Marshal.FreeCoTaskMem(pRec27);
			Marshal.FreeCoTaskMem(pRec17);
			
			return retVal;
		}

		/// <summary>
		/// Like the other converters, only rec29 is copied in. header and rec11 are copied out in
		/// full, and only on a nonzero return.
		/// </summary>
		private ushort convertRec29toRec11(byte[] rec29, ref byte[] header, ref byte[] rec11)
		{
			IntPtr pHeader = Marshal.AllocCoTaskMem(header.Length);
			IntPtr pRec29 = Marshal.AllocCoTaskMem(rec29.Length);
			IntPtr pRec11 = Marshal.AllocCoTaskMem(rec11.Length);
			
			Marshal.Copy(rec29, 0, pRec29, rec29.Length);
			ushort retVal = t01dll_convertRec29toRec11(pHeader, pRec29, pRec11);
			if(retVal > 0)
			{
				Marshal.Copy(pRec11, rec11, 0, rec11.Length);
				Marshal.Copy(pHeader, header, 0, header.Length);
			}
			Marshal.FreeCoTaskMem(pHeader);
			Marshal.FreeCoTaskMem(pRec29);
			Marshal.FreeCoTaskMem(pRec11);
			
			return retVal;
		}

		//
		// Summary: Processes a buffer of CF or DAT-59 data. t01 +de stripped off. 
		//
		// Parameter: datBuf - Buffer of CF or DAT-59 retrieved from file or stream
		//
		// Return:	0		record error, errorCode is set
		//			other	record passed validation
		//	
		private ushort processRecord(byte[] datBuf, ref errors errorCode)
		{
			// Uses m_datInfo, so this needs an instance constructed with encoding true.
			errorCode = errors.none;
			IntPtr pError = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(Byte)));
			IntPtr pBuffer = Marshal.AllocCoTaskMem(datBuf.Length);
			
			//Copy b/n managed byte array and unmanaged memory pointers.
			Marshal.Copy(datBuf, 0, pBuffer, datBuf.Length);

			// 0 means the record failed and the error byte is read. Per the import's comment, a
			// nonzero value is the number of bytes written to the DAT-59 buffer.
			ushort retVal = t01dll_processDATRecord(m_datInfo, pBuffer, pError);
			if(retVal == 0)
				errorCode = (errors) Marshal.ReadByte(pError);

			Marshal.FreeCoTaskMem(pError);
			Marshal.FreeCoTaskMem(pBuffer);
		
			return(retVal);
		}

		private ushort finalizeDATProcessing()
		{
			// Runs on the same encode state as processRecord and finishes the records it has
			// accumulated.
			ushort retval = t01dll_finalizeDATProcessing(m_datInfo);
			return(retval);
		}

		//
		// Summary: Resets the rcv decompression 
		// Parameters: None
		// Returns: No meaningful return value
		public void resetDecoder()
		{
			//reset decompression parameters
			t01dll_FreeT01StateHandle(m_t01Info);
			// The old handle is freed before its replacement is taken, and m_t01Info is reassigned
			// straight away. Any copy of the previous handle is invalid after this.
			m_t01Info = t01dll_GetT01StateHandle();
		}



		#region attributes

		private bool m_disposed;
		private static int s_instanceCount;

		// inactive
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern void t01dll_getT01LibVersion( System.IntPtr aString);

		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern void t01dll_initT01Lib();
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern void t01dll_freeT01Lib();
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern System.IntPtr t01dll_GetT01StateHandle();
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern void t01dll_initT01ExpandState(System.IntPtr state);
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern void t01dll_resetT01ExpandState(System.IntPtr state);

		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern short t01dll_getT01Record(System.IntPtr state, System.IntPtr fid, System.IntPtr err); // inactive
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern short t01dll_getT00Record(System.IntPtr state, System.IntPtr fid, System.IntPtr err); // inactive


		/// <summary>
		/// Only the imports that declare Cdecl use that convention. The rest use the platform
		/// default, so each native export must match the convention declared here.
		/// </summary>
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern short t01dll_getT01RecordByByte(System.IntPtr state, byte aByte, System.IntPtr err, byte newData, System.IntPtr pMoreRecords);
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern short t01dll_getT00RecordByByte(System.IntPtr state, byte aByte, System.IntPtr err);


		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern ushort t01dll_processT01Record(System.IntPtr state, short t01RecType, System.IntPtr datRecType, System.IntPtr err);
		/// <summary>
		/// A bool return is marshalled by default as a 4-byte Win32 BOOL, where any nonzero value
		/// reads as true.
		/// </summary>
		[DllImport("t01dll.dll", CharSet=System.Runtime.InteropServices.CharSet.Auto, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern bool t01dll_retrieveDATRecord(System.IntPtr state, short datRecType, System.IntPtr datRec, System.IntPtr err);


		//
		// Summary: This functions finish the process of a data attempt and clear
		// the buffer containing the data. 
		//
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern byte t01dll_processTypeXX(System.IntPtr state, System.IntPtr err);

		// Parameters: testCheckSum - Byte to determine if CheckSum should be checked using Microcoding Table 5,
		// useNewDeltaRecord - Byte to allow processing of Type 37, Rec15 and Rec16 Delta Record as normal Delta Record
		//					due to combination of Types 37, Rec09 and 13 within this record.
		//
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern byte t01dll_processType37(System.IntPtr state, System.IntPtr err, byte testCheckSum, byte useNewDeltaRecord);
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern byte t01dll_processType38(System.IntPtr state, System.IntPtr err);
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern byte t01dll_processType41(System.IntPtr state, System.IntPtr err);
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern byte t01dll_processType54(System.IntPtr state, System.IntPtr err, short testCheckSum); // check sum test with Rec 17
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern byte t01dll_processType55(System.IntPtr state, System.IntPtr err, short testCheckSum); // check sum test with Rec 17
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern byte t01dll_processType56(System.IntPtr state, System.IntPtr err); // check sum test with Rec 26
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern byte t01dll_processType57(System.IntPtr state, System.IntPtr err); // check sum test with Rec 26
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern byte t01dll_processType66_74(System.IntPtr state, System.IntPtr err, short testCheckSum); // check sum test with Rec 17
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern byte t01dll_processType67_75(System.IntPtr state, System.IntPtr err, short testCheckSum); // check sum test with Rec 17
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern byte t01dll_processType68_76(System.IntPtr state, System.IntPtr err, short testCheckSum);  // check sum test with Rec 29
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern byte t01dll_processType69_77(System.IntPtr state, System.IntPtr err, short testCheckSum); // check sum test with Rec 29
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern byte t01dll_processType84(System.IntPtr state, System.IntPtr err);
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern byte t01dll_processType85(System.IntPtr state, System.IntPtr err);


		//
		// Summary: Reads datum from T01 file
		//
		// Parameter: pBuf including record id
		//
		// Return:	false	unknown record id in T01 buffer
		//			true	CF, DAT-59 record has been read into datum buffer
		//
		// Side effect: _aDatum containes datum buffer and record ID is stored in T01 à
		// CF, DAT-59 buffer.
		//
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern int t01dll_readRec11Buffer(System.IntPtr pBuf, System.IntPtr pDat);
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern int t01dll_readRec12Buffer(System.IntPtr pBuf, System.IntPtr pDat);
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern int t01dll_readRec15Buffer(System.IntPtr pBuf, System.IntPtr pDat);
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern int t01dll_readRec16Buffer(System.IntPtr pBuf, System.IntPtr pDat);
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern int t01dll_readRec17Buffer(System.IntPtr pBuf, System.IntPtr pDat, System.IntPtr pRec);
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern int t01dll_readRec19Buffer(System.IntPtr pBuf, System.IntPtr pDat, System.IntPtr r19);
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern int t01dll_readRec21Buffer(System.IntPtr pBuf, System.IntPtr pDat);
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern int t01dll_readRec25Buffer(System.IntPtr pBuf, System.IntPtr pDat);
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern int t01dll_readRec26Buffer(System.IntPtr pBuf, System.IntPtr pDat, short remap_compass_old_to_icd);
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern int t01dll_readRec27Buffer(System.IntPtr pBuf, System.IntPtr pDat, System.IntPtr pRec, short t01RecType, byte dopplerControl, byte remap_compass_old_to_icd);
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern int t01dll_readRec28Buffer(System.IntPtr pBuf, System.IntPtr pDat, short remap_compass_old_to_icd);
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern int t01dll_readRec29Buffer(System.IntPtr pBuf, System.IntPtr pDat, short remap_compass_old_to_icd);
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern int t01dll_readRec31Buffer(System.IntPtr pBuf, System.IntPtr pDat);
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern int t01dll_readRec32Buffer(System.IntPtr pBuf, System.IntPtr pDat);
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern int t01dll_readRec33Buffer(System.IntPtr pBuf, System.IntPtr pDat, short remap_compass_old_to_icd);
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern int t01dll_readRec40Buffer(System.IntPtr pBuf, System.IntPtr pDat);
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern int t01dll_readRec98Buffer(System.IntPtr pBuf, System.IntPtr pDat);
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern int t01dll_readRec99Buffer(System.IntPtr pBuf, System.IntPtr pDat);
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern int t01dll_readRec27Stream(System.IntPtr pBuf, System.IntPtr pDat, System.IntPtr pRec, short t01RecType, byte dopplerControl, short remap_compass_old_to_icd);

		//
		// Summary: Converts records 11, 12, 15, 17, 19, 21, 25 - 29, 40 into expected recType record
		//
		// Parameter: None
		//
		// Return:	false	unknown record id in T01 buffer
		//
		//
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern ushort t01dll_convertRec11(System.IntPtr state, byte recordType, System.IntPtr err);
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern ushort t01dll_convertRec12(System.IntPtr state, byte recordType, System.IntPtr err);
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern ushort t01dll_convertRec15(System.IntPtr state, byte recordType, System.IntPtr err);
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern ushort t01dll_convertRec17(System.IntPtr state, byte recordType, System.IntPtr err);
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern ushort t01dll_convertRec19(System.IntPtr state, byte recordType, System.IntPtr err);
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern ushort t01dll_convertRec21(System.IntPtr state, byte recordType, System.IntPtr err);
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern ushort t01dll_convertRec25(System.IntPtr state, byte recordType, System.IntPtr err);
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern ushort t01dll_convertRec26(System.IntPtr state, byte recordType, System.IntPtr err);
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern ushort t01dll_convertRec27(System.IntPtr state, byte recordType, System.IntPtr err);
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern ushort t01dll_convertRec28(System.IntPtr state, byte recordType, System.IntPtr err);
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern ushort t01dll_convertRec29(System.IntPtr state, byte recordType, System.IntPtr err);
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern ushort t01dll_convertRec40(System.IntPtr state, byte recordType, System.IntPtr err);

		//
		// Summary: Converts records 27 into record 17, 17 into 27 and 29 into 11
		//
		// Parameter: None
		//
		// Return:	false	unknown record id in T01 buffer
		//
		//
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern ushort t01dll_convertRec27toRec17(System.IntPtr header, System.IntPtr r27, System.IntPtr r17, byte LoadL2C);
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern ushort t01dll_convertRec17toRec27(ushort WeekNum, System.IntPtr header, System.IntPtr rec17, System.IntPtr rec27);
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern ushort t01dll_convertRec29toRec11(System.IntPtr header, System.IntPtr rec29, System.IntPtr rec11);

		//
		// Summary: Initializing DAT-59 data packets
		//
		// Sets DAT-59 buffer to null
		//
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern void t01dll_initDATEncodeState(System.IntPtr state);
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern void t01dll_resetDATEncodeState(System.IntPtr state);
		//
		// Summary: Processes CF, DAT-59 data buffer and puts it in the DAT-59 buffer
		//
		// Sets DAT-59 buffer
		//
		// Return:	# of bytes written to data buffer
		//
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern ushort t01dll_processDATRecord(System.IntPtr state, System.IntPtr datbuf, System.IntPtr err);			
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern ushort t01dll_finalizeDATProcessing(System.IntPtr state);



		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern System.IntPtr t01dll_newExpandState();
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern void t01dll_freeExpandState(System.IntPtr state);
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern System.IntPtr t01dll_FreeT01StateHandle(System.IntPtr state);
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern System.IntPtr t01dll_newEncodeState();
		[DllImport("t01dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern void t01dll_freeEncodeState(System.IntPtr state);

		/// <summary>
		/// Exactly one of these two handles is set by the constructor. Both start as Zero.
		/// </summary>
		private System.IntPtr m_t01Info = System.IntPtr.Zero;
		private System.IntPtr m_datInfo = System.IntPtr.Zero;

		#endregion //attributes
	}
}
