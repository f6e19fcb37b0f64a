// CfileConversionInfo: per-file conversion settings read by CrinexConverter.convert and the RINEX writers.
using System.IO;
using System.ComponentModel;

namespace brimeto.rinex
{
	/// <summary>
	/// Settings for converting one input file. The properties carry the attributes for a
	/// PropertyGrid; the resource keys are also the names used in a configuration file. Every
	/// string starts non-null because the header writers take its Length.
	/// </summary>
	public class CfileConversionInfo
	{
		public enum fileTypeT
		{
			/// <summary>
			/// Same order as CbrimetoFile.fileTypeT; rt27File shares the value of rt17File.
			/// </summary>
			datFile, t00File, t01File, rt17File, rt27File = rt17File
		}

		/// <summary>
		/// Declaration order matters: convert compares with &lt;. ver400 only marks "4.00 and
		/// later" and is the same value as ver401, so every writer sees a known version.
		/// </summary>
		public enum verTypeT
		{
			ver210, ver211, ver302, ver303, ver304, ver305, ver401, ver400 = ver401
		}

		/// <summary>
		/// basic is the two-digit-year naming and must equal yyo_yyn_yym, the value
		/// CfileExtConverter.getExtType returns for it.
		/// </summary>
		public enum extTypeT
		{
			yyo_yyn_yym, basic = yyo_yyn_yym, obs_nav_met, long_file_name
		}

		/// <summary>
		/// Names are written as is into the MARKER TYPE record and match CmarkerTypeConverter's list.
		/// </summary>
		public enum markerTypeT
		{
			GEODETIC, NON_GEODETIC, SPACEBORNE, AIRBORNE, WATER_CRAFT, GROUND_CRAFT,
			FIXED_BUOY, FLOATING_BUOY, FLOATING_ICE, GLACIER, BALLISTIC, ANIMAL, HUMAN
		}

		public enum antCorrTypeT
		{
			measuredToARP, measuredToAPC
		}

		public enum metGenTypeT
		{
			alwaysCreate, createIfPresentInInput, doNotCreate
		}

		/// <summary>
		/// Runs from a static field initializer of CrinexConverter, so it must not throw and
		/// must not touch the native antenna catalog.
		/// </summary>
		public CfileConversionInfo()
		{
			m_antCorrection = new CantCorrConverter().getCorr(antCorrTypeT.measuredToARP);
		}

		private FileInfo m_inFileinfo = null;
		/// <summary>
		/// Set per input file before convert; convert reads its Name at once.
		/// </summary>
		[LocalizedCategory("strCat0FileSettings"), LocalizedDisplayName(ResourceStrings.InputFileInfo), ReadOnly(true)]
		public FileInfo inFileinfo
		{
			get { return m_inFileinfo; }
			set { m_inFileinfo = value; }
		}

		private fileTypeT m_inFileType = fileTypeT.datFile;
		[LocalizedCategory("strCat0FileSettings"), LocalizedDisplayName(ResourceStrings.InputFileType), ReadOnly(true)]
		public fileTypeT inFileType
		{
			get { return m_inFileType; }
			set { m_inFileType = value; }
		}

		private string m_outFilePath = ".";
		/// <summary>
		/// Output folder; convert appends "\\" and the file name. "." rather than "" keeps the
		/// outputs out of the drive root when no folder is set.
		/// </summary>
		[LocalizedCategory("strCat0FileSettings"), LocalizedDisplayName(ResourceStrings.OutputFilePath)]
		public string outFilePath
		{
			get { return m_outFilePath; }
			set { m_outFilePath = value; }
		}

		private string m_outFilePrefix = "";
		[LocalizedCategory("strCat0FileSettings"), LocalizedDisplayName(ResourceStrings.OutFilePrefix)]
		public string outFilePrefix
		{
			get { return m_outFilePrefix; }
			set { m_outFilePrefix = value; }
		}

		private string m_outFileExt = CfileExtConverter.getExt(extTypeT.yyo_yyn_yym);
		/// <summary>
		/// One of the CfileExtConverter strings; any other text means long file names.
		/// </summary>
		[LocalizedCategory("strCat0FileSettings"), LocalizedDisplayName(ResourceStrings.OutFileExt), TypeConverter(typeof(CfileExtConverter))]
		public string outFileExt
		{
			get { return m_outFileExt; }
			set { m_outFileExt = value; }
		}

		private verTypeT m_outFileVersion = verTypeT.ver304;
		[LocalizedCategory("strCat0FileSettings"), LocalizedDisplayName(ResourceStrings.OutFileVersion), TypeConverter(typeof(CversionConverter))]
		public verTypeT outFileVersion
		{
			get { return m_outFileVersion; }
			set { m_outFileVersion = value; }
		}

		private metGenTypeT m_metFileGeneration = metGenTypeT.createIfPresentInInput;
		[LocalizedCategory("strCat0FileSettings"), LocalizedDisplayName(ResourceStrings.MetFileGeneration)]
		public metGenTypeT metFileGeneration
		{
			get { return m_metFileGeneration; }
			set { m_metFileGeneration = value; }
		}

		private bool m_mixedNavData = false;
		[LocalizedCategory("strCat0FileSettings"), LocalizedDisplayName(ResourceStrings.MixedNavData), TypeConverter(typeof(rinexBooleanConverter))]
		public bool mixedNavData
		{
			get { return m_mixedNavData; }
			set { m_mixedNavData = value; }
		}

		private string m_runBy = "convertToRINEX OPR";
		[LocalizedCategory("strCat1RinexHeaderSettings"), LocalizedDisplayName(ResourceStrings.RunBy)]
		public string runBy
		{
			get { return m_runBy; }
			set { m_runBy = value; }
		}

		private string m_observer = "";
		[LocalizedCategory("strCat1RinexHeaderSettings"), LocalizedDisplayName(ResourceStrings.ObserverName)]
		public string observer
		{
			get { return m_observer; }
			set { m_observer = value; }
		}

		private string m_agency = "";
		[LocalizedCategory("strCat1RinexHeaderSettings"), LocalizedDisplayName(ResourceStrings.Agence)]
		public string agency
		{
			get { return m_agency; }
			set { m_agency = value; }
		}

		private string m_markerName = "";
		[LocalizedCategory("strCat2RinexHeaderSettings"), LocalizedDisplayName(ResourceStrings.MarkerName)]
		public string markerName
		{
			get { return m_markerName; }
			set { m_markerName = value; }
		}

		private string m_markerNumber = "";
		[LocalizedCategory("strCat2RinexHeaderSettings"), LocalizedDisplayName(ResourceStrings.MarkerNumber)]
		public string markerNumber
		{
			get { return m_markerNumber; }
			set { m_markerNumber = value; }
		}

		private string m_markerType = CmarkerTypeConverter.getMarkerType(markerTypeT.NON_GEODETIC);
		/// <summary>
		/// Held as the marker type name (CmarkerTypeConverter is a StringConverter); the
		/// observation header writes it as is.
		/// </summary>
		[LocalizedCategory("strCat2RinexHeaderSettings"), LocalizedDisplayName(ResourceStrings.MarkerType), TypeConverter(typeof(CmarkerTypeConverter))]
		public string markerType
		{
			get { return m_markerType; }
			set { m_markerType = value; }
		}

		private double m_markerApproxX = 0.0;
		[LocalizedCategory("strCat2RinexHeaderSettings"), LocalizedDisplayName(ResourceStrings.MarkerApproxX)]
		public double markerApproxX
		{
			get { return m_markerApproxX; }
			set { m_markerApproxX = value; }
		}

		private double m_markerApproxY = 0.0;
		[LocalizedCategory("strCat2RinexHeaderSettings"), LocalizedDisplayName(ResourceStrings.MarkerApproxY)]
		public double markerApproxY
		{
			get { return m_markerApproxY; }
			set { m_markerApproxY = value; }
		}

		private double m_markerApproxZ = 0.0;
		[LocalizedCategory("strCat2RinexHeaderSettings"), LocalizedDisplayName(ResourceStrings.MarkerApproxZ)]
		public double markerApproxZ
		{
			get { return m_markerApproxZ; }
			set { m_markerApproxZ = value; }
		}

		private string m_antennaType = "";
		[LocalizedCategory("strCat3AntennaSettings"), LocalizedDisplayName(ResourceStrings.AntennaType)]
		public string antennaType
		{
			get { return m_antennaType; }
			set { m_antennaType = value; }
		}

		private string m_antCorrection;
		/// <summary>
		/// The CantCorrConverter text; only the strMeasuredToARP text means ARP, anything else APC.
		/// </summary>
		[LocalizedCategory("strCat3AntennaSettings"), LocalizedDisplayName(ResourceStrings.AntennaMeaPoint), TypeConverter(typeof(CantCorrConverter))]
		public string antCorrection
		{
			get { return m_antCorrection; }
			set { m_antCorrection = value; }
		}

		private double m_antOffset = 0.0;
		/// <summary>
		/// convert rewrites this in place when the height is measured to the APC.
		/// </summary>
		[LocalizedCategory("strCat3AntennaSettings"), LocalizedDisplayName(ResourceStrings.AntennaOffset)]
		public double antOffset
		{
			get { return m_antOffset; }
			set { m_antOffset = value; }
		}

		private string m_antSerialNumber = "";
		[LocalizedCategory("strCat3AntennaSettings"), LocalizedDisplayName(ResourceStrings.AntennaSN)]
		public string antSerialNumber
		{
			get { return m_antSerialNumber; }
			set { m_antSerialNumber = value; }
		}

		private string m_antDisplayName = "";
		[LocalizedCategory("strCat3AntennaSettings"), LocalizedDisplayName(ResourceStrings.AntHeaderName)]
		public string antDisplayName
		{
			get { return m_antDisplayName; }
			set { m_antDisplayName = value; }
		}

		private bool m_antInitiallyMoving = false;
		[LocalizedCategory("strCat3AntennaSettings"), LocalizedDisplayName(ResourceStrings.AntInitialMoving), TypeConverter(typeof(rinexBooleanConverter))]
		public bool antInitiallyMoving
		{
			get { return m_antInitiallyMoving; }
			set { m_antInitiallyMoving = value; }
		}

		private string m_rcvrType = "";
		[LocalizedCategory("strCat4ReceiverSettings"), LocalizedDisplayName(ResourceStrings.ReceiverType)]
		public string rcvrType
		{
			get { return m_rcvrType; }
			set { m_rcvrType = value; }
		}

		private string m_rcvrSerialNumber = "";
		[LocalizedCategory("strCat4ReceiverSettings"), LocalizedDisplayName(ResourceStrings.ReceiverSN)]
		public string rcvrSerialNumber
		{
			get { return m_rcvrSerialNumber; }
			set { m_rcvrSerialNumber = value; }
		}

		private string m_rcvrVersion = "";
		[LocalizedCategory("strCat4ReceiverSettings"), LocalizedDisplayName(ResourceStrings.ReceiverVersion)]
		public string rcvrVersion
		{
			get { return m_rcvrVersion; }
			set { m_rcvrVersion = value; }
		}

		private string m_rcvrDisplayName = "";
		[LocalizedCategory("strCat4ReceiverSettings"), LocalizedDisplayName(ResourceStrings.ReceiverName)]
		public string rcvrDisplayName
		{
			get { return m_rcvrDisplayName; }
			set { m_rcvrDisplayName = value; }
		}

		private bool m_logDoppler = false;
		[LocalizedCategory("strCat5ConversionControlSettings"), LocalizedDisplayName(ResourceStrings.LogDoppler), TypeConverter(typeof(rinexBooleanConverter))]
		public bool logDoppler
		{
			get { return m_logDoppler; }
			set { m_logDoppler = value; }
		}

		private bool m_logSNR = false;
		[LocalizedCategory("strCat5ConversionControlSettings"), LocalizedDisplayName(ResourceStrings.LogSNR), TypeConverter(typeof(rinexBooleanConverter))]
		public bool logSNR
		{
			get { return m_logSNR; }
			set { m_logSNR = value; }
		}

		private bool m_logClockOffset = false;
		[LocalizedCategory("strCat5ConversionControlSettings"), LocalizedDisplayName(ResourceStrings.LogClockOffset), TypeConverter(typeof(rinexBooleanConverter))]
		public bool logClockOffset
		{
			get { return m_logClockOffset; }
			set { m_logClockOffset = value; }
		}

		private bool m_logContinuousClock = false;
		[LocalizedCategory("strCat5ConversionControlSettings"), LocalizedDisplayName(ResourceStrings.LogContinClock), TypeConverter(typeof(rinexBooleanConverter))]
		public bool logContinuousClock
		{
			get { return m_logContinuousClock; }
			set { m_logContinuousClock = value; }
		}

		private bool m_stripGPS = false;
		[LocalizedCategory("strCat5ConversionControlSettings"), LocalizedDisplayName(ResourceStrings.stripGPS), TypeConverter(typeof(rinexBooleanConverter))]
		public bool stripGPS
		{
			get { return m_stripGPS; }
			set { m_stripGPS = value; }
		}

		private bool m_stripGlonass = false;
		[LocalizedCategory("strCat5ConversionControlSettings"), LocalizedDisplayName(ResourceStrings.stripGlonass), TypeConverter(typeof(rinexBooleanConverter))]
		public bool stripGlonass
		{
			get { return m_stripGlonass; }
			set { m_stripGlonass = value; }
		}

		private bool m_stripGalileo = false;
		[LocalizedCategory("strCat5ConversionControlSettings"), LocalizedDisplayName(ResourceStrings.stripGalileo), TypeConverter(typeof(rinexBooleanConverter))]
		public bool stripGalileo
		{
			get { return m_stripGalileo; }
			set { m_stripGalileo = value; }
		}

		private bool m_stripBeidou = false;
		[LocalizedCategory("strCat5ConversionControlSettings"), LocalizedDisplayName(ResourceStrings.stripBeidou), TypeConverter(typeof(rinexBooleanConverter))]
		public bool stripBeidou
		{
			get { return m_stripBeidou; }
			set { m_stripBeidou = value; }
		}

		private bool m_stripQZSS = false;
		[LocalizedCategory("strCat5ConversionControlSettings"), LocalizedDisplayName(ResourceStrings.stripQZSS), TypeConverter(typeof(rinexBooleanConverter))]
		public bool stripQZSS
		{
			get { return m_stripQZSS; }
			set { m_stripQZSS = value; }
		}

		private bool m_stripIRNSS = false;
		[LocalizedCategory("strCat5ConversionControlSettings"), LocalizedDisplayName(ResourceStrings.stripIRNSS), TypeConverter(typeof(rinexBooleanConverter))]
		public bool stripIRNSS
		{
			get { return m_stripIRNSS; }
			set { m_stripIRNSS = value; }
		}

		private bool m_logOnlyRAIMpassData = false;
		[LocalizedCategory("strCat5ConversionControlSettings"), LocalizedDisplayName(ResourceStrings.LogOnlyRAIMpassData), TypeConverter(typeof(rinexBooleanConverter))]
		public bool logOnlyRAIMpassData
		{
			get { return m_logOnlyRAIMpassData; }
			set { m_logOnlyRAIMpassData = value; }
		}

		private bool m_truncateMarkerNames = false;
		[LocalizedCategory("strCat5ConversionControlSettings"), LocalizedDisplayName(ResourceStrings.TruncMarkerName), TypeConverter(typeof(rinexBooleanConverter))]
		public bool truncateMarkerNames
		{
			get { return m_truncateMarkerNames; }
			set { m_truncateMarkerNames = value; }
		}

		private bool m_suppressKinematicRecs = false;
		[LocalizedCategory("strCat5ConversionControlSettings"), LocalizedDisplayName(ResourceStrings.SuppressKinemaRec), TypeConverter(typeof(rinexBooleanConverter))]
		public bool suppressKinematicRecs
		{
			get { return m_suppressKinematicRecs; }
			set { m_suppressKinematicRecs = value; }
		}
	}
}
