using System;
using System.IO;
using brimeto.file;

namespace brimeto.rinex
{
    public class CcompassNavFile : CrinexFile
    {
        /// <summary>
        /// Each constructor bumps this class's own static counter, which is separate from the one
        /// in CirnssNavFile.
        /// </summary>
        public CcompassNavFile() : base()
        {
            initializeData();
            m_numberPRNBlocks = 0;
            m_numberNavFiles++;
        }
        
        public CcompassNavFile(string pathFilename, FileMode mode)
            : base(pathFilename, mode)
        {
            initializeData();
            m_numberPRNBlocks = 0;
            m_numberNavFiles++;
        }
        /// <summary>
        /// The decrement happens only at finalization, so numberNavFiles counts objects that have
        /// not yet been collected.
        /// </summary>
        ~CcompassNavFile()
        {
            m_numberNavFiles--;
        }
        /// <summary>
        /// recordType is an enumeration of the header record types
        /// </summary>
        public enum recType : int
        {
            versionRec = 0,
            pgmRunByRec = 1,
            commentRec = 2,
            ionAlphaRec = 3,
            ionBetaRec = 4,
            deltaUTCRec = 5,
            leapSecRec = 6,
            endHeaderRec = 7
        };

        /// <summary>
        /// headerRecs is an array of the RINEX header records. The details
        /// of the header recores is contained in <see cref="CrinexFile"/>.
        /// headerRecs a convenient holding point for the header data until the
        /// write out stage of processing.
        /// <para>The array holds the header records in the order defined in the
        /// <see cref="recType"/> enumeration.</para>
        /// </summary>
        private CrecStruct[] m_headerRecs = new CrecStruct[13];
        /// <summary>
        /// Returns the array header records. The header records come from RINEX
        /// files. The header records are in the array in the order as defined
        /// by the <see cref="recType"/> enumeration.
        /// </summary>
        public CrecStruct[] headerRecs
        {
            get { return this.m_headerRecs; }
            set { this.m_headerRecs = value; }
        }

        /// <summary>
        /// Iono Alpha Coefficients
        /// </summary>
        private double m_bdAlpha0 = 0.0;
        public double bdAlpha0
        { get { return m_bdAlpha0; } set { m_bdAlpha0 = value; } }
        private double m_bdAlpha1 = 0.0;
        public double bdAlpha1
        { get { return m_bdAlpha1; } set { m_bdAlpha1 = value; } }
        private double m_bdAlpha2 = 0.0;
        public double bdAlpha2
        { get { return m_bdAlpha2; } set { m_bdAlpha2 = value; } }
        private double m_bdAlpha3 = 0.0;
        public double bdAlpha3
        { get { return m_bdAlpha3; } set { m_bdAlpha3 = value; } }

        /// <summary>
        /// Iono beta coefficients
        /// </summary>
        private double m_bdBeta0 = 0.0;
        public double bdBeta0
        { get { return m_bdBeta0; } set { m_bdBeta0 = value; } }
        private double m_bdBeta1 = 0.0;
        private double m_bdBeta2 = 0.0;
        private double m_bdBeta3 = 0.0;

        /// <summary>
        /// BeiDou A0 - A1 and reference 
        /// </summary>
        /// <see cref="CrinexFile"/>
        /// <see cref="recType"/>
        private double m_bdA0 = 0.0;
        public double bdA0
        { get { return m_bdA0; } set { m_bdA0 = value; } }
        private double m_bdA1 = 0.0;
        public double bdA1
        { get { return m_bdA1; } set { m_bdA1 = value; } }
        /// <summary>
        /// -9999 means no reference time was loaded. generateHeaderRecsV3 skips all ionosphere and
        /// UTC records while it holds this value.
        /// </summary>
        private long m_bdRefTime = -9999;
        public long bdRefTime
        { get { return m_bdRefTime; } set { m_bdRefTime = value; } }
        private long m_bdRefWeek = -9999;
        public long bdRefWeek
        { get { return m_bdRefWeek; } set { m_bdRefWeek = value; } }
        /// <summary>
        /// 9999 means no leap-second value was loaded. Both header writers omit LEAP SECONDS while
        /// it holds this value.
        /// </summary>
        private ushort m_leapSec = 9999;
        public ushort leapSec
        { get { return m_leapSec; } set { m_leapSec = value; } }
        private ushort m_leapSecF = 9999;
        private ushort m_weeknsubLSF = 0;
        private ushort m_daysn = 0;
        /// <summary>
        /// receiver serial number, type and firmware
        /// </summary>
        private string m_receiverNumber = "";
        private string m_receiverType = "";
        private string m_receiverFirmwareVersion = "";



        /// <summary>
        /// Count the number of pseudorange blocks in the file.
        /// </summary>
        private uint m_numberPRNBlocks = 0;
        public uint numberPRNBlocks
        { get { return m_numberPRNBlocks; } set { m_numberPRNBlocks = value; } }

        /// <summary>
        /// Count the number of navigation files that exist
        /// </summary>
        private static uint m_numberNavFiles = 0;
        public static uint numberNavFiles
        { get { return m_numberNavFiles; } set { m_numberNavFiles = value; } }
        private double m_ionoTime;

        /// <summary>
        /// Fields are copied only when haveIonoUTC is set. Otherwise bdRefTime stays -9999 and
        /// leapSec stays 9999, which suppresses those header lines.
        /// </summary>
        public override void loadStatusInfo(CfileStatus fileStatus, CfileConversionInfo conversionInfo)
        {
            if (fileStatus.haveIonoUTC)
            {
                this.m_bdAlpha0 = fileStatus.bdAlpha0;
                this.m_bdAlpha1 = fileStatus.bdAlpha1;
                this.m_bdAlpha2 = fileStatus.bdAlpha2;
                this.m_bdAlpha3 = fileStatus.bdAlpha3;
                this.m_bdBeta0 = fileStatus.bdBeta0;
                this.m_bdBeta1 = fileStatus.bdBeta1;
                this.m_bdBeta2 = fileStatus.bdBeta2;
                this.m_bdBeta3 = fileStatus.bdBeta3;
                // Convert.ToUInt16 throws OverflowException for values outside 0 to 65535.
                this.m_leapSec = Convert.ToUInt16(fileStatus.deltaTLeapSeconds);
                this.m_leapSecF = Convert.ToUInt16(fileStatus.deltaTLeapSecondsF);
                this.m_weeknsubLSF = Convert.ToUInt16(fileStatus.weeknsubLSF);
                this.m_daysn = Convert.ToUInt16(fileStatus.daysn);
                this.m_bdA0 = fileStatus.bdA0;
                this.m_bdA1 = fileStatus.bdA1;
                this.m_bdRefTime = fileStatus.bdTot;
                this.m_bdRefWeek = fileStatus.bdWn_t;
                this.m_receiverNumber = fileStatus.rcvrSerialnumber;
                this.m_receiverType = getReceiver(fileStatus.rcvrType).Name;
                this.m_receiverFirmwareVersion = fileStatus.rcvrVersion;
                this.m_ionoTime = fileStatus.ionoReportTime;
            }            
            loadConversionInfo(conversionInfo);
        }

        /// <summary>
        /// An unmatched version leaves m_formatVersion as it was. The value later decides both the
        /// V3/V4 split and whether BDSA/BDSB are written.
        /// </summary>
        protected override void loadConversionInfo(CfileConversionInfo conversionInfo)
        {
            if (conversionInfo.outFileVersion == CfileConversionInfo.verTypeT.ver302)
            {
                this.m_formatVersion = 3.02f;
            }
            else if (conversionInfo.outFileVersion == CfileConversionInfo.verTypeT.ver303)
            {
                this.m_formatVersion = 3.03f;
            }
            else if (conversionInfo.outFileVersion == CfileConversionInfo.verTypeT.ver304)
            {
                this.m_formatVersion = 3.04f;
            }
            else if (conversionInfo.outFileVersion == CfileConversionInfo.verTypeT.ver305)
            {
                this.m_formatVersion = 3.05f;
            }
            else if (conversionInfo.outFileVersion == CfileConversionInfo.verTypeT.ver401)
            {
                this.m_formatVersion = 4.01f;
            }
            this.m_programRunBy = conversionInfo.runBy;
        }
        /// <summary>
        /// Will write the include the records, all records are written in the order defined
        /// in the recType enumeration.
        /// <para> Version     - required     </para>  
        /// <para> PROG / RUN BY / DATE          - required.</para>
        /// <para> COMMENT                       - not required</para>
        /// <para> ION ALPHA                     - not required</para>
        /// <para> ION BETA                      - not required</para>
        /// <para> DELTA-UTC: A0,A1,T,W          - not required</para>
        /// <para> LEAP SECONDS                  - not required</para> 
        /// <para> END OF HEADER                 - required</para>
        /// </summary>       
        public void writeHeaderImage()
        {
            // The header is generated lazily, once, while the image is empty. It must be written
            // before any epoch or message blocks go to the stream.
            if (m_rinexHeaderImage.count == 0)
            {
                generateHeaderRecs();
            }

            this.m_rinexHeaderImage.writeHeaderImage(this.m_outputStream);
        }

        /// <summary>
        /// Write an ephemeris epoch to file.
        /// </summary>
        /// <param name="eph">The epoch to write</param>
        public void writePRNBlock(CcompassEphemerisEpoch eph)
        {
            // Record layout comes from the epoch's ToString. This method does not touch
            // numberPRNBlocks.
            // A system seen only in its ephemerides gets its header with the first record.
            if (m_outputStream.BaseStream.Length == 0)
                writeHeaderImage();
            m_outputStream.Write(eph.ToString());
        }

        /// <summary>
        /// A null list writes nothing. Messages are written in list order.
        /// </summary>
        public void writeIonList(System.Collections.Generic.List<CbeidouIonMSG> ionMsgList)
        {
            if (ionMsgList != null)
            {
                foreach (CbeidouIonMSG message in ionMsgList)
                {
                    m_outputStream.Write(message.ToString());
                }
            }
        }

        /// <summary>
        /// Only EOP entries whose gnssType is BEIDOU are written. Entries for other systems in the
        /// same list are skipped.
        /// </summary>
        public void writeEopList(System.Collections.Generic.List<CeopMSG> eopMsgList)
        {
            if (eopMsgList != null)
            {
                foreach (CeopMSG message in eopMsgList)
                {
                    if (message.gnssType == (System.Int32)gnssType.BEIDOU)
                    {
                        m_outputStream.Write(message.ToString());
                    }
                }
            }
        }

        public void writeStoList(System.Collections.Generic.List<CbeidouStoMSG> stoMsgList)
        {
            if (stoMsgList != null)
            {
                foreach (CbeidouStoMSG message in stoMsgList)
                {
                    m_outputStream.Write(message.ToString());
                }
            }
        }

        /// <summary>
        /// Initialize member data of the class with defaults. Will initialize the CrecStruct
        /// and the satellite system.
        /// </summary>
        private void initializeData()
        {
            //initialize the satellite system
            this.m_satSystem = Convert.ToString(svCode.COMPASS) + "(COMPASS)";

            //initialize the Cheader Record
            for (int i = 0; i < 8; i++)
            {
                // Creates one CrecStruct for each of the eight recType values.
                m_headerRecs[i] = new CrecStruct();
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

            // This label is overwritten by the next assignment, so the slot holds "DELTA-UTC:
            // A0,A1,T,W" until V3 relabels it.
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
        /// fills in all the header records with the required structure and data
        /// </summary>
        protected void generateHeaderRecs()
        {
            //clear the header record structure
            if (rinexHeaderImage.count > 0)
            {
                rinexHeaderImage.clear();
            }

            // Every 3.x version goes to V3, and 4.01 goes to V4.
            if (m_formatVersion < 4)
            {
                generateHeaderRecsV3();
            }
            else
            {
                generateHeaderRecsV4();
            }
        }

        private void generateHeaderRecsV3()
        {
            m_rinexFileType = "N: GNSS NAV DATA";
            m_satSystem = "C: BDS";
            // The relabelling persists in m_headerRecs. Alpha and beta share the "IONOSPHERIC
            // CORR" label and are told apart by the "BDSA" and "BDSB" prefixes.
            m_headerRecs[(int)recType.ionAlphaRec].recID = "IONOSPHERIC CORR";
            m_headerRecs[(int)recType.ionBetaRec].recID = "IONOSPHERIC CORR";
            m_headerRecs[(int)recType.deltaUTCRec].recID = "TIME SYSTEM CORR";

            //write the version record
            CheaderRecord header = new CheaderRecord();
            header.label = m_headerRecs[(int)recType.versionRec].recID;
            header.first60 =
                string.Format(CrinexFile.m_provider, "{0,9:F2}           {1,-20:G}{2,-20:G}",
                m_formatVersion, m_rinexFileType, m_satSystem);
            rinexHeaderImage.appendRecord(header);

            header = new CheaderRecord();
            //program run by and date record
            header.label = m_headerRecs[(int)recType.pgmRunByRec].recID;
            header.first60 =
                string.Format(CrinexFile.m_provider, "{0,-20:G}{1,-20:G}{2,-20:G}",
                m_rinexProgram, m_programRunBy, m_dateFileCreated);
            rinexHeaderImage.appendRecord(header);

            //program comment
            header = new CheaderRecord();
            header.label = m_headerRecs[(int)recType.commentRec].recID;
            header.first60 = new string('-', 59);
            rinexHeaderImage.appendRecord(header);

            //------------begin optional header records -----------------------
            if (m_bdRefTime != -9999)
            {
                //compass iono A0-A3
                if (m_formatVersion > 3.03f)
                {
                    header = new CheaderRecord();
                    header.label = m_headerRecs[(int)recType.ionAlphaRec].recID;
                    // The prefix takes 5 columns and each coefficient 12, giving 53 columns in
                    // total.
                    header.first60 =
                        string.Format(CrinexFile.m_provider, "BDSA {0}{1}{2}{3}",
                        CrinexFile.fortranDFormat(this.m_bdAlpha0, 12, 4),
                        CrinexFile.fortranDFormat(this.m_bdAlpha1, 12, 4),
                        CrinexFile.fortranDFormat(this.m_bdAlpha2, 12, 4),
                        CrinexFile.fortranDFormat(this.m_bdAlpha3, 12, 4));
                    rinexHeaderImage.appendRecord(header);

                    //compass iono B0-B3
                    header = new CheaderRecord();
                    header.label = m_headerRecs[(int)recType.ionBetaRec].recID;
                    header.first60 =
                        string.Format(CrinexFile.m_provider, "BDSB {0}{1}{2}{3}",
                        CrinexFile.fortranDFormat(this.m_bdBeta0, 12, 4),
                        CrinexFile.fortranDFormat(this.m_bdBeta1, 12, 4),
                        CrinexFile.fortranDFormat(this.m_bdBeta2, 12, 4),
                        CrinexFile.fortranDFormat(this.m_bdBeta3, 12, 4));
                    rinexHeaderImage.appendRecord(header);

                }
                //compass utc A0-A1
                header = new CheaderRecord();
                header.label = m_headerRecs[(int)recType.deltaUTCRec].recID;
                // Widths of 5, 17, 16, 7 and 5 give 50 columns. The reference time and week are
                // the values loaded from bdTot and bdWn_t.
                header.first60 =
                    string.Format(CrinexFile.m_provider, "BDUT {0}{1}{2,7:D}{3,5:D}",
                    CrinexFile.fortranDFormat(this.m_bdA0, 17, 10),
                    CrinexFile.fortranDFormat(this.m_bdA1, 16, 9),
                    m_bdRefTime, m_bdRefWeek);
                rinexHeaderImage.appendRecord(header);
            }

            //leap second
            if (m_leapSec != (ushort)9999)
            {
                header = new CheaderRecord();
                header.label = m_headerRecs[(int)recType.leapSecRec].recID;
                // The written value is m_leapSec minus 14, in a 6-wide field followed by "BDS"
                // right-aligned in 21 columns. For example, 18 is written as "     4" followed by
                // 18 spaces and "BDS", which is 27 columns. A stored value below 14 produces a
                // negative number here.
                header.first60 =
                string.Format(CrinexFile.m_provider,"{0,6:D}{1,21}",
                    m_leapSec - 14, "BDS");

                rinexHeaderImage.appendRecord(header);
            }

            //------------end optional header records -----------------------
            //end of header record
            header = new CheaderRecord();
            header.label = m_headerRecs[(int)recType.endHeaderRec].recID;
            // Sixty blank columns come before the END OF HEADER label.
            header.first60 = string.Format(CrinexFile.m_provider, "{0,60:G}", " ");
            rinexHeaderImage.appendRecord(header);
        }

        /// <summary>
        /// The 4.x header carries receiver details and LEAP SECONDS but no ionosphere or UTC lines.
        /// Those are written later as messages.
        /// </summary>
        private void generateHeaderRecsV4()
        {
            m_rinexFileType = "N: GNSS NAV DATA";
            m_satSystem = "C: BDS";

            //write the version record
            CheaderRecord header = new CheaderRecord();
            header.label = m_headerRecs[(int)recType.versionRec].recID;
            header.first60 =
                string.Format(CrinexFile.m_provider, "{0,9:F2}           {1,-20:G}{2,-20:G}",
                m_formatVersion, m_rinexFileType, m_satSystem);
            rinexHeaderImage.appendRecord(header);

            header = new CheaderRecord();
            //program run by and date record
            header.label = m_headerRecs[(int)recType.pgmRunByRec].recID;
            header.first60 =
                string.Format(CrinexFile.m_provider, "{0,-20:G}{1,-20:G}{2,-20:G}",
                m_rinexProgram, m_programRunBy, m_dateFileCreated);
            rinexHeaderImage.appendRecord(header);

            //receiver information
            header = new CheaderRecord();
            header.label = "REC # / TYPE / VERS";
            // Each receiver field is formatted into a 20-column slot with G20, and the three slots
            // together make the 60 columns.
            header.first60 =
                string.Format(CrinexFile.m_provider, "{0,-20:G20}{1,-20:G20}{2,-20:G20}",
                m_receiverNumber, m_receiverType, m_receiverFirmwareVersion);
            rinexHeaderImage.appendRecord(header);

            //program comment
            header = new CheaderRecord();
            header.label = m_headerRecs[(int)recType.commentRec].recID;
            header.first60 = new String('-', 59);
            rinexHeaderImage.appendRecord(header);

            //leap second
            if (m_leapSec != (ushort)9999)
            {
                header = new CheaderRecord();
                header.label = m_headerRecs[(int)recType.leapSecRec].recID;
                // Same offset as in the 3.x header: the stored value minus 14, so 18 becomes 4,
                // followed by "BDS" right-aligned in 21 columns.
                header.first60 =
                string.Format(CrinexFile.m_provider,"{0,6:D}{1,21}",
                    m_leapSec - 14, "BDS");

                rinexHeaderImage.appendRecord(header);
            }

            //end of header record
            header = new CheaderRecord();
            header.label = m_headerRecs[(int)recType.endHeaderRec].recID;
            header.first60 = string.Format(CrinexFile.m_provider, "{0,60:G}", " ");
            rinexHeaderImage.appendRecord(header);
        }
    }
}
