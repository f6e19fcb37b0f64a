/*
 * Decodes the subtype-0 satellite-data record, a set of per-satellite bit-flag words. After the
 * two shared header bytes it reads a fixed 48-byte block of 4-byte and 2-byte words, ending at
 * offset 50. If header.length exceeds 50, a second block of seven 3-byte words and one 6-byte word
 * follows and is decoded too. Otherwise the fields of that second block are zeroed. The values are
 * exposed as plain get/set properties, and encoding throws.
 */
namespace brimeto.file
{
using System;
using System.Resources;

/// <summary>
/// This class is used for a Data Record Type 55 subtype 0 (0x37).
/// </summary>
public class CtcomTypex55_0 : CtcomTypex55
		{
    #region Constructors
				public CtcomTypex55_0()
          :base()
        {
            // Runs after the base constructor has set the record type, so the object identifies
            // itself as subtype 0 even before any decode.
            subType = 0x00;
        }
    #endregion
        
    #region Decoding
            internal override uint decodeData()
            {

                // The base reads the subtype at byte 0 and the PRN at byte 1 and returns 2, so
                // every field below starts at offset 2 or later.
                uint pos = base.decodeData();

                // Each read is followed by advancing pos by that field's size constant, so the
                // offsets depend on the constants at the bottom of the class staying in step with
                // the helper used.
                m_flagsEphemeris = u4tounsignedlong(data, pos);
                pos += cFlagsEphemerisLen;

                m_flagsAlmanac = u4tounsignedlong(data, pos);
                pos += cFlagsAlmanacLen;

                m_flagsDisabled = u4tounsignedlong(data, pos);
                pos += cFlagsDisabledLen;

                m_flagsUnhealthy = u4tounsignedlong(data, pos);
                pos += cFlagsUnhealthyLen;

                m_flagsTrackingL1 = u4tounsignedlong(data, pos);
                pos += cFlagsTrackingL1Len;

                m_flagsTrackingL2 = u4tounsignedlong(data, pos);
                pos += cFlagsTrackingL2Len;

                m_flagsYCode = u4tounsignedlong(data, pos);
                pos += cFlagsYCodeLen;

                m_flagsPCodeOnL1 = u4tounsignedlong(data, pos);
                pos += cFlagsPCodeOnL1Len;

                // This word is read only so that pos moves past its 4 bytes; it is stored but not
                // exposed by any property.
                m_reserved1 = u4tounsignedlong(data, pos);
                pos += cResLen;

                // The two SBAS words are 2 bytes each, at offsets 38 and 40, and are held as
                // ushort.
                m_flagsSBAS1 = u2tounsignedint(data, pos);
                pos += cFlagsSBAS1Len;

                m_flagsSBAS2 = u2tounsignedint(data, pos);
                pos += cFlagsSBAS2Len;

                // L2C sits at offset 42 and L5 at offset 46, and pos reaches 50 after L5.
                m_flagsL2C = u4tounsignedlong(data, pos);
                pos += cFlagsL2CLen;
                m_flagsL5 = u4tounsignedlong(data, pos);
                pos += cFlagsL5Len;
                

                // 50 is exactly the size of the part decoded so far: 2 + nine 4-byte words (36) +
                // two 2-byte words (4) + two 4-byte words (8) = 50. A header length above that
                // means the extra block is present.
                if (header.length > 50)
                {
                    // GLONASS
                    m_haveGLONASS = true;

                    // Each of the seven W flag words is 3 bytes, placed at offsets 50, 53, 56, 59,
                    // 62, 65 and 68, and is widened into a uint.
                    m_flagsEphemerisW = u3tounsignedlong(data, pos);
                    pos += cFlagsEphemerisWLen;

                    m_flagsAlmanacW = u3tounsignedlong(data, pos);
                    pos += cFlagsAlmanacWLen;

                    m_flagsDisabledW = u3tounsignedlong(data, pos);
                    pos += cFlagsDisabledWLen;

                    m_flagsUnhealthyW = u3tounsignedlong(data, pos);
                    pos += cFlagsUnhealthyWLen;

                    m_flagsTrackingL1CW = u3tounsignedlong(data, pos);
                    pos += cFlagsTrackingL1CWLen;

                    m_flagsTrackingL2W = u3tounsignedlong(data, pos);
                    pos += cFlagsTrackingL2WLen;

                    m_flagsTrackingL1PW = u3tounsignedlong(data, pos);
                    pos += cFlagsTrackingL1PWLen;

                    // The 6-byte generation word starts at offset 71, so it needs the 64-bit ulong
                    // field, and pos ends at 77.
                    m_svGenerationW = u6tounsigned64(data, pos);
                    pos += cSvGenerationWLen;

                } // GLONASS
                else
                {
                    // GPS only
                    m_haveGLONASS = false;
                    // Zeroing these fields keeps values from an earlier, longer decode on the same
                    // object from surviving into a record that lacks the extra block.
                    m_flagsEphemerisW = 0;
                    m_flagsAlmanacW = 0;
                    m_flagsDisabledW = 0;
                    m_flagsUnhealthyW = 0;
                    m_flagsTrackingL1CW = 0;
                    m_flagsTrackingL2W = 0;
                    m_flagsTrackingL1PW = 0;
                    m_svGenerationW = 0;
                } // GPS only

    // Returns the bytes consumed: 77 when the extra block was decoded, 50 when it was not.
    return pos;
            }
    #endregion

    #region Encoding
				internal override uint encodeData() 
        {
				// The message text comes from the static resource manager that the CtcomTypex55
				// constructor assigns.
				throw new InvalidOperationException( m_LocRM.GetString("strErrorMethodNotImplemented"));
				}
    #endregion

    #region Properties
            public uint flagsEphemeris {
                    set {m_flagsEphemeris = value;}
                    get {return m_flagsEphemeris;}
                }

            public uint flagsAlmanac {
                    set {m_flagsAlmanac = value;}
                    get {return m_flagsAlmanac;}
                }

            public uint flagsDisabled {
                    set {m_flagsDisabled = value;}
                    get {return m_flagsDisabled;}
                }

            public uint flagsUnhealthy {
                    set {m_flagsUnhealthy = value;}
                    get {return m_flagsUnhealthy;}
                }

            public uint flagsTrackingL1 {
                    set {m_flagsTrackingL1 = value;}
                    get {return m_flagsTrackingL1;}
                }

            public uint flagsTrackingL2 {
                    set {m_flagsTrackingL2 = value;}
                    get {return m_flagsTrackingL2;}
                }

            public uint flagsYCode {
                    set {m_flagsYCode = value;}
                    get {return m_flagsYCode;}
                }

            public uint flagsPCodeOnL1 {
                    set {m_flagsPCodeOnL1 = value;}
                    get {return m_flagsPCodeOnL1;}
                }

            public ushort flagsSBAS1 {
                    set {m_flagsSBAS1 = value;}
                    get {return m_flagsSBAS1;}
                }

            public ushort flagsSBAS2 {
                    set {m_flagsSBAS2 = value;}
                    get {return m_flagsSBAS2;}
                }

            public uint flagsL2C {
                    set {m_flagsL2C = value;}
                    get {return m_flagsL2C;}
                }

            public uint flagsL5 {
                    set {m_flagsL5 = value;}
                    get {return m_flagsL5;}
                }

            /// <summary>
            /// The W-suffixed properties read 0 whenever the last decode found no extra block, so a
            /// zero here can mean either absent or no bits set.
            /// </summary>
            public uint flagsEphemerisW {
                    set {m_flagsEphemerisW = value;}
                    get {return m_flagsEphemerisW;}
                }

            public uint flagsAlmanacW {
                    set {m_flagsAlmanacW = value;}
                    get {return m_flagsAlmanacW;}
                }

            public uint flagsDisabledW {
                    set {m_flagsDisabledW = value;}
                    get {return m_flagsDisabledW;}
                }

            public uint flagsUnhealthyW {
                    set {m_flagsUnhealthyW = value;}
                    get {return m_flagsUnhealthyW;}
                }

            public uint flagsTrackingL1CW {
                    set {m_flagsTrackingL1CW = value;}
                    get {return m_flagsTrackingL1CW;}
                }

            public uint flagsTrackingL2W {
                    set {m_flagsTrackingL2W = value;}
                    get {return m_flagsTrackingL2W;}
                }

            public uint flagsTrackingL1PW {
                    set {m_flagsTrackingL1PW = value;}
                    get {return m_flagsTrackingL1PW;}
                }

            /// <summary>
            /// Exposed as ulong because its 6-byte wire form does not fit in 32 bits.
            /// </summary>
            public ulong svGenerationW {
                    set {m_svGenerationW = value;}
                    get {return m_svGenerationW;}
                }
    #endregion

    #region Data Members
            private uint m_flagsEphemeris;
            private uint m_flagsAlmanac;
            private uint m_flagsDisabled;
            private uint m_flagsUnhealthy;
            private uint m_flagsTrackingL1;
            private uint m_flagsTrackingL2;
            private uint m_flagsYCode;
            private uint m_flagsPCodeOnL1;
            private uint m_reserved1;
            private ushort   m_flagsSBAS1;
            private ushort   m_flagsSBAS2;
            private uint m_flagsL2C;
            private uint m_flagsL5;

            /// <summary>
            /// Set on each decode to record which branch ran; no property here exposes it.
            /// </summary>
            private bool m_haveGLONASS;
            private uint m_flagsEphemerisW;
            private uint m_flagsAlmanacW;
            private uint m_flagsDisabledW;
            private uint m_flagsUnhealthyW;
            private uint m_flagsTrackingL1CW;
            private uint m_flagsTrackingL2W;
            private uint m_flagsTrackingL1PW;
            private ulong m_svGenerationW;
    #endregion

    #region Decoding data items sizes
    /// <summary>
    /// Byte widths for the first block: nine 4-byte words, two 2-byte words, then two more 4-byte
    /// words, totalling 48 after the 2 header bytes.
    /// </summary>
    internal const int cFlagsEphemerisLen = 4;
    internal const int cFlagsAlmanacLen = 4;
    internal const int cFlagsDisabledLen = 4;
    internal const int cFlagsUnhealthyLen = 4;
    internal const int cFlagsTrackingL1Len = 4;
    internal const int cFlagsTrackingL2Len = 4;
    internal const int cFlagsYCodeLen = 4;
    internal const int cFlagsPCodeOnL1Len = 4;
    internal const int cResLen = 4;
    internal const int cFlagsSBAS1Len = 2;
    internal const int cFlagsSBAS2Len = 2;
    internal const int cFlagsL2CLen = 4;
    internal const int cFlagsL5Len = 4;
    /// <summary>
    /// Widths for the extra block: seven 3-byte words and one 6-byte word, 27 bytes in all.
    /// </summary>
    internal const int cFlagsEphemerisWLen = 3;
    internal const int cFlagsAlmanacWLen = 3;
    internal const int cFlagsDisabledWLen = 3;
    internal const int cFlagsUnhealthyWLen = 3;
    internal const int cFlagsTrackingL1CWLen = 3;
    internal const int cFlagsTrackingL2WLen = 3;
    internal const int cFlagsTrackingL1PWLen = 3;
    internal const int cSvGenerationWLen = 6;
    #endregion
    }
}
