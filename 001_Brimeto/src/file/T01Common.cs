using System;
using brimeto.t01lib;
using brimeto.datetime;

namespace brimeto.file
{
    #region  enums
    /// <summary>
    /// The byte values are the receiver's own codes, not a dense range. 5, 6 and 8 are unused, and
    /// COMPASS has two codes (7 and 10). Do not renumber.
    /// </summary>
    public enum svTypeT : byte
    {
        GPS = 0,
        SBAS = 1,
        GLONASS = 2,
        Galileo = 3,
        QZSS = 4,
        IRNSS = 9,
        COMPASS_ICDPRNs = 7,
        COMPASS = 10
    } ;

    /// <summary>
    /// Each member's value equals the raw record type number in its name. Gaps such as 4, 13 and 18
    /// have no member, so casting an unknown byte gives an unnamed value.
    /// </summary>
    public enum datType : byte
    {
        t00 = 0,
        t01 = 1,
        t02 = 2,
        t03 = 3,
        t05 = 5,
        t06 = 6,
        t07 = 7,
        t08 = 8,
        t09 = 9,
        t10 = 10,
        t11 = 11,
        t12 = 12,
        t14 = 14,
        t15 = 15,
        t16 = 16,
        t17 = 17,
        t19 = 19,
        t20 = 20,
        t21 = 21,
        t25 = 25,
        t26 = 26,
        t27 = 27,
        t28 = 28,
        t29 = 29,
        t30 = 30,
        t31 = 31,
        t32 = 32,
        t33 = 33,
        t35 = 35,
        t40 = 40,
        t101 = 101,
        t102 = 102
    } ;

    /// <summary>
    ///     T02 Motion state variable
    /// </summary>
    public enum motionStateT
    {
        motionUndefined,
        motionRoving,
        motionStatic
    }

    /// <summary>
    ///     Enum for header blocks of T00 block  
    /// </summary>
    public enum blockTypeT : byte
    {
        /// <summary>
        /// Values 0..11 are the block order within a T00 header and are read as bytes. They are a
        /// separate numbering from obsBandV3, e.g. L5 is 2 here but 5 there.
        /// </summary>
        L1 = 0,
        L2 = 1,
        L5 = 2,
        E5B = 3,
        E5AB = 4,
        E6 = 5,
        B1_E2 = 6,
        B3 = 7,
        E1 = 8,
        G3 = 9,
        XPS = 10,
        S1 = 11
    } ;

    #endregion
}
