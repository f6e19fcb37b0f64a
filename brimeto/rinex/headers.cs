/*
 * Holds the RINEX limits and satellite number ranges, plus small data holders. CmetSet and CauxSet
 * each carry one typed observation for the met and aux epochs. The remaining classes store header
 * fields such as sensor details, sensor positions, clock references and station coordinates. The
 * holders are plain get/set wrappers with defaults and no validation.
 */
using brimeto.datetime;


namespace brimeto.rinex
{
    public class constants
    {
        // maximum obs and met types in RINEX file
        public const ushort maxObsTypes = 29;
        /// <summary>
        /// Six matches the number of types CmetEpoch.setMetListElement accepts.
        /// </summary>
        public const ushort maxMetTypes = 6;
        /// <summary>
        /// CauxEpoch.loadData builds exactly three entries, matching this value.
        /// </summary>
        public const ushort maxAuxTypes = 3;
        public const ushort maxClkTypes = 5;
        // number in maxObsTypes + 1
        public const ushort numObsTypes = 30;
        public const ushort numMetTypes = 7;
        public const ushort numAuxTypes = 4;
        public const ushort numClkTypes = 6;
        // maximum number of RINEX header records
        public const ushort maxObsHeaderRecTypes = 26;
        public const ushort maxNavHeaderRecTypes = 13;
        public const ushort maxGloNavHeaderRecTypes = 9;
        public const ushort maxGalNavHeaderRecTypes = 9;
        public const ushort maxGeoNavHeaderRecTypes = 7;
        public const ushort maxGeoRawHeaderRecTypes = 5;
        public const ushort maxMetHeaderRecTypes = 9;
        public const ushort maxAuxHeaderRecTypes = 9;
        public const ushort maxClkHeaderRecTypes = 15;
        public const ushort maxQzssNavHeaderRecTypes = 8;
        public const ushort maxIrnssNavHeaderRecTypes = 8;
        public const ushort maxComNavHeaderRecTypes = 8;

        // required RINEX header records
        public const ushort numReqrObsHeaderRec = 12;
        public const ushort numReqrNavHeaderRec = 3;
        public const ushort numReqrMetHeaderRec = 7;
        public const ushort numReqrAuxHeaderRec = 7;
        public const ushort numReqrClkHeaderRec = 4;

        // range of GPS satellite PRN numbers
        public const ushort minPrnID = 1;
        public const ushort maxPrnID = 32;
        // range of Glonass satellite PRN numbers
        public const ushort minGloID = 1;
        public const ushort maxGloID = 24;
        // range of modern SBAS satellite numbers
        public const ushort minGeoID = 120;
        public const ushort maxGeoID = 158;
        // range of Galileo satellite PRN numbers
        public const ushort minGalID = 1;
        public const ushort maxGalID = 52;
        // range of BeiDou satellite PRN numbers
        public const ushort minBdsID = 1;
        public const ushort maxBdsID = 63;
        // range of QZSS satellite PRN numbers
        public const ushort minQzssID = 193;
        public const ushort maxQzssID = 202;

        // maximum number of satellites per epoch in RINEX OBS file
        public const ushort maxSatPerEpoch = 116;

        // typical width of a line in RINEX files
        public const ushort rinexRecSize = 83;
    }	// end of class constants

    /// <summary>
    /// Tracks one header record label, whether that record is required, and how many times it has
    /// been seen; the defaults are empty, false and zero.
    /// </summary>
    public class CrecStruct
    {
        private ushort m_numberPresent = 0;
        private bool m_required = false;
        private string m_recID = "";
        public ushort numberPresent
        {
            get { return m_numberPresent; }
            set { m_numberPresent = value; }
        }
        public bool required
        {
            get { return m_required; }
            set { m_required = value; }
        }
        public string recID
        {
            get { return m_recID; }
            set { m_recID = value; }
        }
    }	// end of CrecStruct class

    /// <summary>
    /// The public fields and the properties share the same storage. CmetEpoch.loadData writes
    /// m_type and m_obsPresent directly, while setMetListElement goes through the properties.
    /// </summary>
    public class CmetSet
    {
        public bool m_obsPresent = false;
        public double m_observation = 0.0;
        /// <summary>
        /// noMet is not among the types setMetListElement accepts, so passing it a fresh CmetSet
        /// removes the entry at that index.
        /// </summary>
        public metTypeT m_type = metTypeT.noMet;
        public bool obsPresent
        {
            get { return m_obsPresent; }
            set { m_obsPresent = value; }
        }
        public double observation
        {
            get { return m_observation; }
            set { m_observation = value; }
        }
        public metTypeT type
        {
            get { return m_type; }
            set { m_type = value; }
        }
    }	// end of CmetSet class

    /// <summary>
    /// Same shape as CmetSet, used for tilt and temperature entries. A new instance is not present
    /// and has type noAux until filled, and CauxEpoch.ToString prints only present entries.
    /// </summary>
    public class CauxSet
    {
        public bool m_obsPresent = false;
        public double m_observation = 0.0;
        public auxTypeT m_type = auxTypeT.noAux;
        public bool obsPresent
        {
            get { return m_obsPresent; }
            set { m_obsPresent = value; }
        }
        public double observation
        {
            get { return m_observation; }
            set { m_observation = value; }
        }
        public auxTypeT type
        {
            get { return m_type; }
            set { m_type = value; }
        }
    }	// end of CauxSet class

    /// <summary>
    /// Describes one met sensor; metObsType starts at noMet.
    /// </summary>
    public class CsensorInfo
    {
        private string m_model = "";
        private string m_type = "";
        private double m_accuracy = 0.0;
        private metTypeT m_metObsType = metTypeT.noMet;
        public string model
        {
            get { return m_model; }
            set { m_model = value; }
        }
        public string type
        {
            get { return m_type; }
            set { m_type = value; }
        }
        public double accuracy
        {
            get { return m_accuracy; }
            set { m_accuracy = value; }
        }
        public metTypeT metObsType
        {
            get { return m_metObsType; }
            set { m_metObsType = value; }
        }
    }	// end of CsensorInfo class

    /// <summary>
    /// Position of a met sensor as x, y and z plus h, all starting at zero; metObsType ties the
    /// position to an observation type.
    /// </summary>
    public class CsensorPosition
    {
        private double m_x = 0.0;
        private double m_y = 0.0;
        private double m_z = 0.0;
        private double m_h = 0.0;
        private metTypeT m_metObsType = metTypeT.noMet;
        public double x
        {
            get { return m_x; }
            set { m_x = value; }
        }
        public double y
        {
            get { return m_y; }
            set { m_y = value; }
        }
        public double z
        {
            get { return m_z; }
            set { m_z = value; }
        }
        public double h
        {
            get { return m_h; }
            set { m_h = value; }
        }
        public metTypeT metObsType
        {
            get { return m_metObsType; }
            set { m_metObsType = value; }
        }
    }	// end of CsensorPosition class

    /// <summary>
    /// Public fields sit beside properties over the same storage, as in CmetSet.
    /// </summary>
    public class CanalysisClkRefData
    {
        public string m_rcvrSatName = "";
        public string m_refClockID = "";
        public double m_aprioriClkConstraint = 0.0;
        public string rcvrSatName
        {
            get { return m_rcvrSatName; }
            set { m_rcvrSatName = value; }
        }
        public string refClockID
        {
            get { return m_refClockID; }
            set { m_refClockID = value; }
        }
        public double aprioriClkConstraint
        {
            get { return m_aprioriClkConstraint; }
            set { m_aprioriClkConstraint = value; }
        }
    }	// end of CanalysisClkRefData class

    /// <summary>
    /// Name, identifier and x, y, z coordinates of one station or receiver; the strings start empty
    /// and the coordinates at zero.
    /// </summary>
    public class CsolnStnNameData
    {
        private string m_stnRcvrName = "";
        private string m_stnRcvrID = "";
        private double m_stnX = 0.0;
        private double m_stnY = 0.0;
        private double m_stnZ = 0.0;
        public string stnRcvrName
        {
            get { return m_stnRcvrName; }
            set { m_stnRcvrName = value; }
        }
        public string stnRcvrID
        {
            get { return m_stnRcvrID; }
            set { m_stnRcvrID = value; }
        }
        public double stnX
        {
            get { return m_stnX; }
            set { m_stnX = value; }
        }
        public double stnY
        {
            get { return m_stnY; }
            set { m_stnY = value; }
        }
        public double stnZ
        {
            get { return m_stnZ; }
            set { m_stnZ = value; }
        }
    }	// end of CsolnStnNameData class

}	// end of namespace brimeto.rinex
