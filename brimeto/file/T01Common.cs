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
        t102 = 102,
        // other names that the record classes pass to their base constructors
        dt03_ephemeris_type = t03,
        dt05_stn_data_type = t05,
        dt11_position_data_type = t11,
        dt12_rcvr_meas_data_type = t12,
        dt15_ionoutcParametersType = t15,
        dt16_user_event_type = t16,
        REFERENCE_STATION_INFO = t16,
        typeMETData = t16,
        GNSSPositionMeasurement = t28,
        ephemeris = t28,
        type28 = t28,
        _28 = t28,
        _29 = t29,
        _30 = t30,
        GNSS_NAV_INFO = t32,
        STATION_STATUS = t33,
        DIAGNOSTICS = t40
    } ;

    /// <summary>
    ///     Sub-types (len2) of record 5
    /// </summary>
    public enum dt05_stn_data_type : byte
    {
        dt05_sub0_STN_ID = 0,
        dt05_sub2_RX_INFO = 2
    }

    /// <summary>
    ///     Sub-types (len2) of record 16
    /// </summary>
    public enum dt16_user_event_type : byte
    {
        dt16_sub1_CONFIG_CHANGE_EVENT = 1,
        dt16_sub2_USER_MARKER_EVENT = 2
    }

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

    /// <summary>
    ///     Tracking mode of a measurement block (CdatType27 trackType); P = 1 is the P-code track
    /// </summary>
    public enum trackTypeT : byte
    {
        CA = 0,
        P = 1
    }

    /// <summary>
    ///     Signal ids of the first measurement block of an SV; the values match svTypeT
    /// </summary>
    public enum outerSignalType : byte
    {
        SIGID_GPS_L1CA = svTypeT.GPS,
        SIGID_SBAS_L1CA = svTypeT.SBAS,
        SIGID_GLONASS_L1CA = svTypeT.GLONASS,
        SIGID_GALILEO_L1 = svTypeT.Galileo,
        SIGID_QZSS_L1CA = svTypeT.QZSS,
        SIGID_COMPASS_B1 = svTypeT.COMPASS_ICDPRNs,
        SIGID_IRNSS_L5 = svTypeT.IRNSS
    }

    #endregion
}
