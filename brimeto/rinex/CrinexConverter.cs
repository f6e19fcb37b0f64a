using System;
using System.Windows.Forms;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;
using brimeto;
using brimeto.datetime;
using brimeto.file;

namespace brimeto.rinex
{
	/// <summary>
	/// converts .dat, .t00 and .t01 files to RINEX
	/// </summary>
	public class CrinexConverter
	{
		// Dummy delegate referred to by the argument
		// of the conversion method, so that a reference to a
		// statusMessageReport() method can be passed to the method.
		public delegate void statusMessageReportDelegate(string msg);
		// Dummy delegate referred to by the argument
		// of the conversion method, so that a reference to a
		// progress() method can be passed to the method.
		public delegate void progressDelegate();
		/// <summary>
		/// The MET and AUX flags are recomputed by convert for each input. They gate both the
		/// header write and every record written by processDatRecord.
		/// </summary>
		bool m_auxFileGeneration = false;
		bool m_metFileGeneration = false;
		bool m_antInitiallyMoving = false;
		bool m_haveType27 = false;
		Hashtable m_ephemerisList;
		CobsEpoch m_obsEpoch;
		CrinexNavFile m_navFile;
		CrinexObsFile m_obsFile;
		CglonassNavFile m_gloFile;
		CgalileoNavFile m_galNavFile;
		CqzssNavFile m_qzssNavFile;
		CirnssNavFile m_irnssNavFile;
		CcompassNavFile m_compassNavFile;
		CrinexMetFile m_metFile;
		CrinexAuxFile m_auxFile;
		CgeostationaryNavFile m_geoFile;
		CgeoBroadcastFile m_geoBroadcastFile;
		bool m_GPS_have_extended_data = false;
		progressDelegate m_progress = null;
		statusMessageReportDelegate m_statusMessageReport;
		/// <summary>
		/// Static, so it is shared by all converter instances. Observer name and agency for every
		/// observation header come from it.
		/// </summary>
		static CfileConversionInfo m_fileConversionDefaults = new CfileConversionInfo();
		// Resource managers
		public static ResourceManager m_LocRM; // resource manager containing localized string information.

		/// <summary>
		/// constructor for CrinexConverter
		/// </summary>
		/// <param name="statusMessageReport is a reference to a function that takes a string as an argument and returns
		/// void to which status information will be passed"></param>
		/// <param name="progress is a reference to a function that returns void that is called periodically to update progress in an application"></param>
		public CrinexConverter(statusMessageReportDelegate statusMessageReport, progressDelegate progress)
		{
			m_statusMessageReport = statusMessageReport;
			// Either delegate may be null; appendStatusMessage and updateProgress check before
			// calling. m_LocRM is static and replaced by each constructor, and arpHeight needs it
			// to show its warnings.
			m_progress = progress;

			// Create the ResourceManager and extract current assembly info.
			m_LocRM = new ResourceManager("brimeto.convertToRinex.convertToRinexProjectStrings", Assembly.GetExecutingAssembly());
		}

		/// <summary>
		/// call m_statusMessageReport function with msg as the argument
		/// </summary>
		/// <param name="msg">is the string to be sent to m_statusMessageReport</param>
		void appendStatusMessage(string msg)
		{
			if (m_statusMessageReport != null)
				m_statusMessageReport(msg);
		}

		/// <summary>
		/// call m_progress function
		/// </summary>
		void updateProgress()
		{
			if (m_progress != null)
				m_progress();
		}

		/// <summary>
		/// Converts one input file into the RINEX outputs. The steps run in order: build output
		/// names, correct antenna heights, create the outputs, write headers, stream every input
		/// record through processDatRecord, close all outputs, then optionally merge the navigation
		/// files. Both file and fileStatus are modified: antOffset, occupation heights and codes,
		/// and the occupation list when kinematic records are suppressed.
		/// </summary>
		public void convert(CfileConversionInfo file, CfileStatus fileStatus)
		{
			string navOutFile;
			string obsOutFile;
			string gloOutFile;
			string galOutFile;
			string qzssOutFile;
			string irnssOutFile;
			string compassOutFile;
			string metOutFile;
			string auxOutFile;
			string mixedOutFile;
			string geoOutFile;
			string geoBroadcastOutFile;

			string tempStr = m_LocRM.GetString("strStatusConverting");
			tempStr = tempStr + file.inFileinfo.Name;
			tempStr = tempStr + "...";
			appendStatusMessage(tempStr);

			navOutFile = file.outFilePath + "\\";
			obsOutFile = file.outFilePath + "\\";
			gloOutFile = file.outFilePath + "\\";
			galOutFile = file.outFilePath + "\\";
			qzssOutFile = file.outFilePath + "\\";
			compassOutFile = file.outFilePath + "\\";
			metOutFile = file.outFilePath + "\\";
			auxOutFile = file.outFilePath + "\\";
			geoOutFile = file.outFilePath + "\\";
			geoBroadcastOutFile = file.outFilePath + "\\";
			irnssOutFile = file.outFilePath + "\\";
			mixedOutFile = file.outFilePath + "\\";

			// The long name scheme builds its own station-based name, so the user prefix is used
			// only by the other two schemes.
			if (CfileExtConverter.getExtType(file.outFileExt) != CfileConversionInfo.extTypeT.long_file_name)
			{
				navOutFile += file.outFilePrefix;
				obsOutFile += file.outFilePrefix;
				gloOutFile += file.outFilePrefix;
				galOutFile += file.outFilePrefix;
				qzssOutFile += file.outFilePrefix;
				compassOutFile += file.outFilePrefix;
				metOutFile += file.outFilePrefix;
				auxOutFile += file.outFilePrefix;
				geoOutFile += file.outFilePrefix;
				geoBroadcastOutFile += file.outFilePrefix;
				irnssOutFile += file.outFilePrefix;
				mixedOutFile += file.outFilePrefix;
			}

			// 5.0 BEGIN
			if (file.antInitiallyMoving == true)
				fileStatus.initialOccupationIsRoving();
			// 5.0 END

			// generation of MET and AUX files depends on what is requested
			m_metFileGeneration = (file.metFileGeneration == CfileConversionInfo.metGenTypeT.alwaysCreate) ||
				((file.metFileGeneration == CfileConversionInfo.metGenTypeT.createIfPresentInInput) && (fileStatus.haveMetData == true));
			// AUX generation reads the same MET option but depends on tilt data instead of MET
			// data. With alwaysCreate, both files get a header even when the input has no such
			// data.
			m_auxFileGeneration = (file.metFileGeneration == CfileConversionInfo.metGenTypeT.alwaysCreate) ||
				((file.metFileGeneration == CfileConversionInfo.metGenTypeT.createIfPresentInInput) && (fileStatus.haveTiltData == true));

			// 5.10 BEGIN
			// Change antenna height determination, if not local or unknown antenna.
			string antName = CrinexFile.getAntenna(0).Name;  // "no antenna type"
			// Heights are converted only when the chosen antenna type differs from the name of
			// antenna table entry 0.
			if (file.antennaType != antName)
			{
				// Convert the antenna heights of non-roving antennas.
				CantCorrConverter antCorrConv = new CantCorrConverter();
                // 5.12 BEGIN
                CfileConversionInfo.antCorrTypeT corrType = antCorrConv.getCorrType(file.antCorrection);
                // With measuredToAPC the offset is treated as a vertical height and rewritten in
                // place. It carries no code, so a second convert call with the same file info
                // converts it again.
                if (corrType == CfileConversionInfo.antCorrTypeT.measuredToAPC)
                {
                    file.antOffset = arpHeight(CrinexFile.getAntennaID(file.antennaType), file.antOffset, 'V');
                }
                // Only static occupations are corrected, and roving ones keep their heights. Each
                // corrected occupation gets code 'R', which arpHeight returns unchanged, so a
                // repeated pass leaves these heights as they are.
                foreach (Coccupation oc in fileStatus.occupationList)
				{
					if (oc.motionState == brimeto.file.motionStateT.motionStatic)
					{
						oc.antennaHt = arpHeight(CrinexFile.getAntennaID(file.antennaType), oc.antennaHt, oc.antennaHtCode);
						oc.antennaHtCode = 'R'; // RINEX does not record measurement method.
					}
				}
                // 5.12 END
            }
			// 5.10 END

			// if we need 2-digit year we need to determine the correct value based
			// on start of logging
			if (CfileExtConverter.getExtType(file.outFileExt) == CfileConversionInfo.extTypeT.basic)
			{
				// if we have the start of logging, use it - if not,
				// use the current system time
				CdateTime startOfLogging;
				// int.MaxValue in either start field marks an unknown start.
				if (fileStatus.startWeek != int.MaxValue && fileStatus.startTimeOfWeek != int.MaxValue)
				{
					GPSTime tempTime;
					tempTime.gpsWeek = fileStatus.startWeek;
					tempTime.secondsOfWeek = fileStatus.startTimeOfWeek;
					startOfLogging = new CdateTime(tempTime);
				}
				else
				{
					startOfLogging = new CdateTime();
				}

				YMDHMS timeAlt;
				timeAlt = startOfLogging.getYMDHMS();

				// {0,2:D2} pads the year to two digits: a start in 2005 gives ".05o" and one in
				// 2023 gives ".23o". The letter after the year tells the file kinds apart.
				obsOutFile += String.Format(".{0,2:D2}o", timeAlt.year % 100);
				metOutFile += String.Format(".{0,2:D2}m", timeAlt.year % 100);
				auxOutFile += String.Format(".{0,2:D2}a", timeAlt.year % 100);
				geoOutFile += String.Format(".{0,2:D2}h", timeAlt.year % 100);
				geoBroadcastOutFile += String.Format(".{0,2:D2}b", timeAlt.year % 100);
				navOutFile += String.Format(".{0,2:D2}n", timeAlt.year % 100);
				gloOutFile += String.Format(".{0,2:D2}g", timeAlt.year % 100);
				galOutFile += String.Format(".{0,2:D2}l", timeAlt.year % 100);
				qzssOutFile += String.Format(".{0,2:D2}q", timeAlt.year % 100);
				compassOutFile += String.Format(".{0,2:D2}c", timeAlt.year % 100);
				irnssOutFile += String.Format(".{0,2:D2}i", timeAlt.year % 100);
				mixedOutFile += String.Format(".{0,2:D2}mix", timeAlt.year % 100);
			}
			else if (CfileExtConverter.getExtType(file.outFileExt) == CfileConversionInfo.extTypeT.obs_nav_met)
			{
				navOutFile = navOutFile + ".nav";
				obsOutFile = obsOutFile + ".obs";
				gloOutFile = gloOutFile + ".glo";
				galOutFile = galOutFile + ".gal";
				qzssOutFile = qzssOutFile + ".qzss";
				compassOutFile = compassOutFile + ".com";
				metOutFile = metOutFile + ".met";
				auxOutFile = auxOutFile + ".aux";
				geoOutFile = geoOutFile + ".geo";
				geoBroadcastOutFile = geoBroadcastOutFile + ".geob";
				irnssOutFile = irnssOutFile + ".irnss";
				mixedOutFile = mixedOutFile + ".mnav";
			}
			else if (CfileExtConverter.getExtType(file.outFileExt) == CfileConversionInfo.extTypeT.long_file_name)
			{
				string fileNameStr;
				fileNameStr = getLongFileNameStr(fileStatus);

				// Only the observation name carries the data rate. With a name part
				// "<station>_R_20211231430_01H_" and a 30 s interval, this gives
				// "<station>_R_20211231430_01H_30S_MO.rnx".
				obsOutFile += fileNameStr + this.getDataFreqStr(fileStatus) + "MO.rnx";
				navOutFile = navOutFile + fileNameStr + "GN.rnx";
				gloOutFile = gloOutFile + fileNameStr + "RN.rnx";
				galOutFile = galOutFile + fileNameStr + "EN.rnx";
				qzssOutFile = qzssOutFile + fileNameStr + "JN.rnx";
				compassOutFile = compassOutFile + fileNameStr + "CN.rnx";
				metOutFile = metOutFile + fileNameStr + "MM.rnx";
				auxOutFile += ".aux";
				geoOutFile = geoOutFile + fileNameStr + "SN.rnx";
				geoBroadcastOutFile += ".geob";
				irnssOutFile = irnssOutFile + fileNameStr + "IN.rnx";
				mixedOutFile = mixedOutFile + fileNameStr + "MN.rnx";
			}

			// FileMode.Create truncates any existing file of the same name. These outputs are
			// created even when the input holds no data for them; only their header write depends
			// on the data.
			m_obsFile = new CrinexObsFile(obsOutFile, FileMode.Create);
			m_navFile = new CrinexNavFile(navOutFile, FileMode.Create);
			m_gloFile = new CglonassNavFile(gloOutFile, FileMode.Create);
			m_galNavFile = new CgalileoNavFile(galOutFile, FileMode.Create);
			m_geoFile = new CgeostationaryNavFile(geoOutFile, FileMode.Create);
			m_metFile = new CrinexMetFile(metOutFile, FileMode.Create);
			m_auxFile = new CrinexAuxFile(auxOutFile, FileMode.Create);
			m_geoBroadcastFile = new CgeoBroadcastFile(geoBroadcastOutFile, FileMode.Create);
			// QZSS and BeiDou files are created only for versions other than 2.10 and 2.11, and
			// IRNSS is also left out for 3.02. These fields are not assigned here otherwise, which
			// is why every later use checks for null.
			if ((file.outFileVersion != CfileConversionInfo.verTypeT.ver210) &&
				(file.outFileVersion != CfileConversionInfo.verTypeT.ver211))
			{
				m_qzssNavFile = new CqzssNavFile(qzssOutFile, FileMode.Create);
				m_compassNavFile = new CcompassNavFile(compassOutFile, FileMode.Create);

				if (file.outFileVersion != CfileConversionInfo.verTypeT.ver302)
				{
					m_irnssNavFile = new CirnssNavFile(irnssOutFile, FileMode.Create);
				}
			}

			m_obsFile.observerAgency = m_fileConversionDefaults.agency;
			m_obsFile.observerName = m_fileConversionDefaults.observer;

			// use the assembly info for the converter program.
			string program = "cnvtToRINEX";

			// Determine the version number and append it to the program name.
			string assemblyVersionString = CrinexConverter.AssemblyVersion;
			if (assemblyVersionString.Length > 0)
			{
				string[] versionStrings = (assemblyVersionString.Split(new Char[] { '.' }));
				program = String.Format("{0} {1}.{2}{3}.{4}", new object[] {
													program,
                                                    versionStrings[0],
                                                    versionStrings[1],
                                                    versionStrings[2],
                                                    versionStrings[3]
													});
			}

			// m_obsFile, m_navFile, m_gloFile, m_galNavFile are always created;
			// m_qzssNavFile, m_compassNavFile and m_irnssNavFile may be null
			m_navFile.rinexProgram = program;
			m_galNavFile.rinexProgram = program;
			m_gloFile.rinexProgram = program;
			if (m_qzssNavFile != null)
			{
				m_qzssNavFile.rinexProgram = program;
			}
			if (m_compassNavFile != null)
			{
				m_compassNavFile.rinexProgram = program;
			}
			if (m_irnssNavFile != null)
			{
				m_irnssNavFile.rinexProgram = program;
			}
			m_metFile.rinexProgram = program;
			m_auxFile.rinexProgram = program;
			m_obsFile.rinexProgram = program;
			m_geoFile.rinexProgram = program;
			m_geoBroadcastFile.rinexProgram = program;
			// Every navigation file is loaded: a system observed gets its header below, one seen
			// only in its ephemerides with its first record.
			m_navFile.loadStatusInfo(fileStatus, file);
			m_gloFile.loadStatusInfo(fileStatus, file);
			m_galNavFile.loadStatusInfo(fileStatus, file);
			if (m_qzssNavFile != null)
				m_qzssNavFile.loadStatusInfo(fileStatus, file);
			if (m_irnssNavFile != null)
				m_irnssNavFile.loadStatusInfo(fileStatus, file);
			if (m_compassNavFile != null)
				m_compassNavFile.loadStatusInfo(fileStatus, file);
			if (m_metFileGeneration) m_metFile.loadStatusInfo(fileStatus, file);
			if (m_auxFileGeneration) m_auxFile.loadStatusInfo(fileStatus, file);
			if (m_obsFile != null) m_obsFile.loadStatusInfo(fileStatus, file);
			m_geoFile.loadStatusInfo(fileStatus, file);
			if (fileStatus.haveGeoRawData) m_geoBroadcastFile.loadStatusInfo(fileStatus, file);

			// write out the RINEX header.
			try
			{
				// Only the observation header is written inside try. Its failure closes every
				// output and ends the conversion, while an exception from a later header write
				// reaches the caller.
				m_obsFile.writeHeaderImage();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);

				// Close any opened files
				if (m_navFile != null) m_navFile.Close();
				if (m_gloFile != null) m_gloFile.Close();
				if (m_galNavFile != null) m_galNavFile.Close();
				if (m_qzssNavFile != null) m_qzssNavFile.Close();
				if (m_irnssNavFile != null) m_irnssNavFile.Close();
				if (m_compassNavFile != null) m_compassNavFile.Close();
				if (m_obsFile != null) m_obsFile.Close();
				if (m_metFile != null) m_metFile.Close();
				if (m_auxFile != null) m_auxFile.Close();
				if (m_geoFile != null) m_geoFile.Close();
				if (m_geoBroadcastFile != null) m_geoBroadcastFile.Close();
				tempStr = "aborted due to input error. ";
				appendStatusMessage(tempStr);
				return;
			}

			if (fileStatus.haveGPS) m_navFile.writeHeaderImage();
			if (fileStatus.haveGLONASS) m_gloFile.writeHeaderImage();
			if (fileStatus.haveGalileo) m_galNavFile.writeHeaderImage();
			if ((fileStatus.haveQZSS) && (m_qzssNavFile != null))
				m_qzssNavFile.writeHeaderImage();
			if ((fileStatus.haveIRNSS) && (m_irnssNavFile != null))
				m_irnssNavFile.writeHeaderImage();
			if ((fileStatus.haveCOMPASS) && (m_compassNavFile != null))
				m_compassNavFile.writeHeaderImage();
			// RINEX3 Metfile
			if (m_metFileGeneration) m_metFile.writeHeaderImage();
			if (m_auxFileGeneration) m_auxFile.writeHeaderImage();
			if (fileStatus.haveGeo) m_geoFile.writeHeaderImage();
			if (fileStatus.haveGeoRawData) m_geoBroadcastFile.writeHeaderImage();

			// 4.01 BEGIN
			if (fileStatus.haveGPS && fileStatus.GPS_have_CNAV_extended)
			{
				m_GPS_have_extended_data = true;
			}

			// Per-constellation system messages go into the separate files only when they are kept
			// apart. When they are merged, mergeNavOutputV4 writes the same lists from fileStatus
			// once into the mixed file and copies only what follows each file's END OF HEADER, so
			// writing them here too would duplicate them.
			if ((file.outFileVersion == CfileConversionInfo.verTypeT.ver401) && file.mixedNavData == false)
			{
				if (fileStatus.haveGPS)
				{
					// The extended flag selects the 32_11 lists, otherwise the 15 lists; the
					// ionospheric and time offset lists always come from the same family.
					if (fileStatus.GPS_have_SYS_extended)
					{
						m_navFile.writeIonList(fileStatus.gpsIonMsgList32_11);
						m_navFile.writeStoList(fileStatus.gpsStoMsgList32_11);
					}
					else
					{
						m_navFile.writeIonList(fileStatus.gpsIonMsgList15);
						m_navFile.writeStoList(fileStatus.gpsStoMsgList15);
					}
					// The EOP list goes into the GPS, QZSS, IRNSS and BeiDou files, not the
					// Galileo or GLONASS files.
					m_navFile.writeEopList(fileStatus.eopMsgList);
				}
				if (fileStatus.haveGalileo)
				{
					m_galNavFile.writeIonList(fileStatus.galIonMsgList);
					m_galNavFile.writeStoList(fileStatus.galStoMsgList);
				}
				if (fileStatus.haveGLONASS)
				{
					m_gloFile.writeStoList(fileStatus.gloStoMsgList);
				}
				if (fileStatus.haveQZSS & (m_qzssNavFile != null))
				{
					if (fileStatus.QZSS_have_SYS_extended)
					{
						m_qzssNavFile.writeIonList(fileStatus.qzssIonMsgList32_12);
						m_qzssNavFile.writeStoList(fileStatus.qzssStoMsgList32_12);
					}
					else
					{
						m_qzssNavFile.writeIonList(fileStatus.qzssIonMsgList32_5);
						m_qzssNavFile.writeStoList(fileStatus.qzssStoMsgList32_5);
					}
					m_qzssNavFile.writeEopList(fileStatus.eopMsgList);
				}
				if (fileStatus.haveIRNSS & (m_irnssNavFile != null))
				{
					m_irnssNavFile.writeIonList(fileStatus.irnssIonMsgList);
					m_irnssNavFile.writeStoList(fileStatus.irnssStoMsgList);
					m_irnssNavFile.writeEopList(fileStatus.eopMsgList);
				}
				if (fileStatus.haveCOMPASS & (m_compassNavFile != null))
				{
					// Both the K and the B lists are always written; the flag only chooses which K
					// lists are used.
					if (fileStatus.Beidou_kModel_have_new)
					{
						m_compassNavFile.writeIonList(fileStatus.beidouIonKMsgList32_13);
						m_compassNavFile.writeIonList(fileStatus.beidouIonBMsgList32_9);
						m_compassNavFile.writeStoList(fileStatus.beidouStoKMsgList32_13);
						m_compassNavFile.writeStoList(fileStatus.beidouStoBMsgList32_9);
					}
					else
					{
						m_compassNavFile.writeIonList(fileStatus.beidouIonKMsgList32_6);
						m_compassNavFile.writeIonList(fileStatus.beidouIonBMsgList32_9);
						m_compassNavFile.writeStoList(fileStatus.beidouStoKMsgList32_6);
						m_compassNavFile.writeStoList(fileStatus.beidouStoBMsgList32_9);
					}
					m_compassNavFile.writeEopList(fileStatus.eopMsgList);
				}
			}
			// 4.01 END

			// some variables for updating the progress bar.
			long fileSize = file.inFileinfo.Length;
			// Progress fires each time the read position passes another tenth of the file, about
			// ten times per file. For a file under 10 bytes the increment is 0, and progress fires
			// on every record.
			long updateIncrement = fileSize / 10;
			long updateThreshold = updateIncrement;

			// Get ready to write epochs. this list will keep track of the lastest
			// ephemeris for each satellite in use
			m_ephemerisList = new Hashtable();

			// create the epoch writer
			if (m_obsFile.formatVersion < 3.02f)
			{
				// Versions below 3.02, including 3.00 and 3.01, use the V2 epoch writer with the
				// observation type list. Versions from 3.02 on use the V3 writer with the
				// observation type dictionary.
				m_obsEpoch = new CobsEpochV2(m_obsFile.formatVersion, m_obsFile.obsTypeList,
					file.stripGPS, file.logContinuousClock, file.logClockOffset,
					fileStatus.occupationList, file.logOnlyRAIMpassData,
					file.stripGlonass, file.stripGalileo, file.stripBeidou, file.stripQZSS, file.stripIRNSS);
			}
			else
			{
				m_obsEpoch = new CobsEpochV3(m_obsFile.formatVersion, m_obsFile.obsTypeDict,
					file.stripGPS, file.logContinuousClock, file.logClockOffset,
					fileStatus.occupationList, file.logOnlyRAIMpassData,
					file.stripGlonass, file.stripGalileo, file.stripBeidou, file.stripQZSS, file.stripIRNSS);
			}

			if (file.inFileType == CfileConversionInfo.fileTypeT.datFile)
			{
				CdatFile datFile;
				CdatRecord datRecord = new CdatUnknown();

				datFile = new CdatFile(file.inFileinfo, FileMode.Open);

				// signal to epoch writer that we have not seen type 27 records
				m_haveType27 = false;

				// The reader starts with the same start and stop window as fileStatus, with its
				// current time set to the start.
				datFile.fileStatus.startTimeOfWeek = fileStatus.startTimeOfWeek;
				datFile.fileStatus.startWeek = fileStatus.startWeek;
				datFile.fileStatus.currentTimeOfWeek = fileStatus.startTimeOfWeek;
				datFile.fileStatus.currentWeek = fileStatus.startWeek;
				datFile.fileStatus.stopTimeOfWeek = fileStatus.stopTimeOfWeek;
				datFile.fileStatus.stopWeek = fileStatus.stopWeek;

				// 5.0 BEGIN
				if (file.suppressKinematicRecs == true)
				{
					// With kinematic records suppressed the occupation list is emptied before
					// reading; otherwise checkSingleOccupationOnly runs first. The rt17 and rt27
					// branch does neither.
					fileStatus.occupationList.Clear();
					while (datFile.readRecord(ref datRecord))
					{
						if (datFile.inputStream.BaseStream.Position > updateThreshold)
						{
							updateProgress();
							updateThreshold += updateIncrement;
							// DoEvents keeps the form responsive during a long read, which also
							// lets UI events run in the middle of this conversion.
							System.Windows.Forms.Application.DoEvents();
						}
						processDatRecord(ref datRecord);
					}
				}
				else
				{
					fileStatus.checkSingleOccupationOnly();
					while (datFile.readRecord(ref datRecord))
					{
						if (datFile.inputStream.BaseStream.Position > updateThreshold)
						{
							updateProgress();
							updateThreshold += updateIncrement;
							System.Windows.Forms.Application.DoEvents();
						}
						processDatRecord(ref datRecord);
					}
				}
				// 5.0 END
				datFile.Dispose();
			}
			else if ((file.inFileType == CfileConversionInfo.fileTypeT.rt17File) ||
				(file.inFileType == CfileConversionInfo.fileTypeT.rt27File))
			{
				CtcomFile tcomFile;
				CdatRecord datRecord = new CdatUnknown();

				tcomFile = new CtcomFile(file.inFileinfo, FileMode.Open);

				// signal to epoch writer that we have not seen type 27 records
				m_haveType27 = false;

				tcomFile.fileStatus.startTimeOfWeek = fileStatus.startTimeOfWeek;
				tcomFile.fileStatus.startWeek = fileStatus.startWeek;
				tcomFile.fileStatus.currentTimeOfWeek = fileStatus.startTimeOfWeek;
				tcomFile.fileStatus.currentWeek = fileStatus.startWeek;
				tcomFile.fileStatus.stopTimeOfWeek = fileStatus.stopTimeOfWeek;
				tcomFile.fileStatus.stopWeek = fileStatus.stopWeek;
				while (tcomFile.readRecord(ref datRecord))
				{
					if (tcomFile.inputStream.BaseStream.Position > updateThreshold)
					{
						updateProgress();
						updateThreshold = updateThreshold + updateIncrement;
						System.Windows.Forms.Application.DoEvents();
					}
					processDatRecord(ref datRecord);
				}
				tcomFile.Dispose();
			}
			else if (file.inFileType == CfileConversionInfo.fileTypeT.t00File)
			{
				Ct00File t00File;
				CdatRecord datRecord = new CdatUnknown();

				t00File = new Ct00File(file.inFileinfo, FileMode.Open);

				// signal to epoch writer that we have not seen type 27 records
				m_haveType27 = false;

				t00File.fileStatus.startTimeOfWeek = fileStatus.startTimeOfWeek;
				t00File.fileStatus.startWeek = fileStatus.startWeek;
				t00File.fileStatus.currentTimeOfWeek = fileStatus.startTimeOfWeek;
				t00File.fileStatus.currentWeek = fileStatus.startWeek;
				t00File.fileStatus.stopTimeOfWeek = fileStatus.stopTimeOfWeek;
				t00File.fileStatus.stopWeek = fileStatus.stopWeek;

				// 5.0 BEGIN
				if (file.suppressKinematicRecs == true)
				{
					fileStatus.occupationList.Clear();
					while (t00File.readRecord(ref datRecord))
					{
						if (t00File.inputStream.BaseStream.Position > updateThreshold)
						{
							updateProgress();
							updateThreshold += updateIncrement;
							System.Windows.Forms.Application.DoEvents();
						}
						processDatRecord(ref datRecord);
					}
				}
				else
				{
					fileStatus.checkSingleOccupationOnly();
					while (t00File.readRecord(ref datRecord))
					{
						if (t00File.inputStream.BaseStream.Position > updateThreshold)
						{
							updateProgress();
							updateThreshold += updateIncrement;
							System.Windows.Forms.Application.DoEvents();
						}
						processDatRecord(ref datRecord);
					}
				}
				// 5.0 END
				t00File.Dispose();
			}
			else if (file.inFileType == CfileConversionInfo.fileTypeT.t01File)
			{
				Ct01File t01File;
				CdatRecord datRecord = new CdatUnknown();

				t01File = new Ct01File(file.inFileinfo, FileMode.Open);

				// signal to epoch writer that we have not seen type 27 records
				m_haveType27 = false;

				t01File.fileStatus.startTimeOfWeek = fileStatus.startTimeOfWeek;
				t01File.fileStatus.startWeek = fileStatus.startWeek;
				t01File.fileStatus.currentTimeOfWeek = fileStatus.startTimeOfWeek;
				t01File.fileStatus.currentWeek = fileStatus.startWeek;
				t01File.fileStatus.stopTimeOfWeek = fileStatus.stopTimeOfWeek;
				t01File.fileStatus.stopWeek = fileStatus.stopWeek;

				// 5.0 BEGIN
				if (file.suppressKinematicRecs == true)
				{
					fileStatus.occupationList.Clear();
					while (t01File.readRecord(ref datRecord))
					{
						if (t01File.inputStream.BaseStream.Position > updateThreshold)
						{
							updateProgress();
							updateThreshold += updateIncrement;
							System.Windows.Forms.Application.DoEvents();
						}
						processDatRecord(ref datRecord);
					}
				}
				else
				{
					fileStatus.checkSingleOccupationOnly();
					while (t01File.readRecord(ref datRecord))
					{
						if (t01File.inputStream.BaseStream.Position > updateThreshold)
						{
							updateProgress();
							updateThreshold += updateIncrement;
							System.Windows.Forms.Application.DoEvents();
						}
						processDatRecord(ref datRecord);
					}
				}
				// 5.0 END
				t01File.Dispose();
			}
			else
			{
				tempStr = m_LocRM.GetString("strUnsupportedFileType");
				tempStr = tempStr + file.inFileType.ToString();
				appendStatusMessage(tempStr);
				appendStatusMessage("\r\n");
				MessageBox.Show(tempStr, m_LocRM.GetString("strErrorFileProcessingError"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// Close all of the files
			if (m_navFile != null) m_navFile.Close();
			if (m_gloFile != null) m_gloFile.Close();
			if (m_galNavFile != null) m_galNavFile.Close();
			if (m_qzssNavFile != null) m_qzssNavFile.Close();
			if (m_irnssNavFile != null) m_irnssNavFile.Close();
			if (m_compassNavFile != null) m_compassNavFile.Close();
			m_obsFile.Close();
			m_metFile.Close();
			m_auxFile.Close();
			m_geoFile.Close();
			m_geoBroadcastFile.Close();

			// merge the nav output
			if (file.mixedNavData == true)
			{
				// Outputs were closed above so the merge reads complete files. Versions below 4.00
				// splice the headers, while 4.00 and later rebuild the header and system lists
				// from fileStatus. Only the navigation pieces are deleted afterwards; observation,
				// MET, AUX and GEO broadcast files are kept.
				if (file.outFileVersion < CfileConversionInfo.verTypeT.ver400)
				{
					mergeNavOutputV3(mixedOutFile, navOutFile, gloOutFile, galOutFile, qzssOutFile, compassOutFile, irnssOutFile, geoOutFile);
				}
				else
				{
					mergeNavOutputV4(fileStatus, mixedOutFile, navOutFile, gloOutFile, galOutFile, qzssOutFile, compassOutFile, irnssOutFile, geoOutFile);
				}

				// once the mixed file is created, delete the constituent files
				if (m_navFile != null) m_navFile.Delete();
				if (m_gloFile != null) m_gloFile.Delete();
				if (m_galNavFile != null) m_galNavFile.Delete();
				if (m_qzssNavFile != null) m_qzssNavFile.Delete();
				if (m_irnssNavFile != null) m_irnssNavFile.Delete();
				if (m_compassNavFile != null) m_compassNavFile.Delete();
				if (m_geoFile != null) m_geoFile.Delete();
			}
			tempStr = m_LocRM.GetString("strStatusSuccess");
			tempStr = tempStr + "\r\n";
			appendStatusMessage(tempStr);

		}

		/// <summary>
		/// convert seconds to minutes
		/// </summary>
		/// <param name="s">input seconds</param>
		/// <returns>converted minutes</returns>
		double SEC2MIN(UInt32 s) { return s / 60.0 + 0.5; }

		/// <summary>
		/// convert seconds to hours
		/// </summary>
		/// <param name="s">input seconds</param>
		/// <returns>converted hours</returns>
		double SEC2HOUR(UInt32 s) { return s / 3600.0 + 0.5; }

		/// <summary>
		/// convert seconds to days
		/// </summary>
		/// <param name="s">input seconds</param>
		/// <returns>converted days</returns>
		double SEC2DAY(UInt32 s) { return s / 86400.0 + 0.5; }

		/// <summary>
		/// convert seconds to years
		/// </summary>
		/// <param name="s">input seconds</param>
		/// <returns>converted years</returns>
		double SEC2YEAR(UInt32 s) { return s / 31536000.0 + 0.5; }

		/// <summary>
		/// compute the file name based on the file status information
		/// </summary>
		/// <param name="fileStatus">file stataus information</param>
		/// <returns>computed name of rinex_3</returns>
		string getLongFileNameStr(CfileStatus fileStatus)
		{
			// Builds the long name part "<IGS_station>_R_<year><dayOfYear><hour><min>_<period>_"
			// from the first measurement time and the logging duration.
			string fileNameStr = fileStatus.IGS_station + "_R_";
			UInt16 t_year_day_countOfMinutes = 0;
			char dataPeriodUnit;
			string dataPeriod = "";

			// first_measureTime is split into week and second of week: 2 * SECONDSPERWEEK + 300
			// gives week 2 and second 300.
			UInt32 t_measureTime = fileStatus.first_measureTime % Csymbolic.SECONDSPERWEEK;
			UInt16 t_gpsWeek = (UInt16)((fileStatus.first_measureTime - t_measureTime) / Csymbolic.SECONDSPERWEEK);
			GPSTime refGPSTime;
			refGPSTime.gpsWeek = t_gpsWeek;
			refGPSTime.secondsOfWeek = t_measureTime;
			CdateTime refTime = new CdateTime(refGPSTime, false);
			YDOYHMS refTimeYear = refTime.getYDOYHMS();

			fileNameStr += refTimeYear.year.ToString();

			fileNameStr += refTimeYear.dayOfYear.ToString("D3");
			fileNameStr += refTimeYear.hour.ToString("D2");
			fileNameStr += refTimeYear.min.ToString("D2");
			fileNameStr += "_";

			UInt32 recordingData;
			// &= also writes the masked value back into fileStatus.loggingDuration, so the top bit
			// is cleared there too.
			recordingData = fileStatus.loggingDuration &= 0x7fffffff;

			if ((double)recordingData < (double)Csymbolic.SECONDSPERHOUR)
			{
				// Adding 0.5 before the UInt16 cast truncates rounds half up. 90 s gives 1.5 + 0.5
				// = 2, which is "02M"; 5400 s gives "02H"; exactly 3600 s gives "01H".
				t_year_day_countOfMinutes = (UInt16)this.SEC2MIN(recordingData);
				dataPeriodUnit = 'M';
			}
			else
				if ((double)recordingData < (double)Csymbolic.SECONDSPERDAY)
				{
					t_year_day_countOfMinutes = (UInt16)this.SEC2HOUR(recordingData);
					dataPeriodUnit = 'H';
				}
				else
					if ((double)recordingData < 31536000.0)
					{
						t_year_day_countOfMinutes = (UInt16)this.SEC2DAY(recordingData);
						dataPeriodUnit = 'D';
					}
					else
						if (this.SEC2YEAR(recordingData) < 100)                               // very big scope
						{
							t_year_day_countOfMinutes = (UInt16)this.SEC2YEAR(recordingData);
							dataPeriodUnit = 'Y';
						}
						else
						{
							t_year_day_countOfMinutes = 0;
							dataPeriodUnit = 'U';
						}

			// Counts are capped at two digits: 200 days (17280000 s) gives 200, which is written
			// as "99D".
			if (t_year_day_countOfMinutes >= 100)
			{
				t_year_day_countOfMinutes = 99;
			}
			dataPeriod += t_year_day_countOfMinutes.ToString();
			if (t_year_day_countOfMinutes < 10)
			{
				dataPeriod = "0" + dataPeriod;		// because of 2_digit
			}
			dataPeriod += dataPeriodUnit.ToString();

			fileNameStr += dataPeriod;
			fileNameStr += "_";

			return fileNameStr;
		}

		/// <summary>
		/// getDataFreqStr
		/// </summary>
		/// <param name="fileStatus">otains measureInterval from file status</param>
		/// <returns>returns data rate string for long file name generation</returns>
		string getDataFreqStr(CfileStatus fileStatus)
		{
			// measureInterval is in milliseconds. Without record 33/30 it is taken from record
			// 16/199 (measInterval, seconds); with neither, the rate is unknown.
			if (fileStatus.measureInterval == 0)
				fileStatus.measureInterval = (uint)Math.Round(fileStatus.measInterval * 1000);
			if (fileStatus.measureInterval == 0)
				return "00U_";
			// second is only used for the day unit.
			uint second = (uint)fileStatus.measureInterval / 1000;
			UInt16 tempInterval = 0;
			char dataFreqUnit = new char();
			string dataFreqStr = "";

			// measureInterval is above zero here, since it is used as a divisor. 5 ms gives "02C",
			// 200 ms "05Z", 30000 ms "30S", 900000 ms "15M", and 365 days or more "XXU". A
			// trailing "_" is always appended.
			if (fileStatus.measureInterval <= 10)
			{
				tempInterval = (UInt16)(10 / fileStatus.measureInterval);
				dataFreqUnit = 'C';
			}
			else if (fileStatus.measureInterval < 1000)
			{
				tempInterval = (UInt16)(1000 / fileStatus.measureInterval);
				dataFreqUnit = 'Z';
			}
			else if (fileStatus.measureInterval < 60000)
			{
				tempInterval = (UInt16)(fileStatus.measureInterval / 1000);
				dataFreqUnit = 'S';
			}
			else if (fileStatus.measureInterval < 3600000)
			{
				tempInterval = (UInt16)(fileStatus.measureInterval / 60000);
				dataFreqUnit = 'M';
			}
			else if (fileStatus.measureInterval < 86400000)
			{
				tempInterval = (UInt16)(fileStatus.measureInterval / 3600000);
				dataFreqUnit = 'H';
			}
			else if (second < 31536000)
			{
				tempInterval = (UInt16)(second / 86400);
				dataFreqUnit = 'D';
			}
			else
			{
				dataFreqStr = "XXU";     //  More than 365 days
			}
			if (dataFreqStr == "")      // Not more than 365 days
			{
				dataFreqStr = tempInterval.ToString();
				if (tempInterval < 10)
				{
					dataFreqStr = "0" + dataFreqStr;        // 2_digit
				}
				dataFreqStr += dataFreqUnit.ToString();
			}
			dataFreqStr += "_";

			return dataFreqStr;
		}

		/// <summary>
		/// merge nav files into a single mixed file with a wildcard header
		/// </summary>
		/// <param name="mixedFileName">file name of mixed file to be generated</param>
		/// <param name="navFileName">file name of nav file to be used</param>
		/// <param name="gloFileName">file name of glo file to be used</param>
		/// <param name="galNavFileName">file name of gal file to be used</param>
		/// <param name="qzssNavFileName">file name of qzss file to be used</param>
		/// <param name="compassNavFileName">file name of compass file to be used</param>
		/// <param name="irnssNavFileName">file name of irnss file to be used</param>
		/// <param name="geoFileName">file name of geo file to be used</param>
		/// <returns>
		/// the merged nav output file
		/// </returns>
		void mergeNavOutputV3(string mixedFileName, string navFileName, string gloFileName, string galNavFileName, string qzssNavFileName, string compassNavFileName, string irnssNavFileName, string geoFileName)
		{
			// Splices per-constellation navigation files below version 4.00 into one file. It
			// writes the header start of the first existing file, then every file's IONOSPHERIC
			// CORR lines, then their TIME SYSTEM CORR lines, one LEAP SECONDS line, END OF HEADER,
			// and finally each file's records in turn. Every reader only moves forward, and each
			// section step returns the first line it read but did not write. The next step starts
			// from that line, so the order of the calls below matters.
			StreamWriter mixedFile = File.CreateText(mixedFileName);
			mixedFile.AutoFlush = true;
			StreamReader navInput = null, gloInput = null, galNavInput = null, qzssNavInput = null, irnssNavInput = null, compassInput = null, geoInput = null;

			if (File.Exists(navFileName))
				navInput = File.OpenText(navFileName);
			if (File.Exists(gloFileName))
				gloInput = File.OpenText(gloFileName);
			if (File.Exists(galNavFileName))
				galNavInput = File.OpenText(galNavFileName);
			if (File.Exists(qzssNavFileName))
				qzssNavInput = File.OpenText(qzssNavFileName);
			if (File.Exists(irnssNavFileName))
				irnssNavInput = File.OpenText(irnssNavFileName);
			if (File.Exists(compassNavFileName))
				compassInput = File.OpenText(compassNavFileName);
			if (File.Exists(geoFileName))
				geoInput = File.OpenText(geoFileName);

			// write the wildcard header
			// use GPS NAV file if it is available.
			if (navInput != null)
			{
				// The header source is read once for its header start, then reopened so that the
				// section scans below begin again at its first line.
				writeCommentSectionV3(navInput, mixedFile);
				navInput.Close();
				navInput = File.OpenText(navFileName);
			}
			else if (gloInput != null)
			{
				writeCommentSectionV3(gloInput, mixedFile);
				gloInput.Close();
				gloInput = File.OpenText(gloFileName);
			}
			else if (galNavInput != null)
			{
				writeCommentSectionV3(galNavInput, mixedFile);
				galNavInput.Close();
				galNavInput = File.OpenText(galNavFileName);
			}
			else if (qzssNavInput != null)
			{
				writeCommentSectionV3(qzssNavInput, mixedFile);
				qzssNavInput.Close();
				qzssNavInput = File.OpenText(qzssNavFileName);
			}
			else if (irnssNavInput != null)
			{
				writeCommentSectionV3(irnssNavInput, mixedFile);
				irnssNavInput.Close();
				irnssNavInput = File.OpenText(irnssNavFileName);
			}
			else if (compassInput != null)
			{
				writeCommentSectionV3(compassInput, mixedFile);
				compassInput.Close();
				compassInput = File.OpenText(compassNavFileName);
			}
			else if (geoInput != null)
			{
				writeCommentSectionV3(geoInput, mixedFile);
				geoInput.Close();
				geoInput = File.OpenText(geoFileName);
			}

			// IONOSPHERIC
			string navLine = "";
			string gloLine = "";
			string galNavLine = "";
			string qzssNavLine = "";
			string irnssNavLine = "";
			string compassLine = "";
			string geoLine = "";

			if (navInput != null)
			{
				navLine = writeIONOSPHERICsectionV3(navInput, mixedFile);
			}
			if (gloInput != null)
			{
				gloLine = writeIONOSPHERICsectionV3(gloInput, mixedFile);
			}
			if (galNavInput != null)
			{
				galNavLine = writeIONOSPHERICsectionV3(galNavInput, mixedFile);
			}
			if (qzssNavInput != null)
			{
				qzssNavLine = writeIONOSPHERICsectionV3(qzssNavInput, mixedFile);
			}
			if (irnssNavInput != null)
			{
				irnssNavLine = writeIONOSPHERICsectionV3(irnssNavInput, mixedFile);
			}
			if (compassInput != null)
			{
				compassLine = writeIONOSPHERICsectionV3(compassInput, mixedFile);
			}
			if (geoInput != null)
			{
				geoLine = writeIONOSPHERICsectionV3(geoInput, mixedFile);
			}

			// TIME SYSTEM CORR
			if (navInput != null)
			{
				navLine = writeTIMESYSTEMCORRsectionV3(navInput, mixedFile, navLine);
			}
			if (gloInput != null)
			{
				gloLine = writeTIMESYSTEMCORRsectionV3(gloInput, mixedFile, gloLine);
			}
			if (galNavInput != null)
			{
				galNavLine = writeTIMESYSTEMCORRsectionV3(galNavInput, mixedFile, galNavLine);
			}
			if (qzssNavInput != null)
			{
				qzssNavLine = writeTIMESYSTEMCORRsectionV3(qzssNavInput, mixedFile, qzssNavLine);
			}
			if (irnssNavInput != null)
			{
				irnssNavLine = writeTIMESYSTEMCORRsectionV3(irnssNavInput, mixedFile, irnssNavLine);
			}
			if (compassInput != null)
			{
				compassLine = writeTIMESYSTEMCORRsectionV3(compassInput, mixedFile, compassLine);
			}
			if (geoInput != null)
			{
				geoLine = geoLine = writeTIMESYSTEMCORRsectionV3(geoInput, mixedFile, geoLine);
			}

			// Only one LEAP SECONDS line is kept, taken from GPS, then Galileo, then QZSS. It is
			// found only when it is the line right after that file's TIME SYSTEM CORR block.
			if ((navInput != null) && (navLine.IndexOf("LEAP SECONDS") != -1))
				mixedFile.WriteLine(navLine);
			else if ((galNavInput != null) && (galNavLine.IndexOf("LEAP SECONDS") != -1))
				mixedFile.WriteLine(galNavLine);
			else if ((qzssNavInput != null) && (qzssNavLine.IndexOf("LEAP SECONDS") != -1))
				mixedFile.WriteLine(qzssNavLine);

			// END OF HEADER
			string line = new String(' ', 60);
			// Header labels start at column 61, after 60 blank columns.
			line += "END OF HEADER";
			mixedFile.WriteLine(line);

			// Write navigation Data
			if (navInput != null)
			{
				copyRECORDSsectionV3(navInput, mixedFile, navLine);
			}
			if (gloInput != null)
			{
				copyRECORDSsectionV3(gloInput, mixedFile, gloLine);
			}
			if (galNavInput != null)
			{
				copyRECORDSsectionV3(galNavInput, mixedFile, galNavLine);
			}
			if (qzssNavInput != null)
			{
				copyRECORDSsectionV3(qzssNavInput, mixedFile, qzssNavLine);
			}
			if (irnssNavInput != null)
			{
				copyRECORDSsectionV3(irnssNavInput, mixedFile, irnssNavLine);
			}
			if (compassInput != null)
			{
				copyRECORDSsectionV3(compassInput, mixedFile, compassLine);
			}
			if (geoInput != null)
			{
				copyRECORDSsectionV3(geoInput, mixedFile, geoLine);
			}			

			if (navInput != null)
				navInput.Close();
			if (gloInput != null)
				gloInput.Close();
			if (galNavInput != null)
				galNavInput.Close();
			if (qzssNavInput != null)
				qzssNavInput.Close();
			if (irnssNavInput != null)
				irnssNavInput.Close();
			if (compassInput != null)
				compassInput.Close();
			if (geoInput != null)
				geoInput.Close();
			mixedFile.Close();
		}

		void writeCommentSectionV3(StreamReader fileInput, StreamWriter mixedFile)
		{
			// the first line contains some fields that need to
			// be modified for the mixed file, so we handle it first
			// modify the file type field from "N" to "M"
			string naviLine = fileInput.ReadLine();			
			// Columns 41 to 60 of the first header line hold the file type. The 20-character
			// replacement keeps the label columns in place, and the line must be at least 60
			// characters long.
			naviLine = naviLine.Remove(40, 20).Insert(40, "M: MIXED NAV DATA   ");
			mixedFile.WriteLine(naviLine);

			// copy the following lines up to and including the first COMMENT line
			do 
			{
				// The COMMENT line itself is copied too. The input must contain a COMMENT line.
				naviLine = fileInput.ReadLine();
				mixedFile.WriteLine(naviLine);
			} while(naviLine.IndexOf("COMMENT") == -1);
		}

		/// <summary>
		/// Skips to the first COMMENT line, then copies the IONOSPHERIC CORR lines directly after
		/// it. Returns the first line after those lines, already read and not written, or null at
		/// the end of input.
		/// </summary>
		string writeIONOSPHERICsectionV3(StreamReader fileInput, StreamWriter mixedFile)
		{			
			string naviLine = "";
			do
			{
				naviLine = fileInput.ReadLine();				
				if(naviLine == null)
				{
					break;
				}
			}while(naviLine.IndexOf("COMMENT") == -1);// End of Comment loop
			
			naviLine = fileInput.ReadLine();
			while(naviLine != null && naviLine.IndexOf("IONOSPHERIC CORR") != -1)
			{
				mixedFile.WriteLine(naviLine);
				naviLine = fileInput.ReadLine();
			} // End of Iono loop				
				
			return naviLine;
		}		

		/// <summary>
		/// line is the look-ahead from the previous step. It is written only if it is a TIME SYSTEM
		/// CORR line and is otherwise dropped. The following TIME SYSTEM CORR lines are copied, and
		/// the first other line is returned as the new look-ahead.
		/// </summary>
		string writeTIMESYSTEMCORRsectionV3(StreamReader fileInput, StreamWriter mixedFile, string line)
		{
			if (line.IndexOf("TIME SYSTEM CORR") != -1)
			{
				mixedFile.WriteLine(line);
			}
			line = fileInput.ReadLine();
			while (line != null && line.IndexOf("TIME SYSTEM CORR") != -1)
			{
				mixedFile.WriteLine(line);
				line = fileInput.ReadLine();
			}

			return line;
		}


		/// <summary>
		/// Skips forward from the look-ahead line to END OF HEADER, then copies everything after it
		/// up to the end of the input.
		/// </summary>
		void copyRECORDSsectionV3(StreamReader fileInput, StreamWriter mixedFile, string line)
		{
			while (line.IndexOf("END OF HEADER") == -1)
			{
				line = fileInput.ReadLine();
			}

			while ((line = fileInput.ReadLine()) != null)
			{
				mixedFile.WriteLine(line);
			}
		}

		/// <summary>
		/// process rinex v400 mixed nav file
		/// </summary>
		/// <param name="mixedFileName">file name of mixed file to be generated</param>
		/// <param name="navFileName">file name of nav file to be used</param>
		/// <param name="gloFileName">file name of glo file to be used</param>
		/// <param name="galNavFileName">file name of gal file to be used</param>
		/// <param name="qzssNavFileName">file name of qzss file to be used</param>
		/// <param name="compassNavFileName">file name of compass file to be used</param>
		/// <param name="irnssNavFileName">file name of irnss file to be used</param>
		/// <param name="geoFileName">file name of geo file to be used</param>
		/// <returns>
		/// the merged nav output file
		/// </returns>
		void mergeNavOutputV4(CfileStatus fileStatus, string mixedFileName, string navFileName, string gloFileName, string galNavFileName, string qzssNavFileName, string compassNavFileName, string irnssNavFileName, string geoFileName)
		{
			// Builds a mixed navigation file for version 4.00 and later. It writes a new header,
			// then the time offset, EOP and ionospheric messages taken from fileStatus. After that
			// it appends each existing file's lines after END OF HEADER in the order GPS, GLONASS,
			// Galileo, QZSS, IRNSS, BeiDou, SBAS. Records are appended file by file and are not
			// sorted by time.
			StreamWriter mixedFile = File.CreateText(mixedFileName);
			mixedFile.AutoFlush = true;

			// The list is written into a COMMENT line. With all seven systems it reads "Merged
			// GPS/GLO/GAL/QZS/IRNSS/BDS/SBAS/", which is 38 characters, well inside the 60 columns
			// before the label.
			string mergedFileList = "Merged ";
			StreamReader navInput = null, gloInput = null, galNavInput = null,
				qzssNavInput = null, irnssNavInput = null, compassInput = null, geoInput = null;

			if (File.Exists(navFileName))
			{
				navInput = File.OpenText(navFileName);
				mergedFileList += "GPS/";
			}
			if (File.Exists(gloFileName))
			{
				gloInput = File.OpenText(gloFileName);
				mergedFileList += "GLO/";
			}
			if (File.Exists(galNavFileName))
			{
				galNavInput = File.OpenText(galNavFileName);
				mergedFileList += "GAL/";
			}
			if (File.Exists(qzssNavFileName))
			{
				qzssNavInput = File.OpenText(qzssNavFileName);
				mergedFileList += "QZS/";
			}
			if (File.Exists(irnssNavFileName))
			{
				irnssNavInput = File.OpenText(irnssNavFileName);
				mergedFileList += "IRNSS/";
			}
			if (File.Exists(compassNavFileName))
			{
				compassInput = File.OpenText(compassNavFileName);
				mergedFileList += "BDS/";
			}
			if (File.Exists(geoFileName))
			{
				geoInput = File.OpenText(geoFileName);
				mergedFileList += "SBAS/";
			}

			// write the header
			// use GPS NAV file if it is available.
			if (navInput != null)
			{
				// Only a GPS, Galileo, QZSS or IRNSS file supplies the header. When only GLONASS,
				// BeiDou or SBAS files exist, no header lines are written. The source reader is
				// reopened so that copyEPHsectionV4 scans it again from its first line.
				writeMergedFileHeaderV4(navInput, mixedFile, mergedFileList);
				navInput.Close();
				navInput = File.OpenText(navFileName);
			}
			else if (galNavInput != null)
			{
				writeMergedFileHeaderV4(galNavInput, mixedFile, mergedFileList);
				galNavInput.Close();
				galNavInput = File.OpenText(galNavFileName);
			}
			else if (qzssNavInput != null)
			{
				writeMergedFileHeaderV4(qzssNavInput, mixedFile, mergedFileList);
				qzssNavInput.Close();
				qzssNavInput = File.OpenText(qzssNavFileName);
			}
			else if (irnssNavInput != null)
			{
				writeMergedFileHeaderV4(irnssNavInput, mixedFile, mergedFileList);
				irnssNavInput.Close();
				irnssNavInput = File.OpenText(irnssNavFileName);
			}

			// 4.01 BEGIN
			// output the system time offset messages first, then the
			// earth orientation messages, then the ionospheric messages.
			if (navInput != null)
			{
				// System lists are written only for constellations whose file exists. The extended
				// flags pick the same list families as the separate-file output in convert.
				if (fileStatus.GPS_have_SYS_extended)
				{
					writeSysListInMixedFileV4<brimeto.file.CgpsStoMSG>(mixedFile, fileStatus.gpsStoMsgList32_11);
				}
				else
				{
					writeSysListInMixedFileV4<brimeto.file.CgpsStoMSG>(mixedFile, fileStatus.gpsStoMsgList15);
				}
			}
			if (galNavInput != null)
			{
				writeSysListInMixedFileV4<brimeto.file.CgalStoMSG>(mixedFile, fileStatus.galStoMsgList);
			}
			if (qzssNavInput != null)
			{
				if (fileStatus.QZSS_have_SYS_extended)
				{
					writeSysListInMixedFileV4<brimeto.file.CqzssStoMSG>(mixedFile, fileStatus.qzssStoMsgList32_12);
				}
				else
				{
					writeSysListInMixedFileV4<brimeto.file.CqzssStoMSG>(mixedFile, fileStatus.qzssStoMsgList32_5);
				}
			}
			if (compassInput != null)
			{
				if (fileStatus.Beidou_kModel_have_new)
				{
					writeSysListInMixedFileV4<brimeto.file.CbeidouStoMSG>(mixedFile, fileStatus.beidouStoKMsgList32_13);
				}
				else
				{
					writeSysListInMixedFileV4<brimeto.file.CbeidouStoMSG>(mixedFile, fileStatus.beidouStoKMsgList32_6);
				}
				writeSysListInMixedFileV4<brimeto.file.CbeidouStoMSG>(mixedFile, fileStatus.beidouStoBMsgList32_9);
			}
			if (irnssNavInput != null)
			{
				writeSysListInMixedFileV4<brimeto.file.CirnssStoMSG>(mixedFile, fileStatus.irnssStoMsgList);
			}
			if (gloInput != null)
			{
				writeSysListInMixedFileV4<brimeto.file.CgloStoMSG>(mixedFile, fileStatus.gloStoMsgList);
			}
			// The EOP list is written even when no constellation file exists. A null list writes
			// nothing.
			writeSysListInMixedFileV4<brimeto.file.CeopMSG>(mixedFile, fileStatus.eopMsgList);

			if (navInput != null)
			{
				if (fileStatus.GPS_have_SYS_extended)
				{
					writeSysListInMixedFileV4<brimeto.file.CgpsIonMSG>(mixedFile, fileStatus.gpsIonMsgList32_11);
				}
				else
				{
					writeSysListInMixedFileV4<brimeto.file.CgpsIonMSG>(mixedFile, fileStatus.gpsIonMsgList15);
				}
			}
			if (galNavInput != null)
			{
				writeSysListInMixedFileV4<brimeto.file.CgalIonMSG>(mixedFile, fileStatus.galIonMsgList);
			}
			if (qzssNavInput != null)
			{
				if (fileStatus.QZSS_have_SYS_extended)
				{
					writeSysListInMixedFileV4<brimeto.file.CqzssIonMSG>(mixedFile, fileStatus.qzssIonMsgList32_12);
				}
				else
				{
					writeSysListInMixedFileV4<brimeto.file.CqzssIonMSG>(mixedFile, fileStatus.qzssIonMsgList32_5);
				}
			}
			if (compassInput != null)
			{
				if (fileStatus.Beidou_kModel_have_new)
				{
					writeSysListInMixedFileV4<brimeto.file.CbeidouIonMSG>(mixedFile, fileStatus.beidouIonKMsgList32_13);
				}
				else
				{
					writeSysListInMixedFileV4<brimeto.file.CbeidouIonMSG>(mixedFile, fileStatus.beidouIonKMsgList32_6);
				}
				writeSysListInMixedFileV4<brimeto.file.CbeidouIonMSG>(mixedFile, fileStatus.beidouIonBMsgList32_9);
			}
			if (irnssNavInput != null)
			{
				writeSysListInMixedFileV4<brimeto.file.CirnssIonMSG>(mixedFile, fileStatus.irnssIonMsgList);
			}
			// 4.01 END

			// Write navigation Data
			// 4.01 BEGIN
			//
			// The header  and systems/leap seconds sections have already been copied,
			// so we only need to make sure that we copy the ephemerides.
			//
			if (navInput != null)
			{
				copyEPHsectionV4(navInput, mixedFile);
			}
			if (gloInput != null)
			{
				copyEPHsectionV4(gloInput, mixedFile);
			}
			if (galNavInput != null)
			{
				copyEPHsectionV4(galNavInput, mixedFile);
			}
			if (qzssNavInput != null)
			{
				copyEPHsectionV4(qzssNavInput, mixedFile);
			}
			if (irnssNavInput != null)
			{
				copyEPHsectionV4(irnssNavInput, mixedFile);
			}
			if (compassInput != null)
			{
				copyEPHsectionV4(compassInput, mixedFile);
			}
			if (geoInput != null)
			{
				copyEPHsectionV4(geoInput, mixedFile);
			}
			// 4.01 END

			if (navInput != null) navInput.Close();
			if (gloInput != null) gloInput.Close();
			if (galNavInput != null) galNavInput.Close();
			if (qzssNavInput != null) qzssNavInput.Close();
			if (irnssNavInput != null) irnssNavInput.Close();
			if (compassInput != null) compassInput.Close();
			if (geoInput != null) geoInput.Close();
			mixedFile.Close();
		}

		/// <summary>
		/// process merged nav file header
		/// </summary>
		/// <param name="fileInput">input stream</param>
		/// <param name="mixedFile">mixed file stream</param>
		/// <param name="mergedFileList">list of input nav files to the mix</param>
		void writeMergedFileHeaderV4(StreamReader fileInput, StreamWriter mixedFile, string mergedFileList)
		{
			// the first line contains some fields that need to
			// be modified for the mixed file, so we handle it first
			// modify the file type field from "N" to "M".
			string naviLine = fileInput.ReadLine();
			// The 20-character field replaces columns 41 to 60 with the mixed file type. This
			// leaves the label at column 61 in place. The first line must be at least 60
			// characters long, or Remove throws.
			naviLine = naviLine.Remove(40, 20).Insert(40, "M                   ");
			mixedFile.WriteLine(naviLine);

			// version line requires no change.
			naviLine = fileInput.ReadLine();
			mixedFile.WriteLine(naviLine);

			// read until we reach the LEAP SECONDS line
			do
			{
				naviLine = fileInput.ReadLine();
			} while (naviLine.IndexOf("LEAP SECONDS") == -1);
			// Header lines between the second line and LEAP SECONDS are not copied. The input must
			// contain a LEAP SECONDS line, which is kept and written after the merged-file lines.
			string leapSecondLine = string.Copy(naviLine);

			//
			// Write the COMMENT
			//
			char[] mergedString = mergedFileList.ToCharArray();
			// The 67 columns hold the merged list from column 1 and COMMENT in columns 61 to 67.
			// The longest possible list is 38 characters, so it never reaches the label.
			char[] comment = new String(' ', 67).ToCharArray();
			int i;
			for (i = 0; i < mergedString.Length; i++)
				comment[i] = mergedString[i];
			comment[60] = 'C';
			comment[61] = 'O';
			comment[62] = 'M';
			comment[63] = 'M';
			comment[64] = 'E';
			comment[65] = 'N';
			comment[66] = 'T';
			mixedFile.WriteLine(comment);

			//
			// Write the MERGED FILE
			//
			string headerLine = new String(' ', 60);
			headerLine += "MERGED FILE";
			mixedFile.WriteLine(headerLine);

			//
			// Write the LEAP SECOND
			//
			mixedFile.WriteLine(leapSecondLine);

			// END OF HEADER
			headerLine = new String(' ', 60);
			headerLine += "END OF HEADER";
			mixedFile.WriteLine(headerLine);
		}

		/// <summary>
		/// output a systems list if feasible
		/// </summary>
		/// <param name="mixedFile">stream to which a systems list should be added</param>
		/// <param name="msgList">list of system messages to be added to the stream</param>
		void writeSysListInMixedFileV4<T>(StreamWriter mixedFile, List<T> msgList)
			where T : CsystemMsg
		{
			// Write is used rather than WriteLine, so each message's ToString must supply its own
			// line ends.
			if (msgList != null)
			{
				for (int i = 0; i < msgList.Count; i++)
				{
					CsystemMsg ptr;
					ptr = msgList[i];
					mixedFile.Write(ptr.ToString());
				}
			}
		}

		/// <summary>
		/// copy the ephemeris section into the output file
		/// </summary>
		/// <param name="fileInput">input stream containing ephemeris info</param>
		/// <param name="mixedFile">output stream to which the ephemeris data is to be copied</param>
		void copyEPHsectionV4(StreamReader fileInput, StreamWriter mixedFile)
		{
			// locate the END OF HEADER record.
			string naviLine = "";
			// The search string ends with a space, so it only matches an END OF HEADER label
			// followed by padding. The label written by writeMergedFileHeaderV4 has no padding, so
			// this must only read constituent files.
			do
			{
				naviLine = fileInput.ReadLine();
			} while (naviLine.IndexOf("END OF HEADER ") == -1);

			// then copy the rest of the input file to the output file
			naviLine = fileInput.ReadLine();
			do
			{
				mixedFile.WriteLine(naviLine);
				naviLine = fileInput.ReadLine();
			} while (naviLine != null);
		}

		/// <summary>
		/// process binary record from dat file
		/// </summary>
		/// <param name="datRecord">input binary records</param>
		void processDatRecord(ref CdatRecord datRecord)
		{
			// Records arrive in file order, and several cases depend on earlier records. The
			// current epoch of m_obsEpoch supplies missing GPS weeks, and m_haveType27 and
			// m_ephemerisList carry state from one record to the next. The subtype is read from
			// header.len2.
			datType datType = (datType)datRecord.header.recordType;

			// each record type has a subtype, stored in the lower six bits of the
			// header. break out handling based on the type.
			switch (datType)
			{
				case brimeto.file.datType.t16: // header or position
					// Of the type 16 subtypes only 0xFE is used; every other subtype ends at a
					// break.
					if (datRecord.header.len2 == 0x00)
						break;
					if (datRecord.header.len2 == 0x01) // rinex generator only uses type 1, subtype 254, skip others...
						break;
					if (datRecord.header.len2 == 0x02)
						break;
					if (datRecord.header.len2 == 0x03)
						break;
					if (datRecord.header.len2 == 0x1E)
						break;
					if (datRecord.header.len2 == 0x28)
						break;
					if (datRecord.header.len2 == 0x29)
						break;
					if (datRecord.header.len2 == 0x2A)
						break;
					if (datRecord.header.len2 == 0x2B)
						break;
					if (datRecord.header.len2 == 0x30)
						break;
					if (datRecord.header.len2 == 0x31)
						break;
					if (datRecord.header.len2 == 0xfe)
					{
						// Meteorological and Tilt data are contained in subtype 254
						CdatType16_254 meteor254;
						meteor254 = (CdatType16_254)datRecord;

						// get GPS week if necessary
						if (meteor254.gpsWeek == 0)
						{
							// if the epoch writer hasn't been initialized
							// yet, this produces an "invalid security
							// descriptor" error
							GPSTime temp = m_obsEpoch.epochTime.getGPSTime();
							// A week of 0 is replaced by the week of the current observation
							// epoch, for both the MET time and the tilt time.
							meteor254.gpsWeek = temp.gpsWeek;
							meteor254.tiltGPSWeek = temp.gpsWeek;
						}

						CmetEpoch metEpoch;
						// MET and tilt parts are written independently, each only when it is
						// present and its output was requested.
						if (meteor254.haveMet && m_metFileGeneration)
						{
							metEpoch = new CmetEpoch();
							if (metEpoch.loadData(meteor254))
							{
								// write out the MET record
								m_metFile.writeEpoch(metEpoch);
							}
						}

						if (meteor254.haveTilt && m_auxFileGeneration)
						{
							CauxEpoch auxEpoch = new CauxEpoch();
							if (auxEpoch.loadData(meteor254))
							{
								// write out the AUX record
								m_auxFile.writeEpoch(auxEpoch);
							}
						}
					}
					break;

				case brimeto.file.datType.t17: // raw measurements
					{
						// only process type 17 records if we don't have any w/ type 27
						if (m_haveType27)
							break;

						// if this is the first record in an epoch (which always is),
						// begin by determining if it is within an occupation. the
						// walkOccupations() function maintains a current occupation based
						// on the associated function argument.
						//
						// we record the current status at the beginning of the record
						// for later substitution if the record is meterologic data
						UInt16 flagPrecedingRecord = 9999; // indicates hasn't been used yet
						CdatType17 type17;
						type17 = (CdatType17)datRecord;

						// compute the epoch time for this record
						GPSTime temp;
						temp.gpsWeek = type17.gpsWeek;
						// tmeasRCVR is in milliseconds; 345600000 gives second 345600 of the week.
						temp.secondsOfWeek = type17.tmeasRCVR / 1000.0;
						CdateTime currentEpochTime = new CdateTime(temp);

						bool isOccupation = m_obsEpoch.walkOccupations(currentEpochTime);

						// if in an occupation, and this is the first record,
						// save for later substitution on possible meteorological record
						if (isOccupation && m_obsEpoch.epochHeaderSequence == 0)
						{
							m_obsFile.writeEpoch(m_obsEpoch);
						}
						else
						{
							// The flag is captured only when the record is outside an occupation
							// or not the first record of its epoch. Otherwise flagPrecedingRecord
							// keeps 9999.
							flagPrecedingRecord = m_obsEpoch.epochFlag;
						}

						if (m_obsEpoch.loadData(type17))
						{
							m_obsFile.writeEpoch(m_obsEpoch);
						}

						// retrieve and write meteorological data from the type 17 record.
						// if this is the second record in an epoch, it may be meteorologic data.
						// this is indicated by a change of occupation from the 
						// associated preceding record
						if (isOccupation && m_obsEpoch.epochHeaderSequence == 1)
						{
							// we consider any change, whether the epoch becomes associated w/ an
							// occupation, after it no longer is associated w/ an occupation or
							// it becomes associated w/ a different occupation, as an indication
							// that this epoch is meteorological data
							m_obsEpoch.epochFlag = flagPrecedingRecord;
							m_obsFile.writeEpoch(m_obsEpoch);
						}
						break;
					}
				case brimeto.file.datType.t19: // events
					{
						UInt16 t_numBlocks = datRecord.header.len2;

						// GPS Time Mark Strobe
						if (t_numBlocks == 0x00) // rcvrEvent
						{
							CdatType19_0 event19_0;
							event19_0 = (CdatType19_0)datRecord;
							GPSTime t_eventTime;
							t_eventTime.secondsOfWeek = event19_0.gpsTime;
							t_eventTime.gpsWeek = event19_0.gpsWeek;
							// A week of 0 is taken from the current epoch when that epoch's time
							// is valid. If the week is still 0, the check below drops the event.
							if (t_eventTime.gpsWeek == 0)   // security descriptor warning
							{
								CdateTime t_epochTime = m_obsEpoch.epochTime;

								if (t_epochTime != CdateTime.invalidTime)       // v.4.12
								{
									GPSTime t_GPSTime = t_epochTime.getGPSTime();
									t_eventTime.gpsWeek = t_GPSTime.gpsWeek;
								}
							}
							if (t_eventTime.gpsWeek > 0)
							{
								// close the current epoch out at the time of the GPS strobe before
								// process the GPS event
								if (m_obsEpoch.loadEvent(2, event19_0.markID) == true)
								{
									// The current epoch is written before the event record, so the
									// event follows it in the file.
									m_obsFile.writeEpoch(m_obsEpoch);
								}
								// load the event data from the structure
								if (m_obsEpoch.loadEvent(ref t_eventTime) == true)
								{
									// write out the event rinex record
									m_obsFile.writeEpoch(m_obsEpoch);
								}
							}
						}
						// Event Marker
						else if (t_numBlocks == 0x03) // stampEvent
						{
							CdatType19_3 event19_3;
							event19_3 = (CdatType19_3)datRecord;
						}
						// Event Marker with time
						else if (t_numBlocks == 0x06) // utc pcTime
						{
							CdatType19_6 event19_6;
							event19_6 = (CdatType19_6)datRecord;
							GPSTime t_eventTime;
							t_eventTime.secondsOfWeek = event19_6.gpsTime;
							t_eventTime.gpsWeek = event19_6.gpsWeek;
							// if we don't have a valid week number, use the value of
							// the previous epoch for this event. if we don't have anything,
							// throw out the event.
							// if the event has no time specified, ignore it.
							if ((t_eventTime.gpsWeek < 0) || (t_eventTime.gpsWeek > 2560) ||
									!((t_eventTime.secondsOfWeek >= 0) && (t_eventTime.secondsOfWeek <= (double)Csymbolic.SECONDSPERWEEK)))
							{
								// Events with a week outside 0 to 2560 or seconds outside 0 to
								// SECONDSPERWEEK, both ends inclusive, are dropped. Week 0 passes
								// this check and is filled from the current epoch below.
								break;
							}
							if (t_eventTime.gpsWeek == 0)
							{
								CdateTime t_epochTime = m_obsEpoch.epochTime;

								if (t_epochTime != CdateTime.invalidTime)       // v.4.12
								{
									GPSTime t_GPSTime = t_epochTime.getGPSTime();
									t_eventTime.gpsWeek = t_GPSTime.gpsWeek;
								}
							}
							if (t_eventTime.gpsWeek > 0)
							{
								// close the current epoch out at the time of the PC event before
								// process the event
								if (m_obsEpoch.loadEvent(event19_6.port, event19_6.markID) == true)
								{
									m_obsFile.writeEpoch(m_obsEpoch);
								}
								// load the event data from the structure
								if (m_obsEpoch.loadEvent(ref t_eventTime) == true)
								{
									// write out the event rinex record
									m_obsFile.writeEpoch(m_obsEpoch);
								}
							}
							break;
						}
						// Event Marker with PPS
						else if (t_numBlocks == 0x07)
						{
							CdatType19_7 event19_7;
							event19_7 = (CdatType19_7)datRecord;
							GPSTime t_eventTime;
							t_eventTime.secondsOfWeek = event19_7.gpsTime;
							t_eventTime.gpsWeek = event19_7.gpsWeek;
							// if we don't have a valid week number, use the value of
							// the previous epoch for this event. if we don't have anything,
							// throw out the event.
							// if the event has no time specified, ignore it.
							if (t_eventTime.gpsWeek == 0)
							{
								CdateTime t_epochTime = m_obsEpoch.epochTime;

								if (t_epochTime != CdateTime.invalidTime)       // v.4.12
								{
									GPSTime t_GPSTime = t_epochTime.getGPSTime();
									t_eventTime.gpsWeek = t_GPSTime.gpsWeek;
								}
							}
							if (t_eventTime.gpsWeek > 0)
							{
								// close the current epoch out at the time of the GPS strobe before
								// process the GPS event
								if (m_obsEpoch.loadEvent(event19_7.port, event19_7.markID) == true)
								{
									m_obsFile.writeEpoch(m_obsEpoch);
								}
								// load the event data from the structure
								if (m_obsEpoch.loadEvent(ref t_eventTime) == true)
								{
									// write out the event rinex record
									m_obsFile.writeEpoch(m_obsEpoch);
								}
							}
							break;
						}
						// END of Event Marker with time and date
						else if (t_numBlocks == 0x08)
						{
							CdatType19_8 event19_8;
							event19_8 = (CdatType19_8)datRecord;
						}
					}
					break;

				case brimeto.file.datType.t20: // meterology
					{
						UInt16 t_numBlocks = datRecord.header.len2;
						if (t_numBlocks == 0x00)
						{
							// Type 20 records are decoded only when MET output was requested.
							if (m_metFileGeneration)
							{
								CdatType20_0 meteor20;
								meteor20 = (CdatType20_0)datRecord;

								// get GPS week from last epoch time is missing
								if (meteor20.gpsWeek == 0)
								{
									GPSTime temp = m_obsEpoch.epochTime.getGPSTime();
									meteor20.gpsWeek = temp.gpsWeek;
								}

								// new approach, to handle missing parameters
								CmetEpoch metEpoch = new CmetEpoch();
								if (metEpoch.loadData(meteor20))
								{
									// write out the MET record
									m_metFile.writeEpoch(metEpoch);
								}
							}
						}
					}
					break;

				// vary basic ephemeris information, used for RINEX NAV files in V2 format
				// GPS Ephemeris
				case brimeto.file.datType.t21: // Ephemeris rinex_2_nav existed
					{
						CdatType21 type21;
						type21 = (CdatType21)datRecord;

						CgpsEphemeris ephemeris = new CgpsEphemeris(m_obsFile.formatVersion);
						if (ephemeris.loadRecord(type21) == false)
							break;

						// write out the ephemeris record only if this ephemeris is
						// different from last ephemeris data written for this satellite ID
						if (m_ephemerisList.ContainsKey(ephemeris.prnID) == true)
						{
							// m_ephemerisList is keyed by PRN and shared by type 21, LNAV and CNAV
							// records. A GPS ephemeris is written only when its IODC differs from
							// the last one written for that PRN from any of these sources.
							if (((CgpsEphemeris)m_ephemerisList[ephemeris.prnID]).iodc != ephemeris.iodc)
							{
								m_ephemerisList[ephemeris.prnID] = ephemeris;
								m_navFile.writePRNBlock(ephemeris);
							}
						}
						else
						{
							m_ephemerisList[ephemeris.prnID] = ephemeris;
							m_navFile.writePRNBlock(ephemeris);
						}
					}
					break;

				case brimeto.file.datType.t25: // GEO Broadcast Data
					{
						UInt16 t_numBlocks = datRecord.header.len2;
						if (t_numBlocks == 0x00)
						{
							// rinex_2
							CdatType25_0 type25;
							type25 = (CdatType25_0)datRecord;

							CgeoBroadcastEpoch gevEpoch = new CgeoBroadcastEpoch();
							if (gevEpoch.loadData(type25))
							{
								// write out the raw data record
								m_geoBroadcastFile.writeEpoch(gevEpoch);
							}
						}
						else if (t_numBlocks == 0x02)
						{
							CdatType25_2 type25;
							type25 = (CdatType25_2)datRecord;

							CgeoBroadcastEpoch gevEpoch = new CgeoBroadcastEpoch();
							if (gevEpoch.loadData(type25))
							{
								// write out the raw data record
								m_geoBroadcastFile.writeEpoch(gevEpoch);
							}
						}
					}
					break;

				// comment
				case brimeto.file.datType.t26:
					break;

				// These records appear to be needed for track, but will be rejected as out of order if they come before type 17 records
				// used in new rinex format only.
				case brimeto.file.datType.t27:  // measurement extension
					{
						// begin by determining if it is within an occupation. the
						// walkOccupations() function maintains a current occupation based
						// on the associated function argument.
						//
						// we record the current status at the beginning of the record
						// for later substitution if the record is meterologic data
						UInt16 flagPrecedingRecord = 9999; // indicates hasn't been used yet
						CdatType27 type27;
						type27 = (CdatType27)datRecord;

						// compute the epoch time for this record
						GPSTime temp;
						temp.gpsWeek = type27.epochHeader.week;
						temp.secondsOfWeek = type27.epochHeader.tmeasRCVR / 1000.0;
						CdateTime currentEpochTime = new CdateTime(temp);

						bool isOccupation = m_obsEpoch.walkOccupations(currentEpochTime);

						// if in an occupation, and this is the first record,
						// save for later substitution on possible meteorological record
						if (isOccupation && m_obsEpoch.epochHeaderSequence == 0)
						{
							m_obsFile.writeEpoch(m_obsEpoch);
						}
						else
						{
							flagPrecedingRecord = m_obsEpoch.epochFlag;
						}

						// signal that we have found a type 27
						m_haveType27 = true;
						// The flag is set before loadData. From this record on, every type 17
						// record in the file is skipped, while type 17 records read earlier have
						// already been written.
						if (m_obsEpoch.loadData(type27))
						{
							m_obsFile.writeEpoch(m_obsEpoch);
						}

						// if this is the second record in an epoch, it may be meteorologic data.
						// this is indicated by a change of occupation from the 
						// associated preceding record
						if (isOccupation && m_obsEpoch.epochHeaderSequence == 1)
						{
							// we consider any change, whether the epoch becomes associated w/ an
							// occupation, after it no longer is associated w/ an occupation or
							// it becomes associated w/ a different occupation, as an indication
							// that this epoch is meteorological data
							m_obsEpoch.epochFlag = flagPrecedingRecord;
							m_obsFile.writeEpoch(m_obsEpoch);
						}

						break;
					}
				case brimeto.file.datType.t28: // extended rinex ephems
					// v.4.02
					if (datRecord.GetType().Equals(typeof(CdatType28_1)))  // GEO
					{
						// Branches compare exact runtime types, so a subclass of one of these
						// record types matches none of them.
						CdatType28_1 type28;
						type28 = (CdatType28_1)datRecord;

						CgeoEphemerisEpoch geoEphemeris = new CgeoEphemerisEpoch(m_obsFile.formatVersion);
						if (geoEphemeris.loadRecord(type28) == true)
						{
							// write out the Rinex epoch
							m_geoFile.writeEphemEpoch(geoEphemeris);
						}

					}
					if (datRecord.GetType().Equals(typeof(CdatType28_2)))  // Glonass
					{
						CdatType28_2 type28;
						type28 = (CdatType28_2)datRecord;

						CgloEphemerisEpoch gloEphemeris = new CgloEphemerisEpoch(m_obsFile.formatVersion);
						// GLONASS records with a week outside 1 to 2559 or a dayNumber outside 1
						// to 1461 are skipped.
						if (type28.week <= 0 || type28.week >= 2560)
						{
							break;
						}

						if (type28.dayNumber <= 0 || type28.dayNumber >= 1462)
						{
							break;
						}

						if (gloEphemeris.loadRecord(type28) == true)
						{
							// write out the Rinex epoch
							m_gloFile.writeEphemEpoch(gloEphemeris);
						}

					}
					// no ephemeris data for glonass satellites (I was getting 
					// reports of week and days 0, which caused a rollover and
					// seconds in the future, causing time decoding to choke.
					// to overcome this, we bypass these records.
					else if (datRecord.GetType().Equals(typeof(CdatType28_3)))  // Glonass
					{
						CdatType28_3 type28;
						type28 = (CdatType28_3)datRecord;
					}

					else if (datRecord.GetType().Equals(typeof(CdatType28_4)))
					{
						CdatType28_4 type28;
						type28 = (CdatType28_4)datRecord;

						CgalEphemerisEpoch galEphemeris = new CgalEphemerisEpoch(m_obsFile.formatVersion);
						if (galEphemeris.loadRecord(type28) == true)
						{
							// write out the Rinex epoch
							m_galNavFile.writeEphemEpoch(galEphemeris);
						}
					}
					// 5.0 BEGIN
					else if (datRecord.GetType().Equals(typeof(CdatType28_5)))  // QZSS
					{
						CdatType28_5 type28;
						type28 = (CdatType28_5)datRecord;

						CqzssEphemerisEpoch qzssEphemeris = new CqzssEphemerisEpoch(m_obsFile.formatVersion);
						if (qzssEphemeris.loadRecord(type28) == true)
						{
							// QZSS, BeiDou and IRNSS ephemerides are decoded even when their file
							// was not created for this version, and are then discarded.
							if (m_qzssNavFile != null)
								m_qzssNavFile.writePRNBlock(qzssEphemeris);
						}
					}
					else if (datRecord.GetType().Equals(typeof(CdatType28_11))) // Beidou
					{
						CdatType28_11 type28;
						type28 = (CdatType28_11)datRecord;

						CcompassEphemerisEpoch compassEphemeris = new CcompassEphemerisEpoch(m_obsFile.formatVersion);
						if (compassEphemeris.loadRecord(type28) == true)
						{
							if (m_compassNavFile != null)
								m_compassNavFile.writePRNBlock(compassEphemeris);
						}
					}
					else if (datRecord.GetType().Equals(typeof(CdatType28_13))) // IRNSS
					{
						CdatType28_13 type28;
						type28 = (CdatType28_13)datRecord;

						CirnssEphemerisEpoch irnssEphemeris = new CirnssEphemerisEpoch(m_obsFile.formatVersion);
						if (irnssEphemeris.loadRecord(type28) == true)
						{
							if (m_irnssNavFile != null)
								m_irnssNavFile.writePRNBlock(irnssEphemeris);
						}
					}
					// 5.0 END
					// 4.01 BEGIN
					//
					// ADDITIONAL GPS Data is always output when present, b/c no data is 
					// included in type 14 records. As such, there is no need to
					// save have_legacy_data status.
					//
					else if (datRecord.GetType().Equals(typeof(CdatType28_14)))  // GPS LNAV
					{
						// m_GPS_have_extended_data is set before any record is read. When the
						// status shows CNAV extended data, LNAV records are dropped and only CNAV
						// ephemerides reach the GPS file.
						if (m_GPS_have_extended_data == false)
						{
							CdatType28_14 type28;
							type28 = (CdatType28_14)datRecord;

							CgpsEphemeris ephemeris = new CgpsEphemeris(m_obsFile.formatVersion);
							if (ephemeris.loadRecord(type28) == true)
							{
								// write out the ephemeris record only if this ephemeris is
								// different from last ephemeris data written for this satellite ID
								if (m_ephemerisList.ContainsKey(ephemeris.prnID) == true)
								{
									if (((CgpsEphemeris)m_ephemerisList[ephemeris.prnID]).iodc != ephemeris.iodc)
									{
										m_ephemerisList[ephemeris.prnID] = ephemeris;
										m_navFile.writePRNBlock(ephemeris);
									}
								}
								else
								{
									m_ephemerisList[ephemeris.prnID] = ephemeris;
									m_navFile.writePRNBlock(ephemeris);
								}
							}
						}
					}
					else if (datRecord.GetType().Equals(typeof(CdatType28_15)))     // BeiDou legacy data
					{
						CdatType28_15 type28;
						type28 = (CdatType28_15)datRecord;

						CcompassEphemerisEpoch compassEphemeris = new CcompassEphemerisEpoch(m_obsFile.formatVersion);
						if (compassEphemeris.loadRecord(type28) == true)
						{
							if (m_compassNavFile != null)
								m_compassNavFile.writePRNBlock(compassEphemeris);
						}
					}
					else if (datRecord.GetType().Equals(typeof(CdatType28_16)))  // GPS CNAV
					{
						CdatType28_16 type28;
						type28 = (CdatType28_16)datRecord;

						CgpsEphemeris ephemeris = new CgpsEphemeris(m_obsFile.formatVersion);
						if (ephemeris.loadRecord(type28) == true)
						{
							// write out the ephemeris record only if this ephemeris is
							// different from last ephemeris data written for this satellite ID
							if (m_ephemerisList.ContainsKey(ephemeris.prnID) == true)
							{
								if (((CgpsEphemeris)m_ephemerisList[ephemeris.prnID]).iodc != ephemeris.iodc)
								{
									m_ephemerisList[ephemeris.prnID] = ephemeris;
									m_navFile.writePRNBlock(ephemeris);
								}
							}
							else
							{
								m_ephemerisList[ephemeris.prnID] = ephemeris;
								m_navFile.writePRNBlock(ephemeris);
							}
						}
					}
					else if (datRecord.GetType().Equals(typeof(CdatType28_17))) // QZSS Extended
					{
						CdatType28_17 type28;
						type28 = (CdatType28_17)datRecord;

						CqzssEphemerisEpoch qzssEphemeris = new CqzssEphemerisEpoch(m_obsFile.formatVersion);
						if (qzssEphemeris.loadRecord(type28) == true)
						{
							if (m_qzssNavFile != null)
								m_qzssNavFile.writePRNBlock(qzssEphemeris);
						}
					}
					// 4.01 END

					break;

				case brimeto.file.datType.t29: // GEO Raw Data
					break;

				default:
					break;
			}
		}

		/// <summary>
		/// Converts a measured antenna height to a reference point height for antenna index
		/// antType. Code 'R' means the height is already at the reference point and is returned as
		/// is. 'S' is a slant height, 'V' a vertical height, and a digit selects a measurement
		/// method for GetTrueVerticalHeight. Any other code shows a warning and returns the input
		/// unchanged. The result is rounded to four decimals with Convert.ToInt32, which rounds to
		/// nearest with ties to even, so 1.23456 becomes 1.2346. A height whose 10000-fold lies
		/// outside the Int32 range throws OverflowException. Warnings use the static m_LocRM, so a
		/// CrinexConverter must have been constructed first.
		/// </summary>
		public static double arpHeight(int antType, double antHeight, char antHeightCode)
		{
			double arpHeight = 0;
			double apcHeight;
			double baseHeight;
			int apcType;
			// 4.10 BEGIN
			if ("RSV0123456789".IndexOf(antHeightCode) == -1)
			{
				MessageBox.Show(String.Format(CrinexConverter.m_LocRM.GetString("strErrorWrongAntennaCode"), antHeightCode.ToString()),
							CrinexConverter.m_LocRM.GetString("strErrorAntennaHeightIssue"),
							MessageBoxButtons.OK, MessageBoxIcon.Warning);
				arpHeight = antHeight;
			}
			// 4.10 END
			else
			{
				if (antHeightCode == 'R')
					arpHeight = antHeight;
				else
				{
					// retrieve the antenna characteristics, including the RINEX method to
					// be used for computing the heights and use the information to derive
					// the antenna height.
					if (CrinexFile.getAntenna(antType).HasRINEXMethod == true)
					{
						// apcHeight uses the antenna's own RINEX method and is computed before
						// apcType may be overwritten below. It is therefore the offset subtracted
						// whatever the measurement code.
						apcType = CrinexFile.getAntenna(antType).RINEXMethod;
						apcHeight = CrinexFile.getAntenna(antType).GetTrueVerticalHeight(apcType, 0);
						baseHeight = antHeight;
						// 4.11 BEGIN
						if (antHeightCode == 'S')
						{
							// A slant height is reduced with method 0, regardless of the antenna's
							// configured method.
							apcType = 0;
							baseHeight = CrinexFile.getAntenna(antType).GetTrueVerticalHeight(apcType, antHeight);
						}
						else if (antHeightCode == 'V')
						{
							baseHeight = antHeight;
						}
						else
						{
							apcType = Convert.ToInt32(Convert.ToString(antHeightCode));
							// Any digit-coded height below 1E-4, negative ones included, becomes
							// apcHeight, and the subtraction below gives the input back. After
							// rounding the result is 0.0000 or 0.0001.
							if (antHeight < 1E-4)
							{
								baseHeight = antHeight + apcHeight;
							}
							else
							{
								baseHeight = CrinexFile.getAntenna(antType).GetTrueVerticalHeight(apcType, antHeight);
							}
						}
						// For example, a vertical height of 1.5000 with an apcHeight of 0.0600
						// gives 1.4400.
						arpHeight = baseHeight - apcHeight;
						// 4.11 END
					}
					else
					{
						MessageBox.Show(String.Format(CrinexConverter.m_LocRM.GetString("strErrorNoRinexMethodForAntennaType"), antType),
							CrinexConverter.m_LocRM.GetString("strErrorAntennaHeightIssue"),
							MessageBoxButtons.OK, MessageBoxIcon.Warning);
						arpHeight = antHeight;
					}
				}
			}
			// The standard is only 4 decimal places, so save values to that precision only. (added 3.4)
			arpHeight = (double)Convert.ToDouble(Convert.ToInt32((arpHeight) * 10000)) / 10000;

			return arpHeight;
		}

		/// <summary>
		/// Gets and sets the conversion defaults.
		/// </summary>
		/// <value>
		/// A CfileConversionInfo reference to the defaults structure.
		/// </value>
		public static CfileConversionInfo fileConversionDefaults
		{
			set
			{
				CrinexConverter.m_fileConversionDefaults = value;
			}
			get
			{
				return CrinexConverter.m_fileConversionDefaults;
			}
		}

		/// <summary>
		/// returns the application Title from the project properties sheet.
		/// </summary>
		/// <value>
		/// Title of current project
		/// </value>
		public static string AssemblyTitle
		{
			get
			{
				// A missing or empty title falls back to the assembly file name without extension,
				// taken from CodeBase.
				object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
				if (attributes.Length > 0)
				{
					AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];
					if (titleAttribute.Title.Length > 0)
					{
						return titleAttribute.Title;
					}
				}
				return System.IO.Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
			}
		}

		/// <summary>
		/// returns the application version from the project properties sheet.
		/// </summary>
		/// <value>
		/// Version info for current project
		/// </value>
		public static string AssemblyVersion
		{
			get
			{
				return Assembly.GetExecutingAssembly().GetName().Version.ToString();
			}
		}

		/// <summary>
		/// returns the application company from the project properties sheet
		/// </summary>
		/// <value>
		/// Name of the company owning the project
		/// </value>
		public static string AssemblyCompany
		{
			get
			{
				string s = "";
				// Empty string when the company attribute is absent.
				object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
				if (attributes.Length > 0)
				{
					s = ((AssemblyCompanyAttribute)attributes[0]).Company;
				}
				return s;
			}
		}
	}
}
