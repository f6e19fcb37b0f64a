namespace brimeto.rinex
{
    public static class ResourceStrings
    {
        /// <summary>
        /// Each constant is a settings key string, not display text. Renaming a value breaks lookup
        /// of any setting already saved under the old key.
        /// </summary>
        public const string InputFileInfo = "strInputFileInfo";
        public const string InputFileType = "strInputFileType";
        public const string OutputFilePath = "strOutputFilePath";
        public const string OutFilePrefix = "strOutFilePrefix";
        public const string OutFileExt = "strOutFileExt";
        public const string OutFileVersion = "strOutFileVersion";

        public const string MetFileGeneration = "strMetFileGeneration";
        public const string RunBy = "strRunBy";
        public const string ObserverName = "strObserverName";
        /// <summary>
        /// The member name and the key spelling differ. Code refers to Agence, while stored
        /// settings use the key strAgency.
        /// </summary>
        public const string Agence = "strAgency";
        public const string MarkerName = "strMarkerName";
        /// <summary>
        /// Kept so older settings still resolve, even though marker number is obsolete in RINEX
        /// 3.03 output.
        /// </summary>
        public const string MarkerNumber = "strMarkerNumber"; //obsolete in 3.03
        public const string MarkerType = "strMarkerType";
        public const string MarkerApproxX = "strMarkerApproxX";
        public const string MarkerApproxY = "strMarkerApproxY";
        public const string MarkerApproxZ = "strMarkerApproxZ";
        public const string AntennaType = "strAntennaType";
        public const string AntennaMeaPoint = "strAntennaMeaPoint";
        public const string AntennaOffset = "strAntennaOffset";
        public const string AntennaSN = "strAntennaSerialNumber";
        public const string AntHeaderName = "strAntHeaderName";
        public const string ReceiverType = "strReceiverType";
        public const string ReceiverSN = "strReceiverSN";
        public const string ReceiverVersion = "strReceiverVersion";
        public const string ReceiverName = "strReceiverName";

        public const string LogDoppler = "strLogDoppler";
        public const string LogSNR = "strLogSNR";
        public const string LogClockOffset = "strLogClockOffset";
        public const string LogContinClock = "strLogContinClock";
        public const string stripGPS = "strStripGPS";
        public const string stripGlonass = "strStripGlonass";
        public const string stripGalileo = "strStripGalileo";
        public const string stripBeidou = "strStripBeidou";
        public const string stripQZSS = "strStripQZSS";
        public const string stripIRNSS = "strStripIRNSS";
        public const string LogOnlyRAIMpassData = "strLogOnlyRAIMpassData";
        public const string AntInitialMoving = "strAntInitialMoving";
        public const string TruncMarkerName = "strTruncMarkerName";
        public const string SuppressKinemaRec = "strSuppressKinematicRec";
        public const string OutFilePathGlobal = "strOutputFilePathIsGlobal";
        public const string MixedNavData = "strMixedNavData";
    }

    //  GNSS numbering of the gnssType byte of the EOP and ionosphere messages (0 G, 4 J, 5 C, 6 I)
    public enum gnssType
    {
        GPS = 0, QZSS = 4, BEIDOU = 5, IRNSS = 6
    }

    public enum svSourceCode
    {
        sourceQZSS = gnssType.QZSS
    }

    //  compared with a byte, so integer constants
    public static class tgdArrayIndices
    {
        public const int GPS = (int)gnssType.GPS;
    }

    public static class Csymbolic
    {
        public const uint SECONDSPERWEEK = 604800;
        public const uint SECONDSPERDAY = 86400;
        public const uint SECONDSPERHOUR = 3600;
    }

    public enum auxTypeT
    {
        noAux,
        TN,
        TE,
        TT
    }

    public enum clkTypeT
    {
        noClk,
        AR,
        AS,
        CR,
        DR,
        MS
    }

    //  marker type specification for RINEX V3
    public enum markerTypeV3
    {
        GEODETIC, NON_GEODETIC, SPACEBORNE, AIRBORNE, WATER_CRAFT, GROUND_CRAFT,
        FIXED_BUOY, FLOATING_BUOY, FLOATING_ICE, GLACIER, BALLISTIC, ANIMAL, HUMAN
    }

    public enum metTypeT
    {
        noMet, PR, TD, HR, ZW, ZD, ZT
    }
    public enum motionTypeT
    {
        motionUndefined, motionRoving, motionStatic
    }

    //****** Observation attribute definitions have been slightly changed and 
    //******* enum IQ removed (used for ver1 to 2 conversion). It is assumed 
    //********that observations collected by modern receivers always has I & Q channel
    //******* specification instead of combining I and Q into channel code A or B
    //******** However in a few instances non-standard Antex table is produced which will
    //********* have IQ codes in place of I and Q. It is assumed that customer can easily
    //********** replace I  & Q with IQ and J with x in antex file for manual use

    //Observation attributes for RINEX V3 - Used for standard observation types
    public enum obsAttributeV3
    {
        /*generic */ none,
        /*L1 or L2 */ C, P, W, Y, /*L2 or L5 */ M, N, D, S, L, X, /* L6*/ I, Q,
        /*L1 only */ A, B, Z, /*E6 only */ E
    }
    //Observation band type for RINEX V3
    public enum obsBandV3
    {
        /// <summary>
        /// Several names alias one value: G1, E2_L1_E1 and B1 equal L1 (1); G2 and E2 equal L2 (2);
        /// E5a equals L5 (5); E6 equals LEX6 (6). Converting a value back to a name cannot tell
        /// these apart.
        /// </summary>
        X = 0,      //not defined
        L1 = 1,     //GPS L1 or GLONASS 1 or GALILEO E2-L1-E1
        L2 = 2,     //GPS L2 or GLONASS 2 or GALILEO E5a
        L5 = 5,     //GPS L5
        G1 = L1,    //GLONASS 1
        G2 = L2,    //GLONASS 2
        G3 = 3,     //GLONASS 3
        E2_L1_E1 = L1,
        E5a = L5,
        E5b = 7,
        E5ab = 8,
        /// <summary>
        /// E6 is declared before LEX6, which C# allows for constant enum members. Its value is 6.
        /// </summary>
        E6 = LEX6, //GALILEO E6 or Lex
        LEX6 = 6,   //Lex
        E2 = L2    //GALILEO E2 or E2_L2
        , B1 = 1, B3 = 10,  E1 = 11,
        S = 9       // GEO
    }

    //observation signal type defines unspecified band frequency
    public enum obsSigTypeT
    {
        def = 0,
        L1 = 1,
        L2 = 2,
        L2sqr = 3,
        L2enc = 4,
        L5 = 5,
        L1glo = 6,
        L2glo = 7,
    };

    public enum obsTypeT
    {
        /// <summary>
        /// Values are grouped by frequency. For 1, 2 and 5 they run in blocks of six (C, P, L, D,
        /// S, T for band 1 = 1..6). Bands 6, 7 and 8 have no P or T, so they use blocks of four (C6
        /// = 18..S6 = 21, C7 = 22..S7 = 25). Keep the numbering when adding types.
        /// </summary>
        noObs = 0, C1 = 1, C2 = 7, C5 = 13, C6 = 18, C7 = 22, C8 = 26,
        P1 = 2, P2 = 8, P5 = 14, L1 = 3, L2 = 9, L5 = 15, L6 = 19, L7 = 23, L8 = 27,
        D1 = 4, D2 = 10, D5 = 16, D6 = 20, D7 = 24, D8 = 28,
        S1 = 5, S2 = 11, S5 = 17, S6 = 21, S7 = 25, S8 = 29,
        T1 = 6, T2 = 12
    }

    public enum obsTypeV3
    {
        none,
        C, L, D, S,
        I, // post process kenimatics flag
        X, // receiver output sample rate of the ecoch
        /// <summary>
        /// P and T start at 90 so they stay well clear of the measurement codes. T takes 91.
        /// </summary>
        P = 90, T //P - 100S Tyoe 20 data, T - 30s type 21 data
    }

    public enum svCode
    {
        /// <summary>
        /// Each value is the ASCII code of the satellite system letter, so casting to char yields
        /// the letter directly, e.g. (char)svCode.GPS is 'G'.
        /// </summary>
        Mixed = 'M', GPS = 'G', GLONASS = 'R', GEO = 'S', GALILEO = 'E', QZSS = 'J',
        COMPASS = 'C', IRNSS = 'I'
    }
}
