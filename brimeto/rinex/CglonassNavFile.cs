/*
 * Builds the header and body of a GLONASS navigation RINEX file on top of CrinexFile.
 * loadStatusInfo copies leap-second, GLONASS time-scale and receiver values from a CfileStatus
 * into fields. It then calls loadConversionInfo to pick the output format version. The first
 * writeHeaderImage or writeEphemEpoch turns those fields into header records once, choosing the
 * version 2, 3 or 4 layout from m_formatVersion, and writes them to m_outputStream. Ephemeris
 * epochs and STO messages follow as the text their ToString returns. Fields left at 9999 make the
 * generators leave out the matching optional record, so loadStatusInfo has to run before the
 * header is first built.
 */
using brimeto.@file;
using brimeto.rinex;
using brimeto.datetime;
using System;

namespace brimeto.rinex
{
    public class CglonassNavFile : CrinexFile
    {
        /* Rinex 2.10 file variables */
        private double m_timeScaleCorr;
        /// <summary>
        /// Leap-second week and day as delivered in CfileStatus; only the version 4 LEAP SECONDS
        /// record prints them, after m_leapSec and m_leapSecF.
        /// </summary>
        private UInt16 m_weeknsubLSF;
        private UInt16 m_daysn;
        /// <summary>
        /// 9999 stands for a reference date that was never loaded, and the version 2 and 3
        /// generators add the time correction record only when the year differs from it.
        /// loadStatusInfo replaces it only when both the GLONASS reference week and time are above
        /// zero; the refTimeYear setter can also change it.
        /// </summary>
        private UInt16 m_refTimeYear = 9999;
        private UInt16 m_refTimeMonth = 1;
        private UInt16 m_refTimeDay = 1;
        /// <summary>
        /// Filled together with the reference date in loadStatusInfo and printed in the version 3
        /// GLUT record; that record is guarded by the reference year, not by these values.
        /// </summary>
        private long m_utcRefTime = -9999;
        private long m_utcRefWeek = -9999;
        /// <summary>
        /// 9999 means no leap-second count, and the version 2 and 4 generators then leave out LEAP
        /// SECONDS. loadStatusInfo always sets m_leapSec, from the CdateTime of the file start
        /// time, and sets m_leapSecF from the status.
        /// </summary>
        private UInt16 m_leapSec = 9999;
        private UInt16 m_leapSecF = 9999;
        /*--------------------------------------------*/
        /* Rinex 3 and 4 file common variables */
        private string m_receiverNumber = "";
        /// <summary>
        /// Receiver strings for the version 4 REC # / TYPE / VERS record; when left empty, that
        /// record carries only blanks.
        /// </summary>
        private string m_receiverType = "";
        private string m_receiverFirmwareVersion = "";
        /* local data variables */
        private CrecStruct[] m_headerRecs = new CrecStruct[9];
        /// <summary>
        /// Zeroed by both constructors and changed afterwards only through the numberEpochs
        /// property.
        /// </summary>
        private UInt32 m_numberEpochs;

        /* class attribute to count the number of GLONASS nav files created */
        private static UInt32 m_numberFiles = 0;

        /* Nav class constructors */
        public CglonassNavFile() : base()
        {
            initializeData();
            m_numberEpochs = 0;
            m_numberFiles++;			/* need to keep track of number of files */
        }		/* end of constructor */
        /// <summary>
        /// Same setup as the parameterless constructor, with the output path and file mode handed
        /// to the base class first.
        /// </summary>
        public CglonassNavFile(string pathFilename, System.IO.FileMode mode) : base(pathFilename, mode)
        {
            initializeData();
            m_numberEpochs = 0;
            m_numberFiles++;			/* need to keep track of number of files */
        }		/* end of constructor */
        /// <summary>
        /// The finalizer undoes the constructor's increment, so filesCount counts instances the
        /// garbage collector has not yet finalized, which can lag well behind the caller's last use
        /// of an object.
        /// </summary>
        ~CglonassNavFile()
        {
            m_numberFiles--;			/* need to keep track of number of instances of file */
        }		/* end of destructor */
        /* class methods */
        public override void loadStatusInfo(CfileStatus fileStatus, CfileConversionInfo conversionInfo)
        {
            /* convert start week and week seconds into UTC for use in setting leap second value */
            GPSTime gpsTime;
            // GPSTime is filled from the file start week and seconds of week so CdateTime can
            // report the leap-second count valid at that moment. A value outside 0 to 65535 makes
            // Convert.ToUInt16 throw, here and in the three conversions after it.
            gpsTime.gpsWeek = fileStatus.startWeek;
            gpsTime.secondsOfWeek = fileStatus.startTimeOfWeek;
            CdateTime tc = new CdateTime(gpsTime);
            m_leapSec = Convert.ToUInt16(tc.leapSeconds);
            m_leapSecF = Convert.ToUInt16(fileStatus.deltaTLeapSecondsF);
            m_weeknsubLSF = Convert.ToUInt16(fileStatus.weeknsubLSF);
            m_daysn = Convert.ToUInt16(fileStatus.daysn);


            /* convert reference week and week seconds into UTC for use in setting reference time */
            if (fileStatus.glnRefWeek > 0 && fileStatus.glnRefTime > 0)
            {
                // Both week and time must be above zero, so a reference time of exactly 0 is
                // treated like no reference. In that case the date fields keep their defaults, the
                // year stays 9999, and no time correction record is written.
                GPSTime refTime;
                refTime.gpsWeek = fileStatus.glnRefWeek;
                refTime.secondsOfWeek = fileStatus.glnRefTime;
                CdateTime tr = new CdateTime(refTime);
                // The reference week and seconds become a calendar date; only year, month and day
                // are kept, and only the version 2 CORR TO SYSTEM TIME record prints them.
                YMDHMS YMDR = tr.getYMDHMS();
                m_refTimeYear = Convert.ToUInt16(YMDR.year);
                m_refTimeMonth = Convert.ToUInt16(YMDR.month);
                m_refTimeDay = Convert.ToUInt16(YMDR.day);
                // The time-scale correction and UTC reference values are copied only inside this
                // branch; when it is skipped they keep 0 and -9999.
                m_timeScaleCorr = fileStatus.glnTauC;
                m_utcRefTime = fileStatus.t0UTC;
                m_utcRefWeek = fileStatus.weekUTC;
            }

            m_receiverNumber = fileStatus.rcvrSerialnumber;
            // The receiver type code goes through getReceiver, and the Name of the result is the
            // text the version 4 receiver record prints.
            m_receiverType = getReceiver(fileStatus.rcvrType).Name;
            m_receiverFirmwareVersion = fileStatus.rcvrVersion;

            // Runs last and unconditionally, so the format version and run-by text are set on
            // every call whatever the status held.
            loadConversionInfo(conversionInfo);
        }	/* end of method */
        /// <summary>
        /// Maps the requested output version to m_formatVersion, which generateHeaderRecs compares
        /// against 3.02 and 4.00 to pick a layout. Any version not listed falls back to 3.04 and so
        /// gets the version 3 layout. Each float literal equals what float.Parse returns for the
        /// same text, so 3.02 is not below the 3.02 threshold and selects version 3.
        /// </summary>
        protected override void loadConversionInfo(CfileConversionInfo conversionInfo)
        {
            /* set output version */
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
                /* default for all other currently unknown versions */
                m_formatVersion = 3.04f;
            }
            // The run-by text from the conversion request fills the middle column of PGM / RUN BY
            // / DATE.
            m_programRunBy = conversionInfo.runBy;
        }	/* end of method */

        /* class methods */
        public void writeHeaderImage()
        {
            // The header is built only while the image is empty. Once records exist, later changes
            // to the fields do not reach the file unless generateHeaderRecs runs again, which
            // clears the image first.
            try
            {
                if (m_rinexHeaderImage.count == 0)
                {
                    generateHeaderRecs();
                }

                /* write out the RINEX file header to disk file */
                m_rinexHeaderImage.writeHeaderImage(m_outputStream);
            }
            catch (Exception e)
            {
                throw e;
            }
        }	/* end of method */
        /// <summary>
        /// Goes by the length of the stream under m_outputStream: any content already there, header
        /// or not, means no header is written from here.
        /// </summary>
        public void writeEphemEpoch(CgloEphemerisEpoch navEpoch)
        {
            // A system seen only in its ephemerides gets its header with the first record.
            if (m_outputStream.BaseStream.Length == 0)
                writeHeaderImage();
            // The epoch text comes entirely from its ToString; Write adds no line break, so any
            // line ends must be part of that text.
            m_outputStream.Write(navEpoch.ToString());
        }	/* end of method */
        /// <summary>
        /// Writes each STO message in list order; a null or empty list writes nothing. Unlike
        /// writeEphemEpoch it does not check for an empty file, so the header has to be written
        /// before it is called.
        /// </summary>
        public void writeStoList(System.Collections.Generic.List<CgloStoMSG> stoMsgList)
        {
            if (stoMsgList != null)
            {
                foreach (CgloStoMSG stoMSG in stoMsgList)
                {
                    m_outputStream.Write(stoMSG.ToString());
                }
            }
        }	/* end of method */

        /* class properties */
        public UInt16 refTimeYear
        {
            // refTimeYear is the value the version 2 and 3 generators test against 9999; setting
            // anything else makes them write the time correction record with whatever correction
            // is stored.
            get
            {
                return m_refTimeYear;
            }
            set
            {
                m_refTimeYear = value;
            }
        }	/* end of property */
        public UInt16 refTimeMonth
        {
            get
            {
                return m_refTimeMonth;
            }
            set
            {
                m_refTimeMonth = value;
            }
        }	/* end of property */
        public UInt16 refTimeDay
        {
            get
            {
                return m_refTimeDay;
            }
            set
            {
                m_refTimeDay = value;
            }
        }	/* end of property */
        /// <summary>
        /// Both time correction records print this value with its sign flipped.
        /// </summary>
        public double timeScaleCorr
        {
            get
            {
                return m_timeScaleCorr;
            }
            set
            {
                m_timeScaleCorr = value;
            }
        }	/* end of property */
        /// <summary>
        /// Setting 9999 removes LEAP SECONDS from the version 2 and 4 headers.
        /// </summary>
        public UInt16 leapSec
        {
            get
            {
                return m_leapSec;
            }
            set
            {
                m_leapSec = value;
            }
        }	/* end of property */
        public UInt32 numberEpochs
        {
            get
            {
                return m_numberEpochs;
            }
            set
            {
                m_numberEpochs = value;
            }
        }	/* end of property */



        /// <summary>
        /// The setter overwrites the shared count, which the constructors and finalizer then keep
        /// adjusting from the new value.
        /// </summary>
        public static UInt32 filesCount
        {
            get
            {
                return m_numberFiles;
            }
            set
            {
                m_numberFiles = value;
            }
        }	/* end of property */

        /* private class methods */
        private void initializeData()
        {
            // The version 2 header passes a blank in place of m_satSystem, and the version 3 and 4
            // generators overwrite it with R: GLONASS.
            m_satSystem = "" + svCode.GLONASS + "(GLONASS)";

            /* set up header information structure */
            for (int i = 0; i < 9; i++)
                m_headerRecs[i] = new CrecStruct();

            // Labels go to the six recType slots; the version line, the program line and the end
            // marker are the records flagged as required.
            m_headerRecs[(int)recType.versionRec].recID = "RINEX VERSION / TYPE";
            m_headerRecs[(int)recType.versionRec].required = true;
            m_headerRecs[(int)recType.pgmRunByRec].recID = "PGM / RUN BY / DATE";
            m_headerRecs[(int)recType.pgmRunByRec].required = true;
            m_headerRecs[(int)recType.commentRec].recID = "COMMENT";
            m_headerRecs[(int)recType.commentRec].required = false;
            m_headerRecs[(int)recType.timeCorrRec].recID = "CORR TO SYSTEM TIME";
            m_headerRecs[(int)recType.timeCorrRec].required = false;
            m_headerRecs[(int)recType.leapSecRec].recID = "LEAP SECONDS";
            m_headerRecs[(int)recType.leapSecRec].required = false;
            m_headerRecs[(int)recType.endHeaderRec].recID = "END OF HEADER";
            m_headerRecs[(int)recType.endHeaderRec].required = true;
        } /* end of method */
        /// <summary>
        /// Clears any existing records, then dispatches on m_formatVersion: 2.10 or 2.11 is below
        /// 3.02 and goes to version 2, 3.02 to 3.05 are below 4.00 and go to version 3, and 4.01
        /// goes to version 4.
        /// </summary>
        protected void generateHeaderRecs()
        {
            /* remove file header key word and contents if exist to make room for new ones */
            if (rinexHeaderImage.count > 0)
            {
                rinexHeaderImage.clear();
            }

            if (m_formatVersion < float.Parse("3.02", m_provider))
            {
                generateHeaderRecsV2();
                return;
            }
            else if (m_formatVersion < float.Parse("4.00", m_provider))
            {
                generateHeaderRecsV3();
                return;
            }
            else
            {
                generateHeaderRecsV4();
                return;
            }
        }	/* end of method */
        /// <summary>
        /// Version 2 layout, appended in this order: version line, program line, a dashed comment,
        /// an optional CORR TO SYSTEM TIME record, optional LEAP SECONDS, then END OF HEADER.
        /// </summary>
        private void generateHeaderRecsV2()
        {
            CheaderRecord headerRecord;

            m_rinexFileType = "GLONASS NAV DATA";
            // Resets the label that generateHeaderRecsV3 renames in the shared m_headerRecs, so a
            // version 2 header built after a version 3 one on the same object still gets the
            // version 2 label.
            m_headerRecs[(int)recType.timeCorrRec].recID = "CORR TO SYSTEM TIME";

            /* RINEX VERSION / TYPE */
            headerRecord = new CheaderRecord();
            headerRecord.label = m_headerRecs[(int)recType.versionRec].recID;
            // The version goes in 9 columns with two decimals, so 2.1 prints as 2.10. Then come 11
            // spaces and the type and a blank system field, each left-aligned in 20, for 60
            // columns.
            headerRecord.first60 = string.Format(m_provider,
                "{0,9:F2}           {1,-20:G}{2,-20:G}",
                    m_formatVersion, m_rinexFileType, ' ');
            rinexHeaderImage.appendRecord(headerRecord);

            /* PGM / RUN BY / DATE */
            headerRecord = new CheaderRecord();
            headerRecord.label = m_headerRecs[(int)recType.pgmRunByRec].recID;
            headerRecord.first60 = string.Format(m_provider,
                "{0,-20:G}{1,-20:G}{2,-20:G}",
                    m_rinexProgram, m_programRunBy, m_dateFileCreated);
            rinexHeaderImage.appendRecord(headerRecord);

            /* Comments */
            headerRecord = new CheaderRecord();
            headerRecord.label = m_headerRecs[(int)recType.commentRec].recID;
            // The comment body is 59 dashes.
            headerRecord.first60 = new string('-', 59);
            rinexHeaderImage.appendRecord(headerRecord);

            /* CORR TO SYSTEM TIME */
            if (m_refTimeYear != 9999)
            {
                // Year, month and day in 6 columns each, 3 spaces, then the negated time-scale
                // correction from fortranDFormat right-aligned in 19 columns.
                headerRecord = new CheaderRecord();
                headerRecord.label = m_headerRecs[(int)recType.timeCorrRec].recID;
                headerRecord.first60 = string.Format(m_provider,
                            "{0,6:D}{1,6:D}{2,6:D}   {3,19:G}",
                                m_refTimeYear, m_refTimeMonth, m_refTimeDay,
                                    fortranDFormat(-m_timeScaleCorr, 19, 12));
                rinexHeaderImage.appendRecord(headerRecord);
            }

            /* LEAP SECONDS */
            if (m_leapSec != 9999)
            {
                // Only the integer leap-second count is printed; the future-leap fields appear
                // only in the version 4 record.
                headerRecord = new CheaderRecord();
                headerRecord.label = m_headerRecs[(int)recType.leapSecRec].recID;
                headerRecord.first60 = string.Format(m_provider, "{0,6:D}", m_leapSec);
                rinexHeaderImage.appendRecord(headerRecord);
            }
            /* END OF HEADER */
            headerRecord = new CheaderRecord();
            headerRecord.label = m_headerRecs[(int)recType.endHeaderRec].recID;
            // END OF HEADER gets a body of 60 spaces.
            headerRecord.first60 = string.Format(m_provider, "{0,60:G}", " ");
            rinexHeaderImage.appendRecord(headerRecord);
        }	/* end of method */
        /// <summary>
        /// Version 3 layout: version line with R: GLONASS, program line, dashed comment, an
        /// optional GLUT TIME SYSTEM CORR record and END OF HEADER; no LEAP SECONDS record is added
        /// in this layout.
        /// </summary>
        private void generateHeaderRecsV3()
        {
            CheaderRecord headerRecord;

            m_rinexFileType = "N: GNSS NAV DATA";
            m_satSystem = "R: GLONASS";

            /* replace with new label */
            m_headerRecs[(int)recType.timeCorrRec].recID = "TIME SYSTEM CORR";

            /* RINEX VERSION / TYPE */
            headerRecord = new CheaderRecord();
            headerRecord.label = m_headerRecs[(int)recType.versionRec].recID;
            headerRecord.first60 = string.Format(m_provider, "{0,9:F2}           {1,-20:G}{2,-20:G}", m_formatVersion, m_rinexFileType, m_satSystem);
            rinexHeaderImage.appendRecord(headerRecord);

            /* PGM / RUN BY / DATE */
            headerRecord = new CheaderRecord();
            headerRecord.label = m_headerRecs[(int)recType.pgmRunByRec].recID;
            headerRecord.first60 = string.Format(m_provider, "{0,-20:G}{1,-20:G}{2,-20:G}", m_rinexProgram, m_programRunBy, m_dateFileCreated);
            rinexHeaderImage.appendRecord(headerRecord);

            /* COMMENT */
            headerRecord = new CheaderRecord();
            headerRecord.label = m_headerRecs[(int)recType.commentRec].recID;
            headerRecord.first60 = new string('-', 59);
            rinexHeaderImage.appendRecord(headerRecord);

            /* TIME SYSTEM CORR */
            if (m_refTimeYear != 9999)
            {
                headerRecord = new CheaderRecord();
                headerRecord.label = m_headerRecs[(int)recType.timeCorrRec].recID;
                // GLUT, then the negated correction and a zero second term through fortranDFormat
                // with arguments 17, 10 and 16, 9, then the UTC reference time in 7 columns and
                // week in 5.
                headerRecord.first60 = string.Format(m_provider, "GLUT {0}{1}{2,7:D}{3,5:D}", fortranDFormat(-m_timeScaleCorr, 17, 10), fortranDFormat(0.0, 16, 9),
                    m_utcRefTime, m_utcRefWeek);
                rinexHeaderImage.appendRecord(headerRecord);

            }

            /* END OF HEADER */
            headerRecord = new CheaderRecord();
            headerRecord.label = m_headerRecs[(int)recType.endHeaderRec].recID;
            headerRecord.first60 = string.Format(m_provider, "{0,60:G}", " ");
            rinexHeaderImage.appendRecord(headerRecord);

        }	/* end of method */
        /// <summary>
        /// Version 4 layout: version line, program line, REC # / TYPE / VERS, dashed comment,
        /// optional four-field LEAP SECONDS and END OF HEADER; no time correction record is written
        /// in this layout.
        /// </summary>
        private void generateHeaderRecsV4()
        {
            CheaderRecord headerRecord;

            m_rinexFileType = "N: GNSS NAV DATA";
            m_satSystem = "R: GLONASS";

            /* RINEX VERSION / TYPE */
            headerRecord = new CheaderRecord();
            headerRecord.label = m_headerRecs[(int)recType.versionRec].recID;
            headerRecord.first60 = string.Format(m_provider, "{0,9:F2}           {1,-20:G}{2,-20:G}", m_formatVersion, m_rinexFileType, m_satSystem);
            rinexHeaderImage.appendRecord(headerRecord);

            /* PGM / RUN BY / DATE */
            headerRecord = new CheaderRecord();
            headerRecord.label = m_headerRecs[(int)recType.pgmRunByRec].recID;
            headerRecord.first60 = string.Format(m_provider, "{0,-20:G}{1,-20:G}{2,-20:G}", m_rinexProgram, m_programRunBy, m_dateFileCreated);
            rinexHeaderImage.appendRecord(headerRecord);

            /* REC # / TYPE / VERS */
            headerRecord = new CheaderRecord();
            headerRecord.label = "REC # / TYPE / VERS";
            // Three left-aligned 20-column fields; empty receiver strings leave the body blank.
            headerRecord.first60 = string.Format(m_provider, "{0,-20:G20}{1,-20:G20}{2,-20:G20}", m_receiverNumber, m_receiverType, m_receiverFirmwareVersion);
            rinexHeaderImage.appendRecord(headerRecord);

            /* COMMENT */
            headerRecord = new CheaderRecord();
            headerRecord.label = m_headerRecs[(int)recType.commentRec].recID;
            headerRecord.first60 = new string('-', 59);
            rinexHeaderImage.appendRecord(headerRecord);

            /* LEAP SECONDS */
            if (m_leapSec != 9999)
            {
                headerRecord = new CheaderRecord();
                headerRecord.label = m_headerRecs[(int)recType.leapSecRec].recID;
                // Current count, future count, then week and day of the change, each right-aligned
                // in 6 columns.
                headerRecord.first60 = string.Format(m_provider, "{0,6:D}{1,6:D}{2,6:D}{3,6:D}", m_leapSec, m_leapSecF, m_weeknsubLSF, m_daysn);
                rinexHeaderImage.appendRecord(headerRecord);
            }

            /* END OF HEADER */
            headerRecord = new CheaderRecord();
            headerRecord.label = m_headerRecs[(int)recType.endHeaderRec].recID;
            headerRecord.first60 = string.Format(m_provider, "{0,60:G}", " ");
            rinexHeaderImage.appendRecord(headerRecord);

        }	/* end of method */

        /// <summary>
        /// Each member is the position of a label in m_headerRecs; this order is not the order the
        /// records are written in.
        /// </summary>
        public enum recType                 // for head recs array
        {
            versionRec,
            pgmRunByRec,
            commentRec,
            timeCorrRec,
            leapSecRec,
            endHeaderRec,
        };
    }
}
