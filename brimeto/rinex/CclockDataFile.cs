/*
 * Reads and writes RINEX clock data files on top of CrinexFile's streams, error lists and header
 * image. readHeader must run before readEpoch. It checks the first line, then reads lines until
 * END OF HEADER and passes each line to validHeaderRecord, which parses fixed columns into fields
 * and counts each label in m_headerRecs. After that it marks the records required by the declared
 * clock types and throws if any required record is absent. readEpoch then reads one clock record
 * per call, on one or two lines. For output, writeHeaderImage writes the stored header image, or
 * first builds a minimal one from the fields, and writeEpoch writes each epoch's text.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace brimeto.rinex
{
    public class CclockDataFile : CrinexFile
    {
        /// <summary>
        /// Count from the "# / TYPES OF DATA" record; readHeader checks this many entries of
        /// m_clkTypeList.
        /// </summary>
        private ushort m_numberClkTypes;
        /// <summary>
        /// Allocated with the count from "# OF CLK REF" and filled in order by "ANALYSIS CLK REF"
        /// records; null until then.
        /// </summary>
        private CanalysisClkRefData[] m_clkRefList;
        private ushort m_numberAnalysisClkRef;
        /// <summary>
        /// Allocated with the count from "# OF SOLN STA / TRF" and filled in order by "SOLN STA
        /// NAME / NUM" records; null until then.
        /// </summary>
        private CsolnStnNameData[] m_solnStnList;
        private ushort m_numberSolnStn;
        /// <summary>
        /// Sized by "# OF SOLN SATS" and filled by PRN LIST lines, up to 15 entries per line.
        /// </summary>
        private ushort[] m_prnList;
        /// <summary>
        /// Set to 0 by both constructors; no shown reading or writing code changes it, only the
        /// property setter.
        /// </summary>
        private ushort m_numberClkEpochs;
        /// <summary>
        /// Shared by all instances: each constructor adds one and the finalizer subtracts one, so
        /// it counts instances not yet finalized.
        /// </summary>
        private static ushort m_numberClkFiles;

        /// <summary>
        /// One entry per recType value, indexed by casting the enum, holding the label text,
        /// whether it is required, and how many times it has been seen.
        /// </summary>
        private CrecStruct[] m_headerRecs = new CrecStruct[15];
        /// <summary>
        /// Values are the indices into m_headerRecs; endHeaderRec + 1 equals the array size of 15.
        /// </summary>
        private enum recType
        {
            versionRec      = 0 ,
            pgmRunByRec     = 1,
            commentRec      = 2,
            leapSecRec      = 3,
            dataTypeRec     = 4 ,
            stationNameRec  = 5,
            stnClkRefRec    = 6,
            acNameRec       = 7 ,
            numClkRefRec    = 8,
            analysisClkRec  = 9,
            numSolnStnRec   = 10,
            solnStnNameRec  = 11,
            numSolSvsRec    = 12,
            prnListRec      = 13,
            endHeaderRec    = 14,
        };
        /// <summary>
        /// 9999 means no leap-second value is known; generateHeaderRecs writes a LEAP SECONDS
        /// record only when the value differs from it.
        /// </summary>
        private ushort m_leapSec = 9999;
        /// <summary>
        /// Five slots for the declared clock types, reset to noClk before each "# / TYPES OF DATA"
        /// record is parsed.
        /// </summary>
        private clkTypeT[] m_clkTypeList = new clkTypeT[5];
        private string m_stationName = "";
        private string m_stationNumber = "";
        private string m_stationClkRef = "";
        private string m_ACDesignator = "";
        private string m_analysisCenterName = "";
        /// <summary>
        /// Both analysis epochs stay invalidTime until a "# OF CLK REF" record is parsed.
        /// </summary>
        private brimeto.datetime.CdateTime m_analysisStartEpoch = brimeto.datetime.CdateTime.invalidTime;
        private brimeto.datetime.CdateTime m_analysisStopEpoch = brimeto.datetime.CdateTime.invalidTime;
        private string m_terrRefFrameOrSinex = "";

        public CclockDataFile() :
            base()
        {
            // initializeData must run before readHeader, because it creates the m_headerRecs
            // entries and their labels that header matching depends on.
            initializeData();
            m_numberClkEpochs = 0;
            m_numberClkFiles++;
        }

        public CclockDataFile(string pathFilename, FileMode mode) :
            base(pathFilename, mode)
        {
            initializeData();
            m_numberClkEpochs = 0;
            m_numberClkFiles++;
        }

        /// <summary>
        /// Runs only when the garbage collector finalizes the object, so clkFilesCount can stay
        /// high for a while after an instance is no longer used.
        /// </summary>
        ~CclockDataFile()
        {
            m_numberClkFiles--;
        }

        /// <summary>
        /// readEpoch calls this first so that the out parameter holds a fresh epoch on every return
        /// path, including end of file.
        /// </summary>
        public void initEpochInfo( out CclkEpoch epoch)
        {
            epoch = new CclkEpoch();
        }

        public override void loadStatusInfo(brimeto.file.CfileStatus fileStatus, CfileConversionInfo conversionInfo)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// The version and runBy set here are what generateHeaderRecs writes into the version and
        /// PGM records.
        /// </summary>
        protected override void loadConversionInfo(CfileConversionInfo conversionInfo)
        {
            m_formatVersion = 2.00f;
            m_programRunBy = conversionInfo.runBy;
        }

        /// <summary>
        /// Returns 0 on success. Throws CrequiredRecordMissingException for a bad first line or a
        /// missing required record, and CrinexReadingException when a header line cannot be read.
        /// </summary>
        public UInt16 readHeader()
        {
            string record;
            string tempString;
            CheaderRecord headerRecord = new CheaderRecord();

            string reqString = "";
            bool endHeader = false;

            // The first line counts as the version record, so the required-record check below
            // accepts it.
            if (validFirstLine(out record))
            {
                m_headerRecs[(ushort)recType.versionRec].numberPresent++;
                headerRecord.setRecord(record);
                m_rinexHeaderImage.appendRecord(headerRecord);
            }
            else
            {
                string errString = "Error: First Line is incorrect in File: ";
                errString += pathFilename;
                errString += "\n";
                errString += record;
                errString += "\n";
                appendToErrorMessages(errString);
                throw new CrequiredRecordMissingException(errString);
            }
            while (!endHeader)
            {
                //Check that we are not at the end of the file
                record = m_inputStream.ReadLine();
                // A zero-length line is treated like end of file and throws, so only a blank line
                // that has characters reaches the blank test below.
                if (record == null || record.Length == 0)
                {
                    tempString = "ERROR - cannot read a header line from file: ";
                    tempString += pathFilename;
                    tempString += "\n";
                    appendToErrorMessages(tempString);
                    throw new CrinexReadingException(tempString);

                }
                else numberLinesRead++;

                //A blank line ends the header if version < 2.00
                if (blankString(record))
                {
                    // Before version 2.00 a blank line ends the header; from 2.00 on it is only
                    // reported and the loop reads the next line.
                    if (formatVersion < 2.00)
                    {
                        endHeader = true;
                        continue;
                    }
                    else
                    {
                        tempString = "WARNING - On line #";
                        tempString += numberLinesRead.ToString();
                        tempString += ":\n";
                        tempString += record;
                        tempString += "\n";
                        tempString += " Not a Valid Header record, skipping to next line. ";
                        tempString += "\n";
                        appendToErrorMessages(tempString);
                    }
                }

                else if (validHeaderRecord(record))
                {
                    // Only records that validHeaderRecord recognises go into the header image; it
                    // has already stored their fields and counted them.
                    headerRecord.setRecord(record);
                    m_rinexHeaderImage.appendRecord(headerRecord);
                    // The label must begin at index 60, the start of the label field, for the loop
                    // to stop.
                    if (record.IndexOf("END OF HEADER") == 60) endHeader = true;
                }
            }

            /* 
             * Check Valid Header Records and determine required fields
             */

            for (int i = 0; i < numberClkTypes; ++i)
            {
                //Set required fields for AR
                if (clkTypeList[i] == clkTypeT.AR)
                {
                    // Required flags from all declared types add up; e.g. a file declaring AR and
                    // CR needs the analysis-center records as well as the station name and station
                    // clock reference records.
                    m_headerRecs[(ushort)recType.acNameRec].required = true;
                    m_headerRecs[(ushort)recType.numClkRefRec].required = true;
                    m_headerRecs[(ushort)recType.analysisClkRec].required = true;
                    m_headerRecs[(ushort)recType.numSolnStnRec].required = true;
                    m_headerRecs[(ushort)recType.solnStnNameRec].required = true;
                }
                //Set required fields for AS
                else if (clkTypeList[i] == clkTypeT.AS)
                {
                    m_headerRecs[(ushort)recType.acNameRec].required = true;
                    m_headerRecs[(ushort)recType.numClkRefRec].required = true;
                    m_headerRecs[(ushort)recType.analysisClkRec].required = true;
                    m_headerRecs[(ushort)recType.numSolnStnRec].required = true;
                    m_headerRecs[(ushort)recType.solnStnNameRec].required = true;
                    m_headerRecs[(ushort)recType.numSolSvsRec].required = true;
                    m_headerRecs[(ushort)recType.prnListRec].required = true;
                }
                //Set required fields for CR
                else if (clkTypeList[i] == clkTypeT.CR)
                {
                    m_headerRecs[(ushort)recType.stationNameRec].required = true;
                    m_headerRecs[(ushort)recType.stnClkRefRec].required = true;
                }
                //Set required fields for DR
                else if (clkTypeList[i] == clkTypeT.DR)
                    m_headerRecs[(ushort)recType.stationNameRec].required = true;
                //Set required fields for MS
                else if (clkTypeList[i] == clkTypeT.MS)
                    m_headerRecs[(ushort)recType.acNameRec].required = true;

                else
                {
                    //Set error msg
                    string errString = pathFilename;
                    // An entry left as noClk, for example from an unrecognised code, is only
                    // reported and does not stop the read.
                    errString += " has an illegal clock data type:";
                    errString += "\n";
                    errString += clkTypeList[i].ToString();
                    errString += "\n";
                    appendToErrorMessages(errString);
                }

            }


            // Counts the missing required records, so the error lists all of them at once.
            ushort index = 0;
            for (ushort i = 0; i < ((ushort)recType.endHeaderRec + 1); ++i)
            {
                if (m_headerRecs[i].numberPresent == 0 && m_headerRecs[i].required)
                {
                    reqString += " missing Header record: ";
                    reqString += m_headerRecs[i].recID;
                    reqString += "\n";
                    ++index;
                }
            }

            // Any missing required record ends the read with an exception after the full list has
            // been written to the error messages.
            if (index > 0)
            {
                string errString = pathFilename;
                errString += " has the following missing Header records.";
                errString += "\n";
                errString += reqString;
                errString += "\n";
                appendToErrorMessages(errString);
                throw new CrequiredRecordMissingException(errString);
            }

            return 0;
        }

        /// <summary>
        /// Returns 1 when a record was read. Returns 0 at end of file and also when the
        /// continuation line is missing; in that case epoch still holds the first-line values.
        /// </summary>
        public UInt16 readEpoch(out CclkEpoch epoch)
        {
            // Defaults stay in place for any date field that does not parse; e.g. an unreadable
            // year leaves 9999.
            UInt16 iM_year = 9999;
            UInt16 m_mon = 1;
            UInt16 m_day = 1;
            UInt16 m_hou = 0;
            UInt16 m_min = 0;
            Int64 tempLong;
            double tempDouble;
            double m_sec = 0;
            initEpochInfo(out epoch);
            /*
             * Set Epoch Values
             */
            string record;
            // End of file before a record gives 0 and an empty epoch.
            record = m_inputStream.ReadLine();
            if (record == null || record.Length < 1)
            {
                return 0;
            }
            // The fixed-column reads below go up to Substring(60, 19), so the record must be at
            // least 79 characters long.
            record = makeRecordLength80(record);
            numberLinesRead++;

            //Clk Type
            string buff;
            // The first two characters hold the clock data type code.
            buff = record.Substring(0, 2);

            if (buff == "AR")
            {
                epoch.clockDataType = clkTypeT.AR;
            }

            else if (buff == "AS")
            {
                epoch.clockDataType = clkTypeT.AS;
            }

            else if (buff == "CR")
            {
                epoch.clockDataType = clkTypeT.CR;
            }

            else if (buff == "DR")
            {
                epoch.clockDataType = clkTypeT.DR;
            }

            else if (buff == "MS")
            {
                epoch.clockDataType = clkTypeT.MS;
            }

            else
            {
                string tempString = "WARNING - Cannot read Clock Data Type on line:\n";
                tempString += record;
                tempString += "\n";
                appendToWarningMessages(tempString);
                // An unknown type is kept as noClk with a warning, and the rest of the line is
                // still parsed.
                epoch.clockDataType = clkTypeT.noClk;
            }

            //Rcvr/Satellite Name
            buff = record.Substring(3, 4);
            // Receiver or satellite name, columns 3 to 6.
            epoch.rcvrSatName = buff;
            //Year
            buff = record.Substring(8, 4);
            // Convert.ToUInt16 throws OverflowException for a negative or too large value, so such
            // a field ends the read instead of keeping the default.
            if (getLong(buff, out tempLong))
                iM_year = Convert.ToUInt16(tempLong);

            //Month
            buff = record.Substring(13, 2);
            if (getLong(buff, out tempLong))
                m_mon = Convert.ToUInt16(tempLong);

            //Day
            buff = record.Substring(16, 2);
            if (getLong(buff, out tempLong))
                m_day = Convert.ToUInt16(tempLong);

            //Hour
            buff = record.Substring(19, 2);
            if (getLong(buff, out tempLong))
                m_hou = Convert.ToUInt16(tempLong);

            //Minute
            buff = record.Substring(22, 2);
            if (getLong(buff, out tempLong))
                m_min = Convert.ToUInt16(tempLong);

            //Seconds
            buff = record.Substring(24, 10);
            if (getDouble(buff, out tempDouble))
                m_sec = tempDouble;

            //Range Check Date and Time
            string emsg;
            // A failed range check only adds a warning; the epoch time is still built from the
            // same values.
            if (!validYMDHMS(iM_year, m_mon, m_day, m_hou, m_min, m_sec, out emsg))
            {
                string tempString = "Problems reading Date and Time in CLK epoch:";
                tempString += "\n";
                tempString += emsg;
                tempString += record;
                tempString += "\n";
                appendToWarningMessages(tempString);
            }

            brimeto.datetime.CdateTime outdt = new brimeto.datetime.CdateTime((int)iM_year, (int)m_mon, (int)m_day,
                                                  (int)m_hou, (int)m_min, m_sec);
            epoch.epochTime = outdt;

            //Number of data values at epoch
            buff = record.Substring(34, 3);
            // The number of data values, columns 34 to 36, decides how many of the fields below
            // are read and whether a second line follows.
            if (getLong(buff, out tempLong))
                epoch.numDataValues = Convert.ToUInt16(tempLong);

            // The record has room for at most six values, two on the first line and four on the
            // second, so a larger count is capped at 6.
            if (epoch.numDataValues > 6)
            {
                string tempString = "Warning ! Number Data Values at epoch > 6 :";
                tempString += "\n";
                tempString += record;
                tempString += "\n";
                appendToWarningMessages(tempString);
                epoch.numDataValues = 6;
            }

            //Clock Bias
            if (epoch.numDataValues >= 1)
            {
                // Bias is read from columns 40 to 58, and its sigma from columns 60 to 78.
                buff = record.Substring(40, 19);
                if (getDouble(buff, out tempDouble))
                    epoch.clockBias = tempDouble;
            }

            //Clock Bias Sigma
            if (epoch.numDataValues >= 2)
            {
                buff = record.Substring(60, 19);
                if (getDouble(buff, out tempDouble))
                    epoch.clockBiasSigma = tempDouble;
            }

            // Two or fewer values fit on one line; e.g. a count of 2 returns here, while a count
            // of 4 reads a second line holding the rate and rate sigma.
            if (epoch.numDataValues < 3) return (1);

            record = m_inputStream.ReadLine();
            if (record == null || record.Length < 1)
            {
                // A missing continuation line returns 0, the same value as end of file, so the
                // caller cannot tell the two apart by the result.
                string tempString = "WARNING - Unexpected EOF reading 2nd line of clock data:";
                tempString += "\n";
                tempString += record;
                tempString += "\n";
                appendToWarningMessages(tempString);
                return 0;
            }
            numberLinesRead++;
            // The second line holds four 19-character fields starting at columns 0, 20, 40 and 60.
            record = makeRecordLength80(record);

            //Clock Rate
            if (epoch.numDataValues >= 3)
            {
                buff = record.Substring(0, 19);
                if (getDouble(buff, out tempDouble))
                    epoch.clockRate = tempDouble;
            }

            //Clock Rate Sigma
            if (epoch.numDataValues >= 4)
            {
                buff = record.Substring(20, 19);
                if (getDouble(buff, out tempDouble))
                    epoch.clockRateSigma = tempDouble;
            }

            //Clock Acceleration
            if (epoch.numDataValues >= 5)
            {
                buff = record.Substring(40, 19);
                if (getDouble(buff, out tempDouble))
                    epoch.clockAcceleration = tempDouble;
            }

            //Clock Acceleration Sigma
            if (epoch.numDataValues >= 6)
            {
                buff = record.Substring(60, 19);
                if (getDouble(buff, out tempDouble))
                    epoch.clockAccelSigma = tempDouble;
            }

            return (1);
        }

        /// <summary>
        /// A header read by readHeader is written back as it was read; only an empty image is
        /// replaced by the minimal header from generateHeaderRecs.
        /// </summary>
        public void writeHeaderImage()
        {
            if (m_rinexHeaderImage.count == 0)
                generateHeaderRecs();
            m_rinexHeaderImage.writeHeaderImage(m_outputStream);
        }

        public void writeEpoch(CclkEpoch outputEpoch)
        {
            // Formatting, including any line ends, comes entirely from CclkEpoch.ToString.
            m_outputStream.Write(outputEpoch.ToString());
        }

        /// <summary>
        /// 9999 means unset, and leaves the LEAP SECONDS record out of generated headers.
        /// </summary>
        public ushort leapSec
        {
            get
            {
                return m_leapSec;
            }
            set
            {
                m_leapSec = value;
            }
        }

        /// <summary>
        /// Read-only; set only from the "# / TYPES OF DATA" record.
        /// </summary>
        public int numberClkTypes
        {
            get
            {
                return (int)m_numberClkTypes;
            }
        }
        public clkTypeT[] clkTypeList
        {
            get
            {
                return m_clkTypeList;
            }
            set
            {
                m_clkTypeList = value;
            }
        }
        public string stationName
        {
            get
            {
                return m_stationName;
            }
            set
            {
                // Keeps at most 60 characters. Header parsing writes the field directly and
                // bypasses this setter.
                m_stationName = value.Length > 60 ? value.Substring(0, 60) : value;
            }
        }
        public string stationNumber
        {
            get
            {
                return m_stationNumber;
            }
            set
            {
                // Keeps at most 20 characters; header parsing writes the field directly.
                m_stationNumber = value.Length > 20 ? value.Substring(0, 20) : value;
            }
        }
        public string stationClkRef
        {
            get
            {
                return m_stationClkRef;
            }
            set
            {
                m_stationClkRef = value;
            }
        }

        public string ACDesignator
        {
            get
            {
                return m_ACDesignator;
            }
            set
            {
                m_ACDesignator = value;
            }
        }
        public string analysisCenterName
        {
            get
            {
                return m_analysisCenterName;
            }
            set
            {
                m_analysisCenterName = value;
            }
        }
        public brimeto.datetime.CdateTime analysisStartEpoch
        {
            get
            {
                return m_analysisStartEpoch;
            }
            set
            {
                m_analysisStartEpoch = value;
            }
        }
        public brimeto.datetime.CdateTime analysisStopEpoch
        {
            get
            {
                return m_analysisStopEpoch;
            }
            set
            {
                m_analysisStopEpoch = value;
            }
        }

        public CanalysisClkRefData[] clkRefList
        {
            get
            {
                return m_clkRefList;
            }
            set
            {
                m_clkRefList = value;
            }
        }
        /// <summary>
        /// Taken from the array length, not from the declared count; reading it while m_clkRefList
        /// is null throws NullReferenceException.
        /// </summary>
        public int numberAnalysisClockRef
        {
            get
            {
                return (int)m_clkRefList.Length;
            }
        }
        public CsolnStnNameData[] solnStnList
        {
            get
            {
                return m_solnStnList;
            }
            set
            {
                m_solnStnList = value;
            }
        }
        public int numberSolnStn
        {
            get
            {
                // Array length, not the declared count; throws NullReferenceException while
                // m_solnStnList is null.
                return (int)m_solnStnList.Length;
            }
        }
        public string terrRefFrameOrSinex
        {
            get
            {
                return m_terrRefFrameOrSinex;
            }
            set
            {
                m_terrRefFrameOrSinex = value;
            }
        }

        public ushort[] prnList
        {
            get
            {
                return m_prnList;
            }
            set
            {
                m_prnList = value;
            }
        }
        public int numberSolnSatellites
        {
            get
            {
                // Array length of m_prnList; the PRN LIST parser uses it to decide how many slots
                // to read per line.
                return (int)m_prnList.Length;
            }
        }
        public ushort numberClkEpochs
        {
            get
            {
                return m_numberClkEpochs;
            }
            set
            {
                m_numberClkEpochs = value;
            }
        }


        /// <summary>
        /// Static, so reading or setting it affects the count shared by every instance.
        /// </summary>
        public static ushort clkFilesCount
        {
            get
            {
                return m_numberClkFiles;
            }
            set
            {
                m_numberClkFiles = value;
            }
        }

        /// <summary>
        /// Only the version, PGM, data type and END OF HEADER records start out required;
        /// readHeader adds the others according to the clock types it finds. The labels set here
        /// are the strings that validHeaderRecord looks for at index 60.
        /// </summary>
        private void initializeData()
        {
            // This type string goes into the version record that generateHeaderRecs builds.
            m_rinexFileType = "CLOCK DATA";
            for (int i = 0; i < (int)5; ++i)
                m_clkTypeList[i] = clkTypeT.noClk;
            for (int i = 0; i < 15; ++i)
                m_headerRecs[i] = new CrecStruct();
            m_headerRecs[(ushort)recType.versionRec].recID = "RINEX VERSION / TYPE";
            m_headerRecs[(ushort)recType.versionRec].required = true;

            m_headerRecs[(ushort)recType.pgmRunByRec].recID = "PGM / RUN BY / DATE";
            m_headerRecs[(ushort)recType.pgmRunByRec].required = true;

            m_headerRecs[(ushort)recType.commentRec].recID = "COMMENT";
            m_headerRecs[(ushort)recType.commentRec].required = false;

            m_headerRecs[(ushort)recType.leapSecRec].recID = "LEAP SECONDS";
            m_headerRecs[(ushort)recType.leapSecRec].required = false;

            m_headerRecs[(ushort)recType.dataTypeRec].recID = "# / TYPES OF DATA";
            m_headerRecs[(ushort)recType.dataTypeRec].required = true;

            m_headerRecs[(ushort)recType.stationNameRec].recID = "STATION NAME / NUM";
            m_headerRecs[(ushort)recType.stationNameRec].required = false;

            m_headerRecs[(ushort)recType.stnClkRefRec].recID = "STATION CLK REF";
            m_headerRecs[(ushort)recType.stnClkRefRec].required = false;

            m_headerRecs[(ushort)recType.acNameRec].recID = "ANALYSIS CENTER";
            m_headerRecs[(ushort)recType.acNameRec].required = false;

            m_headerRecs[(ushort)recType.numClkRefRec].recID = "# OF CLK REF";
            m_headerRecs[(ushort)recType.numClkRefRec].required = false;

            m_headerRecs[(ushort)recType.analysisClkRec].recID = "ANALYSIS CLK REF";
            m_headerRecs[(ushort)recType.analysisClkRec].required = false;

            m_headerRecs[(ushort)recType.numSolnStnRec].recID = "# OF SOLN STA / TRF";
            m_headerRecs[(ushort)recType.numSolnStnRec].required = false;

            m_headerRecs[(ushort)recType.solnStnNameRec].recID = "SOLN STA NAME / NUM";
            m_headerRecs[(ushort)recType.solnStnNameRec].required = false;

            m_headerRecs[(ushort)recType.numSolSvsRec].recID = "# OF SOLN SATS";
            m_headerRecs[(ushort)recType.numSolSvsRec].required = false;

            m_headerRecs[(ushort)recType.prnListRec].recID = "PRN LIST";
            m_headerRecs[(ushort)recType.prnListRec].required = false;

            m_headerRecs[(ushort)recType.endHeaderRec].recID = "END OF HEADER";
            m_headerRecs[(ushort)recType.endHeaderRec].required = true;

        }

        /// <summary>
        /// Rebuilds the header from the current fields in file order: version, PGM, a dashed
        /// comment line, leap seconds if set, and END OF HEADER.
        /// </summary>
        protected void generateHeaderRecs()
        {
            //First, if we already have header records, clear them out.
            if (rinexHeaderImage.count > 0)
                rinexHeaderImage.clear();

            //Version Record
            CheaderRecord headerRecordVer = new CheaderRecord();

            headerRecordVer.label = m_headerRecs[(ushort)recType.versionRec].recID;
            // Widths 9 + 11 spaces + 20 + 20 fill exactly the 60-character data field; e.g.
            // version 2.00 is written as five spaces followed by 2.00.
            headerRecordVer.first60 = string.Format(m_provider, "{0,9:F2}           {1,-20:G}{2,-20:G}",
                (Single)m_formatVersion, m_rinexFileType, ' ');
            rinexHeaderImage.appendRecord(headerRecordVer);

            //PgmBy Record
            CheaderRecord headerRecordPhase = new CheaderRecord();
            headerRecordPhase.label = m_headerRecs[(ushort)recType.pgmRunByRec].recID;
            // Three 20-character columns make 60; alignment only pads, so each value should fit in
            // 20 characters.
            headerRecordPhase.first60 = string.Format(m_provider, "{0,-20:G}{1,-20:G}{2,-20:G}",
                m_rinexProgram, m_programRunBy, m_dateFileCreated);
            rinexHeaderImage.appendRecord(headerRecordPhase);

            //Comment record
            CheaderRecord headerRecordComment = new CheaderRecord();
            headerRecordComment.label = m_headerRecs[(ushort)recType.commentRec].recID;
            // A 59-dash separator line used as the comment text.
            headerRecordComment.first60 = new string('-', 59);
            rinexHeaderImage.appendRecord(headerRecordComment);
            //Leap Seconds
            if (m_leapSec != 9999)
            {
                // {0,6:D} right-aligns the count in six characters; e.g. 13 is written as four
                // spaces followed by 13.
                CheaderRecord leapSecRec = new CheaderRecord();
                leapSecRec.label = m_headerRecs[(ushort)recType.leapSecRec].recID;
                leapSecRec.first60 = string.Format(m_provider, "{0,6:D}", m_leapSec);
                rinexHeaderImage.appendRecord(leapSecRec);
            }
            //End of Header Record
            CheaderRecord endHeaderRec = new CheaderRecord();
            endHeaderRec.label = m_headerRecs[(ushort)recType.endHeaderRec].recID;
            // Right-aligning one space to width 60 gives a data field of 60 spaces.
            endHeaderRec.first60 = string.Format(m_provider, "{0,60:G}", " ");
            rinexHeaderImage.appendRecord(endHeaderRec);
        }

        /// <summary>
        /// Matches the record to a label by finding that label at index 60, then counts it, parses
        /// its fixed columns into fields and returns true; an unmatched record gets a warning and
        /// returns false. Because a match needs the label at index 60, the record is at least 60
        /// characters long, and every field read below ends at or before index 60.
        /// </summary>
        private bool validHeaderRecord(string inputRec)
        {
            CheaderRecord inputHeaderRecord = new CheaderRecord();
            long tempLong;
            double tempDouble;
            string emsg;
            int refClkCount = -1;
            int solnStnCount = -1;

            //Check for comment record
            if (inputRec.IndexOf(m_headerRecs[(ushort)recType.commentRec].recID) == 60)
            {
                // Comment text is not stored here; readHeader still adds the record to the header
                // image.
                m_headerRecs[(ushort)recType.commentRec].numberPresent++;
                return true;
            }

            //Check for PGM / RUN BY / DATE
            else if (inputRec.IndexOf(m_headerRecs[(ushort)recType.pgmRunByRec].recID) == 60)
            {
                m_headerRecs[(ushort)recType.pgmRunByRec].numberPresent++;
                // Program, agency and date each take 20 characters.
                m_rinexProgram = inputRec.Substring(0, 20);
                m_createdByAgency = inputRec.Substring(20, 20);
                m_dateFileCreated = inputRec.Substring(40, 20);
                return true;
            }

            //Leap Seconds Record
            else if (inputRec.IndexOf(m_headerRecs[(ushort)recType.leapSecRec].recID) == 60)
            {
                m_headerRecs[(ushort)recType.leapSecRec].numberPresent++;
                // Leap seconds are in columns 0 to 5; if they do not parse, m_leapSec keeps its
                // previous value.
                emsg = inputRec.Substring(0, 6);
                if (getLong(emsg, out tempLong))
                    m_leapSec = Convert.ToUInt16(tempLong);
                return true;

            }

            //Number / Type of Clock Records
            else if (inputRec.IndexOf(m_headerRecs[(ushort)recType.dataTypeRec].recID) == 60)
            {
                string strBuff = "";
                m_headerRecs[(ushort)recType.dataTypeRec].numberPresent++;
                // Count in columns 0 to 5, type codes in columns 6 to 59.
                emsg = inputRec.Substring(0, 6);
                if (getLong(emsg, out tempLong))
                    m_numberClkTypes = Convert.ToUInt16(tempLong);
                emsg = inputRec.Substring(6, 54);
                StringReader strReader = new StringReader(emsg);
                int idex = 0;
                // Clearing all five slots first means a repeated types record does not keep codes
                // from an earlier one.
                for (; idex < (int)5; ++idex)
                    m_clkTypeList[idex] = clkTypeT.noClk;
                idex = 0;
                while (true)
                {
                    int tmp;
                    // Non-space characters are paired regardless of the spaces between them; e.g.
                    // "    AR    AS" puts AR in slot 0 and AS in slot 1.
                    tmp = strReader.Read();
                    if (tmp == -1)
                        break;
                    char chTmp;
                    chTmp = Convert.ToChar(tmp);
                    if (chTmp != ' ')
                        strBuff += chTmp.ToString();
                    if (strBuff.Length == 2)
                    {
                        // The buffer is always two characters long here, so each IndexOf test acts
                        // as an equality test; an unknown pair leaves noClk but still uses up a
                        // slot.
                        if (strBuff.IndexOf("AR") != -1)
                            m_clkTypeList[idex] = clkTypeT.AR;
                        if (strBuff.IndexOf("AS") != -1)
                            m_clkTypeList[idex] = clkTypeT.AS;
                        if (strBuff.IndexOf("CR") != -1)
                            m_clkTypeList[idex] = clkTypeT.CR;
                        if (strBuff.IndexOf("DR") != -1)
                            m_clkTypeList[idex] = clkTypeT.DR;
                        if (strBuff.IndexOf("MS") != -1)
                            m_clkTypeList[idex] = clkTypeT.MS;
                        strBuff = "";
                        ++idex;
                    }

                }
                return true;
            }

            //Station Name
            else if (inputRec.IndexOf(m_headerRecs[(ushort)recType.stationNameRec].recID) == 60)
            {
                m_headerRecs[(ushort)recType.stationNameRec].numberPresent++;
                // Name in columns 0 to 3 and number in columns 5 to 24.
                m_stationName = inputRec.Substring(0, 4);
                m_stationNumber = inputRec.Substring(5, 20);
                return true;
            }

            //Station Clock Reference
            else if (inputRec.IndexOf(m_headerRecs[(ushort)recType.stnClkRefRec].recID) == 60)
            {
                m_headerRecs[(ushort)recType.stnClkRefRec].numberPresent++;
                // The whole 60-character data field is kept as the station clock reference.
                m_stationClkRef = inputRec.Substring(0, 60);
                return true;
            }

            //Analysis Center Record
            else if (inputRec.IndexOf(m_headerRecs[(ushort)recType.acNameRec].recID) == 60)
            {
                m_headerRecs[(ushort)recType.acNameRec].numberPresent++;
                // Designator in columns 0 to 2, center name in columns 5 to 59.
                m_ACDesignator = inputRec.Substring(0, 3);
                m_analysisCenterName = inputRec.Substring(5, 55);
                return true;
            }

            //Number of Analysis Clock References
            else if (inputRec.IndexOf(m_headerRecs[(ushort)recType.numClkRefRec].recID) == 60)
            {
                UInt16 iM_year = 9999;
                UInt16 m_mon = 1;
                UInt16 m_day = 1;
                UInt16 m_hou = 0;
                UInt16 m_min = 0;
                double m_sec = 0;
                string oBuff;
                m_headerRecs[(ushort)recType.numClkRefRec].numberPresent++;
                // Reference count in columns 0 to 5, start time in columns 7 to 32, stop time in
                // columns 34 to 59.
                emsg = inputRec.Substring(0, 6);
                if (getLong(emsg, out tempLong))
                    m_numberAnalysisClkRef = Convert.ToUInt16(tempLong);
                emsg = inputRec.Substring(7, 4);
                if (getLong(emsg, out tempLong))
                    iM_year = Convert.ToUInt16(tempLong);
                emsg = inputRec.Substring(11, 3);
                if (getLong(emsg, out tempLong))
                    m_mon = Convert.ToUInt16(tempLong);
                emsg = inputRec.Substring(14, 3);
                if (getLong(emsg, out tempLong))
                    m_day = Convert.ToUInt16(tempLong);
                emsg = inputRec.Substring(17, 3);
                if (getLong(emsg, out tempLong))
                    m_hou = Convert.ToUInt16(tempLong);
                emsg = inputRec.Substring(20, 3);
                if (getLong(emsg, out tempLong))
                    m_min = Convert.ToUInt16(tempLong);
                emsg = inputRec.Substring(23, 10);
                if (getDouble(emsg, out tempDouble))
                    m_sec = tempDouble;
                if (!validYMDHMS(iM_year, m_mon, m_day, m_hou, m_min, m_sec, out oBuff))
                {
                    string errString = "WARNING - Problems reading Date & Time in Analysis Start Time:\n";
                    errString += oBuff;
                    errString += "\n";
                    errString += inputRec;
                    errString += "\n";
                    appendToWarningMessages(errString);
                }
                analysisStartEpoch = new brimeto.datetime.CdateTime((int)iM_year, (int)m_mon, (int)m_day,
                                                  (int)m_hou, (int)m_min, m_sec);
                // The stop time reuses the start-time locals, so a stop field that does not parse
                // keeps the start time's value rather than the default.
                emsg = inputRec.Substring(34, 4);
                if (getLong(emsg, out tempLong))
                    iM_year = Convert.ToUInt16(tempLong);
                emsg = inputRec.Substring(38, 3);
                if (getLong(emsg, out tempLong))
                    m_mon = Convert.ToUInt16(tempLong);
                emsg = inputRec.Substring(41, 3);
                if (getLong(emsg, out tempLong))
                    m_day = Convert.ToUInt16(tempLong);
                emsg = inputRec.Substring(44, 3);
                if (getLong(emsg, out tempLong))
                    m_hou = Convert.ToUInt16(tempLong);
                emsg = inputRec.Substring(47, 3);
                if (getLong(emsg, out tempLong))
                    m_min = Convert.ToUInt16(tempLong);
                emsg = inputRec.Substring(50, 10);
                if (getDouble(emsg, out tempDouble))
                    m_sec = tempDouble;
                if (!validYMDHMS(iM_year, m_mon, m_day, m_hou, m_min, m_sec, out oBuff))
                {
                    string errString = "Problems reading Date & Time in Analysis Stop Time:\n";
                    errString += oBuff;
                    errString += "\n";
                    errString += inputRec;
                    errString += "\n";
                    appendToWarningMessages(errString);
                }
                analysisStopEpoch = new brimeto.datetime.CdateTime((int)iM_year, (int)m_mon, (int)m_day,
                                                 (int)m_hou, (int)m_min, m_sec);
                // The list is sized here, so ANALYSIS CLK REF records that come before this record
                // find it null and are only reported.
                m_clkRefList = new CanalysisClkRefData[(int)m_numberAnalysisClkRef];
                return true;
            }

            //Analysis Clock Reference
            else if (inputRec.IndexOf(m_headerRecs[(ushort)recType.analysisClkRec].recID) == 60)
            {
                m_headerRecs[(ushort)recType.analysisClkRec].numberPresent++;
                // The n-th record seen fills slot n-1; e.g. with 3 declared, a 4th record is
                // reported and not stored, but still returns true and so stays in the header
                // image.
                refClkCount = (int)m_headerRecs[(ushort)recType.analysisClkRec].numberPresent - 1;
                if (m_clkRefList == null || refClkCount < 0 || refClkCount >= m_clkRefList.Length)
                {
                    string countString = "WARNING - More ANALYSIS CLK REF records than declared in # OF CLK REF:\n";
                    countString += inputRec;
                    countString += "\n";
                    appendToWarningMessages(countString);
                    return true;
                }
                m_clkRefList[refClkCount] = new CanalysisClkRefData();
                // Name in columns 0 to 3, reference clock ID in columns 5 to 24, a priori
                // constraint in columns 40 to 58.
                m_clkRefList[refClkCount].rcvrSatName = inputRec.Substring(0, 4);
                m_clkRefList[refClkCount].refClockID = inputRec.Substring(5, 20);
                emsg = inputRec.Substring(40, 19);
                if (getDouble(emsg, out tempDouble))
                    m_clkRefList[refClkCount].aprioriClkConstraint = tempDouble;
                return true;

            }

            //Number of Solution Stations
            else if (inputRec.IndexOf(m_headerRecs[(ushort)recType.numSolnStnRec].recID) == 60)
            {
                m_headerRecs[(ushort)recType.numSolnStnRec].numberPresent++;
                // Station count in columns 0 to 5; the reference frame or SINEX text is in columns
                // 10 to 59.
                emsg = inputRec.Substring(0, 6);
                if (getLong(emsg, out tempLong))
                    m_numberSolnStn = Convert.ToUInt16(tempLong);
                m_terrRefFrameOrSinex = inputRec.Substring(10, 50);
                m_solnStnList = new CsolnStnNameData[(int)m_numberSolnStn];
                return true;
            }

            //Solution Station Name
            else if (inputRec.IndexOf(m_headerRecs[(ushort)recType.solnStnNameRec].recID) == 60)
            {
                m_headerRecs[(ushort)recType.solnStnNameRec].numberPresent++;
                // Same slot rule as for clock references: the n-th record fills slot n-1, and
                // records beyond the declared count are reported.
                solnStnCount = (int)m_headerRecs[(ushort)recType.solnStnNameRec].numberPresent - 1;
                if (m_solnStnList == null || solnStnCount < 0 || solnStnCount >= m_solnStnList.Length)
                {
                    string countString = "WARNING - More SOLN STA NAME / NUM records than declared in # OF SOLN STA / TRF:\n";
                    countString += inputRec;
                    countString += "\n";
                    appendToWarningMessages(countString);
                    return true;
                }
                m_solnStnList[solnStnCount] = new CsolnStnNameData();
                m_solnStnList[solnStnCount].stnRcvrName = inputRec.Substring(0, 4);
                m_solnStnList[solnStnCount].stnRcvrID = inputRec.Substring(5, 20);
                // X, Y and Z come from 11-character columns starting at 25, 37 and 49.
                emsg = inputRec.Substring(25, 11);
                if (getDouble(emsg, out tempDouble))
                    m_solnStnList[solnStnCount].stnX = tempDouble;
                emsg = inputRec.Substring(37, 11);
                if (getDouble(emsg, out tempDouble))
                    m_solnStnList[solnStnCount].stnY = tempDouble;
                emsg = inputRec.Substring(49, 11);
                if (getDouble(emsg, out tempDouble))
                    m_solnStnList[solnStnCount].stnZ = tempDouble;
                return true;
            }

            //Number of Solution Satellites
            else if (inputRec.IndexOf(m_headerRecs[(ushort)recType.numSolSvsRec].recID) == 60)
            {
                m_headerRecs[(ushort)recType.numSolSvsRec].numberPresent++;
                emsg = inputRec.Substring(0, 6);
                // The satellite count sizes m_prnList; numberSolnSatellites later reads that
                // length.
                if (getLong(emsg, out tempLong))
                    m_prnList = new ushort[tempLong];
                return true;
            }

            //PRN List
            else if (inputRec.IndexOf(m_headerRecs[(ushort)recType.prnListRec].recID) == 60)
            {
                m_headerRecs[(ushort)recType.prnListRec].numberPresent++;

                ushort tmpShort;
                int ix;
                int jy;
                // PRN LIST needs an earlier "# OF SOLN SATS" record to size the list.
                if (m_prnList == null)
                {
                    string countString = "WARNING - PRN LIST record without a preceding # OF SOLN SATS record:\n";
                    countString += inputRec;
                    countString += "\n";
                    appendToWarningMessages(countString);
                    return true;
                }
                // PRNs sit in 4-character slots, and 3 characters are read at column ix*4. A slot
                // that ushort.TryParse rejects, for example one containing a letter, leaves its
                // entry at 0.
                if (numberSolnSatellites <= 15)
                {
                    ix = 0;
                    for (; ix < numberSolnSatellites; ++ix)
                    {
                        if (ushort.TryParse(inputRec.Substring(ix * 4, 3), out tmpShort))
                            m_prnList[ix] = tmpShort;
                    }
                }
                else if (numberSolnSatellites > 15 && m_headerRecs[(ushort)recType.prnListRec].numberPresent == 1)
                {
                    ix = 0;
                    for (; ix < 15; ++ix)
                    {
                        if (ushort.TryParse(inputRec.Substring(ix * 4, 3), out tmpShort))
                            m_prnList[ix] = tmpShort;
                    }
                }
                else if (numberSolnSatellites > 15 && m_headerRecs[(ushort)recType.prnListRec].numberPresent >= 2)
                {
                    int lineStart = 15 * (m_headerRecs[(ushort)recType.prnListRec].numberPresent - 1);
                    for (jy = lineStart; jy < numberSolnSatellites && jy < lineStart + 15; ++jy)
                    {
                        ix = jy - lineStart;
                        if (ushort.TryParse(inputRec.Substring(ix * 4, 3), out tmpShort))
                            m_prnList[jy] = tmpShort;
                    }
                }
                return true;
            }
            //End of Header Record
            if (inputRec.IndexOf(m_headerRecs[(ushort)recType.endHeaderRec].recID) == 60)
            {
                // Counting it here lets the required-record check in readHeader see END OF HEADER.
                m_headerRecs[(ushort)recType.endHeaderRec].numberPresent++;
                return true;
            }

            //No header label matched at this point, so the record is invalid.
            //Stop processing and return false.

            string tempString = "WARNING - Invalid CLK header record:\n";
            tempString += inputRec;
            tempString += "\n";
            appendToWarningMessages(tempString);
            return false;

        }

    }

}
