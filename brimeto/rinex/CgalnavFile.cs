using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using brimeto.@file;
using brimeto.datetime;

namespace brimeto.rinex {
    /// <summary>
    /// Class overriding CrinexFile for writing Galileo navigation data in RINEX format
    /// </summary>
    public class CgalileoNavFile : CrinexFile{
        public enum recType { versionRec, pgmRunByRec, commentRec, ionRec, timeCorrRec, leapSecRec, endHeaderRec };
        
        #region Constructors
        /// <summary>
        /// Constructor
        /// Initializes common private data
        /// </summary>
        public CgalileoNavFile (){
            initializeData();
            m_numberEpochs = 0;
            // This is a static count shared by every instance. It rises here and falls only when
            // the finalizer runs, so it includes objects that are unreachable but not yet
            // collected.
            m_numberFiles++;
        }
        /// <summary>
        /// Overridden constructor - inherit CComFol properties
        /// </summary>
        public CgalileoNavFile (String pathFilename, FileMode mode)
            : base (pathFilename, mode){
            initializeData();
            m_numberEpochs = 0;
            m_numberFiles++;
        }
        /// <summary>
        /// Destructor
        /// </summary>
        ~CgalileoNavFile(){
            // Finalizers run at an undetermined time, so filesCount can stay high long after an
            // instance is dropped.
            m_numberFiles--;
        }
        #endregion
        #region Method overrides
        /// <summary>
        /// Extract status information from the Status structure filled by processing Galileo Nav data from tcp port
        /// </summary>
        /// <param name="fileStatus">reference to today's CfileStatus structure</param>
        /// <param name="conversionInfo">reference to CfileConversionInfo structure</param>
        public override void loadStatusInfo (CfileStatus fileStatus, CfileConversionInfo conversionInfo) {
            GPSTime gpsTime;
            gpsTime.gpsWeek = fileStatus.startWeek;
            gpsTime.secondsOfWeek = fileStatus.startTimeOfWeek;
            CdateTime nowTime = new CdateTime (gpsTime);
            // The leap second count comes from the GPS week and time of week at which the file
            // starts. Convert.ToUInt16 throws if that count is negative or above 65535.
            m_leapSec = Convert.ToUInt16 (nowTime.leapSeconds);
            
            // Convert.ToUInt16 throws OverflowException on a negative or too-large status value,
            // and that aborts the whole load.
            m_leapSecF = Convert.ToUInt16(fileStatus.deltaTLeapSecondsF);
            m_weeknsubLSF = Convert.ToUInt16(fileStatus.weeknsubLSF);
            m_daysn = Convert.ToUInt16(fileStatus.daysn);
            
            // Galileo constants
            m_ai0 = fileStatus.ai0;
            m_ai1 = fileStatus.ai1;
            m_ai2 = fileStatus.ai2;
            m_gala0 = fileStatus.gala0;
            m_gala1 = fileStatus.gala1;
            m_tot = fileStatus.tot;
            m_wnot = fileStatus.wnot;
            m_a0g = fileStatus.a0g;
            m_a1g = fileStatus.a1g;
            m_wn0g = fileStatus.wn0g;
            m_t0g = fileStatus.t0g;

            m_receiverNumber = fileStatus.rcvrSerialnumber;
            m_receiverType = getReceiver(fileStatus.rcvrType).Name;
            m_receiverFirmwareVersion = fileStatus.rcvrVersion;

            m_ionoTime = fileStatus.ionoReportTime;
            m_disturbance_flags = fileStatus.gal_sf;
            
            loadConversionInfo (conversionInfo);
        }
        /// <summary>
        /// Load remaining common data from ConversionInfo
        /// </summary>
        /// <param name="conversionInfo">CfileConversionInfo object for option info</param>
        protected override void loadConversionInfo (CfileConversionInfo conversionInfo) {
            // This sets the version that generateHeaderRecs later uses to choose the header
            // layout.
            if (conversionInfo.outFileVersion == CfileConversionInfo.verTypeT.ver210) {
                m_formatVersion = 2.10F;
            } else if (conversionInfo.outFileVersion == CfileConversionInfo.verTypeT.ver211) {
                m_formatVersion = 2.11F;
            } else if (conversionInfo.outFileVersion == CfileConversionInfo.verTypeT.ver302) {
                m_formatVersion = 3.02F;
            } else if (conversionInfo.outFileVersion == CfileConversionInfo.verTypeT.ver303) {
                m_formatVersion = 3.03F;
            } else if (conversionInfo.outFileVersion == CfileConversionInfo.verTypeT.ver304) {
                m_formatVersion = 3.04F;
            }else if (conversionInfo.outFileVersion == CfileConversionInfo.verTypeT.ver305) {
                m_formatVersion = 3.05F;
            }else if (conversionInfo.outFileVersion == CfileConversionInfo.verTypeT.ver401) {
                m_formatVersion = 4.01F;
            } else {
                // Any version not listed, including the version 2 and 4 values that may be added
                // later, falls back to 3.04.
                m_formatVersion = 3.04F;
            }
            m_programRunBy = conversionInfo.runBy;
        }
        /// <summary>
        /// Write the current header image to a file
        /// </summary>
        public void writeHeaderImage () {
            //Access: File
            //Validation:
            //    RINEX HEADER
            //    If the RINEX version number on the RINEX VERSION / TYPE 
            //    header record is non-zero, the header, all header records and 
            //    all required labels shall adhere to the RINEX format specification.
            //    The following comment field convention should be used on 
            //    files with header formats of version 3.01 and later:
            //    "COMMENT - RINEX version 2" somewhere in the comment field
            //    if the data file is constructed from RINEX version 2.
            if (m_rinexHeaderImage.count == 0) {
                //no header records setup - must do a pre-load of data
                //before calling writeHeaderImage
                generateHeaderRecs();
            }
            
            //now write out header images to output file
            m_rinexHeaderImage.writeHeaderImage (m_outputStream);
        }
        /// <summary>
        /// Write all the navigation data for a single Galileo PRN and epoch
        /// </summary>
        /// <param name="navEpoch">CgalEphemerisData - Galileo Ephemeris data</param>
        public void writeEphemEpoch (CgalEphemerisEpoch navEpoch) {
            //Access: API
            //Convert from local parameters to RINEX values
            //writeEphemRecord writes the data record from the contents of the
            //navEpoch object.
            // A system seen only in its ephemerides gets its header with the first record.
            if (m_outputStream.BaseStream.Length == 0)
                writeHeaderImage();
            m_outputStream.Write(navEpoch.ToString());
        }
        /// <summary>
        /// Write all the ionosphere correction parameters to a file
        /// </summary>
        /// <param name="ionMsgList">List of CgalIonMSG structures</param>
        public void writeIonList(List<CgalIonMSG> ionMsgList) {
            // A null list writes nothing. An empty list writes nothing as well.
            if (ionMsgList != null) {
                foreach (CgalIonMSG ionMsg in ionMsgList) {
                    m_outputStream.Write(ionMsg.ToString());
                }
            }
        }
        /// <summary>
        /// Write all the Galileo system time difference to a list
        /// </summary>
        /// <param name="stoMsgList">List of CgalStoMSG structures</param>
        public void writeStoList(List<CgalStoMSG> stoMsgList) {
            if (stoMsgList != null) {
                foreach (CgalStoMSG stoMsg in stoMsgList) {
                    m_outputStream.Write(stoMsg.ToString());
                }
            }
        }
        #endregion
        #region Properties
        /// <summary>
        /// get/set reference time year - A0-UTC Model Data Reference time
        /// </summary>
        public UInt16 refTimeYear {
            get { return m_refTimeYear; }
            set { m_refTimeYear = value; }
        }
        /// <summary>
        /// get/set reference time month - A0-UTC Model Data Reference time
        /// </summary>
        public UInt16 refTimeMonth {
            get { return m_refTimeMonth; }
            set { m_refTimeMonth = value; }
        }
        /// <summary>
        /// get/set reference time day - A0-UTC Model Data Reference time
        /// </summary>
        public UInt16 refTimeDay {
            get { return m_refTimeDay; }
            set { m_refTimeDay = value; }
        }
        /// <summary>
        /// get/set reference time correction
        /// </summary>
        public double timeScaleCorr {
            get { return m_timeScaleCorr; }
            set { m_timeScaleCorr = value; }
        }
        /// <summary>
        /// get/set leap seconds UInt16 reference time correction to LORAN
        /// </summary>
        public UInt16 leapSec {
            get { return m_leapSec; }
            set { m_leapSec = value; }
        }
        /// <summary>
        /// Get number of epochs written
        /// </summary>
        public UInt32 numberEpochs {
            get { return m_numberEpochs; }
            set { m_numberEpochs = value; }
        }
        /// <summary>
        /// Get/Set number of files created
        /// </summary>
        public static UInt32 filesCount {
            get { return m_numberFiles; }
            set { m_numberFiles = value; }
        }
        #endregion

        #region Local methods
        /// <summary>
        /// Initializes all Galileo Nav File private data
        /// </summary>
        void initializeData(){
            // This value is used only by the version 2 type record path indirectly. The version 3
            // and version 4 builders replace it before writing.
            m_satSystem = Convert.ToString(svCode.GALILEO) + "(GALILEO)";

            // initialize all the possible RINEX header records
            for (int ii = 0; ii < 9; ii++) {
                m_headerRecs[ii] = new CrecStruct();
            }
            m_headerRecs[(int)recType.versionRec].recID = "RINEX VERSION / TYPE";
            m_headerRecs[(int)recType.versionRec].required = true;

            m_headerRecs[(int)recType.pgmRunByRec].recID = "PGM / RUN BY / DATE";
            m_headerRecs[(int)recType.pgmRunByRec].required = true;

            m_headerRecs[(int)recType.commentRec].recID = "COMMENT";
            m_headerRecs[(int)recType.commentRec].required = false;

            m_headerRecs[(int)recType.ionRec].recID = "IONOSPHERIC CORR";
            m_headerRecs[(int)recType.ionRec].required = false;

            m_headerRecs[(int)recType.timeCorrRec].recID = "TIME SYSTEM CORR";
            m_headerRecs[(int)recType.timeCorrRec].required = false;

            m_headerRecs[(int)recType.leapSecRec].recID = "LEAP SECONDS";
            m_headerRecs[(int)recType.leapSecRec].required = false;

            m_headerRecs[(int)recType.endHeaderRec].recID = "END OF HEADER";
            m_headerRecs[(int)recType.endHeaderRec].required = true;
        }
        /// <summary>
        /// Generate the general RINEX nav header records for Galileo data
        /// </summary>
        protected void generateHeaderRecs () {
            // The image is cleared first, so calling this again rebuilds the header instead of
            // appending a second copy of it.
            if (rinexHeaderImage.count > 0) {
                rinexHeaderImage.clear();
            }
            // Versions below 3.02 (2.10 and 2.11) take the version 2 layout, 3.02 up to 3.05 take
            // version 3, and 4.01 takes version 4. A float compare is used, so a new version value
            // must keep to these bands.
            if (m_formatVersion < 3.02F) {
                generateHeaderRecsV2();
            } else if (m_formatVersion < 4.0F) {
                generateHeaderRecsV3();
            } else {
                generateHeaderRecsV4();
            }        
        }
        private void generateHeaderRecsV2() {
            m_rinexFileType = "E: GALILEO NAV DATA";

            //=============version/type recd===========      
            CheaderRecord versTypePgmRec = new CheaderRecord();
            versTypePgmRec.label = m_headerRecs[(int)recType.versionRec].recID;
            // The version is written right-aligned in 9 columns with 2 decimals, followed by 11
            // blanks, then the type and system in 20 columns each. For example, 2.11 gives "
            // 2.11" followed by the padding.
            versTypePgmRec.first60 = String.Format(m_provider, "{0,9:F2}           {1,-20:G}{2,-20:G}",
                  m_formatVersion, m_rinexFileType, ' ');

            rinexHeaderImage.appendRecord(versTypePgmRec);

            //================pgm/run by/date recd============
            CheaderRecord pgmDateRec = new CheaderRecord();
            pgmDateRec.label = m_headerRecs[(int)recType.pgmRunByRec].recID;
            pgmDateRec.first60 = String.Format(m_provider, "{0,-20:G}{1,-20:G}{2,-20:G}",
                m_rinexProgram, m_programRunBy, m_dateFileCreated);
            rinexHeaderImage.appendRecord(pgmDateRec);

            //===============COMMENT==============     
            CheaderRecord commentRec = new CheaderRecord();
            commentRec.label = m_headerRecs[(int)recType.commentRec].recID;
            // A fixed separator of 59 dashes is used as the comment text.
            commentRec.first60 = new string('-', 59);
            rinexHeaderImage.appendRecord(commentRec);

            //is there a TIME SYSTEM CORR record
            if (m_refTimeYear != 9999) {
                CheaderRecord timeCorrRec = new CheaderRecord();
                timeCorrRec.label = m_headerRecs[(int)recType.timeCorrRec].recID;
                // The correction is written with its sign flipped. For example, a timeScaleCorr of
                // 1.5e-9 is written as -1.5e-9 in a 19-wide D-format field with 12 digits.
                timeCorrRec.first60 = String.Format(m_provider, "{0,6:D}{1,6:D}{2,6:D}   {3,19:G}",
                    m_refTimeYear, m_refTimeMonth, m_refTimeDay, fortranDFormat(-m_timeScaleCorr, 19, 12));
                rinexHeaderImage.appendRecord(timeCorrRec);
            }

            //is there a LEAP SECONDS record
            if (m_leapSec != 9999) {
                CheaderRecord leapSecRec = new CheaderRecord();
                leapSecRec.label = m_headerRecs[(int)recType.leapSecRec].recID;
                leapSecRec.first60 = String.Format(m_provider, "{0,6:D}{1,6:D}{2,6:D}{3,6:D}",
                    m_leapSec, m_leapSecF, m_weeknsubLSF, m_daysn);
                rinexHeaderImage.appendRecord(leapSecRec);
            }

            // ==================END OF HEADER=================================
            CheaderRecord EOHRec = new CheaderRecord();
            EOHRec.label = m_headerRecs[(int)recType.endHeaderRec].recID;
            // Sixty blanks fill the data columns, so only the label carries content.
            EOHRec.first60 = String.Format(m_provider, "{0,60:G}", " ");
            rinexHeaderImage.appendRecord(EOHRec);
        }
        private void generateHeaderRecsV3() {
            //This is where the "status" data is loaded into Header record 
            //Images. This "status" data is the information needed to generate
            //the RINEX header.

            //=============version/type recd===========      
            CheaderRecord versTypePgmRec = new CheaderRecord();
            m_rinexFileType = "N: GNSS NAV DATA";
            // This overrides the value set in initializeData so that the version 3 type record
            // names the Galileo system.
            m_satSystem = "E: GALILEO";
            versTypePgmRec.label = m_headerRecs[(int)recType.versionRec].recID;
            versTypePgmRec.first60 = String.Format(m_provider, "{0,9:F2}           {1,-20:G}{2,-20:G}",
                  m_formatVersion, m_rinexFileType, m_satSystem);
            rinexHeaderImage.appendRecord(versTypePgmRec);

            //================pgm/run by/date recd============
            CheaderRecord pgmDateRec = new CheaderRecord();
            pgmDateRec.label = m_headerRecs[(int)recType.pgmRunByRec].recID;
            pgmDateRec.first60 = String.Format(m_provider, "{0,-20:G}{1,-20:G}{2,-20:G}",
                m_rinexProgram, m_programRunBy, m_dateFileCreated);
            rinexHeaderImage.appendRecord(pgmDateRec);

            //===============COMMENT==============     
            CheaderRecord commentRec = new CheaderRecord();
            commentRec.label = m_headerRecs[(int)recType.commentRec].recID;
            commentRec.first60 = new string('-', 59);
            rinexHeaderImage.appendRecord(commentRec);

            //is there a IONOSPHERIC CORR record
            CheaderRecord ionCorrGalRec = new CheaderRecord();
            ionCorrGalRec.label = m_headerRecs[(int)recType.ionRec].recID;
            // The three Galileo ionosphere coefficients are each written in a 12-wide D-format
            // field with 4 digits, after the five-column "GAL  " prefix.
            ionCorrGalRec.first60 = String.Format (m_provider, "GAL  {0}{1}{2}", 
                fortranDFormat (m_ai0, 12, 4), fortranDFormat (m_ai1, 12, 4), fortranDFormat (m_ai2, 12, 4));
            rinexHeaderImage.appendRecord(ionCorrGalRec);
            
            CheaderRecord ionCorrGAUTRec = new CheaderRecord();
            ionCorrGAUTRec.label = m_headerRecs[(int)recType.timeCorrRec].recID;
            // The layout is A0 in 17 columns with 10 digits, A1 in 16 columns with 9 digits, then
            // the reference time of week in 7 columns and the week number in 5.
            ionCorrGAUTRec.first60 = String.Format(m_provider, "GAUT {0}{1}{2,7:D}{3,5:D}",
                fortranDFormat(m_gala0, 17, 10), fortranDFormat(m_gala1, 16, 9), m_tot, m_wnot);
            rinexHeaderImage.appendRecord(ionCorrGAUTRec);

            CheaderRecord ionCorrGPGARec = new CheaderRecord();
            ionCorrGPGARec.label = m_headerRecs[(int)recType.timeCorrRec].recID;
            // For 3.02 and 3.03 the Galileo to GPS offset is labelled GPGA, and from 3.04 on it is
            // labelled GAGP. The coefficients, time of week and week number are written the same
            // way under either label.
            if (m_formatVersion <= 3.03F) {
                ionCorrGPGARec.first60 = String.Format(m_provider, "GPGA {0}{1}{2,7:D}{3,5:D}",
                                     fortranDFormat(m_a0g, 17, 10), fortranDFormat(m_a1g, 16, 9), m_t0g, m_wn0g);
            } else {
                ionCorrGPGARec.first60 = String.Format(m_provider, "GAGP {0}{1}{2,7:D}{3,5:D}",
                                     fortranDFormat(m_a0g, 17, 10), fortranDFormat(m_a1g, 16, 9), m_t0g, m_wn0g);
            }
            rinexHeaderImage.appendRecord(ionCorrGPGARec);

            //is there a LEAP SECONDS record
            if (m_leapSec != 9999) {
                CheaderRecord leapSecRec = new CheaderRecord();
                leapSecRec.label = m_headerRecs[(int)recType.leapSecRec].recID;
                leapSecRec.first60 = String.Format(m_provider, "{0,6:D}{1,6:D}{2,6:D}{3,6:D}",
                    m_leapSec, m_leapSecF, m_weeknsubLSF, m_daysn);
                rinexHeaderImage.appendRecord(leapSecRec);
            }

            // ==================END OF HEADER=================================
            CheaderRecord EOHRec = new CheaderRecord();
            EOHRec.label = m_headerRecs[(int)recType.endHeaderRec].recID;
            EOHRec.first60 = String.Format(m_provider, "{0,60:G}", " ");
            rinexHeaderImage.appendRecord(EOHRec);
        }
        private void generateHeaderRecsV4() {
            CheaderRecord versTypePgmRec = new CheaderRecord();
            m_rinexFileType = "N: GNSS NAV DATA";
            m_satSystem = "E: GALILEO";
            versTypePgmRec.label = m_headerRecs[(int)recType.versionRec].recID;
            versTypePgmRec.first60 = String.Format(m_provider, "{0,9:F2}           {1,-20:G}{2,-20:G}",
                  m_formatVersion, m_rinexFileType, m_satSystem);
            rinexHeaderImage.appendRecord(versTypePgmRec);

            //================pgm/run by/date recd============
            CheaderRecord pgmDateRec = new CheaderRecord();
            pgmDateRec.label = m_headerRecs[(int)recType.pgmRunByRec].recID;
            pgmDateRec.first60 = String.Format(m_provider, "{0,-20:G}{1,-20:G}{2,-20:G}",
                m_rinexProgram, m_programRunBy, m_dateFileCreated);
            rinexHeaderImage.appendRecord(pgmDateRec);

            // add the receiver number, type and version to header
            CheaderRecord receiverRec = new CheaderRecord();
            receiverRec.label = "REC # / TYPE / VERS";
            // The G20 format with width 20 sizes each receiver field to 20 columns. For strings
            // the format specifier is ignored, so a longer value is not cut and shifts the later
            // columns.
            receiverRec.first60 = String.Format(m_provider, "{0,-20:G20}{1,-20:G20}{2,-20:G20}",
                m_receiverNumber, m_receiverType, m_receiverFirmwareVersion);
            rinexHeaderImage.appendRecord(receiverRec);

            //==============not Supported Recs===================
            //ION ALPHA Rec
            //ION BETA Rec
            //DELTA-UTC: A0,A1,T,W Rec
            //# / TYPES OF OBSERV
            //SIGNAL STRENGTH UNIT

            //===============COMMENT==============     
            CheaderRecord commentRec = new CheaderRecord();
            commentRec.label = m_headerRecs[(int)recType.commentRec].recID;
            commentRec.first60 = new string('-', 59);
            rinexHeaderImage.appendRecord(commentRec);

            //is there a LEAP SECONDS record
            if (m_leapSec != 9999) {
                CheaderRecord leapSecRec = new CheaderRecord();
                leapSecRec.label = m_headerRecs[(int)recType.leapSecRec].recID;
                leapSecRec.first60 = String.Format(m_provider, "{0,6:D}{1,6:D}{2,6:D}{3,6:D}",
                    m_leapSec, m_leapSecF, m_weeknsubLSF, m_daysn);
                rinexHeaderImage.appendRecord(leapSecRec);
            }

            // ==================END OF HEADER=================================
            CheaderRecord EOHRec = new CheaderRecord();
            EOHRec.label = m_headerRecs[(int)recType.endHeaderRec].recID;
            EOHRec.first60 = String.Format(m_provider, "{0,60:G}", " ");
            rinexHeaderImage.appendRecord(EOHRec);
        }
        #endregion
        private CrecStruct[] m_headerRecs = new CrecStruct[9];
        /// <summary>
        /// This is the sentinel read by the TIME SYSTEM CORR check. The month and day defaults
        /// apply only once a year is set.
        /// </summary>
        ushort m_refTimeYear = 9999;        // A0-UTC Model Data Reference time
        ushort m_refTimeMonth = 1;          // inputs: set to January 1, 1980
        ushort m_refTimeDay = 1;            //
        ushort m_leapSec = 9999;            // leapSecond correction
        ushort m_leapSecF = 9999;           // Future leapSecond correction - valid


        double m_ai0;           // Effectively Ionization level (Cosmic Ray flux) broadcast to users
        double m_ai1;
        double m_ai2;
        double m_gala0;         // Galileo time correction coefficient to UTC
        double m_gala1; 
        long   m_tot;           // Galileo time correction reference time of week
        long   m_wnot;          // Galileo time correction reference week number
        double m_a0g;           // Galileo time correction coefficients to GPS
        double m_a1g;
        uint   m_t0g;           // Galileo to GPS time correction reference time of week
        UInt16 m_wn0g;          // Galileo to GPS time correction reference week number
        
        double m_timeScaleCorr;  //From ephemeris message float delta_TUTC; seconds
        UInt16 m_weeknsubLSF;
        UInt16 m_daysn;
        UInt16 m_disturbance_flags;

        string m_receiverNumber = "";           // receiver serial number
        string m_receiverType = "";             // receiver type
        string m_receiverFirmwareVersion = "";  // receiver firmware version

        UInt32 m_numberEpochs;
        static UInt32 m_numberFiles;
        double m_ionoTime;
    }

    /// <summary>
    /// Class overriding CrinexFile for writing QZSS navigation data in RINEX format
    /// </summary>
    public class CqzssNavFile : CrinexFile {
        public enum recType { versionRec, pgmRunByRec, commentRec, ionAlphaRec, ionBetaRec, deltaUTCRec, leapSecRec, endHeaderRec };

        #region Constructors
        /// <summary>
        /// Constructor
        /// Initializes common private data
        /// </summary>
        public CqzssNavFile() {
            initializeData();
            m_numberPRNBlocks = 0;
            m_numberNavFiles++;
        }
        /// <summary>
        /// Overridden constructor - inherit CComFol properties
        /// </summary>
        public CqzssNavFile(String pathFilename, FileMode mode)
            : base(pathFilename, mode) {
            initializeData();
            m_numberPRNBlocks = 0;
            m_numberNavFiles++;
        }
        /// <summary>
        /// Destructor
        /// </summary>
        ~CqzssNavFile() {
            m_numberNavFiles--;
        }
        #endregion
        #region Attributes
        /// <summary>
        /// get/set header records
        /// </summary>
        public CrecStruct[] headerRecs{
            get { return m_headerRecs; }
            set { m_headerRecs = value; }
        }
        /// <summary>
        /// Ionosphere parameter from Start of Week message
        /// </summary>
        public double alpha0 {
            get { return m_alpha0; }
            set { m_alpha0 = value; }
        }
        /// <summary>
        /// Ionosphere parameter from Start of Week message
        /// </summary>
        public double alpha1 {
            get { return m_alpha1; }
            set { m_alpha1 = value; }
        }
        /// <summary>
        /// Ionosphere parameter from Start of Week message
        /// </summary>
        public double alpha2 {
            get { return m_alpha2; }
            set { m_alpha2 = value; }
        }
        /// <summary>
        /// Ionosphere parameter from Start of Week message
        /// </summary>
        public double alpha3 {
            get { return m_alpha3; }
            set { m_alpha3 = value; }
        }
        /// <summary>
        /// Ionosphere parameter from Start of Week message
        /// </summary>
        public double beta0 {
            get { return m_beta0; }
            set { m_beta0 = value; }
        }
        /// <summary>
        /// Ionosphere parameter from Start of Week message
        /// </summary>
        public double beta1 {
            get { return m_beta1; }
            set { m_beta1 = value; }
        }
        /// <summary>
        /// Ionosphere parameter from Start of Week message
        /// </summary>
        public double beta2 {
            get { return m_beta2; }
            set { m_beta2 = value; }
        }
        /// <summary>
        /// Ionosphere parameter from Start of Week message
        /// </summary>
        public double beta3 {
            get { return m_beta3; }
            set { m_beta3 = value; }
        }
        /// <summary>
        /// Time correction parameter from Start of Week message
        /// </summary>
        public double utcA0 {
            get { return m_utcA0; }
            set { m_utcA0 = value; }
        }
        /// <summary>
        /// Time correction parameter from Start of Week message
        /// </summary>
        public double utcA1 {
            get { return m_utcA1; }
            set { m_utcA1 = value; }
        }
        /// <summary>
        /// leapSec get/set leap seconds UInt16 reference time correction to LORAN
        /// </summary>
        public UInt16 leapSec {
            get { return m_leapSec; }
            set { m_leapSec = value; }
        }
        /// <summary>
        /// number of PRN Blocks written to this file
        /// </summary>
        public UInt32 numberPRNBlocks {
            get { return m_numberPRNBlocks; }
            set { m_numberPRNBlocks = value; }
        }
        /// <summary>
        /// number of files created
        /// </summary>
        public static UInt32 numberNavFiles {
            get { return m_numberNavFiles; }
            set { m_numberNavFiles = value; }
        }
        #endregion
        #region Method overrides
        /// <summary>
        /// Extract status information for QZSS ionosphere and UTC parameters
        /// </summary>
        /// <param name="fileStatus">reference to CfileStatus structure</param>
        /// <param name="conversionInfo">reference to CfileConversionInfo structure</param>
        public override void loadStatusInfo(CfileStatus fileStatus, CfileConversionInfo conversionInfo) {
            // When no ionosphere/UTC message has been received, every field keeps its initial
            // value. Leap seconds stay at 9999, so the LEAP SECONDS record is left out, and the
            // alpha, beta and A0/A1 records are written with zeros.
            if (fileStatus.haveIonoUTC) {
                m_alpha0 = fileStatus.qzssAlpha0;
                m_alpha1 = fileStatus.qzssAlpha1;
                m_alpha2 = fileStatus.qzssAlpha2;
                m_alpha3 = fileStatus.qzssAlpha3;
                m_beta0 = fileStatus.qzssBeta0;
                m_beta1 = fileStatus.qzssBeta1;
                m_beta2 = fileStatus.qzssBeta2;
                m_beta3 = fileStatus.qzssBeta3;
                // This check is placed before the overflow-prone conversions. The conversions
                // throw when a status value is negative or above 65535.
                m_leapSec = Convert.ToUInt16(fileStatus.deltaTLeapSeconds);
                m_leapSecF = Convert.ToUInt16(fileStatus.deltaTLeapSecondsF);
                m_weeknsubLSF = Convert.ToUInt16(fileStatus.weeknsubLSF);
                m_daysn = Convert.ToUInt16(fileStatus.daysn);
                m_utcA0 = fileStatus.qzssA0;
                m_utcA1 = fileStatus.qzssA1;
                m_tot = fileStatus.qzssTot;
                m_WN_t = fileStatus.qzssWN_t;
                m_receiverNumber = fileStatus.rcvrSerialnumber;
                m_receiverType = getReceiver(fileStatus.rcvrType).Name;
                m_receiverFirmwareVersion = fileStatus.rcvrVersion;
                m_ionoTime = fileStatus.ionoReportTime;
            }
            loadConversionInfo(conversionInfo);
        }
        /// <summary>
        /// Load remaining common data from ConversionInfo
        /// </summary>
        /// <param name="conversionInfo">CfileConversionInfo object for option info</param>
        protected override void loadConversionInfo(CfileConversionInfo conversionInfo) {
            // Only version 3 and 4 outputs are mapped here. For any other choice, m_formatVersion
            // keeps whatever value it already had, and the header is built from that value.
            if (conversionInfo.outFileVersion == CfileConversionInfo.verTypeT.ver302) {
                m_formatVersion = 3.02F;
            } else if (conversionInfo.outFileVersion == CfileConversionInfo.verTypeT.ver303) {
                m_formatVersion = 3.03F;
            } else if (conversionInfo.outFileVersion == CfileConversionInfo.verTypeT.ver304) {
                m_formatVersion = 3.04F;
            } else if (conversionInfo.outFileVersion == CfileConversionInfo.verTypeT.ver305) {
                m_formatVersion = 3.05F;
            } else if (conversionInfo.outFileVersion == CfileConversionInfo.verTypeT.ver401) {
                m_formatVersion = 4.01F;
            }
            m_programRunBy = conversionInfo.runBy;
        }
        /// <summary>
        /// write the current header image to a file
        /// </summary>
        public void writeHeaderImage() {
            //Access: File
            //Validation:
            //    RINEX HEADER
            //    If the RINEX version number on the RINEX VERSION / TYPE 
            //    header record is non-zero, the header, all header records and 
            //    all required labels shall adhere to the RINEX format specification.
            //    The following comment field convention should be used on 
            //    files with header formats of version 3.01 and later:
            //    "COMMENT - RINEX version 2" somewhere in the comment field
            //    if the data file is constructed from RINEX version 2.

            if (m_rinexHeaderImage.count == 0) {
                //no header records setup - must do a pre-load of data
                //before calling writeHeaderImage
                generateHeaderRecs();
            }

            //now write out header images to output file
            m_rinexHeaderImage.writeHeaderImage(m_outputStream);
        }
        /// <summary>
        /// Write the PRN Block for ONE QZSS navigation data from a TRMF file
        /// </summary>
        /// <param name="eph">CqzssEphemerisEpoch - QZSS Ephemeris data</param>
        public void writePRNBlock(CqzssEphemerisEpoch eph) {
            // A system seen only in its ephemerides gets its header with the first record.
            if (m_outputStream.BaseStream.Length == 0)
                writeHeaderImage();
            m_outputStream.Write(eph.ToString());
        }
        /// <summary>
        /// Write all the ionosphere correction parameters to a file
        /// </summary>
        /// <param name="ionMsgList">List of structures of type CqzssIonMSG</param>
        public void writeIonList(List<CqzssIonMSG> ionMsgList) {
            if (ionMsgList != null) {
                foreach (CqzssIonMSG ionMsg in ionMsgList) {
                    m_outputStream.Write(ionMsg.ToString());
                }
            }
        }
        /// <summary>
        /// Write all the system time offset messages to a file
        /// </summary>
        /// <param name="stoMsgList">List of structures of type CqzssStoMSG</param>
        public void writeStoList(List<CqzssStoMSG> stoMsgList) {
            if (stoMsgList != null) {
                foreach (CqzssStoMSG stoMsg in stoMsgList) {
                    m_outputStream.Write(stoMsg.ToString());
                }
            }
        }
        /// <summary>
        /// Write all the EOP messages to a file
        /// </summary>
        /// <param name="eopMsgList">List of structures of type CeopMSG</param>
        public void writeEopList(List<CeopMSG> eopMsgList) {
            if (eopMsgList != null) {
                foreach (CeopMSG eopMsg in eopMsgList) {
                    // Only EOP messages whose source is QZSS are written. Messages from other
                    // systems in the same list are skipped without notice.
                    if (eopMsg.gnssType == (int)svSourceCode.sourceQZSS ) {
                        m_outputStream.Write(eopMsg.ToString());
                    }
                }
            }
        }
        #endregion
        #region Local methods
        /// <summary>
        /// Initialize common private data
        /// </summary>
        void initializeData() {
            m_satSystem = Convert.ToString(svCode.QZSS) + "(QZSS)";
            // initialize all the RINEX header records
            for (int ii = 0; ii < 8; ii++) {
                m_headerRecs[ii] = new CrecStruct();
            }
            m_headerRecs[(int)recType.versionRec].recID = "RINEX VERSION / TYPE";
            m_headerRecs[(int)recType.versionRec].required = true;

            m_headerRecs[(int)recType.pgmRunByRec].recID = "PGM / RUN BY / DATE";
            m_headerRecs[(int)recType.pgmRunByRec].required = true;

            m_headerRecs[(int)recType.commentRec].recID = "COMMENT";
            m_headerRecs[(int)recType.commentRec].required = false;

            m_headerRecs[(int)recType.ionAlphaRec].recID = "ION ALPHA";
            m_headerRecs[(int)recType.ionAlphaRec].required = false;

            m_headerRecs[(int)recType.ionBetaRec].recID = "ION BETA";
            m_headerRecs[(int)recType.ionBetaRec].required = false;

            // This label is overwritten on the next assignment to the same slot, so the slot ends
            // up holding DELTA-UTC.
            m_headerRecs[(int)recType.deltaUTCRec].recID = "DELTA-GPS: A0,A1,T,W";
            m_headerRecs[(int)recType.deltaUTCRec].required = false;

            m_headerRecs[(int)recType.deltaUTCRec].recID = "DELTA-UTC: A0,A1,T,W";
            m_headerRecs[(int)recType.deltaUTCRec].required = false;

            m_headerRecs[(int)recType.leapSecRec].recID = "LEAP SECONDS";
            m_headerRecs[(int)recType.leapSecRec].required = false;

            m_headerRecs[(int)recType.endHeaderRec].recID = "END OF HEADER";
            m_headerRecs[(int)recType.endHeaderRec].required = true;
        }
        /// <summary>
        /// Generate the RINEX nav header records for QZSS data
        /// </summary>
        protected void generateHeaderRecs() {
            if (rinexHeaderImage.count > 0) {
                rinexHeaderImage.clear();
            }

            // QZSS has no version 2 layout. Every version below 4.0 uses the version 3 layout,
            // including a default value of 0 if no version was ever set.
            if (m_formatVersion < 4.0F) {
                generateHeaderRecsV3();
            } else {
                generateHeaderRecsV4();
            }
        }
        private void generateHeaderRecsV3() {
            CheaderRecord versTypePgmRec = new CheaderRecord();
            m_rinexFileType = "N: GNSS NAV DATA";
            m_satSystem = "J: QZSS";
            // These labels overwrite the version 2 style labels set in initializeData. After a
            // version 3 header has been built, the shared array keeps the version 3 labels for any
            // later use.
            m_headerRecs[(int)recType.ionAlphaRec].recID = "IONOSPHERIC CORR";
            m_headerRecs[(int)recType.ionBetaRec].recID = "IONOSPHERIC CORR";
            m_headerRecs[(int)recType.deltaUTCRec].recID = "TIME SYSTEM CORR";

            //=============version/type recd===========
            versTypePgmRec.label = m_headerRecs[(int)recType.versionRec].recID;
            versTypePgmRec.first60 = String.Format(m_provider, "{0,9:F2}           {1,-20:G}{2,-20:G}",
                                                    m_formatVersion, m_rinexFileType, m_satSystem);
            rinexHeaderImage.appendRecord(versTypePgmRec);

            //================pgm/run by/date recd============
            CheaderRecord pgmDateRec = new CheaderRecord();
            pgmDateRec.label = m_headerRecs[(int)recType.pgmRunByRec].recID;
            pgmDateRec.first60 = String.Format(m_provider, "{0,-20:G}{1,-20:G}{2,-20:G}",
                m_rinexProgram, m_programRunBy, m_dateFileCreated);
            rinexHeaderImage.appendRecord(pgmDateRec);

            //===============COMMENT==============     
            CheaderRecord commentRec = new CheaderRecord();
            commentRec.label = m_headerRecs[(int)recType.commentRec].recID;
            commentRec.first60 = new string('-', 59);
            rinexHeaderImage.appendRecord(commentRec);

            //is there a IONO ALPHA record
            CheaderRecord ionAlphaRec = new CheaderRecord();
            ionAlphaRec.label = m_headerRecs[(int)recType.ionAlphaRec].recID;
            // The four alpha coefficients are written in 12-wide D-format fields with 4 digits
            // each, after "QZSA ". That comes to 5 + 48 = 53 columns.
            ionAlphaRec.first60 = String.Format(m_provider, "QZSA {0}{1}{2}{3}",
                 fortranDFormat(m_alpha0, 12, 4), fortranDFormat(m_alpha1, 12, 4), fortranDFormat(m_alpha2, 12, 4), fortranDFormat(m_alpha3, 12, 4));
            rinexHeaderImage.appendRecord(ionAlphaRec);

            //is there a IONO BETA record
            CheaderRecord ionBetaRec = new CheaderRecord();
            ionBetaRec.label = m_headerRecs[(int)recType.ionBetaRec].recID;
            ionBetaRec.first60 = String.Format(m_provider, "QZSB {0}{1}{2}{3}",
                 fortranDFormat(m_beta0, 12, 4), fortranDFormat(m_beta1, 12, 4), fortranDFormat(m_beta2, 12, 4), fortranDFormat(m_beta3, 12, 4));
            rinexHeaderImage.appendRecord(ionBetaRec);

            //is there a DELTA-UTC record
            CheaderRecord deltaUTCRec = new CheaderRecord();
            deltaUTCRec.label = m_headerRecs[(int)recType.deltaUTCRec].recID;
            // This record uses the same column layout as the Galileo time correction records, with
            // the QZSS A0, A1, reference time and week number.
            deltaUTCRec.first60 = String.Format(m_provider, "QZUT {0}{1}{2,7:D}{3,5:D}",
                 fortranDFormat(m_utcA0, 17, 10), fortranDFormat(m_utcA1, 16, 9), m_tot, m_WN_t);
            rinexHeaderImage.appendRecord(deltaUTCRec);

            //is there a LEAP SECONDS record
            if (m_leapSec != 9999) {
                CheaderRecord leapSecRec = new CheaderRecord();
                leapSecRec.label = m_headerRecs[(int)recType.leapSecRec].recID;
                leapSecRec.first60 = String.Format(m_provider, "{0,6:D}{1,6:D}{2,6:D}{3,6:D}",
                    m_leapSec, m_leapSecF, m_weeknsubLSF, m_daysn);
                rinexHeaderImage.appendRecord(leapSecRec);
            }

            // ================================================================
            //==================END OF HEADER=================================
            CheaderRecord EOHRec = new CheaderRecord();
            EOHRec.label = m_headerRecs[(int)recType.endHeaderRec].recID;
            EOHRec.first60 = String.Format(m_provider, "{0,60:G}", " ");
            rinexHeaderImage.appendRecord(EOHRec);
        }
        private void generateHeaderRecsV4() {
            CheaderRecord versTypePgmRec = new CheaderRecord();
            m_rinexFileType = "N: GNSS NAV DATA";
            m_satSystem = "J: QZSS";
            //=============version/type recd===========
            versTypePgmRec.label = m_headerRecs[(int)recType.versionRec].recID;
            versTypePgmRec.first60 = String.Format(m_provider, "{0,9:F2}           {1,-20:G}{2,-20:G}",
                                                    m_formatVersion, m_rinexFileType, m_satSystem);
            rinexHeaderImage.appendRecord(versTypePgmRec);

            //================pgm/run by/date recd============
            CheaderRecord pgmDateRec = new CheaderRecord();
            pgmDateRec.label = m_headerRecs[(int)recType.pgmRunByRec].recID;
            pgmDateRec.first60 = String.Format(m_provider, "{0,-20:G}{1,-20:G}{2,-20:G}",
                m_rinexProgram, m_programRunBy, m_dateFileCreated);
            rinexHeaderImage.appendRecord(pgmDateRec);

            // add the receiver number, type and version to header
            CheaderRecord receiverRec = new CheaderRecord();
            receiverRec.label = "REC # / TYPE / VERS";
            receiverRec.first60 = String.Format(m_provider, "{0,-20:G20}{1,-20:G20}{2,-20:G20}",
                m_receiverNumber, m_receiverType, m_receiverFirmwareVersion);
            rinexHeaderImage.appendRecord(receiverRec);

            //==============not Supported Recs===================
            // ION ALPHA Rec
            // ION BETA Rec
            // DELTA-UTC: A0,A1,T,W Rec
            //# / TYPES OF OBSERV
            //SIGNAL STRENGTH UNIT

            //===============COMMENT==============     
            CheaderRecord commentRec = new CheaderRecord();
            commentRec.label = m_headerRecs[(int)recType.commentRec].recID;
            commentRec.first60 = new string('-', 59);
            rinexHeaderImage.appendRecord(commentRec);


            //is there a LEAP SECONDS record
            if (m_leapSec != 9999) {
                CheaderRecord leapSecRec = new CheaderRecord();
                leapSecRec.label = m_headerRecs[(int)recType.leapSecRec].recID;
                leapSecRec.first60 = String.Format(m_provider, "{0,6:D}{1,6:D}{2,6:D}{3,6:D}",
                    m_leapSec, m_leapSecF, m_weeknsubLSF, m_daysn);
                rinexHeaderImage.appendRecord(leapSecRec);
            }

            // ================================================================
            //==================END OF HEADER=================================
            CheaderRecord EOHRec = new CheaderRecord();
            EOHRec.label = m_headerRecs[(int)recType.endHeaderRec].recID;
            EOHRec.first60 = String.Format(m_provider, "{0,60:G}", " ");
            rinexHeaderImage.appendRecord(EOHRec);
        }
        #endregion
        private CrecStruct[] m_headerRecs = new CrecStruct[13];

        double m_alpha0;    //QZSS Ionosphere alpha 0
        double m_alpha1;    //QZSS Ionosphere alpha 1
        double m_alpha2;    //QZSS Ionosphere alpha 2
        double m_alpha3;    //QZSS Ionosphere alpha 3
        double m_beta0;     //QZSS Ionosphere beta 0
        double m_beta1;     //QZSS Ionosphere beta 1
        double m_beta2;     //QZSS Ionosphere beta 2
        double m_beta3;     //QZSS Ionosphere beta 3
        double m_utcA0;     //QZSS UTC model parameter A0
        double m_utcA1;     //QZSS UTC model parameter A1

        UInt16 m_leapSec = 9999;  // leapSecond correction
        UInt16 m_leapSecF = 9999; // Future leapSecond correction - valid
        UInt16 m_weeknsubLSF;
        UInt16 m_daysn;
        long m_tot;   //QZSS UTC reference time
        long m_WN_t;  //QZSS UTC parameter reference week number

        string m_receiverNumber = "";           // receiver serial number
        string m_receiverType = "";             // receiver type
        string m_receiverFirmwareVersion = "";  // receiver firmware version

        UInt32 m_numberPRNBlocks;
        static UInt32 m_numberNavFiles;

        double m_ionoTime;
    }
}
