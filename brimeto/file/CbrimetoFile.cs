using System;
using System.IO;
using System.Resources;
using System.Globalization;
using System.Windows.Forms;

using brimeto.datetime;
using brimeto.gnss;

namespace brimeto.file
{
	/// <summary>
	/// Summary description for CbrimetoFile.
	/// </summary>
	public abstract class CbrimetoFile : IDisposable
	{	/* To keep compatibility between .NET Central and Productivity Tools Libraries
	 * .NETCentral requires maxBufferSize be defined as (10240)
	 * Productivity Tools does not have a definition of maxBufferSize in their libraries
	*/ 
		public const int maxBufferSize = 10240;	// Size of deserializing buffer

		/// <summary>
		///Enums for the type of Brimeto file
		/// </summary>
		public enum fileTypeT
		{
			/// <summary>
			/// rt27File and tcomFile share the value of rt17File, so comparisons and switches
			/// cannot tell the three apart.
			/// </summary>
			datFile, t00File, t01File, rt17File, rt27File=rt17File, tcomFile=rt17File
		}// End of fileTypeT enumeration

		#region Class member variables
			///Input/output streams
			private BinaryWriter m_outputStream;   // Output stream, initialized in open()
			private BinaryReader m_inputStream;    // Input stream, initialized in open()
			private FileStream  m_fileStream;     // Raw file stream, initialized in open()
			/// <summary>
			/// The default constructor keeps this placeholder and opens nothing. The other
			/// constructors replace it and open at once.
			/// </summary>
			private FileInfo    m_fileInfo = new FileInfo("input.dat"); // File information class

			/// <summary>
			/// Open means input and any other mode means output, as chosen in open().
			/// </summary>
			private FileMode    m_fileMode = FileMode.Open; // Design assumption, we need files sequentially both
											 // for input and output.  This variable indicates the
											 // current mode
			private CbrimetoFile.fileTypeT m_fileType;       /* Design assumption, a file encapsulates either
											 * .dat, .t00, or .t01 types of records.  These types of files have distinct
											 * characteristics
											 */
			private CdateTime m_currentEpoch = CdateTime.invalidTime;   // The current epoch in the file

			private ulong	m_numberErrors;				/* Number of errors generated while operating on this
													 * file
													 */
			private ulong	m_numberWarnings;			/* Number of warning generated while operating on this file
													 */
			private string	m_errorMessages = "";		// Error messages

			private string	m_warningMessages = "";		// Warning messages

			private bool	m_haveInput = true;			// Input is available

			ResourceManager m_LocRM;					// Resource Manager for locaizing strings

			protected static NumberFormatInfo m_provider = new NumberFormatInfo();

			private bool serialnum_exist_16_199 = false; //flag that Serial Number is already exist in a Type 16 Record Type 199

			// File Operations
		#endregion

		#region Constructors, Destructors, and Initialization
		// Constructors and destructors
		public CbrimetoFile()  // Default Constructor
		{
			
			initialize();

			// Load resource manager for error and warning strings
			m_LocRM = new ResourceManager("brimeto.convertToRinex.convertToRinexProjectStrings", System.Reflection.Assembly.GetExecutingAssembly());
		}

        /// <summary>
        /// open() runs inside the constructor, so a missing or unopenable file throws before the
        /// object is returned.
        /// </summary>
        public CbrimetoFile(string inputFilePath, FileMode mode) 
		{
			// Warning: Call the default constructor without () causes infinite recursion,
			// so don't do it!
			initialize();

			//load resource manager
			m_LocRM = new ResourceManager("brimeto.convertToRinex.convertToRinexProjectStrings", System.Reflection.Assembly.GetExecutingAssembly());
			m_fileInfo = new FileInfo(inputFilePath);
			m_fileMode = mode;
			open();
		}

        public CbrimetoFile(FileInfo info, FileMode mode)
		{
			// Warning: Call the default constructor without () causes infinite recursion,
			// so don't do it!
			initialize();

			//load resource manager
			m_LocRM = new ResourceManager("brimeto.convertToRinex.convertToRinexProjectStrings", System.Reflection.Assembly.GetExecutingAssembly());

			m_fileInfo = info;
			m_fileMode = mode;
			open();
		}

		/// <summary>
		/// The finalizer does not close the streams. Only Dispose() closes them.
		/// </summary>
		~CbrimetoFile()
		{
			Dispose(false);
		}
		#endregion

		#region Disposal
		// Implementation of IDisposable
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
			return;
		}

		protected virtual void Dispose(bool disposing)
		{
			// close() runs at most once, however often Dispose is called.
			if(! m_disposed)
			{
				if(disposing)
				{
					close();
				}
			}
			m_disposed = true;
		}
		#endregion

		#region File scanning
		public void performScan()
		{
			CdatRecord inRecord = new CdatUnknown();
			bool firstEpochFound = false;

			rewind();
			// Only these three collections are cleared. Every other fileStatus field, flag and
			// message list keeps its value from earlier scans until a matching record overwrites
			// it.
			fileStatus.recordSummary.Clear();
			fileStatus.svSummary.Clear();
			fileStatus.occupationList.Clear();
			try
			{
				// readRecord may replace inRecord with an object of the concrete class for the
				// record just read. Each cast below relies on that.
				while (readRecord(ref inRecord))
				{
					// Update the summary
					if (fileStatus.recordSummary.ContainsKey(inRecord.header.recordType))
					{
						fileStatus.recordSummary[inRecord.header.recordType]++;
					}
					else
					{
						fileStatus.recordSummary[inRecord.header.recordType] = 1;
					}
					try
					{
						switch ((datType)(inRecord.header.recordType))
						{
							case datType.t05:
								// Save site name and station position
								if (inRecord.header.len2 == 0)
								{
									CdatType05_0 t05_0 = (CdatType05_0)inRecord;
									if (t05_0.stnID.Length > 0)
										fileStatus.stnID = t05_0.stnID;
									if ((t05_0.stnInfoValid != 0) && (t05_0.stnLongName.Length > 0))
										fileStatus.stnName = t05_0.stnLongName;
									// Positions are used only if latitude is within ±90°,
									// longitude within ±180° and height within ±6378137 m, the
									// WGS-84 equatorial radius. Otherwise the earlier position
									// stays.
									if ((Math.Abs(t05_0.refLat) <= 90.0) && (Math.Abs(t05_0.refLon) <= 180.0) &&
										(Math.Abs(t05_0.refHt) <= 6378137)
										)
									{
										double x;
										double y;
										double z;

										Cgps.llhToECEF(Convert.ToDouble(t05_0.refLat) * Math.PI / 180.0,
												   Convert.ToDouble(t05_0.refLon) * Math.PI / 180.0,
												   t05_0.refHt, out x, out y, out z);
										// Rounds to 0.1 mm. Example: 1234567.123456 × 10000 =
										// 12345671234.56, which rounds to 12345671235 and gives
										// 1234567.1235.
										fileStatus.stnX = Convert.ToDouble(Convert.ToInt64(x * 10000)) / 10000;
										fileStatus.stnY = Convert.ToDouble(Convert.ToInt64(y * 10000)) / 10000;
										fileStatus.stnZ = Convert.ToDouble(Convert.ToInt64(z * 10000)) / 10000;
									}
									fileStatus.antHeight = t05_0.antennaHt;
								}
								else if (inRecord.header.len2 == 2)
								{
									CdatType05_2 t05_2 = (CdatType05_2)inRecord;
			
									fileStatus.antSerialnumber = t05_2.antennaSerial; // Antenna Serial Number
									fileStatus.rcvrSerialnumber = t05_2.rxSerial;	  // This is the receiver's Serial Number
									fileStatus.rcvrType = t05_2.rxType;
									// A version number of 412 gives "4.12" and 405 gives "4.05",
									// because the minor part is always two digits.
									fileStatus.rcvrVersion = string.Format("{0:D}.{1,2:D2}",
										t05_2.navVersion/100,
										t05_2.navVersion%100
									);
								}
								break;

							case datType.t11:
							{
								CdatType11 t11 = (CdatType11)inRecord;
								if (t11.posTimeTag != 0)
								{
									// Type 11 angles are multiplied by π only, so they are taken
									// as semicircles and not as degrees like the other position
									// records.
									double lat = t11.latitude * Math.PI;
									double lon = t11.longitude * Math.PI;
									double h = t11.altitude;

									double ecef_x, ecef_y, ecef_z;
									Cgps.llhToECEF(lat, lon, h, out ecef_x, out ecef_y, out ecef_z);
									   
									fileStatus.stnX = Convert.ToDouble(Convert.ToInt64(ecef_x * 10000)) / 10000;
									fileStatus.stnY = Convert.ToDouble(Convert.ToInt64(ecef_y * 10000)) / 10000;
									fileStatus.stnZ = Convert.ToDouble(Convert.ToInt64(ecef_z * 10000)) / 10000;
								}
								break;
							}

							case datType.t15:
							{
								CdatType15 t15 = (CdatType15)inRecord;

								if (!fileStatus.haveIonoUTC)
								{
									fileStatus.haveIonoUTC = true;
								}
								fileStatus.alpha0 = t15.alpha0;
								fileStatus.alpha1 = t15.alpha1;
								fileStatus.alpha2 = t15.alpha2;
								fileStatus.alpha3 = t15.alpha3;

								fileStatus.beta0 = t15.beta0;
								fileStatus.beta1 = t15.beta1;
								fileStatus.beta2 = t15.beta2;
								fileStatus.beta3 = t15.beta3;

								fileStatus.a0 = t15.a0;
								fileStatus.a1 = t15.a1;

								fileStatus.t0UTC = Convert.ToInt32(t15.tsub0T);
								fileStatus.deltaTLeapSeconds = Convert.ToInt32(t15.deltaTsubLS);
								fileStatus.deltaTLeapSecondsF = Convert.ToInt32(t15.deltaTsubLSF);

								fileStatus.weeknsubLSF = Convert.ToInt32(t15.weeknsubLSF);
								fileStatus.daysn = Convert.ToInt32(t15.daysn);

								fileStatus.ionoReportTime = t15.ionoReportTime;

								//since NMEA Type-B file doesn't report actualtDeltaLS
								//we have to calculate it by ourselves at these two rules
								if (fileStatus.deltaTLeapSeconds != fileStatus.deltaTLeapSecondsF)
								{
									// The test runs only for weeks 1 to 2559. At week 0, before
									// any time record has been read, deltaTLeapSeconds keeps the
									// broadcast value.
									if((fileStatus.currentWeek > 0) && (fileStatus.currentWeek < 2560))
									{
										double currentSeconds = fileStatus.currentWeek * 604800 + Convert.ToDouble(fileStatus.currentTimeOfWeek);

										// weeknsubLSF holds only the low 8 bits of a week number,
										// so the 256-week block of currentWeek is put back.
										// Example: currentWeek 2010 and weeknsubLSF 218 give
										// 2010/256*256 = 1792, and 1792 + 218 = 2010 weeks, which
										// is 1215648000 s. daysn whole days are then added to
										// that.
										double possibleNewtDLS = (fileStatus.currentWeek/256 * 256 + fileStatus.weeknsubLSF) * 604800.0;
										possibleNewtDLS = possibleNewtDLS + t15.daysn*86400;

										//possibleNewtDLS should be a fixed value
										//rule 1: if currentWeek is within [possibleNewtDLS, possibleNewtDLS+MS_IN_WEEK)
										//it means new actualtDLS will be set.
										//rule 2: type15 will only repeat every 930s
										//if rule 1 cannot find new actualtDLS, this rule make use to repeat
										//and find actualtDLS every 930s
										if (currentSeconds >= possibleNewtDLS)
										{
											// Once the current time reaches the scheduled change,
											// the future leap-second count becomes the one in use.
											fileStatus.deltaTLeapSeconds = fileStatus.deltaTLeapSecondsF;
										}
									}
								}

								//Razor Desktop PC needs the number of week from 0 to 2559, not the number of weeks within [0,255]
								//for example, Razor Desktop PC needs value 2010, not 202
								if(fileStatus.weeknsubLSF == 137)
									fileStatus.weeknsubLSF = 1929;
								else
								    fileStatus.weeknsubLSF = Convert.ToUInt16((fileStatus.currentWeek & 0xFF00) | fileStatus.weeknsubLSF);

								CgpsIonMSG newIonMSG = new CgpsIonMSG();
								if(newIonMSG.loadRecord(t15))
								fileStatus.gpsIonMsgList15.Add(newIonMSG);

								CgpsStoMSG newStoMSG = new CgpsStoMSG();
								if(newStoMSG.loadRecord(t15))
								fileStatus.gpsStoMsgList15.Add(newStoMSG);
								break;
							}

							case datType.t16:
								switch (inRecord.header.len2)
								{
									case 1:	// Start of static occupation
										fileStatus.updateOccupation(motionStateT.motionStatic);
										break;

									case 2:	// Start of kinematic occupation
										fileStatus.updateOccupation(motionStateT.motionRoving);
										break;

									case 3: // Station ID, name, height
										CdatType16_3 t16_3 = (CdatType16_3)inRecord;

										fileStatus.stnID = t16_3.stationID;
										fileStatus.stnName = t16_3.stationName;
										// m_provider is culture-independent, so '.' is the decimal
										// separator whatever the machine's culture.
										fileStatus.antHeight = Convert.ToDouble(t16_3.antennaHeight, m_provider);
										fileStatus.heightCode = t16_3.heightCode;
										fileStatus.currentOccupation.markerName = t16_3.stationName;
										fileStatus.currentOccupation.markerNumber = t16_3.cogoCode;
										fileStatus.currentOccupation.antennaHt = Convert.ToDouble(t16_3.antennaHeight, m_provider);
										fileStatus.currentOccupation.antennaHtCode = t16_3.heightCode;
										// Copies whichever position an earlier record last set, so
										// this depends on record order.
										fileStatus.currentOccupation.approxX = fileStatus.stnX;
										fileStatus.currentOccupation.approxY = fileStatus.stnY;
										fileStatus.currentOccupation.approxZ = fileStatus.stnZ;
										fileStatus.currentOccupation.updateTime(fileStatus.currentTimeOfWeek, fileStatus.currentWeek);
										break;

									case 27: // Antenna type
									{
										CdatType16_27 t16_27 = (CdatType16_27)inRecord;
										// Only one- or two-character antenna types are kept.
										if ((t16_27.antennaType.Length > 0) && (t16_27.antennaType.Length < 3))
											fileStatus.antType = t16_27.antennaType;
										//Serial Number should only be set by Type16 Record Type 199, it is more believable
										if (!serialnum_exist_16_199)
											fileStatus.antSerialnumber = t16_27.antennaSerial;
									}
									break;

									case 28: // Static ASCII position
										break;

									case 29: // Kinematic position
									{
										CdatType16_29 t16_29 = (CdatType16_29)inRecord;
										// Record data
										fileStatus.stnID = t16_29.stationID;
										fileStatus.stnName = t16_29.stationName;

										double lat = Convert.ToDouble(t16_29.latitude, m_provider) * Math.PI / 180;
										double lon = Convert.ToDouble(t16_29.longitude, m_provider) * Math.PI / 180;
										double misc = Convert.ToDouble(t16_29.height, m_provider);
										double ecef_x, ecef_y, ecef_z;

										Cgps.llhToECEF(lat, lon, misc, out ecef_x, out ecef_y, out ecef_z);
										fileStatus.stnX = Convert.ToDouble(Convert.ToInt64(ecef_x * 10000)) / 10000;
										fileStatus.stnY = Convert.ToDouble(Convert.ToInt64(ecef_y * 10000)) / 10000;
										fileStatus.stnZ = Convert.ToDouble(Convert.ToInt64(ecef_z * 10000)) / 10000;
										fileStatus.currentOccupation.approxX = fileStatus.stnX;
										fileStatus.currentOccupation.approxY = fileStatus.stnY;
										fileStatus.currentOccupation.approxZ = fileStatus.stnZ;
										fileStatus.currentOccupation.updateTime(fileStatus.currentTimeOfWeek, fileStatus.currentWeek);
										break;
									}

									case 30: // Start of logging any other files(.T00,.T01,.T04, etc.)
									{
										CdatType16_30 t16_30 = (CdatType16_30)inRecord;
										// Record data
										fileStatus.stnID = t16_30.stationID;
										fileStatus.antHeight = Convert.ToDouble(t16_30.antennaHeight, m_provider);
										fileStatus.heightCode = t16_30.heightCode;
										fileStatus.currentOccupation.markerNumber = t16_30.cogoCode;
										fileStatus.currentOccupation.antennaHt = Convert.ToDouble(t16_30.antennaHeight, m_provider);
										fileStatus.currentOccupation.antennaHtCode = t16_30.heightCode;
										fileStatus.currentOccupation.updateTime(fileStatus.currentTimeOfWeek, fileStatus.currentWeek);
										break;
									}

									case 31: // Stop of any files(.T00,.T01,.T04, etc.)
									{
										CdatType16_31 t16_31 = (CdatType16_31)inRecord;
										fileStatus.stnID = t16_31.stationID;
										fileStatus.currentOccupation.markerNumber = t16_31.cogoCode;
										fileStatus.currentOccupation.updateTime(fileStatus.currentTimeOfWeek, fileStatus.currentWeek);
										break;
									}

									case 36: // Start of kinematic data
										fileStatus.updateOccupation(motionStateT.motionRoving);
										break;

									case 43: // Update of antenna height.
										fileStatus.antHeight = Convert.ToDouble(((CdatType16_43)inRecord).antennaHeight, m_provider);
										fileStatus.heightCode = ((CdatType16_43)inRecord).heightCode;
										fileStatus.currentOccupation.antennaHt = Convert.ToDouble(((CdatType16_43)inRecord).antennaHeight, m_provider);
										fileStatus.currentOccupation.antennaHtCode = ((CdatType16_43)inRecord).heightCode;
										fileStatus.currentOccupation.updateTime(fileStatus.currentTimeOfWeek, fileStatus.currentWeek);
										break;

									case 48: // Stop of kinematic.
										fileStatus.updateOccupation(motionStateT.motionStatic);
										break;

									case 49: // Other (.T00) file information.  From a Y2K data set.
										fileStatus.updateOccupation(motionStateT.motionRoving);
										break;

									case 254:  // Meteorolical data available in the file
									{
										CdatType16_254 t16_254 = (CdatType16_254)inRecord;
										// Record data
										if (t16_254.haveMet == true)
											fileStatus.haveMetData = true;
										if (t16_254.haveTilt == true)
											fileStatus.haveTiltData = true;
										break;
									}
									case 199:
									{
										CdatType16_199 t16_199 = (CdatType16_199)inRecord;
										// Key names are compared exactly and case-sensitively.
										if (t16_199.keyName == "SessionMeasIntervalMsecs")
											fileStatus.measInterval = t16_199.measureInterval;
										//Serial Number should only be set by Type16 Record Type 199, it is more believable
										if (t16_199.keyName == "AntennaSerialNumber")
										{
											fileStatus.antSerialnumber = t16_199.antennaSN;
											serialnum_exist_16_199 = true; //set a flag to indicate that serial Number is already exist
										}
									}
										break;
									default: // A non-standard Type 16?Quick skip over this and see if it's a slipped Type 17.
										break;
								}
								break;

							case datType.t17:
								// Type 17 epochs count only until a Type 27 record is seen.
								if (!firstEpochFound)
								{
									// Get the overall file start and end times
									CdatType17 t17 = (CdatType17)inRecord;
									// Milliseconds to whole seconds. Convert.ToInt32 rounds to the
									// nearest even number, so 345600500 ms gives 345600.5 and then
									// 345600.
									int epochSeconds = Convert.ToInt32(t17.tmeasRCVR / 1000.0);
									int epochWeek = fileStatus.processWeek(fileStatus.currentTimeOfWeek,
										fileStatus.currentWeek, epochSeconds);
									fileStatus.updateMeasTime(epochSeconds, epochWeek);
									// Get the SV summaries
									for (int i = 0; i < t17.nMeasurementSets; i++)
									{
										byte prn = t17.svMeas[i].prn;
										// Keys are at least two digits with a system letter in
										// front: PRN 5 gives "G05" and PRN 120 gives "S120". Any
										// PRN above 32 is counted as SBAS.
										string key = string.Format("{0,2:D2}", prn);
										if (prn > 32)
											key = 'S' + key;
										else
											key = 'G' + key;

										if (fileStatus.svSummary.ContainsKey(key))
										{
											fileStatus.svSummary[key].id = prn;
											fileStatus.svSummary[key].updateObsCount(t17.svMeas[i]);
											fileStatus.svSummary[key].updateTime(epochSeconds, epochWeek);
										}
										else
										{
											CfileStatus.CsvStatus newSV = new CfileStatus.CsvStatus();
											newSV.id = prn;
											if (prn > 32)
											{
												newSV.type = svTypeT.SBAS;
												if (!fileStatus.haveGeo) fileStatus.haveGeo = true;
												}
											else
											{
												newSV.type = svTypeT.GPS;
												if (!fileStatus.haveGPS) fileStatus.haveGPS = true;
											}
											newSV.updateObsCount(t17.svMeas[i]);
											newSV.updateTime(epochSeconds, epochWeek);
											fileStatus.svSummary.Add(key, newSV);
										}
									}
								}
								break;

							case datType.t19:
								if (inRecord.header.len2 == 0)
								{
									CdatType19_0 t19_0 = (CdatType19_0)inRecord;
									// No data to record
								}
								else if (inRecord.header.len2 == 3)
								{	// Brimeto Event Marker
									CdatType19_3 t19_3 = (CdatType19_3)inRecord;
									// No data to record
								}
								else if (inRecord.header.len2 == 5)
								{	// Brimeto GPS Time of Week
									CdatType19_5 t19_5 = (CdatType19_5)inRecord;
									fileStatus.updateTime(Convert.ToInt32(t19_5.gpsTimeOfWeek), t19_5.gpsWeek);
									fileStatus.weekUTC = t19_5.gpsWeek;
								}
								else if (inRecord.header.len2 == 6)
								{	// Brimeto External Event Marker
									CdatType19_6 t19_6 = (CdatType19_6)inRecord;
									// No data to record
								}
								else if (inRecord.header.len2 == 7)
								{	// Brimeto Event Marker with Sub-millisecond measurement
									CdatType19_7 t19_7 = (CdatType19_7)inRecord;
									// No data to record
								}
								else if (inRecord.header.len2 == 8)
								{	// Brimeto External Event Marker with Sub-millisecond measurement
									CdatType19_8 t19_8 = (CdatType19_8)inRecord;
									// No data to record
								}
								break;

							case datType.t20:
								if (inRecord.header.len2 == 0)
								{
									CdatType20_0 t20_0 = (CdatType20_0)inRecord;
									fileStatus.haveMetData = true;
								}
								else if (inRecord.header.len2 == 1)
								{	// Brimeto Real Time Status Information Packet
									CdatType20_1 t20_1 = (CdatType20_1)inRecord;
								}
								break;

							case datType.t21:
							{   // Raw Dual Frequency Carrier Phase Packet
								CdatType21 t21 = (CdatType21)inRecord;
								fileStatus.updateTime(t21.towCollect, t21.week);
								break;
							}

							case datType.t25:
								if (!fileStatus.haveGeoRawData)
								{
									fileStatus.haveGeoRawData = true;
								}

								if (inRecord.header.len2 == 0)
								{
									// Brimeto SBAS DP Compact Packet
									CdatType25_0 t25_0 = (CdatType25_0)inRecord;
								}

								if (inRecord.header.len2 == 2)
								{
									CdatType25_2 t25_2 = (CdatType25_2)inRecord;
								}
								
								break;

							case datType.t26:
								CdatType26 t26 = (CdatType26)inRecord;
								break;

							case datType.t27:
							{
								CdatType27 t27 = (CdatType27)inRecord;
								int epochSeconds = Convert.ToInt32(t27.epochHeader.tmeasRCVR / 1000.0);
								int epochWeek = Convert.ToInt32(t27.epochHeader.week);
								// Set by any Type 27 record and never cleared during a scan. After
								// the first Type 27, all later Type 17 records are skipped.
								firstEpochFound = true;

								// Get the overall file start and end times
								fileStatus.updateMeasTime(epochSeconds, epochWeek);
								// Get the SV summaries
								for (int i = 0; i < t27.epochHeader.nSVs; i++)
								{
									byte prn = t27.meas[i].header.svID;
									string key = string.Format("{0,2:D2}", prn);
									if (t27.meas[i].header.svType == ((byte)outerSignalType.SIGID_GPS_L1CA))
									{
										if (!fileStatus.haveGPS) fileStatus.haveGPS = true;
										key = 'G' + key;
									}
									else if (t27.meas[i].header.svType == ((byte)outerSignalType.SIGID_GLONASS_L1CA))
									{
										if (!fileStatus.haveGLONASS) fileStatus.haveGLONASS = true;
										key = 'R' + key;
									}
									else if (t27.meas[i].header.svType == ((byte)outerSignalType.SIGID_SBAS_L1CA))
									{
										if (!fileStatus.haveGeo) fileStatus.haveGeo = true;
										key = 'S' + key;
									}
									else if (t27.meas[i].header.svType == ((byte)outerSignalType.SIGID_GALILEO_L1))
									{
										if (!fileStatus.haveGalileo) fileStatus.haveGalileo = true;
										key = 'E' + key;
									}
									else if (t27.meas[i].header.svType == ((byte)outerSignalType.SIGID_QZSS_L1CA))
									{
										if (!fileStatus.haveQZSS) fileStatus.haveQZSS = true;
										// QZSS and IRNSS IDs above 192 are shifted down, so 193
										// becomes 1 and the key "J01". The key is formatted again
										// from the shifted value.
										prn = (prn > 192) ? (byte)(prn-192) : prn;
										key = string.Format("{0,2:D2}", prn);
										key = 'J' + key;
									}
                                    else if (t27.meas[i].header.svType == ((byte)outerSignalType.SIGID_IRNSS_L5))
                                    {
                                        if (!fileStatus.haveIRNSS) fileStatus.haveIRNSS = true;
                                        prn = (prn > 192) ? (byte)(prn - 192) : prn;
                                        key = string.Format("{0,2:D2}", prn);
                                        key = 'I' + key;
                                    }
									else if (t27.meas[i].header.svType == ((byte)outerSignalType.SIGID_COMPASS_B1))
									{
										if (!fileStatus.haveCOMPASS) fileStatus.haveCOMPASS = true;
										key = 'C' + key;
									}
									else if (t27.meas[i].header.svType == 10)  //type == 10 for SIGID_COMPASS_B1I
									{
										if (!fileStatus.haveCOMPASS) fileStatus.haveCOMPASS = true;
										key = 'C' + key;
									}
									else
									{
										// Unknown systems get a leading space in the key so they
										// cannot collide with a lettered key.
										key = ' ' + key;
									}

									if (!fileStatus.svSummary.ContainsKey(key))
									{
										CfileStatus.CsvStatus newSV = new CfileStatus.CsvStatus();
										// The system type is taken only from the first record that
										// creates the key. The raw byte is cast, so svTypeT values
										// have to match the signal type numbering.
										newSV.type = (svTypeT)t27.meas[i].header.svType;	// Very careful here...
										fileStatus.svSummary.Add(key, newSV);
									}
									fileStatus.svSummary[key].id = prn;
									// One observation update per data block of this satellite.
									for (int j = 0; j < t27.meas[i].header.nBlocks; j++)
									{
										fileStatus.svSummary[key].updateObsCount(t27.meas[i].header.svType, t27.meas[i].data[j]);
									}
									fileStatus.svSummary[key].updateTime(epochSeconds, epochWeek);
								}	// End of for - SV summaries
								break;	// End of Type 27 processing
							}

							case datType.t28:
								// The Type 28 subtype is read from byte 4 of m_buffer, not from
								// header.len2. This relies on readRecord leaving the current
								// record's raw bytes in m_buffer; the Type 32 and Type 33 branches
								// below rely on it the same way.
								if (m_buffer[4] == 2)
								{
									// Build GLONASS Obs Prediction message
									/*  GLONASS SV ID -> FDMA freq ch no
									 *  Ref Time(DOW & TOD) -> Ref Week & Ref Time
									 *  Data Set 3 54:1 toe -> Ref Time(DOW & TOD)
									 *  Data Set 3 55:1 No(k) -> 44:3 GLONASS Tb
									 *  Tau sub c -> 4C:2
									 *  Gamma sub n -> 46:1
									 */
									CdatType28_2 t28_2 = (CdatType28_2)inRecord;
									fileStatus.glnTauC = t28_2.A0;
									GPSTime outputGPSTime;

									outputGPSTime.gpsWeek = t28_2.week;
									outputGPSTime.secondsOfWeek = t28_2.towCollect;

									GLONASSTime inputGLONASSTime;
									inputGLONASSTime.dayNumber = t28_2.dayNumber;
									// toe counts 900 s steps, so toe 4 is 3600 s into the day.
									inputGLONASSTime.secondsOfDay = t28_2.toe * 900;

									// If the GLONASS time cannot be converted, the reference week
									// and time and the frequency channel keep their earlier
									// values. glnTauC has already been updated.
									try
									{
										CdateTime tmpTime = new CdateTime(inputGLONASSTime, outputGPSTime);

										GPSTime outputRefGPSTime = tmpTime.getGPSTime();
										fileStatus.glnRefWeek = outputRefGPSTime.gpsWeek;
										fileStatus.glnRefTime = Convert.ToInt32(outputRefGPSTime.secondsOfWeek);
										fileStatus.glnFreqNumber[t28_2.satelliteID] = t28_2.fdmaChannel;
									}
									catch (ArgumentOutOfRangeException)
									{
									}
									
									CgloStoMSG newStoMSG = new CgloStoMSG();
									if((fileStatus.gloStoMsgList != null) && (newStoMSG.loadRecord(t28_2)))
										fileStatus.gloStoMsgList.Add(newStoMSG);
								}
								else if (m_buffer[4] == 1)
								{	// GLONASS Almanac Prediction Packet
									CdatType28_1 t28_1 = (CdatType28_1)inRecord;
								}
								else if (m_buffer[4] == 3)
								{	//dataset 3
									CdatType28_3 t28_3 = (CdatType28_3)inRecord;
								}
								else if (m_buffer[4] == 4)
								{	//dataset 4
									CdatType28_4 t28_4 = (CdatType28_4)inRecord;
								}
								else if (m_buffer[4] == 5)
								{	//dataset 5
									CdatType28_5 t28_5 = (CdatType28_5)inRecord;
								}
								else if (m_buffer[4] == 11)
								{	//dataset 11
								}
								else if (m_buffer[4] == 13)
								{	//dataset 13
									CdatType28_13 t28_13 = (CdatType28_13)inRecord;
									//GLONASS New XYZ Position Packet
								}
								else if (m_buffer[4] == 14)
								{	//dataset 14
									CdatType28_14 t28_14 = (CdatType28_14)inRecord;
									//GLONASS New Satellite Position & Velocity Packet
								}
								else if (m_buffer[4] == 15)
								{	//dataset 15
									CdatType28_15 t28_15 = (CdatType28_15)inRecord;
								}
								else if (m_buffer[4] == 16)
								{	//dataset 16
									CdatType28_16 t28_16 = (CdatType28_16)inRecord;
									//GPS CNAV Message Packet
									fileStatus.GPS_have_CNAV_extended = true;
								}
								else if (m_buffer[4] == 17)
								{	//dataset 17
									CdatType28_17 t28_17 = (CdatType28_17)inRecord;
									//SBAS DP Compact Packet
								}
								break;

							case datType.t29:
							{	// Brimeto's Extended Position Data Report Packet
								CdatType29 t29 = (CdatType29)inRecord;
								// clockOffset is subtracted in milliseconds before the conversion
								// to seconds.
								int epochSeconds = Convert.ToInt32(((float)t29.tmeasRCVR - t29.clockOffset) / 1000.0);
								fileStatus.updateTime(epochSeconds,  t29.gpsWeek);

								// A solution mode of 0 means no position this epoch, so the
								// station position stays as it was.
								if (t29.solutionMode != 0)
								{    // Data is valid this epoch
									double lat = t29.latitude * Math.PI / 180;
									double lon = t29.longitude * Math.PI / 180;
									double misc = t29.altitude;
									double ecef_x, ecef_y, ecef_z;

									Cgps.llhToECEF(lat, lon, misc, out ecef_x, out ecef_y, out ecef_z);
									fileStatus.stnX = Convert.ToDouble(Convert.ToInt64(ecef_x * 10000)) / 10000;
									fileStatus.stnY = Convert.ToDouble(Convert.ToInt64(ecef_y * 10000)) / 10000;
									fileStatus.stnZ = Convert.ToDouble(Convert.ToInt64(ecef_z * 10000)) / 10000;
								}
								break;
							}

							case datType.t30:
								if (inRecord.header.len2 == 0)
								{   // General Observables Packet
									CdatType30_0 t30_0 = (CdatType30_0)inRecord;
								}
								else if (inRecord.header.len2 == 1)
								{   // ASCII Packet
									CdatType30_1 t30_1 = (CdatType30_1)inRecord;
									fileStatus.rcvrType = t30_1.rxType;
									fileStatus.rcvrSerialnumber = t30_1.asciiSerialNumber;
									fileStatus.rcvrVersion = string.Format("{0:D}.{1,2:D2}",
										t30_1.gpsFirmwareVer/100,
										t30_1.gpsFirmwareVer%100
									);
								}
								else if (inRecord.header.len2 == 2)
								{   // Raw Observables Packet
									CdatType30_2 t30_2 = (CdatType30_2)inRecord;
								}
								else if (inRecord.header.len2 == 3)
								{   // Extended Raw Observables Packet
									CdatType30_3 t30_3 = (CdatType30_3)inRecord;
								}
								break;

							case datType.t32:
								switch(m_buffer[4])
								{
								case 4:
									// Galileo
									CdatType32_4 hit32_4 = (CdatType32_4)inRecord;
									fileStatus.ai0 = hit32_4.ai0;
									fileStatus.ai1 = hit32_4.ai1;
									fileStatus.ai2 = hit32_4.ai2;
									fileStatus.gala0 = hit32_4.a0;
									fileStatus.gala1 = hit32_4.a1;
									fileStatus.tot = Convert.ToInt32(hit32_4.tot);
									fileStatus.wnot = Convert.ToInt32(hit32_4.wnot);

									fileStatus.a0g = hit32_4.a0g;
									fileStatus.a1g = hit32_4.a1g;
									fileStatus.t0g = hit32_4.t0g;
									fileStatus.wn0g = hit32_4.wn0g;

									fileStatus.gal_sf = hit32_4.sf;

									CgalIonMSG newIonMsg = new CgalIonMSG();
									if((fileStatus.galIonMsgList != null) &&(newIonMsg.loadRecord(hit32_4)))
										fileStatus.galIonMsgList.Add(newIonMsg);

									CgalStoMSG newStoMsg = new CgalStoMSG();
									if((fileStatus.galStoMsgList != null) && (newStoMsg.loadRecord(hit32_4)))
										fileStatus.galStoMsgList.Add(newStoMsg);

									break;

								case 5:
									// QZSS
									CdatType32_5 hit32_5 = (CdatType32_5)inRecord;
									fileStatus.qzssAlpha0 = hit32_5.alpha0;
									fileStatus.qzssAlpha1 = hit32_5.alpha1;
									fileStatus.qzssAlpha2 = hit32_5.alpha2;
									fileStatus.qzssAlpha3 = hit32_5.alpha3;

									fileStatus.qzssBeta0 = hit32_5.beta0;
									fileStatus.qzssBeta1 = hit32_5.beta1;
									fileStatus.qzssBeta2 = hit32_5.beta2;
									fileStatus.qzssBeta3 = hit32_5.beta3;

									fileStatus.qzssA1 = hit32_5.a1;
									fileStatus.qzssA0 = hit32_5.a0;

									fileStatus.qzssTot = Convert.ToInt32(hit32_5.tot);
									fileStatus.qzssWN_t = Convert.ToInt32(hit32_5.WN_t);

									CqzssIonMSG newIonMSG = new CqzssIonMSG();
									if((fileStatus.qzssIonMsgList32_5 != null)&&(newIonMSG.loadRecord(hit32_5)))
									fileStatus.qzssIonMsgList32_5.Add(newIonMSG);

									CqzssStoMSG newStoMSG = new CqzssStoMSG();
									if((fileStatus.qzssStoMsgList32_5 != null)&&(newStoMSG.loadRecord(hit32_5)))
									fileStatus.qzssStoMsgList32_5.Add(newStoMSG);

									break;

								case 6:
									// BeiDou KModel
									CdatType32_6 hit32_6 = (CdatType32_6)inRecord;
									fileStatus.bdAlpha0 = hit32_6.alpha0;
									fileStatus.bdAlpha1 = hit32_6.alpha1;
									fileStatus.bdAlpha2 = hit32_6.alpha2;
									fileStatus.bdAlpha3 = hit32_6.alpha3;

									fileStatus.bdBeta0 = hit32_6.beta0;
									fileStatus.bdBeta1 = hit32_6.beta1;
									fileStatus.bdBeta2 = hit32_6.beta2;
									fileStatus.bdBeta3 = hit32_6.beta3;

									fileStatus.bdA1 = hit32_6.a1;
									fileStatus.bdA0 = hit32_6.a0;

									fileStatus.bdTot = Convert.ToInt32(hit32_6.tot);
									fileStatus.bdWn_t = Convert.ToInt32(hit32_6.wn);

									CbeidouIonMSG newIonKMsg = new CbeidouIonMSG();
									if((fileStatus.beidouIonKMsgList32_6 != null)&&(newIonKMsg.loadRecord(hit32_6)))
									fileStatus.beidouIonKMsgList32_6.Add(newIonKMsg);

									CbeidouStoMSG newStoKMsg = new CbeidouStoMSG();
									if((fileStatus.beidouStoKMsgList32_6 != null)&&newStoKMsg.loadRecord(hit32_6))
									fileStatus.beidouStoKMsgList32_6.Add(newStoKMsg);

									break;

							  case 7:  //IRNSS
									CdatType32_7 hit32_7 = (CdatType32_7)inRecord;
									fileStatus.irnssAlpha0 = hit32_7.alpha0;
									fileStatus.irnssAlpha1 = hit32_7.alpha1;
									fileStatus.irnssAlpha2 = hit32_7.alpha2;
									fileStatus.irnssAlpha3 = hit32_7.alpha3;

									fileStatus.irnssBeta0 = hit32_7.beta0;
									fileStatus.irnssBeta1 = hit32_7.beta1;
									fileStatus.irnssBeta2 = hit32_7.beta2;
									fileStatus.irnssBeta3 = hit32_7.beta3;

									fileStatus.irnssA0 = hit32_7.a0;
									fileStatus.irnssA1 = hit32_7.a1;

									fileStatus.irnssTot = hit32_7.tx_tow;
									fileStatus.irnssWN_t = hit32_7.tx_wn;

									CirnssIonMSG newIonMsg7 = new CirnssIonMSG();
									if (newIonMsg7.loadRecord(hit32_7))
										fileStatus.irnssIonMsgList.Add(newIonMsg7);

									CirnssStoMSG newStoMsg7 = new CirnssStoMSG();
									if (newStoMsg7.loadRecord(hit32_7))
										fileStatus.irnssStoMsgList.Add(newStoMsg7);
									break;
							  
									case 8:  //EOP
									CdatType32_8 hit32_eop = (CdatType32_8)inRecord;
									CeopMSG neweopMsg = new CeopMSG();
									if (neweopMsg.loadRecord(hit32_eop))
										fileStatus.eopMsgList.Add(neweopMsg);
									break;
                              
									case 9:  //BeiDou-B (BD-D2)
									CdatType32_9 hit32_9 = (CdatType32_9)inRecord;
									// Only alpha1 and alpha2 are replaced. The other BeiDou
									// coefficients keep values from earlier 32/6 or 32/13 records.
									fileStatus.bdAlpha1 = hit32_9.alpha1;
									fileStatus.bdAlpha2 = hit32_9.alpha2;

									CbeidouIonMSG newIonBMsg = new CbeidouIonMSG();
									if((fileStatus.beidouIonBMsgList32_9 != null)&&(newIonBMsg.loadRecord(hit32_9)))
									fileStatus.beidouIonBMsgList32_9.Add(newIonBMsg);

									CbeidouStoMSG newStoBMsg = new CbeidouStoMSG();
									if((fileStatus.beidouStoBMsgList32_9 != null)&&(newStoBMsg.loadRecord(hit32_9)))
									fileStatus.beidouStoBMsgList32_9.Add(newStoBMsg);
									break;                              

									case 11: // GPS Time related parameters info
									// GPS
									fileStatus.GPS_have_SYS_extended = true;
									CdatType32_11 hit32_11 = (CdatType32_11)inRecord;
									if (!fileStatus.haveIonoUTC)
									{
										fileStatus.haveIonoUTC = true;
									}
									fileStatus.alpha0 = hit32_11.alpha0;
									fileStatus.alpha1 = hit32_11.alpha1;
									fileStatus.alpha2 = hit32_11.alpha2;
									fileStatus.alpha3 = hit32_11.alpha3;
									
									fileStatus.beta0 = hit32_11.beta0;
									fileStatus.beta1 = hit32_11.beta1;
									fileStatus.beta2 = hit32_11.beta2;
									fileStatus.beta3 = hit32_11.beta3;

									fileStatus.a0 = hit32_11.a0;
									fileStatus.a1 = hit32_11.a1;

									fileStatus.t0UTC = Convert.ToInt32(hit32_11.tsub0T);
									fileStatus.deltaTLeapSeconds = Convert.ToInt32(hit32_11.deltaTsubLS);
									fileStatus.deltaTLeapSecondsF = Convert.ToInt32(hit32_11.deltaTsubLSF);

									fileStatus.weeknsubLSF = Convert.ToInt32(hit32_11.weeknsubLSF);
									fileStatus.daysn = Convert.ToInt32(hit32_11.daysn);

									fileStatus.ionoReportTime = hit32_11.ionoReportTime;

									//since NMEA Type-B file doesn't report actualtDeltaLS
									//we have to calculate it by ourselves at these two rules
									if (fileStatus.deltaTLeapSeconds != fileStatus.deltaTLeapSecondsF)
									{
										// Same switch-over test as for Type 15. Whichever of the
										// two records comes later in the file sets the shared
										// fields.
										if((fileStatus.currentWeek > 0) && (fileStatus.currentWeek < 2560))
										{
											double currentSeconds = fileStatus.currentWeek * 604800 + Convert.ToDouble(fileStatus.currentTimeOfWeek);

											double possibleNewtDLS = (fileStatus.currentWeek/256 * 256 + fileStatus.weeknsubLSF) * 604800.0;
											possibleNewtDLS = possibleNewtDLS + hit32_11.daysn*86400;

											//possibleNewtDLS should be a fixed value
											//rule 1: if currentWeek is within [possibleNewtDLS, possibleNewtDLS+MS_IN_WEEK)
											//it means new actualtDLS will be set.
											//rule 2: type15 will only repeat every 930s
											//if rule 1 cannot find new actualtDLS, this rule make use to repeat
											//and find actualtDLS every 930s
											if (currentSeconds >= possibleNewtDLS)
											{
												fileStatus.deltaTLeapSeconds = fileStatus.deltaTLeapSecondsF;
											}
										}
									}

									//Razor Desktop PC needs the number of week from 0 to 2559, not the number of weeks within [0,255]
									//for example, Razor Desktop PC needs value 2010, not 202
									if(fileStatus.weeknsubLSF == 137)
										fileStatus.weeknsubLSF = 1929;
									else
										fileStatus.weeknsubLSF = Convert.ToUInt16((fileStatus.currentWeek & 0xFF00) | fileStatus.weeknsubLSF);

									CgpsIonMSG newIonMsg32_11 = new CgpsIonMSG();
									if(newIonMsg32_11.loadRecord(hit32_11))
									fileStatus.gpsIonMsgList32_11.Add(newIonMsg32_11);

									CgpsStoMSG newStoMsg32_11 = new CgpsStoMSG();
									if(newStoMsg32_11.loadRecord(hit32_11))
									fileStatus.gpsStoMsgList32_11.Add(newStoMsg32_11);
									break;
                            
									case 12:  // QZSS L5 data info
									// QZSS
									fileStatus.QZSS_have_SYS_extended = true;
									CdatType32_12 hit32_12 = (CdatType32_12)inRecord;
									fileStatus.qzssAlpha0 = hit32_12.alpha0;
									fileStatus.qzssAlpha1 = hit32_12.alpha1;
									fileStatus.qzssAlpha2 = hit32_12.alpha2;
									fileStatus.qzssAlpha3 = hit32_12.alpha3;

									fileStatus.qzssBeta0 = hit32_12.beta0;
									fileStatus.qzssBeta1 = hit32_12.beta1;
									fileStatus.qzssBeta2 = hit32_12.beta2;
									fileStatus.qzssBeta3 = hit32_12.beta3;

									fileStatus.qzssA1 = hit32_12.a1;
									fileStatus.qzssA0 = hit32_12.a0;

									fileStatus.qzssTot = Convert.ToInt32(hit32_12.tot);
									fileStatus.qzssWN_t = Convert.ToInt32(hit32_12.WN_t);

									CqzssIonMSG newIonMsg32_12 = new CqzssIonMSG();
									if(newIonMsg32_12.loadRecord(hit32_12))
									fileStatus.qzssIonMsgList32_12.Add(newIonMsg32_12);

									CqzssStoMSG newStoMsg32_12 = new CqzssStoMSG();
									if(newStoMsg32_12.loadRecord(hit32_12))
									fileStatus.qzssStoMsgList32_12.Add(newStoMsg32_12);
									break;

									case 13:  //BeiDou K model
									fileStatus.Beidou_kModel_have_new = true;
									CdatType32_13 hit32_13 = (CdatType32_13)inRecord;
									
									fileStatus.bdAlpha0 = hit32_13.alpha0;
									fileStatus.bdAlpha1 = hit32_13.alpha1;
									fileStatus.bdAlpha2 = hit32_13.alpha2;
									fileStatus.bdAlpha3 = hit32_13.alpha3;

									fileStatus.bdBeta0 = hit32_13.beta0;
									fileStatus.bdBeta1 = hit32_13.beta1;
									fileStatus.bdBeta2 = hit32_13.beta2;
									fileStatus.bdBeta3 = hit32_13.beta3;

									fileStatus.bdA1 = hit32_13.a1;
									fileStatus.bdA0 = hit32_13.a0;

									fileStatus.bdTot = Convert.ToInt32(hit32_13.tot);
									fileStatus.bdWn_t = Convert.ToInt32(hit32_13.wn);

									CbeidouIonMSG newIonMsg32_13 = new CbeidouIonMSG();
									if((fileStatus.beidouIonKMsgList32_13 != null)&&(newIonMsg32_13.loadRecord(hit32_13)))
									fileStatus.beidouIonKMsgList32_13.Add(newIonMsg32_13);

									CbeidouStoMSG newStoMsg32_13 = new CbeidouStoMSG();
									if((fileStatus.beidouStoKMsgList32_13 != null)&&(newStoMsg32_13.loadRecord(hit32_13)))
									fileStatus.beidouStoKMsgList32_13.Add(newStoMsg32_13);
									break;
								}
								break;

							case datType.t33:
								if (m_buffer[4] == 30)
								{  //data set 30 - record before Type 0 (Epoch) record, not here
									CdatType33_30 hit33_30 = (CdatType33_30)inRecord;

									// The fixed character array becomes a string including any
									// padding characters.
									fileStatus.IGS_station = new string(hit33_30.IGS_station);
									fileStatus.first_measureTime = hit33_30.first_measure_time;
									fileStatus.loggingDuration = hit33_30.duration;
									fileStatus.measureInterval = hit33_30.measure_interval;
								}
								break;
								
							case datType.t40:
								CdatType40 t40 = (CdatType40)inRecord;
								// nothing to do
								break;

							case datType.t00:
								break;
							case datType.t01:
								break;
							case datType.t02:
								break;
							case datType.t03:
								break;

						}	// End of switch
					}	// End of try...
					catch (FormatException)
					{
					}
					catch (Exception)
					{
						// Any other failure, including a cast to the wrong record class, loses its
						// type and message here. finalOccupation and the closing rewind are then
						// not reached.
						throw new Exception("PerformScan() has error!");
					}
					// UI events run between records, so event handlers can reach this object while
					// a scan is in progress.
					Application.DoEvents();
					// "Pump" the UI
				}	// End of while...
			} //End of try
			catch (Exception e)
			{
				// Callers only ever see a plain Exception carrying the message text, with no inner
				// exception.
				throw new Exception(e.Message);
			}

			// The second rewind leaves the file at its start for the conversion pass that follows.
			fileStatus.finalOccupation();
			rewind();
			// End of performScan()
		}
		#endregion

		// File operations
		#region File operations
		// Open for input and output, respectively
		protected void open()
		{
			// FileMode.Open means input; every other mode opens for output. Only the input path
			// resets the error and warning counts.
			if (m_fileMode == FileMode.Open)
			{
				// Only existence is checked here. Exceptions thrown by OpenRead, such as access
				// denied, pass to the caller unchanged.
				if (! (m_fileInfo.Exists))
				{
					string msgStr = m_LocRM.GetString("strErrorUnableToOpenFile");
					msgStr += m_fileInfo.FullName;
					msgStr += m_LocRM.GetString("strUsingMode");
					msgStr += m_fileMode.ToString();
					msgStr += "\n";
					appendToErrorMessages(msgStr);
					throw new CbrimetoFileException(msgStr);
				}
				m_fileStream = m_fileInfo.OpenRead();
				m_inputStream = new BinaryReader(m_fileStream);
				m_numberWarnings = 0;
				m_numberErrors = 0;
				m_haveInput = true;
			}
			else
			{	// Output mode
				try
				{
					// Create truncates an existing file of the same name.
					m_fileStream = m_fileInfo.Create();
					m_outputStream = new BinaryWriter(m_fileStream);
					m_haveInput = true;
				}
				catch (Exception e)
				{	// Record error and throw exception
					string msgStr = m_LocRM.GetString("strErrorCBrimetoFile");
					msgStr += e.ToString();
					msgStr += ": ";
					msgStr += m_fileInfo.FullName;
					msgStr += m_LocRM.GetString("strErrorUsingMode");
					msgStr += m_fileMode.ToString();
					msgStr += "\n";
					appendToErrorMessages(msgStr);
					throw new CbrimetoFileException(msgStr);
				}
			}
		}	// End of this open.
		
		protected void close()
		{
			if (m_fileMode == FileMode.Open)
			{
				if (m_inputStream != null)
					m_inputStream.Close();
			}
			else
			{
				if (m_outputStream != null)
					m_outputStream.Close();
			}
			if (m_fileStream != null)
				m_fileStream.Close();
			m_haveInput = false;
		}	// End of close()

		protected virtual void rewind()
		{
			// On a stream that cannot seek, nothing happens and haveInput is not changed.
			if (m_fileStream.CanSeek)
			{
				m_fileStream.Seek(0,SeekOrigin.Begin);
				m_haveInput = true;
			}
		}

		protected bool readByte(out byte aByte)
		{
			try
			{
				aByte = m_inputStream.ReadByte();
			}
			catch (EndOfStreamException e)
			{
				string msgStr = m_LocRM.GetString("strWarningCBrimetoFile");
				msgStr += e.ToString();
				msgStr += ": ";
				msgStr += m_fileInfo.FullName;
				msgStr += "\n";
				appendToWarningMessages(msgStr);
				aByte = 0;
				return false;
			}
			catch (IOException e)
			{
				string msgStr = m_LocRM.GetString("strErrorCBrimetoFile");
				msgStr += e.ToString();
				msgStr += ": ";
				msgStr += m_fileInfo.FullName;
				msgStr += "\n";
				appendToErrorMessages(msgStr);
				aByte = 0;
				return false;
			}
			catch (ObjectDisposedException e)
			{
				string msgStr = m_LocRM.GetString("strErrorCBrimetoFile");
				msgStr += e.ToString();
				msgStr += ": ";
				msgStr += m_fileInfo.FullName;
				msgStr += "\n";
				appendToErrorMessages(msgStr);
				aByte = 0;
				return false;
			}
			return true;
		}	// End of readByte()


		// readBytes returns the successfully read bytes in bytes
		// and returns false on read errors and end of file
		protected bool readBytes(int nBytes, ref byte[] bytes)
		{
			try
			{
				// Requests over maxBufferSize are turned into a warning and a false result, and
				// bytes is left unchanged. A negative count also throws
				// ArgumentOutOfRangeException from ReadBytes and ends up there too.
				if (nBytes > maxBufferSize)
				{
					throw new ArgumentOutOfRangeException("nBytes",m_LocRM.GetString("strErrorBufferOverflow"));
				}
				// At end of stream ReadBytes returns a shorter or empty array instead of throwing,
				// and this method still returns true. Callers must check bytes.Length.
				bytes = m_inputStream.ReadBytes(nBytes);
			}
			catch (EndOfStreamException e)
			{
				string msgStr = m_LocRM.GetString("strWarningCBrimetoFile");
				msgStr += e.ToString();
				msgStr += ": ";
				msgStr += m_fileInfo.FullName;
				msgStr += "\n";
				appendToWarningMessages(msgStr);
				return false;
			}
			catch (IOException e)
			{
				string msgStr = m_LocRM.GetString("strErrorCTribmleFile");
				msgStr += e.ToString();
				msgStr += ": ";
				msgStr += m_fileInfo.FullName;
				msgStr += "\n";
				appendToErrorMessages(msgStr);
				return false;
			}
			catch (ObjectDisposedException e)
			{
				string msgStr = m_LocRM.GetString("strErrorCTribmleFile");
				msgStr += e.ToString();
				msgStr += ": ";
				msgStr += m_fileInfo.FullName;
				msgStr += "\n";
				appendToErrorMessages(msgStr);
				return false;
			}
			catch (ArgumentOutOfRangeException e)
			{
				string msgStr = m_LocRM.GetString("strWarningCBrimetoFile");
				msgStr += e.ToString();
				msgStr += ": ";
				msgStr += m_fileInfo.FullName;
				msgStr += "\n";
				appendToWarningMessages(msgStr);
				return false;
			}
			return true;
		}	// End of readBytes()
		// Same as before, only returns data placed at the offset in the array bytes
		protected bool readBytes(int nBytes, ref byte[] bytes, int offset)
		{
			try
			{
				// The limit is checked against maxBufferSize, not the length of bytes.
				if ((nBytes + offset) > maxBufferSize)
				{
					throw new ArgumentOutOfRangeException("nBytes + offset",
						m_LocRM.GetString("strErrorBufferOverflow"));
				}
				byte[] tempBuffer = m_inputStream.ReadBytes(nBytes);
				// Only the bytes actually read are copied. ReadBytes does not throw at the end of
				// the stream, so a short read is reported here as end of input.
				for (int i = 0; i < tempBuffer.Length; i++)
				{
					bytes[i+offset] = tempBuffer[i];
				}
				if (tempBuffer.Length < nBytes)
					throw new EndOfStreamException();
			}
			catch (EndOfStreamException e)
			{
				string msgStr = m_LocRM.GetString("strWarningCBrimetoFile");
				msgStr += e.ToString();
				msgStr += ": ";
				msgStr += m_fileInfo.FullName;
				msgStr += "\n";
				appendToWarningMessages(msgStr);
				return false;
			}
			catch (IOException e)
			{
				string msgStr = m_LocRM.GetString("strErrorCTribmleFile");
				msgStr += e.ToString();
				msgStr += ": ";
				msgStr += m_fileInfo.FullName;
				msgStr += "\n";
				appendToErrorMessages(msgStr);
				return false;
			}
			catch (ObjectDisposedException e)
			{
				string msgStr = m_LocRM.GetString("strErrorCTribmleFile");
				msgStr += e.ToString();
				msgStr += ": ";
				msgStr += m_fileInfo.FullName;
				msgStr += "\n";
				appendToErrorMessages(msgStr);
				return false;
			}
			catch (ArgumentOutOfRangeException e)
			{
				string msgStr = m_LocRM.GetString("strWarningCBrimetoFile");
				msgStr += e.ToString();
				msgStr += ": ";
				msgStr += m_fileInfo.FullName;
				msgStr += "\n";
				appendToWarningMessages(msgStr);
				return false;
			}
			return true;
		}	// End of readBytes()

		protected bool write(byte aByte)
		{
			try
			{
				m_outputStream.Write(aByte);
			}
			catch (IOException e)
			{
				string msgStr = m_LocRM.GetString("strErrorCTribmleFile");
				msgStr += e.ToString();
				msgStr += ": ";
				msgStr += m_fileInfo.FullName;
				msgStr += "\n";
				appendToErrorMessages(msgStr);
				return false;
			}
			catch (ObjectDisposedException e)
			{
				string msgStr = m_LocRM.GetString("strErrorCTribmleFile");
				msgStr += e.ToString();
				msgStr += ": ";
				msgStr += m_fileInfo.FullName;
				msgStr += "\n";
				appendToErrorMessages(msgStr);
				return false;
			}
			return true;
		}	// End of write()

		protected bool write(byte[] bytes)
		{
			try
			{
				m_outputStream.Write(bytes);
			}
			catch (IOException e)
			{
				string msgStr = m_LocRM.GetString("strErrorCTribmleFile");
				msgStr += e.ToString();
				msgStr += ": ";
				msgStr += m_fileInfo.FullName;
				msgStr += "\n";
				appendToErrorMessages(msgStr);
				return false;
			}
			catch (ObjectDisposedException e)
			{
				string msgStr = m_LocRM.GetString("strErrorCTribmleFile");
				msgStr += e.ToString();
				msgStr += ": ";
				msgStr += m_fileInfo.FullName;
				msgStr += "\n";
				appendToErrorMessages(msgStr);
				return false;
			}
			catch (ArgumentNullException e)
			{
				string msgStr = m_LocRM.GetString("strErrorCTribmleFile");
				msgStr += e.ToString();
				msgStr += ": ";
				msgStr += m_fileInfo.FullName;
				msgStr += "\n";
				appendToErrorMessages(msgStr);
				return false;
			}
			return true;
		}	// End of write()

		#endregion

		/// <summary>
		/// The count goes up by one per call, and the texts are joined without any separator.
		/// </summary>
		public void appendToErrorMessages(string errMessage)
		{
			m_errorMessages += errMessage;
			m_numberErrors++;
		}	// End of appendToErrorMessages()

		public void appendToWarningMessages(string warnMessage)
		{
			m_warningMessages += warnMessage;
			m_numberWarnings++;
		}	// End of appendToWarningMessages()
		
		public void clearErrorMessages()
		{
			m_errorMessages = "";
			m_numberErrors = 0;
		}	// End of clearErrorMessages()
		
		public void clearWarningMessages()
		{
			m_warningMessages = "";
			m_numberWarnings = 0;
		}	// End of clearWarningMessages()

		#region Class properties
		// Properties of the class
		public BinaryWriter outputStream
		{
			get { return m_outputStream; }
		}

		public BinaryReader inputStream
		{
			get { return m_inputStream; }
		}

		public FileStream fileStream
		{
			get { return m_fileStream; }
		}

		public FileInfo fileInfo
		{
			get { return m_fileInfo; }
		}

		public FileMode fileMode
		{
			get { return m_fileMode; }
		}

		public fileTypeT fileType
		{
			get { return m_fileType; }
			set { m_fileType = value; }
		}

		public brimeto.datetime.CdateTime currentEpoch
		{
			get { return m_currentEpoch; }
			set
			{
				// Both bounds are inclusive. Anything outside 1980 to 2079 is stored as
				// invalidTime.
				if ((value >= brimeto.datetime.CdateTime.Jan01_1980) &&
					(value <= brimeto.datetime.CdateTime.Dec31_2079))
				{
					m_currentEpoch = value;
				}
				else
				{
					m_currentEpoch = brimeto.datetime.CdateTime.invalidTime;
				}
			}
		}

		public ulong numberErrors
		{
			get { return m_numberErrors;}
			set { m_numberErrors = value;}
		}

		public ulong numberWarnings
		{
			get { return m_numberWarnings;}
			set  { m_numberWarnings = value;}
		}

		public string errorMessages
		{
			get { return m_errorMessages;}
		}

		public string warningMessages
		{
			get { return m_warningMessages;}
		}

		public bool haveInput
		{
			get { return m_haveInput;}
			set { m_haveInput = value;}
		}

		public int nBytesInBuffer
		{
			get { return m_nBytesInBuffer;}
			set { m_nBytesInBuffer = value;}
		}

		/// <summary>
		/// Only a getter, but the same CfileStatus object is reused and filled again by each scan.
		/// </summary>
		public CfileStatus fileStatus
		{
			get { return m_fileStatus;}
		}
		#endregion

		// Input buffer variables
		protected byte[] m_buffer = new byte[maxBufferSize]; // For deserializing any type
		private bool m_disposed = false;	// Set to true once disposed
		protected CfileStatus m_fileStatus = new CfileStatus();
		private int m_nBytesInBuffer;
		protected MemoryStream m_memStream; // For writing bytes into buffer without creating
											// an intermediate array or inefficiently copying the array to the
											// buffer
		// Buffer initialization
		private void initialize()
		{
			// Field initializers run before constructor bodies, so m_buffer already exists. The
			// stream wraps the same fixed array and cannot grow past maxBufferSize.
			m_memStream = new MemoryStream(m_buffer);
		}
		
		#region Buffer accessors
		protected BinaryReader inBuffer()
		{ // Return a buffer that can be read from, beginning at current
			// position
			// Reset to start of buffer
			m_memStream.Position = 0;
			// Every call returns a new reader over the shared stream. Disposing it also closes
			// m_memStream, which breaks all later buffer access.
			return new BinaryReader(m_memStream);
		}

		protected BinaryWriter outBuffer()
		{	// Return a buffer that can be written to at the beginning
			m_memStream.Position = 0;
			// Writes go into m_buffer directly, starting at offset 0.
			return new BinaryWriter(m_memStream);
		}
		#endregion

		#region Buffer manipulation - shifting left accross indeterminate buffer contents
		/// <summary>
		/// Drops the first byte to resync on the next byte. Example: 5 bytes a b c d e become b c d
		/// e with a count of 4. The last slot keeps its old byte.
		/// </summary>
		protected void leftShiftBuffer()
		{  
			if (m_nBytesInBuffer > 0)
			{
				for (int i = 0; i < (m_nBytesInBuffer - 1); i++)
				{
					m_buffer[i] = m_buffer[i+1];
				}
				m_nBytesInBuffer--;
			}
			else
			{
				m_nBytesInBuffer = 0;
			}
		}

		/// <summary>
		/// Example: 10 bytes shifted by 4 leave 6. A shift of the count or more empties the buffer.
		/// </summary>
		protected void nLeftShiftBuffer(int nPlaces)
		{  // Shift the buffer left n places
   
			// The count goes to zero when nPlaces reaches or exceeds it.
			int newNBytes = m_nBytesInBuffer - nPlaces;
			if (newNBytes > 0)
			{
				for (int i = 0; i < newNBytes; i++)
				{
					m_buffer[i] = m_buffer[i + nPlaces];
				}
				m_nBytesInBuffer -= nPlaces;
			}
			else
			{
				m_nBytesInBuffer = 0;
			}
		}
		#endregion

		// Abstract functions
		#region Abstract Functions
		public abstract bool readRecord(ref CdatRecord inRecord);
		#endregion
	}	// End of class

	/// <summary>
	/// Thrown by open() with the same text that was added to the error messages.
	/// </summary>
	public class CbrimetoFileException : Exception
	{
		public CbrimetoFileException()
		{
		}

		public CbrimetoFileException(string message) : base(message)
		{
		}

		public CbrimetoFileException(string message, Exception inner) : base(message, inner)
		{
		}
	}
}
