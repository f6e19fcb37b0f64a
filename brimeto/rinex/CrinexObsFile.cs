/*
 * Builds the header of a RINEX observation file from receiver status data and user conversion
 * settings, then writes that header and each observation epoch to the output stream.
 * loadStatusInfo fills in the station, receiver, antenna, time and per-satellite observation
 * counts, picks the output format version, and then calls loadConversionInfo, whose settings
 * replace many of those values and add or drop Doppler and SNR types. writeHeaderImage turns this
 * state into header records through one of three generators, for version 2, 3 or 4 output. Each
 * generator first strips the satellites and observation types that the chosen version or the
 * settings exclude. Version 2 output uses one shared list of observation types, versions 3 and 4
 * use one list per satellite system letter, and all of them read the same per-satellite count
 * table. The header image is generated only while it is empty, so all loading has to happen before
 * the first writeHeaderImage call.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using brimeto.file;
using brimeto.datetime;
namespace brimeto.rinex 
{
/// <summary>
/// Header state is held in private fields with public properties. Several numeric properties
/// replace out-of-range input with 0 or a sentinel instead of rejecting it. The load methods assign
/// the fields directly, so those property limits only apply to callers that set values through the
/// properties.
/// </summary>
public class CrinexObsFile : CrinexFile
{

    #region -- Data Members --

    /// <summary>
    /// Each value is an index into m_headerRecs and selects the label text that a header record is
    /// written with. The declaration order is not the output order: each generator appends records
    /// in its own fixed sequence.
    /// </summary>
    private enum recTypeT
    {
        versionRec,      // RINEX VERSION / TYPE
        pgmRunByRec,     // PGM / RUN BY / DATE
        commentRec,      // COMMENT
        markerNameRec,   // MARKER NAME
        markerNumRec,    // MARKER NUMBER
        markerTypeRec,   // MARKER TYPE
        observerRec,     // OBSERVER / AGENCY
        receiverRec,     // REC # / TYPE / VERS
        antennaRec,      // ANTENNA # / TYPE
        approxPosRec,    // APPROX POSITION XYZ
        antennaDeltaRec, // ANTENNA:DELTA H/E/N
        wavelengthRec,   // WAVELENGTH FACT L1/2
        obsNumTypesRec,   // # / TYPES OF OBSERV:  V2
        sysNumObsTypes,  // SYS / # / OBS TYPES:  V3
        signalStrengthUnit,// necessary if any SNR obs are present
        intervalRec,     // INTERVAL
        firstObsTimeRec, // TIME OF FIRST OBS
        lastObsTimeRec,  // TIME OF LAST OBS
        rcvClkApplRec,   // RCV CLOCK OFFS APPL
        glonassSlotFrq,  // GLONASS only, required if GLONASS obs are present
        glonassCodPhsBis,// GLONASS COD/PHS/BIS
        leapSecRec,      // LEAP SECONDS
        numOfSatRec,     // # OF SATELLITES
        prnRec,      // PRN / # OF OBS:  V2
        sysPhaseShiftRec,//Phase shifts, required v3
        endHeaderRec     // END OF HEADER
    };
    /// <summary>
    /// Holds one descriptor per recTypeT value, indexed by casting the enum to uint. The array has
    /// 26 slots, one for each of the 26 enum values from versionRec to endHeaderRec, so a new
    /// record type also needs a larger array. initializeData creates every element and fills its
    /// label and required flag.
    /// </summary>
    private CrecStruct[] m_headerRecs = new CrecStruct[26];
 
    
    // -- marker name (uppercase letters)--
    private string m_markerName = "";
    public string markerName
    {
        get { return m_markerName; }
        set { m_markerName = value; }
    }
    
    // -- marker number (user assigned designation) --
    private string m_markerNumber = "";
    public string markerNumber
    {
        get { return m_markerNumber; }
        set { m_markerNumber = value; }
    }
    
    // -- marker type (CONCRETE POST, CONCRETE BLOCK, WOOD POST, WOOD BLOCK, METAL POST)--
    private string m_markerType = "";
    
    
    // -- Observer (Initials and last name) --
    private string m_observerName = "";
    public string observerName
    {
        get { return m_observerName; }
        set { m_observerName = value; }
    }
    
    // -- Observer agency --
    private string m_observerAgency = "";
    public string observerAgency
    {
        get { return m_observerAgency; }
        set { m_observerAgency = value; }
    }
    
    // -- receiver number (serial number of receiver) --
    private string m_receiverNumber = "";
    public string receiverNumber
    {
        get { return m_receiverNumber; }
        set { m_receiverNumber = value; }
    }
    
    // -- receiver type --
    private string m_receiverType = "";
    public string receiverType
    {
        get { return m_receiverType; }
        set { m_receiverType = value; }
    }
    
    // -- receiver version (major release and minor revision of firmware) --
    private string m_receiverFirmwareVersion = "";
    public string receiverFirmwareVersion
    {
        get { return m_receiverFirmwareVersion; }
        set { m_receiverFirmwareVersion = value; }
    }
    
    // -- antenna number (serial number of the antenna) --
    private string m_antennaNumber = "";
    public string antennaNumber
    {
        get { return m_antennaNumber; }
        set { m_antennaNumber = value; }
    }
    
    // -- antenna type --
    private string m_antennaType = "";
    public string antennaType
    {
        get { return m_antennaType; }
        set { m_antennaType = value; }
    }
    
    // -- approximate X coordinate of antenna public (in meters) --
    private double m_approxX = 0.0;
    public double approxX
    {
        get { return m_approxX; }
        // The setter stores any value whose magnitude is below 6.4e6 m and replaces anything else
        // with 0.0 instead of raising an error. For example, 7.0e6 is stored as 0.0 while -6.3e6
        // is kept. loadStatusInfo and loadConversionInfo write m_approxX directly and skip this
        // test, so on that path checkRange in the header generators is the only check.
        set
        {
            if (Math.Abs(value) < 6.4e6)
            {
                m_approxX = value;
            }
            else
            {
                m_approxX = 0.0;
            }
        }
    }
    
    // -- approximate Y coordinate of antenna public (in meters) --
    private double m_approxY = 0.0;
    public double approxY
    {
        get { return m_approxY; }
        // Uses the same 6.4e6 m rule as approxX: out-of-range input silently becomes 0.0.
        set
        {
            if (Math.Abs(value) < 6.4e6)
            {
                m_approxY = value;
            }
            else
            {
                m_approxY = 0.0;
            }
        }
    }
    
    // -- approximate Z coordinate of antenna public (in meters) --
    private double m_approxZ = 0.0;
    public double approxZ
    {
        get { return m_approxZ; }
        // Uses the same 6.4e6 m rule as approxX: out-of-range input silently becomes 0.0.
        set
        {
            if (Math.Abs(value) < 6.4e6)
            {
                m_approxZ = value;
            }
            else
            {
                m_approxZ = 0.0;
            }
        }
    }
    
    // -- approximate X coordinate of antenna public (in meters) --
    private string m_approxXstr = "";
    
    // -- approximate Y coordinate of antenna public (in meters) --
    private string m_approxYstr = "";
    
    // -- approximate Z coordinate of antenna public (in meters) --
    private string m_approxZstr = "";
    
    // -- antenna height (units in meters) public (H variable in RINEX 2) --
    private double m_antennaDeltaH = 0.0;
    public double antennaDeltaH
    {
        get { return m_antennaDeltaH; }
        // Uses the same 6.4e6 m bound as the coordinates, so an antenna height of 1.5e7 set
        // through this property becomes 0.0. loadConversionInfo bypasses the property when it
        // copies antOffset in.
        set
        {
            if (Math.Abs(value) < 6.4e6)
            {
                m_antennaDeltaH = value;
            }
            else
            {
                m_antennaDeltaH = 0.0;
            }
        }
    }

    // -- antenna eastern eccentricity (units in meters) public (E variable in RINEX 2) --
    private double m_antennaDeltaE = 0.0;
    public double antennaDeltaE
    {
        get { return m_antennaDeltaE; }
        set
        {
            if (Math.Abs(value) < 6.4e6)
            {
                m_antennaDeltaE = value;
            }
            else
            {
                m_antennaDeltaE = 0.0;
            }
        }
    }
    
    // -- antenna northern eccentricity (units in meters) public (N variable in RINEX 2) --
    private double m_antennaDeltaN = 0.0;
    public double antennaDeltaN
    {
        get { return m_antennaDeltaN; }
        set
        {
            if (Math.Abs(value) < 6.4e6)
            {
                m_antennaDeltaN = value;
            }
            else
            {
                m_antennaDeltaN = 0.0;
            }
        }
    }
    
    // -- default L1 integer factor -- public
    private ushort m_defWaveLenFactorL1 = 9999;
    /// <summary>
    /// Only 0, 1 and 2 are accepted through the property; 3 or more becomes 0. The field starts at
    /// 9999, which generateHeaderRecsV2 reads as "write no WAVELENGTH FACT record". loadStatusInfo
    /// sets both factors to 1 directly, so the record appears in version 2 output after a status
    /// load.
    /// </summary>
    public ushort defWaveLenFactorL1
    { get { return m_defWaveLenFactorL1; } set {if (value < 3) { m_defWaveLenFactorL1 = value; } else { m_defWaveLenFactorL1 = 0; } } }
    
    // -- default L2 integer factor -- public
    private ushort m_defWaveLenFactorL2 = 9999;
    /// <summary>
    /// Accepts the same 0 to 2 range as the L1 factor. generateHeaderRecsV2 prints this value in
    /// the second six-character field of the default wavelength record.
    /// </summary>
    public ushort defWaveLenFactorL2
    { get { return m_defWaveLenFactorL2; } set {if (value < 3) { m_defWaveLenFactorL2 = value; } else { m_defWaveLenFactorL2 = 0; } } }
    
    // -- number of PRNs that require correction factors --
    private ushort m_numWaveLenPRN;
    public ushort numWaveLenPRN
    {
        get { return m_numWaveLenPRN; }
        // Values of 32 or more become 0, which matches the 32 slots created in
        // m_allWaveLenRecords. The count itself is not printed by the header code shown here.
        set 
        {
            if (value < 32)
            {
                m_numWaveLenPRN = value;
            }
            else
            {
                m_numWaveLenPRN = 0;
            }
        }
    }
    
    // -- number of wavelength correction records --
    private ushort m_numWaveLenRecords;
    public ushort numWaveLenRecords
    {
        get { return m_numWaveLenRecords; }
        // Values of 32 or more become 0. In generateHeaderRecsV2 any nonzero count makes the code
        // walk the record array and emit one line for each slot whose numSatInRecord is above
        // zero.
        set
        {
            if (value < 32)
            {
                m_numWaveLenRecords = value;
            }
            else
            {
                m_numWaveLenRecords = 0;
            }
        }
    }
    
    // -- all wavelength correction records (total should equal number of PRNs specified -- public
    private ConeWaveLenRec[] m_allWaveLenRecords = new ConeWaveLenRec[32];
    /// <summary>
    /// initializeData fills all 32 slots with new records. The setter replaces the whole array, and
    /// generateHeaderRecsV2 loops over that array's own Length.
    /// </summary>
    public ConeWaveLenRec[] allWaveLenRecords
    {
        get { return m_allWaveLenRecords; }
        set { m_allWaveLenRecords = value; }
    }
    
    // -- total number of different observation types in file (no default value) --
    private List<string> m_obsTypeList = new List<string>();
    /// <summary>
    /// This is the shared, sorted list of two-character observation types used for version 2
    /// output, such as "C1" or "L2". loadStatusInfoV2 builds it as the union over all satellites,
    /// and the version 2 header prints every satellite's counts in this list's order.
    /// </summary>
    public List<string> obsTypeList
    {
        get { return m_obsTypeList; }
        set { m_obsTypeList = value; }
    }

    // --- dictionary of all observations types by satellite system G for GPS, R for Glonass, S for GEO ----
    private Dictionary<char, List<string>> m_obsTypeDict = new Dictionary<char, List<string>>();
    /// <summary>
    /// Holds one list of observation types per system letter for version 3 and 4 output. A key is
    /// created in loadStatusInfoV3 the first time a satellite of that system brings a counted type.
    /// stripOneSatsvs removes a key together with its whole list, and the version 3 and 4 PRN
    /// records index this dictionary by each satellite's satCode.
    /// </summary>
    public Dictionary<char, List<String>> obsTypeDict
    {
        get { return m_obsTypeDict; }
        set { m_obsTypeDict = value; }
    }
                
    // -- observation interval in seconds (default value = -9999.0) --
    private float m_obsInterval = -9999.0f;
    public float obsInterval
    {
        get { return m_obsInterval; }
        // The setter accepts 0 through 86400 s and resets anything else, including negative input,
        // to -9999. The generators write INTERVAL only for values above 0, so both -9999 and 0
        // leave the record out. The load methods assign the field directly from measInterval and
        // skip this check.
        set 
        {
            if (value >= 0.0 && value <= 86400.0)
            {
                m_obsInterval = value;
            }
            else
            {
                m_obsInterval = -9999.0f;
            }
        }
    }
    
    // -- time of first observation (System can be GPS or UTC or GLO v3) --
    private CdateTime m_firstObs = CdateTime.invalidTime;
    public CdateTime firstObs
    {
        get { return m_firstObs; }
        set { m_firstObs = value; }
    }

    // --firstObsTimeSystem added for RINEX v3
    private string m_firstObsTimeSystem = "";
    public string firstObsTimeSystem
    { get { return m_firstObsTimeSystem; } set { m_firstObsTimeSystem = value; } }

    // -- time of last observation (System can be GPS or UTC or GLO v3) --
    private CdateTime m_lastObs = CdateTime.invalidTime;
    public CdateTime lastObs
    {
        get { return m_lastObs; }
        set { m_lastObs = value; }
    }

    // --lastObsTimeSystem added for RINEX v3
    private string m_lastObsTimeSystem = "";
    public string lastObsTimeSystem
    { get { return m_lastObsTimeSystem; } set { m_lastObsTimeSystem = value; } }

    // -- number of epochs in file public --
    private uint m_numberObsEpochs = 0;
    public uint numberObsEpochs
    {
        get { return m_numberObsEpochs; }
        set { m_numberObsEpochs = value; }
    }
    
    // -- leap seconds --
    private ushort m_leapSec = 9999;
    /// <summary>
    /// 9999 means "unknown": every generator leaves LEAP SECONDS out while the field holds that
    /// value. loadStatusInfo always replaces it.
    /// </summary>
    public ushort leapSec
    {
        get { return m_leapSec; }
        set { m_leapSec = value; }
    }
    
    // -- receiver clock offset applied flag --
    private ushort m_rcvrClockApplied = 9999;
    /// <summary>
    /// 9999 means "not set". loadConversionInfo stores 0, after which RCV CLOCK OFFS APPL is always
    /// written, with a value of 0.
    /// </summary>
    public ushort rcvrClockApplied
    {
        get { return m_rcvrClockApplied; }
        set { m_rcvrClockApplied = value; }
    }
    
    // -- Number of satellites observed in file
    private ushort m_numberOfSat = 9999;
    /// <summary>
    /// 9999 means "not set" and suppresses the # OF SATELLITES record. Each strip method that can
    /// remove satellites, and loadStatusInfoV3, recounts this value from m_satObsTypeList.
    /// </summary>
    public ushort numberOfSat
    {
        get { return m_numberOfSat; }
        set { m_numberOfSat = value; }
    }
    
    // -----------------------------------------
    // consisting of: Satellite ID char, ID number, and the obs counts for each observation type
    // -----------------------------------------
    private Dictionary<string, CobsCountForPRN> m_satObsTypeList =
                                    new Dictionary<string, CobsCountForPRN>();
    /// <summary>
    /// The key is the satellite key from the status summary. Each value holds the system letter,
    /// the satellite number and the counts per observation type. Every removal of entries in this
    /// class is followed by a recount into m_numberOfSat. The header code lists these keys in
    /// sorted order and skips entries whose satNum is 9999.
    /// </summary>
    public Dictionary<string, CobsCountForPRN> satObsTypeList
    {
        get { return m_satObsTypeList; }
        set { m_satObsTypeList = value; }
    }
    
    // --- glonass frequency numbers
    private Dictionary<byte, int> m_glnFreqNumber = new Dictionary<byte, int>();
           
    // -- pointer to indicate next 'PRN / OBS' record to write --
    private ushort m_nextSat = 0;
    public ushort nextSat
    {
        get { return m_nextSat; }
        set { m_nextSat = value; }
    }

    // -- bool to indicate whether to log continuous clock time --
    private bool m_logContinuousClock = false;
    // -- bool to indicate whether to log SNR values --
    private bool m_logSNR = false;
    // -- bool to indicate whether to log Doppler --
    private bool m_logDoppler = false;
    // -- bool to indicate whether to log clock offset -- V3
    private bool m_logClockOffset = false;
    // -- bool to indicate whether to strip GPS observations --
    private bool m_stripGPS = false;
    // -- bool to indicate whether to strip Glonass observations --
    private bool m_stripGlonass = false;
    // -- bool to indicate whether to strip Galileo observations --
    private bool m_stripGalileo = false;
    // -- bool to indicate whether to strip Beidou observations -- V3
    private bool m_stripBeidou = false;
    // -- bool to indicate whether to strip QZSS observations -- V3
    private bool m_stripQZSS = false;
    // -- bool to indicate whether to strip IRNSS observations -- V3
    private bool m_stripIRNSS = false;
    // -- bool to indicate whether to only log only RAIM passed satellite data --
    private bool m_logOnlyRAIMpassData = false;
    // ----------------------------
    // -- Mixed Data field here ---
    // ----------------------------
    private bool m_mixedNavData = false;


    private static UInt32 m_numberObsFiles = 0;
    /// <summary>
    /// This static count is shared by all instances. Each constructor adds one and the finalizer
    /// subtracts one. The garbage collector decides when finalizers run, so the value can include
    /// instances that are already unreachable, and the public setter can overwrite it at any time.
    /// </summary>
    public static UInt32 obsFilesCount
    {
        get { return m_numberObsFiles;}
        set {m_numberObsFiles = value;}
    }
    #endregion


    #region -- Constructor/Destructor --
    /// <summary>
    /// default constructor
    /// </summary>
    public CrinexObsFile()
         :base()
    {
        // initializeData has to run in every constructor. It creates the 32 wavelength records and
        // the 26 header descriptors, and the generators dereference these later without checking
        // for null.
        initializeData();
        m_numberObsEpochs = 0;
        m_numberObsFiles++;
    }

    /// <summary>
    /// Constructor accepting filename and filemode arguments
    /// </summary>
    /// <param name="pathFilename"></param>
    /// <param name="mode"></param>
    public CrinexObsFile(string pathFilename, FileMode mode)
        :base(pathFilename, mode)
    {
        // Does the same setup as the default constructor after the base class has opened
        // pathFilename with the given mode.
        initializeData();
        m_numberObsEpochs = 0;
        m_numberObsFiles++;
    }

    /// <summary>
    /// destructor
    /// </summary>
    ~CrinexObsFile()
    {
        // Runs only when the garbage collector finalizes the object, not when the caller finishes
        // with it.
        m_numberObsFiles--;
    }
    #endregion
    /// <summary>
    /// Load header data from the status info and the conversion info
    /// </summary>
    /// <param name="fileStatus">brimeto.file.CfileStatus object</param>
    /// <param name="conversionInfo">CfileConversionInfo object</param>

    public override void loadStatusInfo(CfileStatus fileStatus, 
                                CfileConversionInfo conversionInfo)
    {
        // Every value assigned from here through the antenna deltas is assigned again by
        // loadConversionInfo at the end of this method, so the conversion settings take
        // precedence. The status values that survive are the format version, system code, times,
        // leap seconds, interval, GLONASS frequencies and observation lists.
        m_markerName = fileStatus.stnName;
        m_markerNumber = fileStatus.currentOccupation.markerNumber; 
        
        m_receiverNumber = fileStatus.rcvrSerialnumber;
        m_receiverType = fileStatus.rcvrType.ToString();
        m_receiverFirmwareVersion = fileStatus.rcvrVersion;
        
        m_antennaNumber = fileStatus.antSerialnumber;
        // The antenna type goes through two lookups in CrinexFile: first to an ID, then to an
        // antenna entry whose RINEXName is the text that ends up in the header.
        m_antennaType = CrinexFile.getAntenna(CrinexFile.getAntennaID(fileStatus.antType)).RINEXName; 
        
        // Assigning the fields directly skips the 6.4e6 m limit in the properties. An out-of-range
        // value is caught only when a generator calls checkRange, which throws
        // CrinexFileException.
        m_approxX = fileStatus.stnX;
        m_approxY = fileStatus.stnY;
        m_approxZ = fileStatus.stnZ;
        
        m_antennaDeltaH = fileStatus.antHeight;
        m_antennaDeltaE = 0.0;
        m_antennaDeltaN = 0.0;
        
        // Setting both defaults to 1, instead of leaving them at 9999, makes generateHeaderRecsV2
        // write the WAVELENGTH FACT L1/2 record.
        m_defWaveLenFactorL1 = 1;
        m_defWaveLenFactorL2 = 1;
        
        // Counts the seven presence flags. The following selection only tests whether the total is
        // above one. For example, GPS plus GLONASS gives 2, which selects the MIXED code.
        int numSatSystem = 0;
        if (fileStatus.haveGPS)
        {
            ++numSatSystem;
        }
        if (fileStatus.haveGLONASS)
        {
            ++numSatSystem;
        }
        if (fileStatus.haveGeo)
        {
            ++numSatSystem;
        }
        if (fileStatus.haveGalileo)
        {
            ++numSatSystem;
        }
        if (fileStatus.haveIRNSS)
        {
            ++numSatSystem;
        }
        if (fileStatus.haveCOMPASS)
        {
            ++numSatSystem;
        }
        if (fileStatus.haveQZSS)
        {
            ++numSatSystem;
        }
        // More than one system gives the MIXED code. Otherwise the first system found in this
        // order is chosen, and GPS is the fallback.
        if(numSatSystem > 1)
        {
            (m_satSystem) = ((char)svCode.Mixed).ToString()+"(MIXED)";
        }
        else
        if(fileStatus.haveGLONASS)
        {
            (m_satSystem) = ((char)svCode.GLONASS).ToString()+"(GLONASS)";
        }
        else
        if (fileStatus.haveGeo)
        {
            (m_satSystem) = ((char)svCode.GEO).ToString()+"(SBAS)";
        }
        else
        if(fileStatus.haveGalileo)
        {
            (m_satSystem) = ((char)svCode.GALILEO).ToString()+"(Galileo)";
        }
        else
        if (fileStatus.haveQZSS)
        {
            (m_satSystem) = ((char)svCode.QZSS).ToString()+"(QZSS)";
        }
        else
        if (fileStatus.haveCOMPASS)
        {
            (m_satSystem) = ((char)svCode.COMPASS).ToString()+"(COMPASS)";
        }
        else
        if (fileStatus.haveIRNSS)
        {
            (m_satSystem) = ((char)svCode.IRNSS).ToString()+"(IRNSS)";
        }
        else
        {
            (m_satSystem) = ((char)svCode.GPS).ToString()+"(GPS)";
        }


        // The same local carries the start time and is then reused for the stop time. A
        // measurement week equal to int.MaxValue means that week is unset. The file's start or
        // stop week is used in its place, while the seconds of week always come from the
        // measurement fields.
        GPSTime gpsTime;
        if (fileStatus.measStartWeek != int.MaxValue)
        {
            gpsTime.gpsWeek = fileStatus.measStartWeek;
        }
        else
        {
            gpsTime.gpsWeek = fileStatus.startWeek;
        }
        gpsTime.secondsOfWeek = fileStatus.measStartTimeOfWeek;
        
        m_firstObs = new CdateTime(gpsTime);
        // The time system follows the first of GPS, GLONASS and Galileo that is present. With none
        // of these, for example BeiDou-only data, the field keeps its previous value. That value
        // is empty after construction, so the header's three-character time system field is blank.
        if (fileStatus.haveGPS)
        {
            m_firstObsTimeSystem = "GPS";
        }
        else if (fileStatus.haveGLONASS)
        {
            m_firstObsTimeSystem = "GLO";
        }
        else if (fileStatus.haveGalileo)
        {
            m_firstObsTimeSystem = "GAL";
        }

        // Uses the same week fallback as the start time, so the first and last observation times
        // may use different week sources.
        if (fileStatus.measStopWeek != int.MaxValue)
        {
            gpsTime.gpsWeek = fileStatus.measStopWeek;
        }
        else
        {
            gpsTime.gpsWeek = fileStatus.stopWeek;
        }
        gpsTime.secondsOfWeek = fileStatus.measStopTimeOfWeek;

        m_lastObs = new CdateTime(gpsTime);
        if (fileStatus.haveGPS)
        {
            m_lastObsTimeSystem = "GPS";
        }
        else if (fileStatus.haveGLONASS)
        {
            m_lastObsTimeSystem = "GLO";
        }
        else if (fileStatus.haveGalileo)
        {
            m_lastObsTimeSystem = "GAL";
        }
        // Leap seconds come from the first-observation time unless the status carries
        // ionosphere/UTC data, in which case its delta-T leap value replaces them.
        // Convert.ToUInt16 throws OverflowException for a negative value or one above 65535.
        m_leapSec = Convert.ToUInt16(m_firstObs.leapSeconds);
        if (fileStatus.haveIonoUTC)
        {
            m_leapSec = Convert.ToUInt16(fileStatus.deltaTLeapSeconds);
        }

        // The version has to be set before loadStatusInfoV3, which reads m_formatVersion to decide
        // whether certain QZSS types are filtered out. It also has to be set before
        // loadConversionInfo, whose marker type, Doppler and SNR steps branch on it.
        setOutputVersion(conversionInfo);
        // Only 2.10 and 2.11 fill the shared version 2 list. Every other setting, including the
        // 3.04 fallback chosen by setOutputVersion, builds the per-system dictionary.
        if(conversionInfo.outFileVersion == CfileConversionInfo.verTypeT.ver210 ||
            conversionInfo.outFileVersion == CfileConversionInfo.verTypeT.ver211)
        {
            loadStatusInfoV2(fileStatus);
        }
        else
        {
            loadStatusInfoV3(fileStatus);
        }

        // This call comes last because its Doppler and SNR adjustments work on the type lists the
        // version loader has just built. It also overwrites the station fields set at the top of
        // this method.
        loadConversionInfo(conversionInfo);

    }

    //v2.10 and 2.11
    private void loadStatusInfoV2(CfileStatus fileStatus)
    {
        // This is the raw count before any filtering; stripNonV2svs recounts when the header is
        // generated.
        m_numberOfSat = Convert.ToUInt16(fileStatus.svSummary.Count);

        // Clearing both collections makes a repeated load replace the data instead of merging with
        // it. Without the clear, Dictionary.Add below would throw ArgumentException for a
        // satellite key that is already present.
        m_satObsTypeList.Clear();
        m_obsTypeList.Clear();
        foreach (KeyValuePair<string, CfileStatus.CsvStatus> svStatus in fileStatus.svSummary)
        {
            CobsCountForPRN prn = new CobsCountForPRN();
            // Maps the status system type to its RINEX letter. Types without a case here, such as
            // IRNSS and COMPASS_ICDPRNs, get no satCode assignment in this switch. stripNonV2svs
            // later drops every satellite whose letter is not G, R, E or S.
            switch (svStatus.Value.type)
            {
            case svTypeT.GPS:
                prn.satCode = 'G';
                break;
            case svTypeT.SBAS:
                prn.satCode = 'S';
                break;
            case svTypeT.GLONASS:
                prn.satCode = 'R';
                break;
            case svTypeT.Galileo:
                prn.satCode = 'E';
                break;
            case svTypeT.QZSS:
                prn.satCode = 'J';
                break;
            case svTypeT.COMPASS:
                prn.satCode = 'C';
                break;
            }
            // Convert.ToUInt16 throws OverflowException if the id is negative or above 65535.
            prn.satNum = Convert.ToUInt16(svStatus.Value.id);
            // Each observation-type key is flagged for version 2 before the count table is handed
            // to the satellite entry. After that the counts are read back through prnObsCount with
            // string keys.
            foreach(KeyValuePair<CobsType, ulong> kvp in svStatus.Value.obsCount)
            {
                kvp.Key.version2 = true;
            }
            prn.setPrnObsCount = svStatus.Value.obsCount;
            // Builds the union of types over all satellites. A type seen on any one satellite
            // enters the shared list, and the version 2 header then prints "     0" for every
            // satellite that lacks it.
            foreach (KeyValuePair<string, ulong> obsCount in prn.prnObsCount)
            {
                if (!m_obsTypeList.Contains(obsCount.Key))
                {
                    m_obsTypeList.Add(obsCount.Key);
                }
            }
            m_satObsTypeList.Add(svStatus.Key, prn);
        }
        // This sort orders the list before loadConversionInfo adds or removes S and D types;
        // sortObsTypes sorts again afterwards.
        m_obsTypeList.Sort();
        // The interval is assigned to the field directly, so the 0 to 86400 s check in the
        // property does not apply here.
        m_obsInterval = (float)fileStatus.measInterval;
    }

    //v3.x
    private void loadStatusInfoV3(CfileStatus fileStatus)
    {
        // This first count includes satellites that are dropped further down; it is recomputed
        // once the satellites without any listed type are removed.
        m_numberOfSat = Convert.ToUInt16(fileStatus.svSummary.Count);

        m_satObsTypeList.Clear();
        m_obsTypeDict.Clear();
        // The GLONASS map is cleared here and then replaced by the status object's map at the end
        // of this method.
        m_glnFreqNumber.Clear();
        foreach (KeyValuePair<string, CfileStatus.CsvStatus> svStatus in fileStatus.svSummary)
        {
            CobsCountForPRN prn = new CobsCountForPRN();
            switch (svStatus.Value.type)
            {
                case svTypeT.GPS:
                    prn.satCode = 'G';
                    break;
                case svTypeT.SBAS:
                    prn.satCode = 'S';
                    break;
                case svTypeT.GLONASS:
                    prn.satCode = 'R';
                    break;
                case svTypeT.Galileo:
                    prn.satCode = 'E';
                    break;
                case svTypeT.QZSS:
                    prn.satCode = 'J';
                    break;
                case svTypeT.COMPASS:
                    prn.satCode = 'C';
                    break;
                // Both BeiDou status types share the letter C, so their observation types are
                // merged into one list.
                case svTypeT.COMPASS_ICDPRNs:
                    prn.satCode = 'C';
                    break;
                case svTypeT.IRNSS:
                    prn.satCode = 'I';
                    break;
            }
            prn.satNum = Convert.ToUInt16(svStatus.Value.id);
            prn.setPrnObsCount = svStatus.Value.obsCount;
            foreach (KeyValuePair<string, ulong> obsCount in prn.prnObsCount)
            {
                // The system key is created before the QZSS filter below runs. A QZSS system whose
                // only types are all filtered therefore still gets a 'J' entry, holding an empty
                // list.
                if (!m_obsTypeDict.ContainsKey(prn.satCode))
                {
                    m_obsTypeDict.Add(prn.satCode, new List<string>());
                }
                //correct for sat type = QZSS and file format version older than v4.00
                if (prn.satCode == 'J' && m_formatVersion < 4.0f &&
                    (obsCount.Key == "C1E" || obsCount.Key == "L1E" ||
                    obsCount.Key == "S1E" || obsCount.Key == "D1E" ||
                    obsCount.Key == "C1B" || obsCount.Key == "L1B" ||
                    obsCount.Key == "S1B" || obsCount.Key == "D1B" ||
                    obsCount.Key == "C6S" || obsCount.Key == "L6S" ||
                    obsCount.Key == "S6S" || obsCount.Key == "D6S"))
                {
                    // For a 'J' satellite below version 4.0, the twelve listed types are kept out
                    // of the 'J' list but remain in prn.prnObsCount. The PRN records only print
                    // counts for types in the system list, so these counts never reach the header.
                    // At 4.01 they are kept.
                    continue;
                }
                // Skipping a type that is already present keeps each system list free of
                // duplicates even though many satellites report the same type.
                if (!m_obsTypeDict[prn.satCode].Contains(obsCount.Key))
                {
                    m_obsTypeDict[prn.satCode].Add(obsCount.Key);
                }
            }
            // Dictionary.Add throws ArgumentException on a duplicate key. This is why
            // m_satObsTypeList is cleared at the start of the method.
            m_satObsTypeList.Add(svStatus.Key, prn);
        }
        // Satellites of a system whose signals give no observation type are left out, as those of
        // a system without data are.
        foreach (string sv in m_satObsTypeList.Where(kvp => !m_obsTypeDict.ContainsKey(kvp.Value.satCode)).Select(kvp => kvp.Key).ToList())
            m_satObsTypeList.Remove(sv);
        // The removal loop above iterates a ToList snapshot of the keys, because removing entries
        // from a Dictionary while enumerating it throws InvalidOperationException. The satellite
        // count is then taken from the filtered table.
        m_numberOfSat = Convert.ToUInt16(m_satObsTypeList.Count);
        // Each system's list is sorted on its own. SYS / # / OBS TYPES and the PRN count columns
        // both follow this order, so the two stay aligned.
        foreach (KeyValuePair<char, List<string>> kvp in m_obsTypeDict)
        {
            kvp.Value.Sort();
        }
        m_obsInterval = (float)fileStatus.measInterval;
        // This assigns a reference to the status object's own dictionary, not a copy, so later
        // changes to either are visible through both.
        m_glnFreqNumber = fileStatus.glnFreqNumber;
    }

    /// <summary>
    /// Maps the requested version enum to the number written in the header and compared throughout
    /// the class. Any value not listed falls back to 3.04. The comparisons elsewhere use &lt;. For
    /// example, 2.1 &lt; 2.11 triggers the GPS C2 strip, 3.02 is not below 3.02 and so selects the
    /// version 3 generator, and 4.01 selects version 4.
    /// </summary>
    private void setOutputVersion(CfileConversionInfo conversionInfo)
    {
        if (conversionInfo.outFileVersion == CfileConversionInfo.verTypeT.ver210)
        {
            m_formatVersion = 2.1f;
        }
        else if (conversionInfo.outFileVersion == CfileConversionInfo.verTypeT.ver211)
        {
            m_formatVersion = 2.11f;
        }
        else if (conversionInfo.outFileVersion == CfileConversionInfo.verTypeT.ver302)
        {
            m_formatVersion = 3.02f;
        }
        else if (conversionInfo.outFileVersion == CfileConversionInfo.verTypeT.ver303)
        {
            m_formatVersion = 3.03f;
        }
        else if (conversionInfo.outFileVersion == CfileConversionInfo.verTypeT.ver304)
        {
            m_formatVersion = 3.04f;
        }
        else if (conversionInfo.outFileVersion == CfileConversionInfo.verTypeT.ver305)
        {
            m_formatVersion = 3.05f;
        }
        else if (conversionInfo.outFileVersion == CfileConversionInfo.verTypeT.ver401)
        {
            m_formatVersion = 4.01f;
        }
        else
        {
            m_formatVersion = 3.04f;
        }
    }

    protected override void loadConversionInfo(CfileConversionInfo conversionInfo)
    {
        // The conversion settings replace the marker and station values that loadStatusInfo took
        // from the status object.
        m_markerName = conversionInfo.markerName;
        // Truncation keeps the first four characters, so "ABCDEFG" becomes "ABCD". Names of four
        // characters or fewer are left unchanged.
        if (conversionInfo.truncateMarkerNames && m_markerName.Length > 4)
        {
            m_markerName = m_markerName.Remove(4);
        }
        m_markerNumber = conversionInfo.markerNumber;
        // Below 3.02 the marker type is set to empty. The version 3 and 4 generators write MARKER
        // TYPE only for a non-empty value, and the version 2 generator never writes it.
        if (m_formatVersion < 3.02f)
        {
            m_markerType = "";
        }
        else
        {
            m_markerType = conversionInfo.markerType.ToString();
        }

        m_observerName = conversionInfo.observer;
        m_observerAgency = conversionInfo.agency;

        m_receiverNumber = conversionInfo.rcvrSerialNumber;
        // A non-empty display name takes priority over the receiver type. Reading Length means
        // rcvrDisplayName must not be null.
        if (conversionInfo.rcvrDisplayName.Length > 0)
        {
            m_receiverType = conversionInfo.rcvrDisplayName;
        }
        else
        {
           m_receiverType = conversionInfo.rcvrType;
        }
        m_receiverFirmwareVersion = conversionInfo.rcvrVersion;

        m_antennaNumber = conversionInfo.antSerialNumber;
        // Like the receiver, a non-empty antenna display name is used as given. Otherwise the
        // antenna type goes through the same two CrinexFile lookups that loadStatusInfo uses.
        if (conversionInfo.antDisplayName.Length > 0)
        {
            m_antennaType = conversionInfo.antDisplayName;
        }
        else
        {
            m_antennaType = CrinexFile.getAntenna(CrinexFile.getAntennaID(conversionInfo.antennaType)).RINEXName;
        }

        // These are direct field writes again, so out-of-range coordinates are caught only later,
        // by checkRange during header generation.
        m_approxX = conversionInfo.markerApproxX;
        m_approxY = conversionInfo.markerApproxY;
        m_approxZ = conversionInfo.markerApproxZ;

        // The antenna offset becomes the H component; the E and N eccentricities are always
        // written as zero.
        m_antennaDeltaH = conversionInfo.antOffset;
        m_antennaDeltaE = 0.0;
        m_antennaDeltaN = 0.0;

        m_logDoppler = conversionInfo.logDoppler;
        m_logSNR = conversionInfo.logSNR;
        m_logClockOffset = conversionInfo.logClockOffset;
        m_logContinuousClock = conversionInfo.logContinuousClock;
        // Setting 0 instead of leaving 9999 guarantees that the RCV CLOCK OFFS APPL record is
        // written, whatever m_logClockOffset holds.
        m_rcvrClockApplied = 0;

        m_stripGPS = conversionInfo.stripGPS;
        m_stripGlonass = conversionInfo.stripGlonass;
        m_stripGalileo = conversionInfo.stripGalileo;
        m_stripBeidou = conversionInfo.stripBeidou;
        m_stripQZSS = conversionInfo.stripQZSS;
        m_stripIRNSS = conversionInfo.stripIRNSS;
        m_logOnlyRAIMpassData = conversionInfo.logOnlyRAIMpassData;
        m_mixedNavData = conversionInfo.mixedNavData;//this is not used as of yet

        // The program-run-by value fills the middle 20-character field of the PGM / RUN BY / DATE
        // record.
        m_programRunBy = conversionInfo.runBy;
        // Doppler removal runs first, so removed D types no longer count as evidence of a
        // frequency when addRemoveSNR decides which S types to add. Sorting runs last so that any
        // appended S types move into place.
        addRemoveDoppler();
        addRemoveSNR();
        sortObsTypes();
    }
    /// <summary>
    /// When logDoppler is false, removes all Doppler (D) observation types:
    /// for v2 from the list m_obsTypeList, for v3 from each satellite system list in m_obsTypeDict.
    /// </summary>
    private void addRemoveDoppler()
    {
        // The first pass only sets dPresent. Every type string must have at least two characters,
        // because index 1 is read.
        bool dPresent = false;
        if (m_formatVersion < 3.0)
        {
            foreach (string obsType in m_obsTypeList)
            {
                char obsName = obsType[0];
                char freqCode = obsType[1];
                if (obsName == 'D')
                {
                        dPresent = true;
                }
             }
        }
        else
        {
            foreach (KeyValuePair<char, List<string>> kvp in m_obsTypeDict)
            {
                foreach (string obsType in kvp.Value)
                {
                    char obsName = obsType[0];
                    char freqCode = obsType[1];
                    if (obsName == 'D')
                    {
                        dPresent = true;
                    }
                }
            }
        }
        // Nothing is ever added here: when Doppler logging is on, existing D types are kept and
        // missing ones are not created.
        if (!m_logDoppler)//  status info logDoppler = false for both RINEX 2.11 and RINEX 3
        {
            if (dPresent)
            {
                if (m_formatVersion < 3.0)
                {
                    // Matching types are collected first and removed afterwards, because changing
                    // a List inside a foreach over it throws InvalidOperationException.
                    List<string> obsToRemove = new List<string>();
                    foreach (string obsType in m_obsTypeList)
                    {
                        char obsName = obsType[0];
                        if (obsName == 'D')
                        {
                            obsToRemove.Add(obsType);
                        }
                    }
                    foreach (string obsType in obsToRemove)
                    {
                        m_obsTypeList.Remove(obsType);
                    }
                }
                else
                {
                    foreach (KeyValuePair<char, List<string>> kvp in m_obsTypeDict)
                    {
                        // A new removal list is built for each system so that types are removed
                        // only from the list they came from.
                        List<string> obsToRemove = new List<string>();
                        foreach (string obsType in kvp.Value)
                        {
                            char obsName = obsType[0];
                            if (obsName == 'D')
                            {
                                obsToRemove.Add(obsType);
                            }
                        }
                        foreach (string obsType in obsToRemove)
                        {
                            kvp.Value.Remove(obsType);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// When logSNR is true and no SNR (S) observation types are present, adds SNR types
    /// for the frequencies found: for v2 to m_obsTypeList (S1, S2, S5, S6, S7, S8),
    /// for v3 to the satellite system lists in m_obsTypeDict.
    /// When logSNR is false, removes all SNR observation types.
    /// </summary>
    private void addRemoveSNR()
    {
        // The frequency flags are set by the second character of every type, whatever its kind,
        // and in version 3 they are pooled across all systems. A GLONASS "L2C" therefore sets
        // s2Present for everyone.
        bool sPresent = false;
        bool s1Present = false, s2Present = false, s5Present = false;
        bool s6Present = false, s7Present = false, s8Present = false;
        if (m_formatVersion < 3.0)
        {
            foreach (string obsType in m_obsTypeList)
            {
                if (obsType[1] == '1')
                {
                    s1Present = true;
                }
                if (obsType[1] == '2')
                {
                    s2Present = true;
                }
                if (obsType[1] == '5')
                {
                    s5Present = true;
                }
                if (obsType[1] == '6')
                {
                    s6Present = true;
                }
                if (obsType[1] == '7')
                {
                    s7Present = true;
                }
                if (obsType[1] == '8')
                {
                    s8Present = true;
                }
                if (obsType[0] == 'S')
                {
                    sPresent = true;
                }
            }
        }
        else
        {
            foreach (KeyValuePair<char, List<string>> kvp in m_obsTypeDict)
            {
                foreach (string obsType in kvp.Value)
                {
                    if (obsType[1] == '1')
                    {
                        s1Present = true;
                    }
                    if (obsType[1] == '2')
                    {
                        s2Present = true;
                    }
                    if (obsType[1] == '5')
                    {
                        s5Present = true;
                    }
                    if (obsType[1] == '6')
                    {
                        s6Present = true;
                    }
                    if (obsType[1] == '7')
                    {
                        s7Present = true;
                    }
                    if (obsType[1] == '8')
                    {
                        s8Present = true;
                    }
                    if (obsType[0] == 'S')
                    {
                        sPresent = true;
                    }
                }
            }

        }
        // The single sPresent flag blocks all additions: if even one S type exists anywhere, no
        // missing S type is filled in. For example, version 2 types C1, L1, L2 and P2 with SNR
        // logging on set s1Present and s2Present, so "S1" and "S2" are appended and sortObsTypes
        // later moves them into order.
        if (m_logSNR)
        {
            if (m_formatVersion < 3.0)
            {
                if (s1Present && !sPresent)
                {
                    m_obsTypeList.Add("S1");
                }
                if (s2Present && !sPresent)
                {
                    m_obsTypeList.Add("S2");
                }
                if (s5Present && !sPresent)
                {
                    m_obsTypeList.Add("S5");
                }
                if (s6Present && !sPresent)
                {
                    m_obsTypeList.Add("S6");
                }
                if (s7Present && !sPresent)
                {
                    m_obsTypeList.Add("S7");
                }
                if (s8Present && !sPresent)
                {
                    m_obsTypeList.Add("S8");
                }
            }
            else
            {
                // Here SNR types are added by fixed system letter. A system with no entry in
                // m_obsTypeDict is skipped, for example "S1" when no GLONASS type list exists.
                if (s1Present && !sPresent)
                {
                    // The system letters each S type may go to are fixed: S1 to G, R, S and E; S2
                    // to G and R; S5 to G, S and E; S6, S7 and S8 only to E. Because the frequency
                    // flags are pooled, an E list can receive S1 because of a GPS type alone.
                    if (m_obsTypeDict.ContainsKey('G')) m_obsTypeDict['G'].Add("S1");
                    if (m_obsTypeDict.ContainsKey('R')) m_obsTypeDict['R'].Add("S1");
                    if (m_obsTypeDict.ContainsKey('S')) m_obsTypeDict['S'].Add("S1");
                    if (m_obsTypeDict.ContainsKey('E')) m_obsTypeDict['E'].Add("S1");
                }
                if (s2Present && !sPresent)
                {
                    if (m_obsTypeDict.ContainsKey('G')) m_obsTypeDict['G'].Add("S2");
                    if (m_obsTypeDict.ContainsKey('R')) m_obsTypeDict['R'].Add("S2");
                }
                if (s5Present && !sPresent)
                {
                    if (m_obsTypeDict.ContainsKey('G')) m_obsTypeDict['G'].Add("S5");
                    if (m_obsTypeDict.ContainsKey('S')) m_obsTypeDict['S'].Add("S5");
                    if (m_obsTypeDict.ContainsKey('E')) m_obsTypeDict['E'].Add("S5");
                }
                if (s6Present && !sPresent)
                {
                    if (m_obsTypeDict.ContainsKey('E')) m_obsTypeDict['E'].Add("S6");
                }
                if (s7Present && !sPresent)
                {
                    if (m_obsTypeDict.ContainsKey('E')) m_obsTypeDict['E'].Add("S7");
                }
                if (s8Present && !sPresent)
                {
                    if (m_obsTypeDict.ContainsKey('E')) m_obsTypeDict['E'].Add("S8");
                }
            }
        }
        else
        {
            // When SNR logging is off, every S type is removed, using the same collect-then-remove
            // pattern as the Doppler removal.
            if (sPresent)// remove s-obs from dict
            {
                if (m_formatVersion < 3.0)
                {
                    List<string> obsToRemove = new List<string>();
                    foreach (string obsType in m_obsTypeList)
                    {
                        char obsName = obsType[0];
                        if (obsName == 'S')
                        {
                            obsToRemove.Add(obsType);
                        }
                    }
                    foreach (string obsType in obsToRemove)
                    {
                        m_obsTypeList.Remove(obsType);
                    }
                }
                else
                {
                    foreach (KeyValuePair<char, List<string>> kvp in m_obsTypeDict)
                    {
                        List<string> obsToRemove = new List<string>();
                        foreach (string obsType in kvp.Value)
                        {
                            char obsName = obsType[0];
                            if (obsName == 'S')
                            {
                                obsToRemove.Add(obsType);
                            }
                        }
                        foreach (string obsType in obsToRemove)
                        {
                            kvp.Value.Remove(obsType);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Restores sorted order after the SNR additions, which are appended at the end. Version 2 uses
    /// the shared list and versions 3 and 4 use each system list.
    /// </summary>
    private void sortObsTypes()
    {
        if (m_formatVersion < 3.0)
        {
            m_obsTypeList.Sort();
        }
        else
        {
            foreach (KeyValuePair<char, List<string>> kvp in m_obsTypeDict)
            {
                kvp.Value.Sort();
            }
        }
    }

    public void writeHeaderImage()
    {
        // Generation happens only while the image holds no records. Changes made to the fields
        // after the first call are not reflected unless the image is cleared first.
        // CrinexFileException from an out-of-range coordinate or antenna height reaches the
        // caller.
        try
        {
            //--check if rinexHeaderImage has been loaded yet
            if (m_rinexHeaderImage.count == 0)
            {
                generateHeaderRecs();
            }
            // The base class writes the image to m_outputStream. Epochs written before this call
            // would come before the header in the file.
            m_rinexHeaderImage.writeHeaderImage(m_outputStream);
        }
        catch (Exception e)
        {
            throw e;
        }
 
    }

    public void writeEpoch(CobsEpoch outputEpoch)
    {
        // The epoch's ToString text is written as it is, with no separator added between epochs.
        m_outputStream.Write(outputEpoch.ToString());
    }

    #region -- internal methods --

    private void initializeData()
    {
        // This text goes into the 20-character file-type field of the RINEX VERSION / TYPE record.
        m_rinexFileType = "OBSERVATION DATA";
        (m_satSystem) = ((char)svCode.GPS).ToString()+"(GPS)";
        // All 32 slots get a record, because generateHeaderRecsV2 reads numSatInRecord from every
        // slot without a null check.
        for (UInt32 i = 0; i < 32; i++)
        {
            m_allWaveLenRecords[i] = new ConeWaveLenRec();
        }
        // Clears the version 2 list, the satellite table and the GLONASS map. m_obsTypeDict is not
        // cleared here; it starts out empty.
        m_obsTypeList.Clear();
        m_satObsTypeList.Clear();
        m_glnFreqNumber.Clear();

        // Every descriptor has to exist before the label assignments below index the array by enum
        // value.
        for (UInt32 i = 0; i < m_headerRecs.Length; i++)
        {
            m_headerRecs[i] = new CrecStruct();
        }
        // These labels are the text each generator copies into record labels. The written labels
        // are "ANT # / TYPE" and "ANTENNA: DELTA H/E/N", which differ from the enum comments.
        // generateHeaderRecsV4 later sets the required flag to false for the GLONASS COD/PHS/BIS
        // and phase-shift records.
        m_headerRecs[(uint)recTypeT.versionRec].recID = "RINEX VERSION / TYPE"; m_headerRecs[(uint)recTypeT.versionRec].required = true;
        m_headerRecs[(uint)recTypeT.pgmRunByRec].recID = "PGM / RUN BY / DATE"; m_headerRecs[(uint)recTypeT.pgmRunByRec].required = true;
        m_headerRecs[(uint)recTypeT.commentRec].recID = "COMMENT"; m_headerRecs[(uint)recTypeT.commentRec].required = false;
        m_headerRecs[(uint)recTypeT.markerNameRec].recID = "MARKER NAME"; m_headerRecs[(uint)recTypeT.markerNameRec].required = true;
        m_headerRecs[(uint)recTypeT.markerNumRec].recID = "MARKER NUMBER"; m_headerRecs[(uint)recTypeT.markerNumRec].required = false;
        m_headerRecs[(uint)recTypeT.markerTypeRec].recID = "MARKER TYPE"; m_headerRecs[(uint)recTypeT.markerTypeRec].required = false;
        m_headerRecs[(uint)recTypeT.observerRec].recID = "OBSERVER / AGENCY"; m_headerRecs[(uint)recTypeT.observerRec].required = true;
        m_headerRecs[(uint)recTypeT.receiverRec].recID = "REC # / TYPE / VERS"; m_headerRecs[(uint)recTypeT.receiverRec].required = true;
        m_headerRecs[(uint)recTypeT.antennaRec].recID = "ANT # / TYPE"; m_headerRecs[(uint)recTypeT.antennaRec].required = true;
        m_headerRecs[(uint)recTypeT.approxPosRec].recID = "APPROX POSITION XYZ"; m_headerRecs[(uint)recTypeT.approxPosRec].required = true;
        m_headerRecs[(uint)recTypeT.antennaDeltaRec].recID = "ANTENNA: DELTA H/E/N"; m_headerRecs[(uint)recTypeT.antennaDeltaRec].required = true;
        m_headerRecs[(uint)recTypeT.wavelengthRec].recID = "WAVELENGTH FACT L1/2"; m_headerRecs[(uint)recTypeT.wavelengthRec].required = false;
        m_headerRecs[(uint)recTypeT.obsNumTypesRec].recID = "# / TYPES OF OBSERV"; m_headerRecs[(uint)recTypeT.obsNumTypesRec].required = true;
        m_headerRecs[(uint)recTypeT.sysNumObsTypes].recID = "SYS / # / OBS TYPES"; m_headerRecs[(uint)recTypeT.sysNumObsTypes].required = true;
        m_headerRecs[(uint)recTypeT.signalStrengthUnit].recID = "SIGNAL STRENGTH UNIT"; m_headerRecs[(uint)recTypeT.signalStrengthUnit].required = false;
        m_headerRecs[(uint)recTypeT.intervalRec].recID = "INTERVAL"; m_headerRecs[(uint)recTypeT.intervalRec].required = false;
        m_headerRecs[(uint)recTypeT.firstObsTimeRec].recID = "TIME OF FIRST OBS"; m_headerRecs[(uint)recTypeT.firstObsTimeRec].required = true;
        m_headerRecs[(uint)recTypeT.lastObsTimeRec].recID = "TIME OF LAST OBS"; m_headerRecs[(uint)recTypeT.lastObsTimeRec].required = false;
        m_headerRecs[(uint)recTypeT.rcvClkApplRec].recID = "RCV CLOCK OFFS APPL"; m_headerRecs[(uint)recTypeT.rcvClkApplRec].required = false;
        m_headerRecs[(uint)recTypeT.glonassSlotFrq].recID = "GLONASS SLOT / FRQ #"; m_headerRecs[(uint)recTypeT.glonassSlotFrq].required = true;
        m_headerRecs[(uint)recTypeT.glonassCodPhsBis].recID = "GLONASS COD/PHS/BIS"; m_headerRecs[(uint)recTypeT.glonassCodPhsBis].required = true;
        m_headerRecs[(uint)recTypeT.leapSecRec].recID = "LEAP SECONDS"; m_headerRecs[(uint)recTypeT.leapSecRec].required = false;
        m_headerRecs[(uint)recTypeT.numOfSatRec].recID = "# OF SATELLITES"; m_headerRecs[(uint)recTypeT.numOfSatRec].required = false;
        m_headerRecs[(uint)recTypeT.prnRec].recID = "PRN / # OF OBS"; m_headerRecs[(uint)recTypeT.prnRec].required = false;
        m_headerRecs[(uint)recTypeT.sysPhaseShiftRec].recID = "SYS / PHASE SHIFT"; m_headerRecs[(uint)recTypeT.sysPhaseShiftRec].required = true;
        m_headerRecs[(uint)recTypeT.endHeaderRec].recID = "END OF HEADER"; m_headerRecs[(uint)recTypeT.endHeaderRec].required = true;

    }

    protected void generateHeaderRecs()
    {
        // Clearing first means that calling this method again replaces the header instead of
        // appending a second one.
        if (rinexHeaderImage.count > 0)
        {
            rinexHeaderImage.clear();
        }
        try
        {
            // Dispatches on the numeric version. For example, 2.1 and 2.11 go to V2, 3.02 through
            // 3.05 go to V3, and 4.01 goes to V4.
            if (m_formatVersion < 3.02f)
            {
                generateHeaderRecsV2();
            }
            else if (m_formatVersion < 4.0f)
            {
                generateHeaderRecsV3();
            }
            else
            {
                generateHeaderRecsV4();
            }

        }
        catch (Exception e)
        {
            throw e;
        }
    }

    private void generateHeaderRecsV2()
    {
        // This test always passes here, since this generator is only reached below 3.02.
        // Satellites of other systems and version 3 style types are therefore always stripped.
        if (m_formatVersion < 3.02f)
        {
            stripNonV2svs();
        }
        // Only a 2.10 target (2.1 < 2.11) drops the GPS C2 type.
        if (m_formatVersion < 2.11f)
        {
            stripGPSL2Csvs();
        }
        // stripOneSatsvs removes the satellites and the dictionary key but leaves the shared
        // version 2 list alone. The stripped system's types remain in the TYPES OF OBSERV record.
        if (m_stripGPS)
        {
            stripOneSatsvs('G');
        }
        if (m_stripGlonass)
        {
            stripOneSatsvs('R');
        }
        if (m_stripGalileo)
        {
            stripOneSatsvs('E');
        }

        //v2
        CheaderRecord currRecord;
        currRecord = new CheaderRecord();
        currRecord.label = m_headerRecs[(uint)recTypeT.versionRec].recID;
        // A version of 2.1 prints as "     2.10" in the 9-character field, followed by 11 spaces
        // and then the 20-character file type and system fields.
        currRecord.first60 = String.Format(CrinexFile.m_provider,
            "{0,9:F2}           {1,-20:G20}{2,-20:G20}",
            m_formatVersion, m_rinexFileType, m_satSystem);
        rinexHeaderImage.appendRecord(currRecord);

        currRecord = new CheaderRecord();
        currRecord.label = m_headerRecs[(uint)recTypeT.pgmRunByRec].recID;
        currRecord.first60 = String.Format(CrinexFile.m_provider,
            "{0,-20:G20}{1,-20:G20}{2,-20:G20}",
            m_rinexProgram, m_programRunBy, m_dateFileCreated);
        rinexHeaderImage.appendRecord(currRecord);

        currRecord = new CheaderRecord();
        currRecord.label = m_headerRecs[(uint)recTypeT.commentRec].recID;
        // A comment record whose text is 59 dashes, used as a divider line.
        currRecord.first60 = new string('-', 59);//dashes
        rinexHeaderImage.appendRecord(currRecord);

        currRecord = new CheaderRecord();
        currRecord.label = m_headerRecs[(uint)recTypeT.markerNameRec].recID;
        // Padding to 60 fills the whole data area. A longer name is written in full, because the
        // format part after the colon has no effect on string arguments.
        currRecord.first60 = String.Format(CrinexFile.m_provider,
            "{0,-60:G60}",
            m_markerName);
        rinexHeaderImage.appendRecord(currRecord);

        // MARKER NUMBER is optional and is left out when the number is empty.
        if (m_markerNumber.Length > 0)
        {
            currRecord = new CheaderRecord();
            currRecord.label = m_headerRecs[(uint)recTypeT.markerNumRec].recID;
            currRecord.first60 = String.Format(CrinexFile.m_provider,
                    "{0,-20:G20}",
                    m_markerNumber);
            rinexHeaderImage.appendRecord(currRecord);
        }

        currRecord = new CheaderRecord();
        currRecord.label = m_headerRecs[(uint)recTypeT.observerRec].recID;
        // Padding widths apply to strings but the G40 part does not truncate them. An observer
        // name longer than 20 characters shifts the agency to the right.
        currRecord.first60 = String.Format(CrinexFile.m_provider,
                    "{0,-20:G40}{1,-40:G40}",
                    m_observerName, m_observerAgency);
        rinexHeaderImage.appendRecord(currRecord);

        currRecord = new CheaderRecord();
        currRecord.label = m_headerRecs[(uint)recTypeT.receiverRec].recID;
        currRecord.first60 = String.Format(CrinexFile.m_provider,
                    "{0,-20:G20}{1,-20:G20}{2,-20:G20}",
                    m_receiverNumber, m_receiverType, m_receiverFirmwareVersion);
        rinexHeaderImage.appendRecord(currRecord);

        currRecord = new CheaderRecord();
        currRecord.label = m_headerRecs[(uint)recTypeT.antennaRec].recID;
        currRecord.first60 = String.Format(CrinexFile.m_provider,
                    "{0,-20:G20}{1,-20:G20}",
                    m_antennaNumber, m_antennaType);
        rinexHeaderImage.appendRecord(currRecord);

        // Each coordinate must have at most eight digits before its decimal separator. On failure
        // the message is added to the error log and CrinexFileException ends generation; the
        // records appended up to that point stay in the image.
        if (!checkRange(m_approxX)
            || !checkRange(m_approxY)
            || !checkRange(m_approxZ))
        {
            string msg = "approxX=" + m_approxX.ToString() + "\n";
            msg += "approxY=" + m_approxY.ToString() + "\n";
            msg += "approxZ=" + m_approxZ.ToString() + "\n";
            msg += "marker XYZ value out of range \n";
            appendToErrorMessages(msg);
            throw new CrinexFileException(msg);
        }
        currRecord = new CheaderRecord();
        currRecord.label = m_headerRecs[(uint)recTypeT.approxPosRec].recID;
        // Each coordinate takes 14 characters with four decimals. For example, 1234567.891 becomes
        // "  1234567.8910".
        currRecord.first60 = String.Format(CrinexFile.m_provider,
                    "{0,14:F4}{1,14:F4}{2,14:F4}",
                    m_approxX, m_approxY, m_approxZ);
        rinexHeaderImage.appendRecord(currRecord);

        // Uses the same digit limit as the coordinates. After loadConversionInfo, the height is
        // the conversion antOffset.
        if (!checkRange(m_antennaDeltaH))
        {
            string msg = "Antenna height value=" + m_antennaDeltaH.ToString() + "\n";
            msg += "Antenna height value out of range \n";
            appendToErrorMessages(msg);
            throw new CrinexFileException(msg);
        }
        currRecord = new CheaderRecord();
        currRecord.label = m_headerRecs[(uint)recTypeT.antennaDeltaRec].recID;
        currRecord.first60 = String.Format(CrinexFile.m_provider,
            "{0,14:F4}{1,14:F4}{2,14:F4}",
            m_antennaDeltaH, m_antennaDeltaE, m_antennaDeltaN);
        rinexHeaderImage.appendRecord(currRecord);

        // 9999 means the defaults were never set. After loadStatusInfo both factors are 1, so the
        // record reads "     1     1     0", where the trailing zero is the satellite count of the
        // default line.
        if (m_defWaveLenFactorL1 != 9999)
        {
            currRecord = new CheaderRecord();
            currRecord.label = m_headerRecs[(uint)recTypeT.wavelengthRec].recID;
            currRecord.first60 = String.Format(CrinexFile.m_provider,
                "{0,6:D}{1,6:D}{2,6:D}", m_defWaveLenFactorL1, m_defWaveLenFactorL2, (int)0);
            rinexHeaderImage.appendRecord(currRecord);

            // Per-satellite wavelength lines are written only when numWaveLenRecords is nonzero,
            // and only for slots whose numSatInRecord is above zero. Each satellite id is then
            // added in a six-character field led by three spaces.
            if (m_numWaveLenRecords > 0)
            {
                for (int i = 0; i < m_allWaveLenRecords.Length; i++)
                {
                    if (m_allWaveLenRecords[i].numSatInRecord > 0)
                    {
                        currRecord = new CheaderRecord();
                        currRecord.label = m_headerRecs[(uint)recTypeT.wavelengthRec].recID;
                        currRecord.first60 = String.Format(CrinexFile.m_provider,
                            "{0,6:D}{1,6:D}{2,6:D}", m_allWaveLenRecords[i].L1Factor,
                            m_allWaveLenRecords[i].L1Factor, m_allWaveLenRecords[i].numSatInRecord);
                        for (int j = 0; j < m_allWaveLenRecords[i].satsInRecord.Length; ++j)
                        {
                            currRecord.first60 += String.Format(CrinexFile.m_provider,
                                "   {0,3:G}", m_allWaveLenRecords[i].satsInRecord[j]);
                        }
                        rinexHeaderImage.appendRecord(currRecord);
                    }
                }
            }
        }

        // Holds up to nine types per line. For 12 types, the first line carries the count and nine
        // types and the second starts with six spaces and carries three. With exactly 18 the test
        // obsCounter < Count stops an empty third line.
        int obsCounter = 0;
        currRecord = new CheaderRecord();
        currRecord.label = m_headerRecs[(uint)recTypeT.obsNumTypesRec].recID;
        currRecord.first60 = String.Format(CrinexFile.m_provider,
            "{0,6:D}", m_obsTypeList.Count);
        foreach (string obsType in m_obsTypeList)
        {
            currRecord.first60 += String.Format(CrinexFile.m_provider,
                "    {0:G}", obsType);
            ++obsCounter;
            if ( (obsCounter % 9 == 0) && (obsCounter < m_obsTypeList.Count)) 
            {
                rinexHeaderImage.appendRecord(currRecord);
                currRecord = new CheaderRecord();
                currRecord.label = m_headerRecs[(uint)recTypeT.obsNumTypesRec].recID;
                currRecord.first60 = new string(' ', 6);
            }
        }
        rinexHeaderImage.appendRecord(currRecord);

        // Only positive intervals are written, e.g. 30 becomes "    30.000" in ten characters.
        if (m_obsInterval > 0)
        {
            currRecord = new CheaderRecord();
            currRecord.label = m_headerRecs[(uint)recTypeT.intervalRec].recID;
            currRecord.first60 = String.Format(CrinexFile.m_provider,
                "{0,10:F3}", m_obsInterval);
            rinexHeaderImage.appendRecord(currRecord);
        }

        // Seconds use 13 characters with seven decimals, then five spaces and the three-character
        // time system, for example "GPS". An empty time system leaves those three characters
        // blank.
        YMDHMS firstObsDate = m_firstObs.getYMDHMS();
        currRecord = new CheaderRecord();
        currRecord.label = m_headerRecs[(uint)recTypeT.firstObsTimeRec].recID;
        currRecord.first60 = String.Format(CrinexFile.m_provider,
            "{0,6:D}{1,6:D}{2,6:D}{3,6:D}{4,6:D}{5,13:F7}     {6,3:G}",
            firstObsDate.year, firstObsDate.month, firstObsDate.day,
            firstObsDate.hour, firstObsDate.min, firstObsDate.sec,
            m_firstObsTimeSystem);
        rinexHeaderImage.appendRecord(currRecord);

        // TIME OF LAST OBS is optional and is left out while the time is still
        // CdateTime.invalidTime.
        if (m_lastObs != CdateTime.invalidTime)
        {
            YMDHMS lastObsDate = m_lastObs.getYMDHMS();
            currRecord = new CheaderRecord();
            currRecord.label = m_headerRecs[(uint)recTypeT.lastObsTimeRec].recID;
            currRecord.first60 = String.Format(CrinexFile.m_provider,
                "{0,6:D}{1,6:D}{2,6:D}{3,6:D}{4,6:D}{5,13:F7}     {6,3:G}",
                lastObsDate.year, lastObsDate.month, lastObsDate.day,
                lastObsDate.hour, lastObsDate.min, lastObsDate.sec,
                m_lastObsTimeSystem);
            rinexHeaderImage.appendRecord(currRecord);
        }

        // The record is written when the flag is set or clock-offset logging is on. After
        // loadConversionInfo the flag is 0, so this always passes.
        if (m_rcvrClockApplied != 9999 || m_logClockOffset)
        {
            currRecord = new CheaderRecord();
            currRecord.label = m_headerRecs[(uint)recTypeT.rcvClkApplRec].recID;
            currRecord.first60 = String.Format(CrinexFile.m_provider,
                "{0,6:D}", m_rcvrClockApplied);
            rinexHeaderImage.appendRecord(currRecord);
        }

        // LEAP SECONDS is skipped only while the value is still the 9999 default.
        if (m_leapSec != 9999)
        {
            currRecord = new CheaderRecord();
            currRecord.label = m_headerRecs[(uint)recTypeT.leapSecRec].recID;
            currRecord.first60 = String.Format(CrinexFile.m_provider,
                "{0,6:D}", m_leapSec);
            rinexHeaderImage.appendRecord(currRecord);
        }

        // Uses the satellite count as recomputed by the strip calls at the top of this method.
        if (m_numberOfSat != 9999)
        {
            currRecord = new CheaderRecord();
            currRecord.label = m_headerRecs[(uint)recTypeT.numOfSatRec].recID;
            currRecord.first60 = String.Format(CrinexFile.m_provider,
                "{0,6:D}", m_numberOfSat);
            rinexHeaderImage.appendRecord(currRecord);
        }

        // Satellites whose satNum is 9999 are left out. The remaining keys are sorted with the
        // default string comparer, so the PRN order follows the key text.
        if (m_satObsTypeList.Count > 0)
        {
            List<string> svs = new List<string>();
            foreach (KeyValuePair<string, CobsCountForPRN> kvp in m_satObsTypeList)
            {
                if (kvp.Value.satNum != 9999)
                {
                    svs.Add(kvp.Key);
                }
            }
            svs.Sort();
            foreach (string s in svs)
            {
                CobsCountForPRN prnData = m_satObsTypeList[s];
                // In this generator the version is always below 3.03, so IRNSS and blank-coded
                // entries are always skipped. stripNonV2svs has normally removed them already.
                if ( (m_formatVersion < 3.03f) && ((prnData.satCode == 'I') || (prnData.satCode == ' ')) )
                {
                    continue;
                }
                currRecord = new CheaderRecord();
                currRecord.label = m_headerRecs[(uint)recTypeT.prnRec].recID;
                // QZSS numbers above 192 are shifted down before printing, so 193 becomes 1 and
                // prints as "J01". The % 100 keeps two digits for any other number, for example
                // 120 prints as 20.
                if (prnData.satCode == 'J')
                {
                    prnData.satNum = (ushort)(prnData.satNum > 192 ? prnData.satNum - 192 : prnData.satNum);
                }
                currRecord.first60 = String.Format(CrinexFile.m_provider,
                        "   {0,1:G}{1,2:D2}", prnData.satCode, prnData.satNum % 100);
                obsCounter = 0;
                // Counts follow the shared list order so the columns line up with TYPES OF OBSERV.
                // A type the satellite lacks gets "     0", the same width as a printed count.
                foreach (string obsType in m_obsTypeList)
                {
                    if (prnData.prnObsCount.ContainsKey(obsType))
                    {
                        currRecord.first60 += String.Format(CrinexFile.m_provider,
                            "{0,6:D}", prnData.prnObsCount[obsType]);
                    }
                    else
                    {
                        currRecord.first60 += "     0";
                    }
                    ++obsCounter;
                    // Uses the same nine-per-line wrap as the TYPES OF OBSERV records, with
                    // continuation lines starting with six spaces.
                    if ( (obsCounter % 9 == 0) && (obsCounter < m_obsTypeList.Count))
                    {
                        rinexHeaderImage.appendRecord(currRecord);
                        currRecord = new CheaderRecord();
                        currRecord.label = m_headerRecs[(uint)recTypeT.prnRec].recID;
                        currRecord.first60 = new string(' ', 6);
                    }
                }
                rinexHeaderImage.appendRecord(currRecord);
            }
        }

        // This comment line is always added just before END OF HEADER in version 2 output.
        rinexHeaderImage.appendComment("CARRIER PHASE MEASUREMENTS: PHASE SHIFTS REMOVED");

        currRecord = new CheaderRecord();
        currRecord.label = m_headerRecs[(uint)recTypeT.endHeaderRec].recID;
        // END OF HEADER carries 60 spaces as its data area.
        currRecord.first60 = new string(' ', 60);
        rinexHeaderImage.appendRecord(currRecord);
    }

    private void generateHeaderRecsV3()
    {
        // IRNSS is removed below 3.03 or when requested, and BeiDou frequency 1 and 5 types are
        // removed below 3.04. These strips run before any record is built, so counts and type
        // lists already reflect them.
        if ( (m_formatVersion < 3.03f) || (m_stripIRNSS) )
        {
            stripOneSatsvs('I');
        }
        if (m_formatVersion < 3.04f)
        {
            stripBeidou3svs();
        }

        // Each requested strip removes that system's satellites, together with any blank-coded
        // satellites, and its key in m_obsTypeDict, so it also disappears from SYS / # / OBS
        // TYPES.
        if (m_stripGPS)
        {
            stripOneSatsvs('G');
        }
        if (m_stripGlonass)
        {
            stripOneSatsvs('R');
        }
        if (m_stripGalileo)
        {
            stripOneSatsvs('E');
        }
        if (m_stripBeidou)
        {
            stripOneSatsvs('C');
        }
        if (m_stripQZSS)
        {
            stripOneSatsvs('J');
        }
        if (m_stripIRNSS)
        {
            stripOneSatsvs('I');
        }

        //v3
        CheaderRecord currRecord;
        currRecord = new CheaderRecord();
        currRecord.label = m_headerRecs[(uint)recTypeT.versionRec].recID;
        currRecord.first60 = String.Format(CrinexFile.m_provider,
            "{0,9:F2}           {1,-20:G20}{2,-20:G20}",
            m_formatVersion, m_rinexFileType, m_satSystem);
        rinexHeaderImage.appendRecord(currRecord);

        currRecord = new CheaderRecord();
        currRecord.label = m_headerRecs[(uint)recTypeT.pgmRunByRec].recID;
        currRecord.first60 = String.Format(CrinexFile.m_provider,
            "{0,-20:G20}{1,-20:G20}{2,-20:G20}",
            m_rinexProgram, m_programRunBy, m_dateFileCreated);
        rinexHeaderImage.appendRecord(currRecord);

        currRecord = new CheaderRecord();
        currRecord.label = m_headerRecs[(uint)recTypeT.commentRec].recID;
        currRecord.first60 = new string('-', 59);//dashes
        rinexHeaderImage.appendRecord(currRecord);

        currRecord = new CheaderRecord();
        currRecord.label = m_headerRecs[(uint)recTypeT.markerNameRec].recID;
        currRecord.first60 = String.Format(CrinexFile.m_provider,
            "{0,-60:G60}",
            m_markerName);
        rinexHeaderImage.appendRecord(currRecord);

        if (m_markerNumber.Length > 0)
        {
            currRecord = new CheaderRecord();
            currRecord.label = m_headerRecs[(uint)recTypeT.markerNumRec].recID;
            currRecord.first60 = String.Format(CrinexFile.m_provider,
                    "{0,-20:G20}",
                    m_markerNumber);
            rinexHeaderImage.appendRecord(currRecord);
        }

        // MARKER TYPE is written only when loadConversionInfo filled a value, which it does from
        // 3.02 upward.
        if (m_markerType.Length > 0)
        {
            currRecord = new CheaderRecord();
            currRecord.label = m_headerRecs[(uint)recTypeT.markerTypeRec].recID;
            currRecord.first60 = String.Format(CrinexFile.m_provider,
                    "{0,-20:G20}",
                    m_markerType);
            rinexHeaderImage.appendRecord(currRecord);
        }


        currRecord = new CheaderRecord();
        currRecord.label = m_headerRecs[(uint)recTypeT.observerRec].recID;
        currRecord.first60 = String.Format(CrinexFile.m_provider,
                    "{0,-20:G40}{1,-40:G40}",
                    m_observerName, m_observerAgency);
        rinexHeaderImage.appendRecord(currRecord);

        currRecord = new CheaderRecord();
        currRecord.label = m_headerRecs[(uint)recTypeT.receiverRec].recID;
        currRecord.first60 = String.Format(CrinexFile.m_provider,
                    "{0,-20:G20}{1,-20:G20}{2,-20:G20}",
                    m_receiverNumber, m_receiverType, m_receiverFirmwareVersion);
        rinexHeaderImage.appendRecord(currRecord);

        currRecord = new CheaderRecord();
        currRecord.label = m_headerRecs[(uint)recTypeT.antennaRec].recID;
        // A type shorter than 16 characters is padded with spaces to 15 and " NONE" is added.
        // "ABC" becomes "ABC" plus 12 spaces plus " NONE", 20 characters in all; a 15-character
        // type just gains " NONE".
        string antType = m_antennaType;
        if (antType.Length < 16)
        {
            for (int j = 0; j < (15 - m_antennaType.Length); ++j)
            {
                antType += " ";
            }
            antType += " NONE";
        }
        currRecord.first60 = String.Format(CrinexFile.m_provider,
                    "{0,-20:G20}{1,-20:G20}",
                    m_antennaNumber, antType);
        rinexHeaderImage.appendRecord(currRecord);

        if (!checkRange(m_approxX)
            || !checkRange(m_approxY)
            || !checkRange(m_approxZ))
        {
            string msg = "approxX=" + m_approxX.ToString() + "\n";
            msg += "approxY=" + m_approxY.ToString() + "\n";
            msg += "approxZ=" + m_approxZ.ToString() + "\n";
            msg += "marker XYZ value out of range \n";
            appendToErrorMessages(msg);
            throw new CrinexFileException(msg);
        }
        currRecord = new CheaderRecord();
        currRecord.label = m_headerRecs[(uint)recTypeT.approxPosRec].recID;
        currRecord.first60 = String.Format(CrinexFile.m_provider,
                    "{0,14:F4}{1,14:F4}{2,14:F4}",
                    m_approxX, m_approxY, m_approxZ);
        rinexHeaderImage.appendRecord(currRecord);

        if (!checkRange(m_antennaDeltaH))
        {
            string msg = "Antenna height value=" + m_antennaDeltaH.ToString() + "\n";
            msg += "Antenna height value out of range \n";
            appendToErrorMessages(msg);
            throw new CrinexFileException(msg);
        }
        currRecord = new CheaderRecord();
        currRecord.label = m_headerRecs[(uint)recTypeT.antennaDeltaRec].recID;
        currRecord.first60 = String.Format(CrinexFile.m_provider,
            "{0,14:F4}{1,14:F4}{2,14:F4}",
            m_antennaDeltaH, m_antennaDeltaE, m_antennaDeltaN);
        rinexHeaderImage.appendRecord(currRecord);

        // One record group per system, in dictionary order. The first line holds the letter, two
        // spaces and a three-digit count, e.g. "G    8", then four characters per type. Each line
        // holds up to 13 types, so 15 types give a second line of six spaces followed by two
        // types.
        foreach (KeyValuePair<char, List<string>> satCodeKvp in m_obsTypeDict)
        {
            int obsCounter = 0;
            currRecord = new CheaderRecord();
            currRecord.label = m_headerRecs[(uint)recTypeT.sysNumObsTypes].recID;
            currRecord.first60 = String.Format(CrinexFile.m_provider,
                "{0,1:G}  {1,3:D}", satCodeKvp.Key, satCodeKvp.Value.Count);
            foreach (string obsType in satCodeKvp.Value)
            {
                currRecord.first60 += String.Format(CrinexFile.m_provider,
                    " {0,3:G}", obsType);
                ++obsCounter;
                if ((obsCounter % 13 == 0) 
                    && (obsCounter < satCodeKvp.Value.Count))
                {
                    rinexHeaderImage.appendRecord(currRecord);
                    currRecord = new CheaderRecord();
                    currRecord.label = m_headerRecs[(uint)recTypeT.sysNumObsTypes].recID;
                    currRecord.first60 = new string(' ', 6);
                }
            }
            rinexHeaderImage.appendRecord(currRecord);
        }


        // Uses the same positive-only INTERVAL rule as version 2.
        if (m_obsInterval > 0)
        {
            currRecord = new CheaderRecord();
            currRecord.label = m_headerRecs[(uint)recTypeT.intervalRec].recID;
            currRecord.first60 = String.Format(CrinexFile.m_provider,
                "{0,10:F3}", m_obsInterval);
            rinexHeaderImage.appendRecord(currRecord);
        }


        YMDHMS firstObsDate = m_firstObs.getYMDHMS();
        currRecord = new CheaderRecord();
        currRecord.label = m_headerRecs[(uint)recTypeT.firstObsTimeRec].recID;
        currRecord.first60 = String.Format(CrinexFile.m_provider,
            "{0,6:D}{1,6:D}{2,6:D}{3,6:D}{4,6:D}{5,13:F7}     {6,3:G}",
            firstObsDate.year, firstObsDate.month, firstObsDate.day,
            firstObsDate.hour, firstObsDate.min, firstObsDate.sec,
            m_firstObsTimeSystem);
        rinexHeaderImage.appendRecord(currRecord);

        if (m_lastObs != CdateTime.invalidTime)
        {
            YMDHMS lastObsDate = m_lastObs.getYMDHMS();
            currRecord = new CheaderRecord();
            currRecord.label = m_headerRecs[(uint)recTypeT.lastObsTimeRec].recID;
            currRecord.first60 = String.Format(CrinexFile.m_provider,
                "{0,6:D}{1,6:D}{2,6:D}{3,6:D}{4,6:D}{5,13:F7}     {6,3:G}",
                lastObsDate.year, lastObsDate.month, lastObsDate.day,
                lastObsDate.hour, lastObsDate.min, lastObsDate.sec,
                m_lastObsTimeSystem);
            rinexHeaderImage.appendRecord(currRecord);
        }

        // As in version 2, this is always written after loadConversionInfo.
        if (m_rcvrClockApplied != 9999 || m_logClockOffset)
        {
            currRecord = new CheaderRecord();
            currRecord.label = m_headerRecs[(uint)recTypeT.rcvClkApplRec].recID;
            currRecord.first60 = String.Format(CrinexFile.m_provider,
                "{0,6:D}", m_rcvrClockApplied);
            rinexHeaderImage.appendRecord(currRecord);
        }

        // Slots are sorted before printing, and each entry is " R" with a two-digit slot, a space
        // and the frequency number. For example, slot 3 with -4 gives " R03 -4". Eight entries
        // fill a line, and continuation lines start with three spaces.
        if (m_glnFreqNumber.Count > 0)
        {
            List<byte> slots = new List<byte>();
            foreach (KeyValuePair<byte, int> kvp in m_glnFreqNumber)
            {
                slots.Add(kvp.Key);
            }
            slots.Sort();
            currRecord = new CheaderRecord();
            currRecord.label = m_headerRecs[(uint)recTypeT.glonassSlotFrq].recID;
            currRecord.first60 = String.Format(CrinexFile.m_provider,
                " {0,2:D}", slots.Count);
            int slotCounter = 0;
            foreach (byte slot in slots)
            {
                int freqNum = m_glnFreqNumber[slot];
                currRecord.first60 += String.Format(CrinexFile.m_provider,
                    " R{0,2:D2} {1,2:D}", slot, freqNum);
                ++slotCounter;
                if ((slotCounter % 8 == 0) && slotCounter < slots.Count) //each r0w has max of 8 entries
                {
                    rinexHeaderImage.appendRecord(currRecord);
                    currRecord.first60 = new string(' ', 3);
                }
            }
            rinexHeaderImage.appendRecord(currRecord);

            // In version 3 output, a GLONASS COD/PHS/BIS record with a single space as its data
            // follows the slot list whenever GLONASS slots exist.
            CheaderRecord dummyGLNrec = new CheaderRecord();
            dummyGLNrec.label = m_headerRecs[(uint)recTypeT.glonassCodPhsBis].recID;
            dummyGLNrec.first60 = String.Format(" ");
            rinexHeaderImage.appendRecord(dummyGLNrec);
        }
        foreach (KeyValuePair<char, List<string>> kvp in m_obsTypeDict)
        {
            CheaderRecord obsRecord = new CheaderRecord();
            obsRecord.label = m_headerRecs[(uint)recTypeT.sysPhaseShiftRec].recID;
            switch (kvp.Key)// G, R , E, C, J:
            {
                case 'G':
                    foreach (string obsType in kvp.Value)
                    {
                        bool effective = true;
                        obsRecord.first60 = String.Format(" ");
                        if (obsType == "L2X")
			            {
                            obsRecord.first60 = String.Format(CrinexFile.m_provider, "{0,1:G} {1,3:G} -0.25000", kvp.Key, obsType);
				        }
                        else if(obsType == "L2L")
			            {
                            obsRecord.first60 = String.Format(CrinexFile.m_provider, "{0,1:G} {1,3:G} -0.25000", kvp.Key, obsType);
				        }
				        else if (obsType == "L5Q")
			            {
                            obsRecord.first60 = String.Format(CrinexFile.m_provider, "{0,1:G} {1,3:G} -0.25000", kvp.Key, obsType);
				        }
				        else if (obsType == "L1X")
			            {
                            obsRecord.first60 = String.Format(CrinexFile.m_provider, "{0,1:G} {1,3:G}  0.25000", kvp.Key, obsType);
				        }
                        else
                        {
                            effective = false;
                            obsRecord.first60 = String.Format(CrinexFile.m_provider, "{0,1:G} {1,3:G}  0.00000", kvp.Key, obsType);
                        } 
                        if (effective && obsRecord.first60 != " ")
                        {
                            //must check for not " " due to GLN and also if no shift info
                            rinexHeaderImage.appendRecord(obsRecord);
                        }
                    }
                    break;
                case 'R':
                    foreach (string obsType in kvp.Value)
                    {
                        bool effective = true;
                        obsRecord.first60 = String.Format(" ");
                        if (obsType == "L1P")
			            {
                            obsRecord.first60 = String.Format(CrinexFile.m_provider, "{0,1:G} {1,3:G}  0.25000", kvp.Key, obsType);
				        }
                        else if(obsType == "L2C")
			            {
                            obsRecord.first60 = String.Format(CrinexFile.m_provider, "{0,1:G} {1,3:G} -0.25000", kvp.Key, obsType);
				        }
				        else if (obsType == "L2P")
			            {
                            obsRecord.first60 = String.Format(CrinexFile.m_provider, "{0,1:G} {1,3:G}  0.00000", kvp.Key, obsType);
				        }
				        else if (obsType == "L3Q")
			            {
                            obsRecord.first60 = String.Format(CrinexFile.m_provider, "{0,1:G} {1,3:G} -0.25000", kvp.Key, obsType);
				        }
                        else
                        {
                            effective = false;
                            obsRecord.first60 = String.Format(CrinexFile.m_provider, "{0,1:G} {1,3:G}  0.00000", kvp.Key, obsType);
                        } 
                        if (effective && obsRecord.first60 != " ")
                        {
                            //must check for not " " due to GLN and also if no shift info
                            rinexHeaderImage.appendRecord(obsRecord);
                        }
                    }
                    break;
                case 'E':
                    foreach (string obsType in kvp.Value)
                    {
                        bool effective = true;
                        obsRecord.first60 = String.Format(" ");
                        if (obsType == "L1C")
			            {
                            obsRecord.first60 = String.Format(CrinexFile.m_provider, "{0,1:G} {1,3:G}  0.50000", kvp.Key, obsType);
				        }
                        else if(obsType == "L5Q")
			            {
                            obsRecord.first60 = String.Format(CrinexFile.m_provider, "{0,1:G} {1,3:G} -0.25000", kvp.Key, obsType);
				        }
				        else if (obsType == "L7Q")
			            {
                            obsRecord.first60 = String.Format(CrinexFile.m_provider, "{0,1:G} {1,3:G} -0.25000", kvp.Key, obsType);
				        }
				        else if (obsType == "L8Q")
			            {
                            obsRecord.first60 = String.Format(CrinexFile.m_provider, "{0,1:G} {1,3:G} -0.25000", kvp.Key, obsType);
				        }
				        else if (obsType == "L6C")
			            {
                            obsRecord.first60 = String.Format(CrinexFile.m_provider, "{0,1:G} {1,3:G} -0.50000", kvp.Key, obsType);
				        }
                        else
                        {
                            effective = false;
                            obsRecord.first60 = String.Format(CrinexFile.m_provider, "{0,1:G} {1,3:G}  0.00000", kvp.Key, obsType);
                        }
                        if (effective && obsRecord.first60 != " ")
                        {
                            //must check for not " " due to GLN and also if no shift info
                            rinexHeaderImage.appendRecord(obsRecord);
                        }
                    }
                    break;
                // effective stays false here, so no BeiDou phase shift record is ever appended,
                // although a text is formatted for each type.
                case 'C':
                    foreach (string obsType in kvp.Value)
                    {
                        bool effective = false;
                        obsRecord.first60 = String.Format(" ");
                        obsRecord.first60 = String.Format(CrinexFile.m_provider, "{0,1:G} {1,3:G}  0.00000", kvp.Key, obsType);
                        if (effective && obsRecord.first60 != " ")
                        {
                            obsRecord.label = m_headerRecs[(uint)recTypeT.sysPhaseShiftRec].recID;
                            rinexHeaderImage.appendRecord(obsRecord);
                        }
                    }
                    break;
                case 'J':
                    foreach (string obsType in kvp.Value)
                    {
                        bool effective = true;
                        obsRecord.first60 = String.Format(" ");
                        // For QZSS, L2X is written as +0.25000, while the GPS case writes L2X as
                        // -0.25000.
                        if (obsType == "L2X")
			            {
                            obsRecord.first60 = String.Format(CrinexFile.m_provider, "{0,1:G} {1,3:G} +0.25000", kvp.Key, obsType);
				        }
                        else if(obsType == "L2L")
			            {
                            obsRecord.first60 = String.Format(CrinexFile.m_provider, "{0,1:G} {1,3:G} -0.25000", kvp.Key, obsType);
				        }
				        else if (obsType == "L5Q")
			            {
                            obsRecord.first60 = String.Format(CrinexFile.m_provider, "{0,1:G} {1,3:G} -0.25000", kvp.Key, obsType);
				        }
                        else
                        {
                            effective = false;
                            obsRecord.first60 = String.Format(CrinexFile.m_provider, "{0,1:G} {1,3:G}  0.00000", kvp.Key, obsType);
                        }
                        if (effective && obsRecord.first60 != " ")
                        {
                            obsRecord.label = m_headerRecs[(uint)recTypeT.sysPhaseShiftRec].recID;
                            rinexHeaderImage.appendRecord(obsRecord);
                        }
                    }
                    break;
                case 'S':
                    break;
                case 'I':
                    break;
            }
        }

        if (m_leapSec != 9999)
        {
            currRecord = new CheaderRecord();
            currRecord.label = m_headerRecs[(uint)recTypeT.leapSecRec].recID;
            currRecord.first60 = String.Format(CrinexFile.m_provider,
                "{0,6:D}", m_leapSec);
            rinexHeaderImage.appendRecord(currRecord);
        }

        if (m_numberOfSat != 9999)
        {
            currRecord = new CheaderRecord();
            currRecord.label = m_headerRecs[(uint)recTypeT.numOfSatRec].recID;
            currRecord.first60 = String.Format(CrinexFile.m_provider,
                "{0,6:D}", m_numberOfSat);
            rinexHeaderImage.appendRecord(currRecord);
        }
       
        // Uses the same satellite selection and sort as version 2, but the counts follow that
        // satellite's own system list.
        if (m_satObsTypeList.Count > 0)
        {
            List<string> svs = new List<string>();
            foreach (KeyValuePair<string, CobsCountForPRN> kvp in m_satObsTypeList)
            {
                if (kvp.Value.satNum != 9999)
                {
                    svs.Add(kvp.Key);
                }
            }
            svs.Sort();
            foreach (string s in svs)
            {
                CobsCountForPRN prnData = m_satObsTypeList[s];
                if ((m_formatVersion < 3.03f) && ((prnData.satCode == 'I') || (prnData.satCode == ' ')))
                {
                    continue;//skip and never enter as a key
                }
                currRecord = new CheaderRecord();
                currRecord.label = m_headerRecs[(uint)recTypeT.prnRec].recID;
                // Uses the same QZSS renumbering as version 2: numbers above 192 lose 192 before
                // the two-digit print.
                if (prnData.satCode == 'J')
                {
                    prnData.satNum = (ushort)(prnData.satNum > 192 ? prnData.satNum - 192 : prnData.satNum);
                }
                currRecord.first60 = String.Format(CrinexFile.m_provider,
                        "   {0,1:G}{1,2:D2}", prnData.satCode, prnData.satNum % 100);
                int obsCounter = 0;
                // The lookup needs an entry for the satellite's letter. loadStatusInfoV3 drops
                // satellites whose letter has no entry, and stripOneSatsvs removes satellites
                // together with the key, which keeps this lookup valid.
                foreach (string obsType in m_obsTypeDict[prnData.satCode])
                {
                    if (prnData.prnObsCount.ContainsKey(obsType))
                    {
                        currRecord.first60 += String.Format(CrinexFile.m_provider,
                            "{0,6:D}", prnData.prnObsCount[obsType]);
                    }
                    else
                    {
                        currRecord.first60 += "     0";
                    }
                    ++obsCounter;
                    // PRN lines hold nine counts, not thirteen, so a system with 13 types gives
                    // two PRN lines while its type list fits on one.
                    if ((obsCounter % 9 == 0) 
                        && (obsCounter < m_obsTypeDict[prnData.satCode].Count))
                    {
                        rinexHeaderImage.appendRecord(currRecord);
                        currRecord = new CheaderRecord();
                        currRecord.label = m_headerRecs[(uint)recTypeT.prnRec].recID;
                        currRecord.first60 = new string(' ', 6);
                    }
                }
                rinexHeaderImage.appendRecord(currRecord);
            }
        }

        currRecord = new CheaderRecord();

        // The unit is always "DBHZ", written whether or not SNR types are present or SNR logging
        // is on.
        currRecord.label = m_headerRecs[(uint)recTypeT.signalStrengthUnit].recID;
        currRecord.first60 = String.Format(CrinexFile.m_provider,
            "{0,-20:G20}", "DBHZ");
        rinexHeaderImage.appendRecord(currRecord);


        currRecord = new CheaderRecord();
        currRecord.label = m_headerRecs[(uint)recTypeT.endHeaderRec].recID;
        currRecord.first60 = new string(' ', 60);
        rinexHeaderImage.appendRecord(currRecord);
    }

    private void generateHeaderRecsV4()
    {
        // Version 4 applies only the requested system strips; none of the version-based IRNSS or
        // BeiDou strips run.
        if ( (m_stripGPS) )
        {
            stripOneSatsvs('G');
        }
        if (m_stripGlonass)
        {
            stripOneSatsvs('R');
        }
        if (m_stripGalileo)
        {
            stripOneSatsvs('E');
        }
        if (m_stripBeidou)
        {
            stripOneSatsvs('C');
        }
        if (m_stripQZSS)
        {
            stripOneSatsvs('J');
        }
        if (m_stripIRNSS)
        {
            stripOneSatsvs('I');
        }

        // The GLONASS COD/PHS/BIS record is marked optional here, and this generator does not
        // write it.
        m_headerRecs[(uint)recTypeT.glonassCodPhsBis].required = false;
        //v4
        CheaderRecord currRecord;
        currRecord = new CheaderRecord();
        currRecord.label = m_headerRecs[(uint)recTypeT.versionRec].recID;
        currRecord.first60 = String.Format(CrinexFile.m_provider,
            "{0,9:F2}           {1,-20:G20}{2,-20:G20}",
            m_formatVersion, m_rinexFileType, m_satSystem);
        rinexHeaderImage.appendRecord(currRecord);

        currRecord = new CheaderRecord();
        currRecord.label = m_headerRecs[(uint)recTypeT.pgmRunByRec].recID;
        currRecord.first60 = String.Format(CrinexFile.m_provider,
            "{0,-20:G20}{1,-20:G20}{2,-20:G20}",
            m_rinexProgram, m_programRunBy, m_dateFileCreated);
        rinexHeaderImage.appendRecord(currRecord);

        currRecord = new CheaderRecord();
        currRecord.label = m_headerRecs[(uint)recTypeT.commentRec].recID;
        currRecord.first60 = new string('-', 59);//dashes
        rinexHeaderImage.appendRecord(currRecord);

        currRecord = new CheaderRecord();
        currRecord.label = m_headerRecs[(uint)recTypeT.markerNameRec].recID;
        currRecord.first60 = String.Format(CrinexFile.m_provider,
            "{0,-60:G60}",
            m_markerName);
        rinexHeaderImage.appendRecord(currRecord);

        if (m_markerNumber.Length > 0)
        {
            currRecord = new CheaderRecord();
            currRecord.label = m_headerRecs[(uint)recTypeT.markerNumRec].recID;
            currRecord.first60 = String.Format(CrinexFile.m_provider,
                    "{0,-20:G20}",
                    m_markerNumber);
            rinexHeaderImage.appendRecord(currRecord);
        }

        if (m_markerType.Length > 0)
        {
            currRecord = new CheaderRecord();
            currRecord.label = m_headerRecs[(uint)recTypeT.markerTypeRec].recID;
            currRecord.first60 = String.Format(CrinexFile.m_provider,
                    "{0,-20:G20}",
                    m_markerType);
            rinexHeaderImage.appendRecord(currRecord);
        }


        currRecord = new CheaderRecord();
        currRecord.label = m_headerRecs[(uint)recTypeT.observerRec].recID;
        currRecord.first60 = String.Format(CrinexFile.m_provider,
                    "{0,-20:G40}{1,-40:G40}",
                    m_observerName, m_observerAgency);
        rinexHeaderImage.appendRecord(currRecord);

        currRecord = new CheaderRecord();
        currRecord.label = m_headerRecs[(uint)recTypeT.receiverRec].recID;
        currRecord.first60 = String.Format(CrinexFile.m_provider,
                    "{0,-20:G20}{1,-20:G20}{2,-20:G20}",
                    m_receiverNumber, m_receiverType, m_receiverFirmwareVersion);
        rinexHeaderImage.appendRecord(currRecord);

        currRecord = new CheaderRecord();
        currRecord.label = m_headerRecs[(uint)recTypeT.antennaRec].recID;
        // Uses the same padding rule as version 3, giving a 20-character antenna type when the
        // name is shorter than 16.
        string antType = m_antennaType;
        if (antType.Length < 16)
        {
            for (int j = 0; j < (15 - m_antennaType.Length); ++j)
            {
                antType += " ";
            }
            antType += " NONE";
        }
        currRecord.first60 = String.Format(CrinexFile.m_provider,
                    "{0,-20:G20}{1,-20:G20}",
                    m_antennaNumber, antType);
        rinexHeaderImage.appendRecord(currRecord);

        if (!checkRange(m_approxX)
            || !checkRange(m_approxY)
            || !checkRange(m_approxZ))
        {
            string msg = "approxX=" + m_approxX.ToString() + "\n";
            msg += "approxY=" + m_approxY.ToString() + "\n";
            msg += "approxZ=" + m_approxZ.ToString() + "\n";
            msg += "marker XYZ value out of range \n";
            appendToErrorMessages(msg);
            throw new CrinexFileException(msg);
        }
        currRecord = new CheaderRecord();
        currRecord.label = m_headerRecs[(uint)recTypeT.approxPosRec].recID;
        currRecord.first60 = String.Format(CrinexFile.m_provider,
                    "{0,14:F4}{1,14:F4}{2,14:F4}",
                    m_approxX, m_approxY, m_approxZ);
        rinexHeaderImage.appendRecord(currRecord);

        if (!checkRange(m_antennaDeltaH))
        {
            string msg = "Antenna height value=" + m_antennaDeltaH.ToString() + "\n";
            msg += "Antenna height value out of range \n";
            appendToErrorMessages(msg);
            throw new CrinexFileException(msg);
        }
        currRecord = new CheaderRecord();
        currRecord.label = m_headerRecs[(uint)recTypeT.antennaDeltaRec].recID;
        currRecord.first60 = String.Format(CrinexFile.m_provider,
            "{0,14:F4}{1,14:F4}{2,14:F4}",
            m_antennaDeltaH, m_antennaDeltaE, m_antennaDeltaN);
        rinexHeaderImage.appendRecord(currRecord);


        foreach (KeyValuePair<char, List<string>> satCodeKvp in m_obsTypeDict)
        {
            int obsCounter = 0;
            currRecord = new CheaderRecord();
            currRecord.label = m_headerRecs[(uint)recTypeT.sysNumObsTypes].recID;
            currRecord.first60 = String.Format(CrinexFile.m_provider,
                "{0,1:G}  {1,3:D}", satCodeKvp.Key, satCodeKvp.Value.Count);
            foreach (string obsType in satCodeKvp.Value)
            {
                currRecord.first60 += String.Format(CrinexFile.m_provider,
                    " {0,3:G}", obsType);
                ++obsCounter;
                if ((obsCounter % 13 == 0) 
                    && (obsCounter < satCodeKvp.Value.Count))
                {
                    rinexHeaderImage.appendRecord(currRecord);
                    currRecord = new CheaderRecord();
                    currRecord.label = m_headerRecs[(uint)recTypeT.sysNumObsTypes].recID;
                    currRecord.first60 = new string(' ', 6);
                }
            }
            rinexHeaderImage.appendRecord(currRecord);
        }


        if (m_obsInterval > 0)
        {
            currRecord = new CheaderRecord();
            currRecord.label = m_headerRecs[(uint)recTypeT.intervalRec].recID;
            currRecord.first60 = String.Format(CrinexFile.m_provider,
                "{0,10:F3}", m_obsInterval);
            rinexHeaderImage.appendRecord(currRecord);
        }


        YMDHMS firstObsDate = m_firstObs.getYMDHMS();
        currRecord = new CheaderRecord();
        currRecord.label = m_headerRecs[(uint)recTypeT.firstObsTimeRec].recID;
        currRecord.first60 = String.Format(CrinexFile.m_provider,
            "{0,6:D}{1,6:D}{2,6:D}{3,6:D}{4,6:D}{5,13:F7}     {6,3:G}",
            firstObsDate.year, firstObsDate.month, firstObsDate.day,
            firstObsDate.hour, firstObsDate.min, firstObsDate.sec,
            m_firstObsTimeSystem);
        rinexHeaderImage.appendRecord(currRecord);

        if (m_lastObs != CdateTime.invalidTime)
        {
            YMDHMS lastObsDate = m_lastObs.getYMDHMS();
            currRecord = new CheaderRecord();
            currRecord.label = m_headerRecs[(uint)recTypeT.lastObsTimeRec].recID;
            currRecord.first60 = String.Format(CrinexFile.m_provider,
                "{0,6:D}{1,6:D}{2,6:D}{3,6:D}{4,6:D}{5,13:F7}     {6,3:G}",
                lastObsDate.year, lastObsDate.month, lastObsDate.day,
                lastObsDate.hour, lastObsDate.min, lastObsDate.sec,
                m_lastObsTimeSystem);
            rinexHeaderImage.appendRecord(currRecord);
        }

        if (m_rcvrClockApplied != 9999 || m_logClockOffset)
        {
            currRecord = new CheaderRecord();
            currRecord.label = m_headerRecs[(uint)recTypeT.rcvClkApplRec].recID;
            currRecord.first60 = String.Format(CrinexFile.m_provider,
                "{0,6:D}", m_rcvrClockApplied);
            rinexHeaderImage.appendRecord(currRecord);
        }

        // The GLONASS slot list uses the same layout as version 3, without the COD/PHS/BIS record
        // after it.
        if (m_glnFreqNumber.Count > 0)
        {
            List<byte> slots = new List<byte>();
            foreach (KeyValuePair<byte, int> kvp in m_glnFreqNumber)
            {
                slots.Add(kvp.Key);
            }
            slots.Sort();
            currRecord = new CheaderRecord();
            currRecord.label = m_headerRecs[(uint)recTypeT.glonassSlotFrq].recID;
            currRecord.first60 = String.Format(CrinexFile.m_provider,
                " {0,2:D}", slots.Count);
            int slotCounter = 0;
            foreach (byte slot in slots)
            {
                int freqNum = m_glnFreqNumber[slot];
                currRecord.first60 += String.Format(CrinexFile.m_provider,
                    " R{0,2:D2} {1,2:D}", slot, freqNum);
                ++slotCounter;
                if ((slotCounter % 8 == 0) && slotCounter < slots.Count) //each r0w has max of 8 entries
                {
                    rinexHeaderImage.appendRecord(currRecord);
                    currRecord.first60 = new string(' ', 3);
                }
            }
            rinexHeaderImage.appendRecord(currRecord);
        }
        // The phase-shift record is marked optional, yet the same per-type records as in version 3
        // are still written below.
        m_headerRecs[(uint)recTypeT.sysPhaseShiftRec].required = false;
        // Uses the same fixed phase values and skip rules as the version 3 generator.
        foreach (KeyValuePair<char, List<string>> kvp in m_obsTypeDict)
        {
            CheaderRecord obsRecord = new CheaderRecord();
            obsRecord.label = m_headerRecs[(uint)recTypeT.sysPhaseShiftRec].recID;
            switch (kvp.Key)// G, R , E, C, J:
            {
                case 'G':
                    foreach (string obsType in kvp.Value)
                    {
                        bool effective = true;
                        obsRecord.first60 = String.Format(" ");
                        if (obsType == "L2X")
			            {
                            obsRecord.first60 = String.Format(CrinexFile.m_provider, "{0,1:G} {1,3:G} -0.25000", kvp.Key, obsType);
				        }
                        else if(obsType == "L2L")
			            {
                            obsRecord.first60 = String.Format(CrinexFile.m_provider, "{0,1:G} {1,3:G} -0.25000", kvp.Key, obsType);
				        }
				        else if (obsType == "L5Q")
			            {
                            obsRecord.first60 = String.Format(CrinexFile.m_provider, "{0,1:G} {1,3:G} -0.25000", kvp.Key, obsType);
				        }
				        else if (obsType == "L1X")
			            {
                            obsRecord.first60 = String.Format(CrinexFile.m_provider, "{0,1:G} {1,3:G}  0.25000", kvp.Key, obsType);
				        }
                        else
                        {
                            effective = false;
                            obsRecord.first60 = String.Format(CrinexFile.m_provider, "{0,1:G} {1,3:G}  0.00000", kvp.Key, obsType);
                        } 
                        if (effective && obsRecord.first60 != " ")
                        {
                            //must check for not " " due to GLN and also if no shift info
                            rinexHeaderImage.appendRecord(obsRecord);
                        }
                    }
                    break;
                case 'R':
                    foreach (string obsType in kvp.Value)
                    {
                        bool effective = true;
                        obsRecord.first60 = String.Format(" ");
                        if (obsType == "L1P")
			            {
                            obsRecord.first60 = String.Format(CrinexFile.m_provider, "{0,1:G} {1,3:G}  0.25000", kvp.Key, obsType);
				        }
                        else if(obsType == "L2C")
			            {
                            obsRecord.first60 = String.Format(CrinexFile.m_provider, "{0,1:G} {1,3:G} -0.25000", kvp.Key, obsType);
				        }
				        else if (obsType == "L2P")
			            {
                            obsRecord.first60 = String.Format(CrinexFile.m_provider, "{0,1:G} {1,3:G}  0.00000", kvp.Key, obsType);
				        }
				        else if (obsType == "L3Q")
			            {
                            obsRecord.first60 = String.Format(CrinexFile.m_provider, "{0,1:G} {1,3:G} -0.25000", kvp.Key, obsType);
				        }
                        else
                        {
                            effective = false;
                            obsRecord.first60 = String.Format(CrinexFile.m_provider, "{0,1:G} {1,3:G}  0.00000", kvp.Key, obsType);
                        } 
                        if (effective && obsRecord.first60 != " ")
                        {
                            //must check for not " " due to GLN and also if no shift info
                            rinexHeaderImage.appendRecord(obsRecord);
                        }
                    }
                    break;
                case 'E':
                    foreach (string obsType in kvp.Value)
                    {
                        bool effective = true;
                        obsRecord.first60 = String.Format(" ");
                        if (obsType == "L1C")
			            {
                            obsRecord.first60 = String.Format(CrinexFile.m_provider, "{0,1:G} {1,3:G}  0.50000", kvp.Key, obsType);
				        }
                        else if(obsType == "L5Q")
			            {
                            obsRecord.first60 = String.Format(CrinexFile.m_provider, "{0,1:G} {1,3:G} -0.25000", kvp.Key, obsType);
				        }
				        else if (obsType == "L7Q")
			            {
                            obsRecord.first60 = String.Format(CrinexFile.m_provider, "{0,1:G} {1,3:G} -0.25000", kvp.Key, obsType);
				        }
				        else if (obsType == "L8Q")
			            {
                            obsRecord.first60 = String.Format(CrinexFile.m_provider, "{0,1:G} {1,3:G} -0.25000", kvp.Key, obsType);
				        }
				        else if (obsType == "L6C")
			            {
                            obsRecord.first60 = String.Format(CrinexFile.m_provider, "{0,1:G} {1,3:G} -0.50000", kvp.Key, obsType);
				        }
                        else
                        {
                            effective = false;
                            obsRecord.first60 = String.Format(CrinexFile.m_provider, "{0,1:G} {1,3:G}  0.00000", kvp.Key, obsType);
                        }
                        if (effective && obsRecord.first60 != " ")
                        {
                            //must check for not " " due to GLN and also if no shift info
                            rinexHeaderImage.appendRecord(obsRecord);
                        }
                    }
                    break;
                case 'C':
                    foreach (string obsType in kvp.Value)
                    {
                        bool effective = false;
                        obsRecord.first60 = String.Format(" ");
                        obsRecord.first60 = String.Format(CrinexFile.m_provider, "{0,1:G} {1,3:G}  0.00000", kvp.Key, obsType);
                        if (effective && obsRecord.first60 != " ")
                        {
                            obsRecord.label = m_headerRecs[(uint)recTypeT.sysPhaseShiftRec].recID;
                            rinexHeaderImage.appendRecord(obsRecord);
                        }
                    }
                    break;
                case 'J':
                    foreach (string obsType in kvp.Value)
                    {
                        bool effective = true;
                        obsRecord.first60 = String.Format(" ");
                        if (obsType == "L2X")
			            {
                            obsRecord.first60 = String.Format(CrinexFile.m_provider, "{0,1:G} {1,3:G} +0.25000", kvp.Key, obsType);
				        }
                        else if(obsType == "L2L")
			            {
                            obsRecord.first60 = String.Format(CrinexFile.m_provider, "{0,1:G} {1,3:G} -0.25000", kvp.Key, obsType);
				        }
				        else if (obsType == "L5Q")
			            {
                            obsRecord.first60 = String.Format(CrinexFile.m_provider, "{0,1:G} {1,3:G} -0.25000", kvp.Key, obsType);
				        }
                        else
                        {
                            effective = false;
                            obsRecord.first60 = String.Format(CrinexFile.m_provider, "{0,1:G} {1,3:G}  0.00000", kvp.Key, obsType);
                        }
                        if (effective && obsRecord.first60 != " ")
                        {
                            obsRecord.label = m_headerRecs[(uint)recTypeT.sysPhaseShiftRec].recID;
                            rinexHeaderImage.appendRecord(obsRecord);
                        }
                    }
                    break;
                case 'S':
                    break;
                case 'I':
                    break;
            }
        }

        if (m_leapSec != 9999)
        {
            currRecord = new CheaderRecord();
            currRecord.label = m_headerRecs[(uint)recTypeT.leapSecRec].recID;
            currRecord.first60 = String.Format(CrinexFile.m_provider,
                "{0,6:D}", m_leapSec);
            rinexHeaderImage.appendRecord(currRecord);
        }

        if (m_numberOfSat != 9999)
        {
            currRecord = new CheaderRecord();
            currRecord.label = m_headerRecs[(uint)recTypeT.numOfSatRec].recID;
            currRecord.first60 = String.Format(CrinexFile.m_provider,
                "{0,6:D}", m_numberOfSat);
            rinexHeaderImage.appendRecord(currRecord);
        }
       
        if (m_satObsTypeList.Count > 0)
        {
            List<string> svs = new List<string>();
            foreach (KeyValuePair<string, CobsCountForPRN> kvp in m_satObsTypeList)
            {
                if (kvp.Value.satNum != 9999)
                {
                    svs.Add(kvp.Key);
                }
            }
            svs.Sort();
            foreach (string s in svs)
            {
                CobsCountForPRN prnData = m_satObsTypeList[s];
                // This generator only runs at 4.0 and above, so the test is never true here.
                if ((m_formatVersion < 3.03f) && ((prnData.satCode == 'I') || (prnData.satCode == ' ')))
                {
                    continue;//skip and never enter as a key
                }
                currRecord = new CheaderRecord();
                currRecord.label = m_headerRecs[(uint)recTypeT.prnRec].recID;
                if (prnData.satCode == 'J')
                {
                    prnData.satNum = (ushort)(prnData.satNum > 192 ? prnData.satNum - 192 : prnData.satNum);
                }
                currRecord.first60 = String.Format(CrinexFile.m_provider,
                        "   {0,1:G}{1,2:D2}", prnData.satCode, prnData.satNum % 100);
                int obsCounter = 0;
                foreach (string obsType in m_obsTypeDict[prnData.satCode])
                {
                    if (prnData.prnObsCount.ContainsKey(obsType))
                    {
                        currRecord.first60 += String.Format(CrinexFile.m_provider,
                            "{0,6:D}", prnData.prnObsCount[obsType]);
                    }
                    else
                    {
                        currRecord.first60 += "     0";
                    }
                    ++obsCounter;
                    if ((obsCounter % 9 == 0) 
                        && (obsCounter < m_obsTypeDict[prnData.satCode].Count))
                    {
                        rinexHeaderImage.appendRecord(currRecord);
                        currRecord = new CheaderRecord();
                        currRecord.label = m_headerRecs[(uint)recTypeT.prnRec].recID;
                        currRecord.first60 = new string(' ', 6);
                    }
                }
                rinexHeaderImage.appendRecord(currRecord);
            }
        }

        // As in version 3, the unit record is written unconditionally.
        currRecord = new CheaderRecord();
        currRecord.label = m_headerRecs[(uint)recTypeT.signalStrengthUnit].recID;
        currRecord.first60 = String.Format(CrinexFile.m_provider,
            "{0,-20:G20}", "DBHZ");
        rinexHeaderImage.appendRecord(currRecord);


        currRecord = new CheaderRecord();
        currRecord.label = m_headerRecs[(uint)recTypeT.endHeaderRec].recID;
        currRecord.first60 = new string(' ', 60);
        rinexHeaderImage.appendRecord(currRecord);
    }

    private void stripGPSL2Csvs()
    {
        // Removes "C2" from the shared list, then from the counts of every GPS or blank-coded
        // satellite. Matches are collected before removal because a collection cannot change while
        // it is being enumerated.
        List<string> obsToRemove = new List<string>();
        foreach (string obsType in m_obsTypeList)
        {
            if (obsType == "C2")
            {
                obsToRemove.Add(obsType);
            }
        }
        foreach (string obsType in obsToRemove)
        {
            m_obsTypeList.Remove(obsType);
        }

        foreach (KeyValuePair<string, CobsCountForPRN> kvp in m_satObsTypeList)
        {
            if(kvp.Value.satCode == 'G' || kvp.Value.satCode == ' ')
            {
                // The same removal list is reused for each satellite, so it is emptied first to
                // avoid removing one satellite's keys from the next.
                obsToRemove.RemoveRange(0, obsToRemove.Count);
                foreach (KeyValuePair<string, ulong> count in kvp.Value.prnObsCount)
                {
                    if (count.Key == "C2")
                    {
                        obsToRemove.Add(count.Key);
                    }
                }
                foreach (string obsType in obsToRemove)
                {
                    kvp.Value.prnObsCount.Remove(obsType);
                }
            }
        }
        // No satellite is removed here, so the count is unchanged unless it was stale beforehand.
        m_numberOfSat = Convert.ToUInt16(m_satObsTypeList.Count);
    }

    private void stripNonV2svs()
    {
        // Only G, R, E and S survive. Blank-coded satellites and those from systems such as QZSS
        // or BeiDou are removed, and the count is then refreshed.
        List<string> svToStrip = new List<string>();
        foreach (KeyValuePair<string, CobsCountForPRN> kvp in m_satObsTypeList)
        {
            if (kvp.Value.satCode != 'G'
                && kvp.Value.satCode != 'R'
                && kvp.Value.satCode != 'E'
                && kvp.Value.satCode != 'S')
            {
                svToStrip.Add(kvp.Key);
            }
        }
        foreach (string sv in svToStrip)
        {
            m_satObsTypeList.Remove(sv);
        }
        m_numberOfSat = Convert.ToUInt16(m_satObsTypeList.Count);

        // List.Remove only removes the first match and returns false when the type is absent.
        // Because the list has no duplicates, each call removes that type completely or does
        // nothing.
        m_obsTypeList.Remove("L3");
        m_obsTypeList.Remove("C3");
        m_obsTypeList.Remove("D0");
        m_obsTypeList.Remove("L0");
        m_obsTypeList.Remove("S0");
        m_obsTypeList.Remove("I0");
        m_obsTypeList.Remove("X0");
        m_obsTypeList.Remove("P0");
        m_obsTypeList.Remove("T0");
        // When Doppler logging is off, the listed D types are removed from the shared list.
        if (!m_logDoppler)
        {
            m_obsTypeList.Remove("D0");
            m_obsTypeList.Remove("D2");
            m_obsTypeList.Remove("D3");
            m_obsTypeList.Remove("D4");
            m_obsTypeList.Remove("D5");
            m_obsTypeList.Remove("D6");
            m_obsTypeList.Remove("D7");
            m_obsTypeList.Remove("D8");
        }
        // When SNR logging is off, S1 through S8 are removed. This repeats what addRemoveSNR
        // already did, for the case where the list was changed after loading.
        if (!m_logSNR)
        {
            m_obsTypeList.Remove("S1");
            m_obsTypeList.Remove("S2");
            m_obsTypeList.Remove("S3");
            m_obsTypeList.Remove("S4");
            m_obsTypeList.Remove("S5");
            m_obsTypeList.Remove("S6");
            m_obsTypeList.Remove("S7");
            m_obsTypeList.Remove("S8");
        }
        m_obsTypeList.Sort();

        // The C3 and L3 counts are also removed from each remaining satellite. Dictionary.Remove
        // on a missing key does nothing.
        foreach(KeyValuePair<string, CobsCountForPRN> kvp in m_satObsTypeList )
        {
            kvp.Value.prnObsCount.Remove("C3");
            kvp.Value.prnObsCount.Remove("L3");
        }
    }

    /// <summary>
    /// Removes every satellite whose letter matches, plus every blank-coded satellite on each call,
    /// then recounts. Only the dictionary key for the letter is removed, so the shared version 2
    /// list still contains that system's types.
    /// </summary>
    private void stripOneSatsvs(char S)
    {
        List<string> svToStrip = new List<string>();
        foreach (KeyValuePair<string, CobsCountForPRN> kvp in m_satObsTypeList)
        {
            if (kvp.Value.satCode == ' ' || kvp.Value.satCode == S)
            {
                svToStrip.Add(kvp.Key);
            }
        }
        foreach (string sv in svToStrip)
        {
            m_satObsTypeList.Remove(sv);
        }
        m_numberOfSat = Convert.ToUInt16(m_satObsTypeList.Count);
       
        m_obsTypeDict.Remove(S);
    }


    private void stripBeidou3svs()
    {
        // For each BeiDou or blank-coded satellite, collects every type whose name contains C5,
        // L5, D5 or S5, and separately every type containing C1, L1, D1 or S1.
        List<string> obsToRemove = new List<string>();
        List<string> obsToSubs = new List<string>();

        foreach (KeyValuePair<string, CobsCountForPRN> kvp in m_satObsTypeList)
        {
            if (kvp.Value.satCode == 'C' || kvp.Value.satCode == ' ')
            {
                // Both lists are emptied for each satellite, so only that satellite's own matches
                // are removed from it.
                obsToRemove.RemoveRange(0, obsToRemove.Count);
                obsToSubs.RemoveRange(0, obsToSubs.Count);
                foreach (KeyValuePair<string, ulong> count in kvp.Value.prnObsCount)
                {
                    // The test is a substring test, so "C5X" and "L5P" both match. For example,
                    // C1X, L1X, C5X and C7I leave only C7I.
                    if (count.Key.Contains("C5") || count.Key.Contains("L5") ||
                        count.Key.Contains("D5") || count.Key.Contains("S5"))
                    {
                        obsToRemove.Add(count.Key);
                    }
                }
                foreach (KeyValuePair<string, ulong> count in kvp.Value.prnObsCount)
                {
                    if (count.Key.Contains("C1") || count.Key.Contains("L1") ||
                        count.Key.Contains("D1") || count.Key.Contains("S1"))
                    {
                        obsToSubs.Add(count.Key);
                    }
                }

                // Both groups are removed from the satellite's counts and from the shared 'C'
                // list. Indexing m_obsTypeDict['C'] needs that key, which exists whenever a BeiDou
                // satellite survived loadStatusInfoV3.
                foreach (string obsType in obsToRemove)
                {
                    kvp.Value.prnObsCount.Remove(obsType);
                    m_obsTypeDict['C'].Remove(obsType);
                }
                foreach (string obsType in obsToSubs)
                {
                    kvp.Value.prnObsCount.Remove(obsType);
                    m_obsTypeDict['C'].Remove(obsType);
                }
            }
        }
    }

    private bool validEventFlagRecord(string inputRec)
    {
        return false;
    }

    private bool validObservationsRecord(string inputRec)
    {
        return false;
    }


    private bool checkRange(double x)
    {
        // Uses the current culture's ToString, which is why both '.' and ',' are looked for as the
        // decimal separator.
        string s = x.ToString();
        int totalChars = s.Length;
        int digitsBeforePoint = 0;
        int pointLoc = s.IndexOf('.');
        int commaLoc = s.IndexOf(',');
        if (pointLoc == -1 && commaLoc == -1)
        {
            digitsBeforePoint = totalChars;
        }
        else
        {
            if (pointLoc != -1)
            {
                digitsBeforePoint = pointLoc;
            }
            else
            {
                digitsBeforePoint = commaLoc;
            }
        }
        // A leading minus is not counted as a digit.
        if (s[0] == '-')
        {
            --digitsBeforePoint;
        }
        // More than eight integer digits fails. For example, 6378137.5 has seven digits and
        // passes, while -123456789.25 has nine and fails. Eight digits, a point and four decimals
        // take 13 characters, 14 with a minus sign, which fills the {0,14:F4} field.
        if (digitsBeforePoint > 8)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
#endregion
}
}
