/*
 * Builds the header and body of a GPS navigation RINEX file on top of CrinexFile. loadStatusInfo
 * copies ionosphere, UTC, leap-second and receiver values from a CfileStatus when the status
 * reports them present, and it always sets the output version through loadConversionInfo. The
 * first writeHeaderImage or writePRNBlock generates the header records once from those fields,
 * choosing the version 2, 3 or 4 layout by m_formatVersion, and writes them to m_outputStream.
 * Ephemerides and ionosphere, STO and EOP messages are then written as their ToString text. The
 * sentinels -9999 for the UTC reference time and 9999 for leap seconds make the generators leave
 * out the matching optional records.
 */
using brimeto.@file;
using brimeto.rinex;
using brimeto.datetime;
using System;

namespace brimeto.rinex
{
    public class CrinexNavFile : CrinexFile
    {
        /* Rinex 2.10 file variables */
        private double m_alpha0;
        /// <summary>
        /// The four alpha and four beta coefficients are set only when the status reports
        /// ionosphere and UTC data. They are printed in ION ALPHA and ION BETA for version 2, or in
        /// the GPSA and GPSB records for version 3.
        /// </summary>
        private double m_alpha1;
        private double m_alpha2;
        private double m_alpha3;
        private double m_beta0;
        private double m_beta1;
        private double m_beta2;
        private double m_beta3;
        /// <summary>
        /// A0 and A1 of the UTC relation, printed in DELTA-UTC for version 2 and in the GPUT record
        /// for version 3.
        /// </summary>
        private double m_utcA0;
        private double m_utcA1;
        /// <summary>
        /// -9999 means no UTC data, and it is the only field the version 2 and 3 generators test
        /// before writing all three ionosphere and UTC records together.
        /// </summary>
        private long m_utcRefTime = -9999;
        private long m_utcRefWeek = -9999;
        /// <summary>
        /// 9999 means no leap-second data, and the LEAP SECONDS record is then left out in every
        /// layout.
        /// </summary>
        private UInt16 m_leapSec = 9999;
        /* the following added for version 2.11 */
        private UInt16 m_weeknsubLSF;
        /// <summary>
        /// Week and day of the leap-second change, printed with the two counts in the four-field
        /// LEAP SECONDS record in every layout.
        /// </summary>
        private UInt16 m_daysn;
        private UInt16 m_leapSecF = 9999;
        /*--------------------------------------------*/
        /* Rinex 3 and 4 file common variables */
        private string m_receiverNumber = "";
        /// <summary>
        /// Receiver text for the version 4 REC # / TYPE / VERS record; copied only when the status
        /// has ionosphere and UTC data, otherwise that record stays blank.
        /// </summary>
        private string m_receiverType = "";
        private string m_receiverFirmwareVersion = "";
        /* local data variables */
        private CrecStruct[] m_headerRecs = new CrecStruct[13];
        /// <summary>
        /// Zeroed here and again by both constructors; changed afterwards only through
        /// numberPRNBlocks.
        /// </summary>
        private UInt32 m_numberPRNBlocks = 0;
        private double m_ionoTime;

        /* class attribute to count the number of NAV files created */
        private static UInt32 m_numberNavFiles = 0;

        /* Nav class constructors */
        public CrinexNavFile() : base()
        {
            // initializeData gives m_headerRecs its labels, which every generator reads, so it has
            // to run before any header is built.
            initializeData();
            m_numberPRNBlocks = 0;
            m_numberNavFiles++;			/* need to keep track of number of files */
        }		/* end of constructor */
        /// <summary>
        /// Same setup as the parameterless constructor, with the output path and file mode handed
        /// to the base class first.
        /// </summary>
        public CrinexNavFile(string pathFilename, System.IO.FileMode mode) : base(pathFilename, mode)
        {
            initializeData();
            m_numberPRNBlocks = 0;
            m_numberNavFiles++;			/* need to keep track of number of files */
        }		/* end of constructor */
        /// <summary>
        /// The finalizer undoes the constructor's increment, so numberNavFiles counts instances the
        /// garbage collector has not yet finalized, not just those still in use.
        /// </summary>
        ~CrinexNavFile()
        {
            m_numberNavFiles--;			/* need to keep track of number of instances of file */
        }		/* end of destructor */

        /* class methods */
        public override void loadStatusInfo(CfileStatus fileStatus, CfileConversionInfo conversionInfo)
        {
            // Everything in this block, the receiver strings included, is copied only when
            // haveIonoUTC is true. Otherwise -9999 and 9999 stay in place, the ionosphere, UTC and
            // leap-second records disappear, and the version 4 receiver record is blank.
            if (fileStatus.haveIonoUTC == true)
            {
                m_alpha0 = fileStatus.alpha0;
                m_alpha1 = fileStatus.alpha1;
                m_alpha2 = fileStatus.alpha2;
                m_alpha3 = fileStatus.alpha3;
                m_beta0 = fileStatus.beta0;
                m_beta1 = fileStatus.beta1;
                m_beta2 = fileStatus.beta2;
                m_beta3 = fileStatus.beta3;

                // A value outside 0 to 65535 makes Convert.ToUInt16 throw, which ends the load
                // before loadConversionInfo runs, so the format version is not set by this call.
                m_leapSec = Convert.ToUInt16(fileStatus.deltaTLeapSeconds);
                m_leapSecF = Convert.ToUInt16(fileStatus.deltaTLeapSecondsF);
                m_weeknsubLSF = Convert.ToUInt16(fileStatus.weeknsubLSF);
                m_daysn = Convert.ToUInt16(fileStatus.daysn);

                m_utcA0 = fileStatus.a0;
                m_utcA1 = fileStatus.a1;
                m_utcRefTime = fileStatus.t0UTC;
                m_utcRefWeek = fileStatus.weekUTC;
                m_ionoTime = fileStatus.ionoReportTime;
                m_receiverNumber = fileStatus.rcvrSerialnumber;
                // The receiver type code goes through getReceiver, and the Name of the result is
                // the text the version 4 receiver record prints.
                m_receiverType = getReceiver(fileStatus.rcvrType).Name;
                m_receiverFirmwareVersion = fileStatus.rcvrVersion;
            }

            // Runs whether or not the status had ionosphere and UTC data.
            loadConversionInfo(conversionInfo);
        }	/* end of method */
        /// <summary>
        /// Maps the requested output version to m_formatVersion; unknown versions fall back to 3.04
        /// and so to the version 3 layout. Versions 3 and up are parsed from text with m_provider,
        /// the same way generateHeaderRecs parses its thresholds, so 3.02 yields the identical
        /// float and does not compare below 3.02.
        /// </summary>
        protected override void loadConversionInfo(CfileConversionInfo conversionInfo)
        {
            /* set output version */
            if (conversionInfo.outFileVersion == CfileConversionInfo.verTypeT.ver210)
            {
                // 2.1f is printed as 2.10 by the F2 format of the version line.
                m_formatVersion = 2.1f;
            }
            else if (conversionInfo.outFileVersion == CfileConversionInfo.verTypeT.ver211)
            {
                m_formatVersion = 2.11f;
            }
            else if (conversionInfo.outFileVersion == CfileConversionInfo.verTypeT.ver302)
            {
                m_formatVersion = float.Parse("3.02", m_provider);
            }
            else if (conversionInfo.outFileVersion == CfileConversionInfo.verTypeT.ver303)
            {
                m_formatVersion = float.Parse("3.03", m_provider);
            }
            else if (conversionInfo.outFileVersion == CfileConversionInfo.verTypeT.ver304)
            {
                m_formatVersion = float.Parse("3.04", m_provider);
            }
            else if (conversionInfo.outFileVersion == CfileConversionInfo.verTypeT.ver305)
            {
                m_formatVersion = float.Parse("3.05", m_provider);
            }
            else if (conversionInfo.outFileVersion == CfileConversionInfo.verTypeT.ver401)
            {
                m_formatVersion = float.Parse("4.01", m_provider);
            }
            else
            {
                /* default for all other currently unknown versions */
                m_formatVersion = float.Parse("3.04", m_provider);
            }
            // The run-by text fills the middle column of PGM / RUN BY / DATE.
            m_programRunBy = conversionInfo.runBy;
        }	/* end of method */

        /* class properties */
        public CrecStruct[] headerRecs
        {
            // Returns the array itself, so changing an entry changes the label the generators
            // print. A replacement array must hold non-null entries at least up to receiverRec,
            // because the generators index it by recType.
            get
            {
                return m_headerRecs;
            }
            set
            {
                m_headerRecs = value;
            }
        }
        public double alpha0
        {
            get
            {
                return m_alpha0;
            }
            set
            {
                m_alpha0 = value;
            }
        }
        public double alpha1
        {
            get
            {
                return m_alpha1;
            }
            set
            {
                m_alpha1 = value;
            }
        } 	/* end of property */
        public double alpha2
        {
            get
            {
                return m_alpha2;
            }
            set
            {
                m_alpha2 = value;
            }
        }	/* end of property */
        public double alpha3
        {
            get
            {
                return m_alpha3;
            }
            set
            {
                m_alpha3 = value;
            }
        }	/* end of property */

        public double beta0
        {
            get
            {
                return m_beta0;
            }
            set
            {
                m_beta0 = value;
            }
        }	/* end of property */
        public double beta1
        {
            get
            {
                return m_beta1;
            }
            set
            {
                m_beta1 = value;
            }
        }	/* end of property */
        public double beta2
        {
            get
            {
                return m_beta2;
            }
            set
            {
                m_beta2 = value;
            }
        }	/* end of property */
        public double beta3
        {
            get
            {
                return m_beta3;
            }
            set
            {
                m_beta3 = value;
            }
        }	/* end of property */

        public double utcA0
        {
            get
            {
                return m_utcA0;
            }
            set
            {
                m_utcA0 = value;
            }
        }	/* end of property */
        public double utcA1
        {
            get
            {
                return m_utcA1;
            }
            set
            {
                m_utcA1 = value;
            }
        }	/* end of property */
        /// <summary>
        /// Setting anything other than -9999 makes the version 2 and 3 headers print all three
        /// ionosphere and UTC records with whatever coefficients are stored.
        /// </summary>
        public long utcRefTime
        {
            get
            {
                return m_utcRefTime;
            }
            set
            {
                m_utcRefTime = value;
            }
        }	/* end of property */
        public long utcRefWeek
        {
            get
            {
                return m_utcRefWeek;
            }
            set
            {
                m_utcRefWeek = value;
            }
        }	/* end of property */

        /// <summary>
        /// Setting 9999 removes the LEAP SECONDS record from every layout.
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
        public UInt32 numberPRNBlocks
        {
            get
            {
                return m_numberPRNBlocks;
            }
            set
            {
                m_numberPRNBlocks = value;
            }
        }	/* end of property */

        /// <summary>
        /// The setter overwrites the shared count, which the constructors and finalizer then keep
        /// adjusting from the new value.
        /// </summary>
        public static UInt32 numberNavFiles
        {
            get
            {
                return m_numberNavFiles;
            }
            set
            {
                m_numberNavFiles = value;
            }
        }	/* end of property */

        /* class methods */
        public void writeHeaderImage()
        {
            // The header is built only while the image is empty. Once records exist, later field
            // changes do not reach the file unless generateHeaderRecs runs again, which clears the
            // image first.
            if (m_rinexHeaderImage.count == 0)
            {
                generateHeaderRecs();
            }

            /* write out the RINEX file header to disk file */
            m_rinexHeaderImage.writeHeaderImage(m_outputStream);
        }	/* end of method */
        /// <summary>
        /// Writes the ephemeris text exactly as its ToString produces it. A file still empty gets
        /// its header first: a system seen only in its ephemerides gets it with the first record.
        /// </summary>
        public void writePRNBlock(CgpsEphemeris eph)
        {
            if (m_outputStream.BaseStream.Length == 0)
                writeHeaderImage();
            m_outputStream.Write(eph.ToString());
        }	/* end of method */
        /// <summary>
        /// Writes one EOP message with no system filter and no header check, whereas writeEopList
        /// keeps only GPS messages.
        /// </summary>
        public void writeEOPmsg(CeopMSG eopMsg)
        {
            m_outputStream.Write(eopMsg.ToString());
        }	/* end of method */
        /// <summary>
        /// Writes each message in list order; a null or empty list writes nothing, and no header
        /// check is made, so the header must already be out.
        /// </summary>
        public void writeIonList(System.Collections.Generic.List<CgpsIonMSG> ionMsgList)
        {
            if (ionMsgList != null)
            {
                foreach (CgpsIonMSG ionMSG in ionMsgList)
                {
                    m_outputStream.Write(ionMSG.ToString());
                }
            }
        }	/* end of method writeIonList */
        /// <summary>
        /// Same pattern as writeIonList, for STO messages: null or empty writes nothing and order
        /// is kept.
        /// </summary>
        public void writeStoList(System.Collections.Generic.List<CgpsStoMSG> stoList)
        {
            if (stoList != null)
            {
                foreach (CgpsStoMSG stoMSG in stoList)
                {
                    m_outputStream.Write(stoMSG.ToString());
                }
            }
        }	/* end of method */
        public void writeEopList(System.Collections.Generic.List<CeopMSG> eopMsgList)
        {
            if (eopMsgList != null)
            {
                foreach (CeopMSG eqpMsg in eopMsgList)
                {
                    // Only messages whose gnssType is GPS are written; the others are passed over,
                    // so a list without GPS entries writes nothing.
                    if (eqpMsg.gnssType == tgdArrayIndices.GPS)
                    {
                        m_outputStream.Write(eqpMsg.ToString());
                    }
                }
            }
        }	/* end of method */


        /* private methods */
        private void initializeData()
        {
            /* set up header information structure */
            for (int i = 0; i < 13; i++)
                m_headerRecs[i] = new CrecStruct();

            // Eight of the thirteen slots get a label here. receiverRec is labelled in
            // generateHeaderRecsV4, and the last four slots keep what a new CrecStruct holds.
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
            m_headerRecs[(int)recType.deltaUTCRec].recID = "DELTA-UTC: A0,A1,T,W";
            m_headerRecs[(int)recType.deltaUTCRec].required = false;
            m_headerRecs[(int)recType.leapSecRec].recID = "LEAP SECONDS";
            m_headerRecs[(int)recType.leapSecRec].required = false;
            m_headerRecs[(int)recType.endHeaderRec].recID = "END OF HEADER";
            m_headerRecs[(int)recType.endHeaderRec].required = true;
        } /* end of method */
        /// <summary>
        /// Clears the image, then picks the layout: 2.10 and 2.11 are below 3.02 and get version 2,
        /// 3.02 to 3.05 are below 4.00 and get version 3, and 4.01 gets version 4.
        /// </summary>
        protected void generateHeaderRecs()
        {
            try
            {
                if (rinexHeaderImage.count > 0)
                {
                    rinexHeaderImage.clear();
                }

                if (m_formatVersion < float.Parse("3.02", m_provider))
                {
                    generateHeaderRecsV2();
                }
                else if (m_formatVersion < float.Parse("4.00", m_provider))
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
        }	/* end of method */
        /// <summary>
        /// Version 2 layout: version line, program line and dashed comment. ION ALPHA, ION BETA and
        /// DELTA-UTC follow together when the UTC reference time is set, then LEAP SECONDS when
        /// known, then END OF HEADER.
        /// </summary>
        private void generateHeaderRecsV2()
        {
            m_rinexFileType = "NAVIGATION DATA";
            // Set on each version 2 build because the version 3 and 4 generators overwrite
            // m_satSystem with G: GPS.
            m_satSystem = "" + svCode.GPS + "(GPS)";

            CheaderRecord headerRecord;
            /* RINEX VERSION */
            headerRecord = new CheaderRecord();
            headerRecord.label = m_headerRecs[(int)recType.versionRec].recID;
            // The version goes in 9 columns with two decimals, then 11 spaces, then type and
            // system left-aligned in 20 each, for 60 columns.
            headerRecord.first60 = string.Format(m_provider, "{0,9:F2}           {1,-20:G}{2,-20:G}", m_formatVersion, m_rinexFileType, m_satSystem);
            rinexHeaderImage.appendRecord(headerRecord);

            /* PGM / RUN BY / DATE */
            headerRecord = new CheaderRecord();
            headerRecord.label = m_headerRecs[(int)recType.pgmRunByRec].recID;
            headerRecord.first60 = string.Format(m_provider, "{0,-20:G}{1,-20:G}{2,-20:G}", m_rinexProgram, m_programRunBy, m_dateFileCreated);
            rinexHeaderImage.appendRecord(headerRecord);


            /* Comment */
            headerRecord = new CheaderRecord();
            headerRecord.label = m_headerRecs[(int)recType.commentRec].recID;
            headerRecord.first60 = new string('-', 59);
            rinexHeaderImage.appendRecord(headerRecord);

            /* ION ALPHA (we expect ion and UTC to come as pairs so check just UTC) */
            if (m_utcRefTime != -9999)
            {
                /* ION ALPHA */
                headerRecord = new CheaderRecord();
                headerRecord.label = m_headerRecs[(int)recType.ionAlphaRec].recID;
                // Two spaces, then each alpha coefficient through fortranDFormat with arguments 12
                // and 4; the beta record below follows the same pattern.
                headerRecord.first60 = string.Format(m_provider, "  {0}{1}{2}{3}", fortranDFormat(m_alpha0, 12, 4), fortranDFormat(m_alpha1, 12, 4), fortranDFormat(m_alpha2, 12, 4), fortranDFormat(m_alpha3, 12, 4));
                rinexHeaderImage.appendRecord(headerRecord);

                /* ION BETA */
                headerRecord = new CheaderRecord();
                headerRecord.label = m_headerRecs[(int)recType.ionBetaRec].recID;
                headerRecord.first60 = string.Format(m_provider, "  {0}{1}{2}{3}", fortranDFormat(m_beta0, 12, 4), fortranDFormat(m_beta1, 12, 4), fortranDFormat(m_beta2, 12, 4), fortranDFormat(m_beta3, 12, 4));
                rinexHeaderImage.appendRecord(headerRecord);

                /* DELTA-UTC: A0,A1,T,W */
                headerRecord = new CheaderRecord();
                headerRecord.label = m_headerRecs[(int)recType.deltaUTCRec].recID;
                // Three spaces, A0 and A1 through fortranDFormat with arguments 19 and 12, then
                // reference time and week right-aligned in 9 columns each.
                headerRecord.first60 = string.Format(m_provider, "   {0}{1}{2,9:D}{3,9:D}", fortranDFormat(m_utcA0, 19, 12), fortranDFormat(m_utcA1, 19, 12),
                    m_utcRefTime, m_utcRefWeek);
                rinexHeaderImage.appendRecord(headerRecord);
            }

            /* LEAP SECONDS */
            if (m_leapSec != 9999)
            {
                headerRecord = new CheaderRecord();
                headerRecord.label = m_headerRecs[(int)recType.leapSecRec].recID;
                // Current and future leap seconds, then week and day of the change, each
                // right-aligned in 6 columns. If only leapSec was set through its property,
                // m_leapSecF still holds 9999 and prints as 9999.
                headerRecord.first60 = string.Format(m_provider, "{0,6:D}{1,6:D}{2,6:D}{3,6:D}", m_leapSec, m_leapSecF, m_weeknsubLSF, m_daysn);
                rinexHeaderImage.appendRecord(headerRecord);
            }

            /* END OF HEADER */
            headerRecord = new CheaderRecord();
            headerRecord.label = m_headerRecs[(int)recType.endHeaderRec].recID;
            headerRecord.first60 = string.Format(m_provider, "{0,60:G}", " ");
            rinexHeaderImage.appendRecord(headerRecord);

        }   /* end of method */
        /// <summary>
        /// Version 3 layout: same sequence as version 2, with G: GPS as the system and GPSA, GPSB
        /// and GPUT records taking the place of the three version 2 ionosphere and UTC records.
        /// </summary>
        private void generateHeaderRecsV3()
        {
            CheaderRecord headerRecord = new CheaderRecord();

            m_rinexFileType = "N: GNSS NAV DATA";
            m_satSystem = "G: GPS";

            /* replace with new label */
            m_headerRecs[(int)recType.ionAlphaRec].recID = "IONOSPHERIC CORR";
            // Both ionosphere slots get the same IONOSPHERIC CORR label; the GPSA and GPSB
            // prefixes in the bodies tell the two records apart.
            m_headerRecs[(int)recType.ionBetaRec].recID = "IONOSPHERIC CORR";
            m_headerRecs[(int)recType.deltaUTCRec].recID = "TIME SYSTEM CORR";

            /* RINEX VERSION / TYPE */
            headerRecord.label = m_headerRecs[(int)recType.versionRec].recID;
            // Same 60-column version line as in version 2, now carrying the N: GNSS NAV DATA type
            // and G: GPS.
            headerRecord.first60 = string.Format(m_provider, "{0,9:F2}           {1,-20:G}{2,-20:G}", m_formatVersion, m_rinexFileType, m_satSystem);
            rinexHeaderImage.appendRecord(headerRecord);

            /* PGM / RUN BY / DATE */
            headerRecord = new CheaderRecord();
            headerRecord.label = m_headerRecs[(int)recType.pgmRunByRec].recID;
            headerRecord.first60 = string.Format(m_provider, "{0,-20:G}{1,-20:G}{2,-20:G}", m_rinexProgram, m_programRunBy, m_dateFileCreated);
            rinexHeaderImage.appendRecord(headerRecord);

            /* COMMENTS */
            headerRecord = new CheaderRecord();
            headerRecord.label = m_headerRecs[(int)recType.commentRec].recID;
            headerRecord.first60 = new string('-', 59);
            rinexHeaderImage.appendRecord(headerRecord);

            /* IONOSPHERIC CORR */
            if (m_utcRefTime != -9999)
            {
                /* ION GPSA */
                headerRecord = new CheaderRecord();
                headerRecord.label = m_headerRecs[(int)recType.ionAlphaRec].recID;
                headerRecord.first60 = string.Format(m_provider, "GPSA {0}{1}{2}{3}", fortranDFormat(m_alpha0, 12, 4), fortranDFormat(m_alpha1, 12, 4), fortranDFormat(m_alpha2, 12, 4), fortranDFormat(m_alpha3, 12, 4));
                rinexHeaderImage.appendRecord(headerRecord);

                /* ION GPSB */
                headerRecord = new CheaderRecord();
                headerRecord.label = m_headerRecs[(int)recType.ionBetaRec].recID;
                headerRecord.first60 = string.Format(m_provider, "GPSB {0}{1}{2}{3}", fortranDFormat(m_beta0, 12, 4), fortranDFormat(m_beta1, 12, 4), fortranDFormat(m_beta2, 12, 4), fortranDFormat(m_beta3, 12, 4));
                rinexHeaderImage.appendRecord(headerRecord);

                /* TIME SYSTEM CORR -- GPUT: A0,A1,T,W */
                headerRecord = new CheaderRecord();
                headerRecord.label = m_headerRecs[(int)recType.deltaUTCRec].recID;
                // GPUT, then A0 and A1 through fortranDFormat with arguments 17, 10 and 16, 9,
                // then the reference time in 7 columns and the week in 5.
                headerRecord.first60 = string.Format(m_provider, "GPUT {0}{1}{2,7:D}{3,5:D}", fortranDFormat(m_utcA0, 17, 10), fortranDFormat(m_utcA1, 16, 9),
                    m_utcRefTime, m_utcRefWeek);
                rinexHeaderImage.appendRecord(headerRecord);
            }

            /* LEAP SECONDS */
            if (m_leapSec != 9999)
            {
                headerRecord = new CheaderRecord();
                headerRecord.label = m_headerRecs[(int)recType.leapSecRec].recID;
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
        /// Version 4 layout: version line, program line, REC # / TYPE / VERS, dashed comment, LEAP
        /// SECONDS when known and END OF HEADER; no ionosphere or UTC records are written in this
        /// layout.
        /// </summary>
        private void generateHeaderRecsV4()
        {
            m_rinexFileType = "N: GNSS NAV DATA";
            m_satSystem = "G: GPS";

            /* RINEX VERSION / TYPE */
            CheaderRecord headerRecord = new CheaderRecord();
            headerRecord.label = m_headerRecs[(int)recType.versionRec].recID;
            headerRecord.first60 = string.Format(m_provider, "{0,9:F2}           {1,-20:G}{2,-20:G}", m_formatVersion, m_rinexFileType, m_satSystem);
            rinexHeaderImage.appendRecord(headerRecord);

            /* PGM / RUN BY / DATE */
            headerRecord = new CheaderRecord();
            headerRecord.label = m_headerRecs[(int)recType.pgmRunByRec].recID;
            headerRecord.first60 = string.Format(m_provider, "{0,-20:G}{1,-20:G}{2,-20:G}", m_rinexProgram, m_programRunBy, m_dateFileCreated);
            rinexHeaderImage.appendRecord(headerRecord);

            /* REC # / TYPE / VERS */
            m_headerRecs[(int)recType.receiverRec].recID = "REC # / TYPE / VERS";
            // The receiver slot gets its label and required flag here, on every version 4 build,
            // rather than in initializeData.
            m_headerRecs[(int)recType.receiverRec].required = false;
            headerRecord = new CheaderRecord();
            headerRecord.label = m_headerRecs[(int)recType.receiverRec].recID;
            // Three left-aligned 20-column fields; when loadStatusInfo skipped the receiver values
            // they are empty and the body is blank.
            headerRecord.first60 = string.Format(m_provider, "{0,-20:G20}{1,-20:G20}{2,-20:G20}", m_receiverNumber, m_receiverType, m_receiverFirmwareVersion);
            rinexHeaderImage.appendRecord(headerRecord);

            /* COMMENTS */
            headerRecord = new CheaderRecord();
            headerRecord.label = m_headerRecs[(int)recType.commentRec].recID;
            headerRecord.first60 = new string('-', 59);
            rinexHeaderImage.appendRecord(headerRecord);

            /* LEAP SECONDS */
            if (m_leapSec != 9999)
            {
                headerRecord = new CheaderRecord();
                headerRecord.label = m_headerRecs[(int)recType.leapSecRec].recID;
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
        /// Each member is the position of a label in m_headerRecs, with one member per array slot;
        /// this order is not the order the records are written in.
        /// </summary>
        public enum recType                 // for head recs array
        {
            versionRec,
            pgmRunByRec,
            commentRec,
            ionAlphaRec,
            ionBetaRec,
            deltaUTCRec,
            leapSecRec,
            endHeaderRec,
            receiverRec,
            mergedFileRec,
            doiRec,
            licenseRec,
            stationInfoRec,
        };
    }
}
