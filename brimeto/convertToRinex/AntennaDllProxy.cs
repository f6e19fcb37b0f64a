using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

namespace brimeto.convertToRinex
{
    /// <summary>
    /// Declarations for the native antenna and receiver catalog libraries. Struct field order and
    /// sizes must match the native layouts exactly, because they are marshalled field by field.
    /// </summary>
    class AntennaDllProxy
    {
        /// <summary>
        /// A ByValTStr SizeConst counts the terminating null, so each name here holds at most 40
        /// ANSI characters.
        /// </summary>
        public struct AntDescriptor_t 
        {
            [MarshalAs (System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 41)]
            public string szName;
            [MarshalAs (System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 41)]
            public string szDesc;
            public Int32  Type;
            public Int32  DefaultMethod;
            /// <summary>
            /// The marshaller always copies exactly 10 Int32 values. When this struct is passed by
            /// ref, the array must hold 10 elements or marshalling fails.
            /// </summary>
            [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 10)]
            public Int32[] SupportedMethods;
        }

        public struct MeasMethod_t
        {
            public Double Radial;
            public Double Vertical;
            public Double Tape;
            /// <summary>
            /// At most 179 characters of description fit, because the last character is the null
            /// terminator.
            /// </summary>
            [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 180)]
            public string szDesc;
        }

        // ID	ID passed to GetReceiverEntry*() fns; maintain uniqueness
        // OldId	Required for downloading previous version of R900
        // EnumFlags	NONE, EnumListOnly, PreferredOnly
        // nRxAlias	none now; reserved for future
        // RxName	name passed into GetReceiverEntryByName()
        // RxManufacturerId	Solely for grouping purposes
        // RxManufacturer	little used
        // RxObsParams	Int/Float params; see below
        // ----------------		--------	
        // Params[0]   Has rinex info	confined to none/yes right now
        // Params[1]   Tracks L1	See RxObsFlag struct
        // Params[2]   Tracks L2	
        // Params[3]   Tracks L5	
        // Params[4]   Tracks C1	
        // Params[5]   Tracks CA	
        // Params[6]   Tracks P1	
        // Params[7]   Tracks P2	
        // Params[8]   0.0	reserved for future use
        // Params[9]   0.0	reserved for future use
        // RxIGSReceiver	
        // Has no particular syntax nor pattern nor utilization in our code.  Added
        // in from info at NGRW, which has IGS receiver types in their "rec" file.
        // Values were cross-referenced with our own receiver names, and initially
        // is 100% complete.  May be of use someday to downloader

        public struct RxInfo_t
        {
            /// <summary>
            /// Int16 fields must stay Int16. Widening one would shift every later field against the
            /// native layout.
            /// </summary>
            public Int16 RxId;
            public Int16  RxOldId;
            
            /// <summary>
            /// Marshalled as an unsigned 4-byte value so the field width stays fixed whatever the
            /// flag meanings are.
            /// </summary>
            [MarshalAs(System.Runtime.InteropServices.UnmanagedType.U4)]
            public System.UInt32  RxFlags;
            public Int16 nRxAlias;
            [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 21)]
            public string RxName;
            public Int16 RxManufacturerId;
            [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 21)]
            public string RxManufacturer;
            /// <summary>
            /// Ten doubles, indexed as in the Params table above. When this struct is passed by
            /// ref, the array must be allocated with 10 elements.
            /// </summary>
            [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 10)]
            public Double[] RxObsParams;
            [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 21)]
            public string RxIGSReceiver;
        }

        public struct RxObsFlag_t
        {
            public Byte RxFlagParams;
            /// <summary>
            /// The string is copied into a fixed 10-character buffer, so at most 9 characters
            /// survive.
            /// </summary>
            [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 10)]
            public string RxFlagsObsInfo;
        }
        public struct RxObsInfo_t
        {
            public Int16 RxId;
            /// <summary>
            /// The marshaller copies exactly 4 doubles.
            /// </summary>
            [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 4)]
            public Double[] RxObsInfo;
        }

        //antenn32.dll util
        [DllImport(@".\antenn32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool ant_GetAntennaAttribute(StringBuilder AntennaName,Int32 AttributeID,StringBuilder Attribute);
        /// <summary>
        /// The ".\" path is relative, so it resolves against the process's current directory, not
        /// the executable's folder. These imports fail if the working directory changes.
        /// </summary>
        [DllImport(@".\antenn32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool ant_IsInitialized();
        [DllImport(@".\antenn32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool ant_Uninitialize();
        /// <summary>
        /// Takes the directory holding the catalog files. A StringBuilder passed in is sent as a
        /// mutable ANSI buffer.
        /// </summary>
        [DllImport(@".\antenn32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int ant_Initialize(StringBuilder IniDirectory);
        [DllImport(@".\antenn32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool ant_CreateAntenna(StringBuilder NewAntennaName);
        [DllImport(@".\antenn32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int ant_GetTypeByCode(StringBuilder AntennaCode);
        /// <summary>
        /// The name is written into the caller's StringBuilder, so its Capacity must be large
        /// enough before the call.
        /// </summary>
        [DllImport(@".\antenn32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int ant_GetNameByType(Int16 Type, StringBuilder AntennaName);
        [DllImport(@".\antenn32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int ant_GetAntennaByRinexName(StringBuilder RinextName, StringBuilder AntennaName);
        [DllImport(@".\antenn32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int ant_GetCodeByRinexName(StringBuilder RinexCode, StringBuilder AntennaName);
        [DllImport(@".\antenn32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int ant_GetAntennaMethod(StringBuilder AntennaName,Int16 Method,ref MeasMethod_t measMethod);
        /// <summary>
        /// The corrected height comes back through Corrected. The int return value is the only
        /// status the caller gets.
        /// </summary>
        [DllImport(@".\antenn32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int ant_CorrectAntHeightByName(Double Uncorrected, ref Double Corrected, StringBuilder AntennaName, Int16 Method); 
        [DllImport(@".\antenn32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int ant_CorrectAntHeightByType(Double Uncorrected, ref Double Corrected,StringBuilder AntennaType, Int16 Method);
        [DllImport(@".\antenn32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int ant_CorrectAntHeightByCode(Double Uncorrected, ref Double Corrected,StringBuilder AntennaCode, Int16 Method); 
        /// <summary>
        /// AntTableIndex is passed by ref so the native side can carry the enumeration position
        /// between successive calls.
        /// </summary>
        [DllImport(@".\antenn32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int ant_GetNextAntennaEntry(StringBuilder AntGroupName, ref Int16 AntTableIndex, ref AntDescriptor_t AntDescriptor); 
        [DllImport(@".\antenn32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int ant_GetAntennaRinexMethodByName(StringBuilder AntName, ref Int16 RinexMethod); 
        //rxinfo32.dll
        [DllImport(@".\RxInfo32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int rxi_GetReceiverEntryByName(StringBuilder RxName, ref RxInfo_t RxInfo);
        [DllImport(@".\RxInfo32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int rxi_GetReceiverEntryById(Int16 rxId, ref RxInfo_t RxInfo);
        [DllImport(@".\RxInfo32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int rxi_Initialize(StringBuilder IniDirectory);
        /// <summary>
        /// The index is an opaque native cursor held in an IntPtr. Reuse the same variable across
        /// calls to continue the enumeration.
        /// </summary>
        [DllImport(@".\RxInfo32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern Int32 rxi_GetNextReceiverEntry(ref IntPtr RxTableIndex,ref RxInfo_t RxInfo,Boolean EnumerateAll);
    }
}
