using System;
using System.IO;
using brimeto.file;

namespace brimeto.rinex
{
    public class CirnssNavFile : CrinexFile
    {
        /// <summary>
        /// Every constructor must bump the shared nav-file counter. The finalizer decrements it, so
        /// the count includes objects not yet collected.
        /// </summary>
        public CirnssNavFile() : base()
        {
            // initializeData must run before any header generation, because it creates the
            // CrecStruct entries that the generate methods read by index.
            initializeData();
            m_numberPRNBlocks = 0;
            m_numberNavFiles++;
        }
        
        /// <summary>
        /// Same setup as the default constructor. The base constructor opens the given path with
        /// the given mode before this class fills its data.
        /// </summary>
        public CirnssNavFile(string pathFilename, FileMode mode)
            : base(pathFilename, mode)
        {
            initializeData();
            m_numberPRNBlocks = 0;
            m_numberNavFiles++;
        }
        /// <summary>
        /// The counter is decremented only when the garbage collector finalizes the object, not
        /// when the caller stops using it. numberNavFiles can therefore lag behind the number of
        /// live files.
        /// </summary>
        ~CirnssNavFile()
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
        private double m_alpha0 = 0.0;
        public double alpha0
        { get { return m_alpha0; } set { m_alpha0 = value; } }
        private double m_alpha1 = 0.0;
        public double alpha1
        { get { return m_alpha1; } set { m_alpha1 = value; } }
        private double m_alpha2 = 0.0;
        public double alpha2
        { get { return m_alpha2; } set { m_alpha2 = value; } }
        private double m_alpha3 = 0.0;
        public double alpha3
        { get { return m_alpha3; } set { m_alpha3 = value; } }

        /// <summary>
        /// Iono beta coefficients
        /// </summary>
        private double m_beta0 = 0.0;
        public double beta0
        { get { return m_beta0; } set { m_beta0 = value; } }
        private double m_beta1 = 0.0;
        public double beta1
        { get { return m_beta1; } set { m_beta1 = value; } }
        private double m_beta2 = 0.0;
        public double beta2
        { get { return m_beta2; } set { m_beta2 = value; } }
        private double m_beta3 = 0.0;
        public double beta3
        { get { return m_beta3; } set { m_beta3 = value; } }

        /// <summary>
        /// utc A0 - A1 and reference 
        /// </summary>
        private double m_utcA0 = 0.0;
        public double utcA0
        { get { return m_utcA0; } set { m_utcA0 = value; } }
        private double m_utcA1 = 0.0;
        public double utcA1
        { get { return m_utcA1; } set { m_utcA1 = value; } }
        /// <summary>
        /// 9999 is the "not loaded" marker. The Compass writer tests for it before emitting LEAP
        /// SECONDS, so it must never be a real leap-second value.
        /// </summary>
        private ushort m_leapSec = 9999;
        public ushort leapSec
        { get { return m_leapSec; } set { m_leapSec = value; } }
        private ushort m_leapSecF = 9999;
        private ushort m_weeknsubLSF = 0;
        private ushort m_daysn = 0;
        private long m_tot = 0;
        private long m_WN_t = 0;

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
        /// Ionosphere, UTC and receiver fields are copied only when haveIonoUTC is set. Otherwise
        /// they keep their defaults, such as zero coefficients and leapSec 9999. Conversion info is
        /// loaded in both cases.
        /// </summary>
        public override void loadStatusInfo(CfileStatus fileStatus, CfileConversionInfo conversionInfo)
        {
            if (fileStatus.haveIonoUTC)
            {
                this.m_alpha0 = fileStatus.irnssAlpha0;
                this.m_alpha1 = fileStatus.irnssAlpha1;
                this.m_alpha2 = fileStatus.irnssAlpha2;
                this.m_alpha3 = fileStatus.irnssAlpha3;
                this.m_beta0 = fileStatus.irnssBeta0;
                this.m_beta1 = fileStatus.irnssBeta1;
                this.m_beta2 = fileStatus.irnssBeta2;
                this.m_beta3 = fileStatus.irnssBeta3;
                // Convert.ToUInt16 throws OverflowException on negative values or values above
                // 65535, so a bad leap-second count stops the whole load.
                this.m_leapSec = Convert.ToUInt16(fileStatus.deltaTLeapSeconds);
                this.m_leapSecF = Convert.ToUInt16(fileStatus.deltaTLeapSecondsF);
                this.m_weeknsubLSF = Convert.ToUInt16(fileStatus.weeknsubLSF);
                this.m_daysn = Convert.ToUInt16(fileStatus.daysn);
                this.m_utcA0 = fileStatus.irnssA0;
                this.m_utcA1 = fileStatus.irnssA1;
                this.m_tot = fileStatus.irnssTot;
                this.m_WN_t = fileStatus.irnssWN_t;
                this.m_receiverNumber = fileStatus.rcvrSerialnumber;
                this.m_receiverType = getReceiver(fileStatus.rcvrType).Name;
                this.m_receiverFirmwareVersion = fileStatus.rcvrVersion;
                this.m_ionoTime = fileStatus.ionoReportTime;
            }            
            loadConversionInfo(conversionInfo);
        }

        /// <summary>
        /// Maps the requested output version onto m_formatVersion. An unmatched version leaves
        /// m_formatVersion unchanged. generateHeaderRecs uses this value to choose between the 3.x
        /// and 4.x layouts.
        /// </summary>
        protected override void loadConversionInfo(CfileConversionInfo conversionInfo)
        {
            if (conversionInfo.outFileVersion == CfileConversionInfo.verTypeT.ver302)
            {
                // 3.02, 3.03, 3.04 and 3.05 are all below 4, so each of them selects
                // generateHeaderRecsV3.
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
                // 4.01 is the only value that reaches generateHeaderRecsV4.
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
            // The header is built only once, on the first call, while the image is empty.
            // Coefficients changed after that are not reflected unless the image is cleared first.
            if (m_rinexHeaderImage.count == 0)
            {
                generateHeaderRecs();
            }

            // The header must be written before any ephemeris or message blocks, because those
            // methods append straight to the same stream.
            this.m_rinexHeaderImage.writeHeaderImage(this.m_outputStream);
        }

        /// <summary>
        /// Write an ephemeris epoch to file.
        /// </summary>
        /// <param name="eph">The epoch to write</param>
        public void writePRNBlock(CirnssEphemerisEpoch eph)
        {
            // Relies entirely on the epoch's ToString for the record layout. This method does not
            // increment numberPRNBlocks.
            // A system seen only in its ephemerides gets its header with the first record.
            if (m_outputStream.BaseStream.Length == 0)
                writeHeaderImage();
            m_outputStream.Write(eph.ToString());
        }

        /// <summary>
        /// A null list writes nothing. Messages are written in list order with no filtering.
        /// </summary>
        public void writeIonList(System.Collections.Generic.List<CirnssIonMSG> ionMsgList)
        {
            if (ionMsgList != null)
            {
                foreach (CirnssIonMSG message in ionMsgList)
                {
                    m_outputStream.Write(message.ToString());
                }
            }
        }

        public void writeStoList(System.Collections.Generic.List<CirnssStoMSG> stoMsgList)
        {
            if (stoMsgList != null)
            {
                foreach (CirnssStoMSG message in stoMsgList)
                {
                    m_outputStream.Write(message.ToString());
                }
            }
        }

        /// <summary>
        /// The EOP list may mix systems, so only entries whose gnssType is IRNSS are written. The
        /// others are skipped silently.
        /// </summary>
        public void writeEopList(System.Collections.Generic.List<CeopMSG> eopMsgList)
        {
            if (eopMsgList != null)
            {
                foreach (CeopMSG message in eopMsgList)
                {
                    if (message.gnssType == (System.Int32)gnssType.IRNSS)
                    {
                        m_outputStream.Write(message.ToString());
                    }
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
            this.m_satSystem = Convert.ToString(svCode.IRNSS) + "(IRNSS)";

            //initialize the Cheader Record
            for (int i = 0; i < 8; i++)
            {
                // Only the first 8 slots are created, matching the eight recType values.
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

            // This label is immediately overwritten by the next assignment to the same slot, so
            // deltaUTCRec ends up as "DELTA-UTC: A0,A1,T,W" until the V3 writer relabels it.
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

            // The float comparison means every 3.x version takes the V3 path and 4.01 takes the V4
            // path.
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
            m_rinexFileType = "N: IRNSS NAV DATA";
            m_satSystem = "I: IRNSS";
            // The 3.x layout reuses one label for both alpha and beta lines. The "IRNA" and "IRNB"
            // prefix inside the data field tells them apart. This relabel persists in m_headerRecs
            // after the call.
            m_headerRecs[(int)recType.ionAlphaRec].recID = "IONOSPHERIC CORR";
            m_headerRecs[(int)recType.ionBetaRec].recID = "IONOSPHERIC CORR";
            m_headerRecs[(int)recType.deltaUTCRec].recID = "TIME SYSTEM CORR";

            //write the version record
            CheaderRecord header = new CheaderRecord();
            header.label = m_headerRecs[(int)recType.versionRec].recID;
            // Fields add up to 60 columns: 9 for the version (for example "     3.04"), then 11
            // spaces, then 20 each for the file type and system.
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

            //irn iono A0-A3
            header = new CheaderRecord();
            header.label = m_headerRecs[(int)recType.ionAlphaRec].recID;
            // 5-character prefix plus four 12-wide fields gives 53 columns, for example "IRNA "
            // followed by alpha0 to alpha3.
            header.first60 =
                string.Format(CrinexFile.m_provider, "IRNA {0}{1}{2}{3}",
                CrinexFile.fortranDFormat(this.m_alpha0, 12, 4),
                CrinexFile.fortranDFormat(this.m_alpha1, 12, 4),
                CrinexFile.fortranDFormat(this.m_alpha2, 12, 4),
                CrinexFile.fortranDFormat(this.m_alpha3, 12, 4));
            rinexHeaderImage.appendRecord(header);

            //irn iono B0-B3
            header = new CheaderRecord();
            header.label = m_headerRecs[(int)recType.ionBetaRec].recID;
            // IRNSS writes the ION and UTC lines unconditionally, so zero coefficients are written
            // when haveIonoUTC was false.
            header.first60 =
                string.Format(CrinexFile.m_provider, "IRNB {0}{1}{2}{3}",
                CrinexFile.fortranDFormat(this.m_beta0, 12, 4),
                CrinexFile.fortranDFormat(this.m_beta1, 12, 4),
                CrinexFile.fortranDFormat(this.m_beta2, 12, 4),
                CrinexFile.fortranDFormat(this.m_beta3, 12, 4));
            rinexHeaderImage.appendRecord(header);

            //irn utc A0-A1
            header = new CheaderRecord();
            header.label = m_headerRecs[(int)recType.deltaUTCRec].recID;
            // The widths add up to 50 columns: 5 for the prefix, 17 for A0, 16 for A1, 7 for the
            // reference time and 5 for the week.
            header.first60 =
                string.Format(CrinexFile.m_provider, "IRUT {0}{1}{2,7:D}{3,5:D}",
                CrinexFile.fortranDFormat(this.m_utcA0, 17, 10),
                CrinexFile.fortranDFormat(this.m_utcA1, 16, 9),
                m_tot, m_WN_t);
            rinexHeaderImage.appendRecord(header);

            //------------end optional header records -----------------------
            //end of header record
            header = new CheaderRecord();
            header.label = m_headerRecs[(int)recType.endHeaderRec].recID;
            // END OF HEADER carries 60 blank columns before its label.
            header.first60 = string.Format(CrinexFile.m_provider, "{0,60:G}", " ");
            rinexHeaderImage.appendRecord(header);
        }

        /// <summary>
        /// The 4.x header adds the receiver record and leaves out all ionosphere and UTC lines.
        /// Those appear as separate messages written by writeIonList and writeStoList instead.
        /// </summary>
        private void generateHeaderRecsV4()
        {
            m_rinexFileType = "N: IRNSS NAV DATA";
            m_satSystem = "I: IRNSS";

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
            // The G20 format and 20-wide fields place serial, type and firmware in columns 1-20,
            // 21-40 and 41-60.
            header.first60 =
                string.Format(CrinexFile.m_provider, "{0,-20:G20}{1,-20:G20}{2,-20:G20}",
                m_receiverNumber, m_receiverType, m_receiverFirmwareVersion);
            rinexHeaderImage.appendRecord(header);

            //program comment
            header = new CheaderRecord();
            header.label = m_headerRecs[(int)recType.commentRec].recID;
            header.first60 = new String('-', 59);
            rinexHeaderImage.appendRecord(header);

            //end of header record
            header = new CheaderRecord();
            header.label = m_headerRecs[(int)recType.endHeaderRec].recID;
            header.first60 = string.Format(CrinexFile.m_provider, "{0,60:G}", " ");
            rinexHeaderImage.appendRecord(header);
        }
    }
}
