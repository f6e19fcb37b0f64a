/*
 * Writes an SBAS navigation file in RINEX form whose header layout depends on the output version.
 * loadConversionInfo maps the requested version to m_formatVersion, and generateHeaderRecs uses
 * that number to pick one of three builders for 2.x, 3.x and 4.x headers. loadStatusInfo and the
 * public properties fill the clock, leap-second and receiver fields that the builders read;
 * initial values of 9999 and -9999 mark fields that have not been set. writeHeaderImage builds the
 * header once and writes it, and writeEphemEpoch appends ephemeris text, writing the header first
 * when the stream is still empty.
 */
using System;
using System.IO;
using System.Windows.Forms;
using brimeto.gnss;

namespace brimeto.rinex
{
   /// <summary>
   /// RINEX SBAS navigation data file.
   /// </summary>
   public class CgeostationaryNavFile : CrinexFile
   {
      // Geometric nav data file private variables:

      /// <summary>
      /// Correction to UTC (s)
      /// </summary>
      private double m_corrToUTC;
      /// <summary>
      /// Correction to system time (s)
      /// </summary>
      private double m_utcA0;
      /// <summary>
      /// Correction to system time (s/s)
      /// </summary>
      private double m_utcA1;
      /// <summary>
      /// 9999 means no reference date was given. While it holds, the 2.10 header leaves out CORR TO
      /// SYSTEM TIME.
      /// </summary>
      private ushort m_refTimeYear = 9999;
      private ushort m_refTimeMonth = 1;
      private ushort m_refTimeDay = 1;
      /// <summary>
      /// Reference time of week (s).
      /// </summary>
      private int m_refTimeOfWeek = -9999;
      /// <summary>
      /// Reference week (mod 1024).
      /// </summary>
      private ushort m_refWeek;
      private string m_serviceProvider = "";
      /// <summary>
      /// SBAS data identifier.
      /// </summary>
      private ushort m_utcIdentifier;
      /// <summary>
      /// Leap seconds.
      /// </summary>
      private ushort m_leapSec = 9999;
      /// <summary>
      /// Set to 0 by both constructors and changed afterwards only through the numberEpochs
      /// property.
      /// </summary>
      private uint m_numberEpochs;
      /// <summary>
      /// Static, so one count is shared by every instance. It is raised in each constructor and
      /// lowered in the finalizer.
      /// </summary>
      private static uint m_numberFiles;

      /// <summary>
      /// Seven label entries, indexed by recType values.
      /// </summary>
      private CrecStruct[] m_headerRecs = new CrecStruct[7];

      /// <summary>
      /// Filled by loadStatusInfo and written only by the 4.x header builder. Until then they are
      /// empty strings, which give 60 blanks in that record.
      /// </summary>
      private string m_receiverNumber = "";
      private string m_receiverType = "";
      private string m_receiverFirmwareVersion = "";


      // enum for header records list:
      public enum recType
      {
         /// <summary>
         /// Member values are indices into m_headerRecs, so this order must match initializeData.
         /// </summary>
         versionRec, pgmRunByRec, commentRec,
         timeCorrRec, utcCorrRec, leapSecRec,
         endHeaderRec
      }

      // Constructors and Destructor:
      public CgeostationaryNavFile()
      {
         initializeData();
         m_numberEpochs = 0;
         // Counted at construction, while the matching decrement runs only when the garbage
         // collector finalizes the object.
         m_numberFiles++;
      }
      public CgeostationaryNavFile(string pathFilename, FileMode mode)
         : base(pathFilename, mode)
      {
         initializeData();
         m_numberEpochs = 0;
         m_numberFiles++;
      }
      ~CgeostationaryNavFile()
      {
         // Runs at finalization, so filesCount still includes instances that are no longer
         // referenced but not yet collected.
         m_numberFiles--;
      }

      public override void loadStatusInfo(brimeto.file.CfileStatus fileStatus, CfileConversionInfo conversionInfo)
      {
         // Convert.ToUInt16 throws OverflowException for a value outside 0 to 65535.
         m_leapSec = Convert.ToUInt16(fileStatus.deltaTLeapSeconds);
         m_utcA0 = fileStatus.a0;
         m_utcA1 = fileStatus.a1;

         m_receiverNumber = fileStatus.rcvrSerialnumber;
         // Stores the Name of the entry that getReceiver returns for the receiver type code, not
         // the code itself.
         m_receiverType = getReceiver(fileStatus.rcvrType).Name;
         m_receiverFirmwareVersion = fileStatus.rcvrVersion;

         // Called after the status fields are set. It fills only the format version and run-by
         // name and leaves the receiver fields above untouched.
         loadConversionInfo(conversionInfo);
      }

      protected override void loadConversionInfo(CfileConversionInfo conversionInfo)
      {
         // Maps each supported version code to its number. For example, ver211 gives 2.11, which
         // generateHeaderRecs later sends to the 2.x builder.
         if (conversionInfo.outFileVersion == CfileConversionInfo.verTypeT.ver210)
         {
            m_formatVersion = 2.1F;
         }
         else if (conversionInfo.outFileVersion == CfileConversionInfo.verTypeT.ver211)
         {
            m_formatVersion = 2.11F;
         }
         else if (conversionInfo.outFileVersion == CfileConversionInfo.verTypeT.ver302)
         {
            m_formatVersion = 3.02F;
         }
         else if (conversionInfo.outFileVersion == CfileConversionInfo.verTypeT.ver303)
         {
            m_formatVersion = 3.03F;
         }
         else if (conversionInfo.outFileVersion == CfileConversionInfo.verTypeT.ver304)
         {
            m_formatVersion = 3.04F;
         }
         else if (conversionInfo.outFileVersion == CfileConversionInfo.verTypeT.ver305)
         {
            m_formatVersion = 3.05F;
         }
         else if (conversionInfo.outFileVersion == CfileConversionInfo.verTypeT.ver401)
         {
            m_formatVersion = 4.01F;
         }
         else
         {
            // Any other code falls back to 3.04, which selects the 3.x header.
            m_formatVersion = 3.04F;
         }

         m_programRunBy = conversionInfo.runBy;
      }

      public void writeHeaderImage()
      {
         // The header is generated only once. Fields changed after the first call do not reach a
         // header that is already built.
         if (m_rinexHeaderImage.count == 0)
         {
            generateHeaderRecs();
         }
         m_rinexHeaderImage.writeHeaderImage(m_outputStream);
      }

      public void writeEphemEpoch(CgeoEphemerisEpoch navEpoch)
      {
         // A system seen only in its ephemerides gets its header with the first record.
         if (m_outputStream.BaseStream.Length == 0)
             writeHeaderImage();
         m_outputStream.Write(navEpoch.ToString());
      }

      // set/get sessionData:
      public ushort refTimeYear
      {
         // Setting a year other than 9999 makes a 2.10 header include CORR TO SYSTEM TIME, built
         // from the year, month, day and corrToUTC.
         get { return m_refTimeYear; }
         set { m_refTimeYear = value; }
      }
      public ushort refTimeMonth
      {
         get { return m_refTimeMonth; }
         set { m_refTimeMonth = value; }
      }
      public ushort refTimeDay
      {
         get { return m_refTimeDay; }
         set { m_refTimeDay = value; }
      }
      public double corrToUTC
      {
         get { return m_corrToUTC; }
         set { m_corrToUTC = value; }
      }
      public ushort leapSec
      {
         // Setting 9999 leaves LEAP SECONDS out of every header version.
         get { return m_leapSec; }
         set { m_leapSec = value; }
      }
      public uint numberEpochs
      {
         // Only this property changes the count after construction.
         get { return m_numberEpochs; }
         set { m_numberEpochs = value; }
      }
      public static uint filesCount
      {
         // The setter overwrites the count shared by all instances, for example to reset it to 0.
         get { return m_numberFiles; }
         set { m_numberFiles = value; }
      }


      // private methods:
      private void initializeData()
      {
         m_satSystem = Convert.ToString(svCode.GEO) + "(SBAS)";

         // Each slot gets a new CrecStruct before the labels are assigned below.
         for (int k = 0; k < 7; k++)
         {
            m_headerRecs[k] = new CrecStruct();
         }

         m_headerRecs[0].recID = "RINEX VERSION / TYPE";
         m_headerRecs[0].required = true;
         m_headerRecs[1].recID = "PGM / RUN BY / DATE";
         m_headerRecs[1].required = true;
         m_headerRecs[2].recID = "COMMENT";
         m_headerRecs[2].required = false;
         m_headerRecs[3].recID = "CORR TO SYSTEM TIME";
         m_headerRecs[3].required = false;
         m_headerRecs[4].recID = "TIME SYSTEM CORR";      // 3.x only
         m_headerRecs[4].required = false;
         m_headerRecs[5].recID = "LEAP SECONDS";
         m_headerRecs[5].required = false;
         m_headerRecs[6].recID = "END OF HEADER";
         m_headerRecs[6].required = true;
      }

      protected void generateHeaderRecs()
      {
         // Clearing first means a rebuild replaces the earlier records instead of adding a second
         // copy.
         if (rinexHeaderImage.count > 0)
         {
            rinexHeaderImage.clear();
         }

         // Worked cases: 2.10 and 2.11 are below 3.02 and take the 2.x path. 3.02 is not less than
         // 3.02F, so 3.02 through 3.05 take the 3.x path. 4.01 takes the 4.x path.
         if (m_formatVersion < 3.02F)
         {
            generateHeaderRecsV2();
         }
         else if (m_formatVersion < 4.0F)
         {
            generateHeaderRecsV3();
         }
         else
         {
            generateHeaderRecsV4();
         }
      }

      private void generateHeaderRecsV2()
      {
         // Only the file type is set here. The system field below is filled with a blank character
         // instead of m_satSystem.
         m_rinexFileType = "SBAS NAV DATA";

         // RINEX VERSION / TYPE
         CheaderRecord RINEXVERSIONTYPE = new CheaderRecord();
         RINEXVERSIONTYPE.label = m_headerRecs[(int)recType.versionRec].recID;
         // Same 9 + 11 + 20 + 20 layout as the other versions. 2.11 prints as "     2.11", and the
         // blank character padded to 20 leaves the system field empty.
         RINEXVERSIONTYPE.first60 = string.Format(m_provider, "{0,9:F2}           {1,-20:G}{2,-20:G}",
                        m_formatVersion, m_rinexFileType, ' ');
         rinexHeaderImage.appendRecord(RINEXVERSIONTYPE);

         // PGM / RUN BY / DATE
         CheaderRecord PGMRUNBYDATE = new CheaderRecord();
         PGMRUNBYDATE.label = m_headerRecs[(int)recType.pgmRunByRec].recID;
         PGMRUNBYDATE.first60 = string.Format(m_provider, "{0,-20:G}{1,-20:G}{2,-20:G}",
                                 m_rinexProgram, m_programRunBy, m_dateFileCreated);
         rinexHeaderImage.appendRecord(PGMRUNBYDATE);

         // COMMENT
         CheaderRecord COMMENT = new CheaderRecord();
         COMMENT.label = m_headerRecs[(int)recType.commentRec].recID;
         COMMENT.first60 = new String('-', 59);
         rinexHeaderImage.appendRecord(COMMENT);

         // CORR TO SYSTEM TIME
         if (m_refTimeYear != 9999 && m_formatVersion <= 2.1)   // version 3+ have TIME SYSTEM CORR instead
         {
            // 2.1F widened to double is slightly below 2.1, so version 2.10 passes the <= 2.1 test
            // and 2.11 fails it. Among the 2.x versions, only 2.10 output can carry this record.
            CheaderRecord CORRTOSYSTEMTIME = new CheaderRecord();
            CORRTOSYSTEMTIME.label = m_headerRecs[(int)recType.timeCorrRec].recID;
            // Three 6-wide right-aligned date parts and three blanks take 21 columns, followed by
            // the text fortranDFormat returns for the correction. A month of 1, for example,
            // prints as "     1".
            CORRTOSYSTEMTIME.first60 = string.Format(m_provider, "{0,6:D}{1,6:D}{2,6:D}   {3:G}", m_refTimeYear,
                                m_refTimeMonth, m_refTimeDay, fortranDFormat(m_corrToUTC, 19, 12));
            rinexHeaderImage.appendRecord(CORRTOSYSTEMTIME);
         }

         else if (m_refTimeOfWeek != -9999 && m_formatVersion > 2.1)
         {
            CheaderRecord UTCCORR = new CheaderRecord();
            UTCCORR.label = m_headerRecs[(int)recType.utcCorrRec].recID;
            UTCCORR.first60 = string.Format(m_provider, "{0,G}{1,G}{2,7:D}{3,5:D} {4,-5:G} {5,2:D}  ",
                                fortranDFormat(m_utcA0, 19, 12), fortranDFormat(m_utcA1, 19, 12), m_refTimeOfWeek,
                                m_refWeek, m_serviceProvider, m_utcIdentifier);

         }

         // LEAP SECONDS - http://www.timeanddate.com/leapseconds/leap-seconds.html
         if (m_leapSec != 9999)
         {
            // The count is right-aligned in 6 columns, so 18 prints as "    18".
            CheaderRecord LEAPSECONDS = new CheaderRecord();
            LEAPSECONDS.label = m_headerRecs[(int)recType.leapSecRec].recID;
            LEAPSECONDS.first60 = string.Format(m_provider, "{0,6:D}", m_leapSec);
            rinexHeaderImage.appendRecord(LEAPSECONDS);
         }

         // END OF HEADER
         CheaderRecord ENDOFHEADER = new CheaderRecord();
         ENDOFHEADER.label = m_headerRecs[(int)recType.endHeaderRec].recID;
         // A blank character right-aligned in 60 columns yields 60 blanks.
         ENDOFHEADER.first60 = string.Format(m_provider, "{0,60:G}", ' ');
         rinexHeaderImage.appendRecord(ENDOFHEADER);
      }

      private void generateHeaderRecsV3()
      {
         // Both type and system are set here, replacing the system text that initializeData
         // stored.
         m_rinexFileType = "N: GNSS NAV DATA";
         m_satSystem = "S: SBAS Payload";

         // RINEX VERSION / TYPE
         CheaderRecord RINEXVERSIONTYPE = new CheaderRecord();
         RINEXVERSIONTYPE.label = m_headerRecs[(int)recType.versionRec].recID;
         // The layout matches the 2.x record, but the third field carries the system text.
         RINEXVERSIONTYPE.first60 = string.Format(m_provider, "{0,9:F2}           {1,-20:G}{2,-20:G}",
                        m_formatVersion, m_rinexFileType, m_satSystem);
         rinexHeaderImage.appendRecord(RINEXVERSIONTYPE);

         // PGM / RUN BY / DATE
         CheaderRecord PGMRUNBYDATE = new CheaderRecord();
         PGMRUNBYDATE.label = m_headerRecs[(int)recType.pgmRunByRec].recID;
         PGMRUNBYDATE.first60 = string.Format(m_provider, "{0,-20:G}{1,-20:G}{2,-20:G}",
                                 m_rinexProgram, m_programRunBy, m_dateFileCreated);
         rinexHeaderImage.appendRecord(PGMRUNBYDATE);

         // COMMENT
         CheaderRecord COMMENT = new CheaderRecord();
         COMMENT.label = m_headerRecs[(int)recType.commentRec].recID;
         COMMENT.first60 = new String('-', 59);
         rinexHeaderImage.appendRecord(COMMENT);

         // TIME SYSTEM CORR
         if (m_refTimeYear != -9999)   
         {
            // Uses the TIME SYSTEM CORR label from the utcCorrRec slot. The data starts with
            // "SBUT" and three blanks, then A0 right-aligned in 19 columns, then A1 as
            // fortranDFormat returns it.
            CheaderRecord CORRTOSYSTEMTIME = new CheaderRecord();
            CORRTOSYSTEMTIME.label = m_headerRecs[(int)recType.utcCorrRec].recID;
            CORRTOSYSTEMTIME.first60 = string.Format(m_provider, "SBUT   {0,19:G}{1}",
                             fortranDFormat(m_utcA0, 19, 12), fortranDFormat(m_utcA1, 19, 12));
            rinexHeaderImage.appendRecord(CORRTOSYSTEMTIME);
         }

         // LEAP SECONDS - http://www.timeanddate.com/leapseconds/leap-seconds.html
         if (m_leapSec != 9999)
         {
            // Same 6-wide leap-second field as the 2.x header.
            CheaderRecord LEAPSECONDS = new CheaderRecord();
            LEAPSECONDS.label = m_headerRecs[(int)recType.leapSecRec].recID;
            LEAPSECONDS.first60 = string.Format(m_provider, "{0,6:D}", m_leapSec);
            rinexHeaderImage.appendRecord(LEAPSECONDS);
         }

         // END OF HEADER
         CheaderRecord ENDOFHEADER = new CheaderRecord();
         ENDOFHEADER.label = m_headerRecs[(int)recType.endHeaderRec].recID;
         ENDOFHEADER.first60 = string.Format(m_provider, "{0,60:G}", ' ');
         rinexHeaderImage.appendRecord(ENDOFHEADER);
      }


      private void generateHeaderRecsV4()
      {
         // Same type and system text as 3.x. This builder writes no time-correction record.
         m_rinexFileType = "N: GNSS NAV DATA";
         m_satSystem = "S: SBAS Payload";

         // RINEX VERSION / TYPE
         CheaderRecord RINEXVERSIONTYPE = new CheaderRecord();
         RINEXVERSIONTYPE.label = m_headerRecs[(int)recType.versionRec].recID;
         RINEXVERSIONTYPE.first60 = string.Format(m_provider, "{0,9:F2}           {1,-20:G}{2,-20:G}",
                        m_formatVersion, m_rinexFileType, m_satSystem);
         rinexHeaderImage.appendRecord(RINEXVERSIONTYPE);

         // PGM / RUN BY / DATE
         CheaderRecord PGMRUNBYDATE = new CheaderRecord();
         PGMRUNBYDATE.label = m_headerRecs[(int)recType.pgmRunByRec].recID;
         PGMRUNBYDATE.first60 = string.Format(m_provider, "{0,-20:G}{1,-20:G}{2,-20:G}",
                                 m_rinexProgram, m_programRunBy, m_dateFileCreated);
         rinexHeaderImage.appendRecord(PGMRUNBYDATE);

         // REC # / TYPE / VERS
         CheaderRecord RECTYPEVERS = new CheaderRecord();
         // The label is a literal rather than an entry in m_headerRecs. The record sits between
         // PGM / RUN BY / DATE and COMMENT.
         RECTYPEVERS.label = "REC # / TYPE / VERS";
         // Three left-aligned 20-wide fields hold the serial number, receiver name and firmware
         // version loaded by loadStatusInfo.
         RECTYPEVERS.first60 = string.Format(m_provider, "{0,-20:G20}{1,-20:G20}{2,-20:G20}",
            m_receiverNumber, m_receiverType, m_receiverFirmwareVersion);
         rinexHeaderImage.appendRecord(RECTYPEVERS);

         // COMMENT
         CheaderRecord COMMENT = new CheaderRecord();
         COMMENT.label = m_headerRecs[(int)recType.commentRec].recID;
         COMMENT.first60 = new String('-', 59);
         rinexHeaderImage.appendRecord(COMMENT);

         // LEAP SECONDS - http://www.timeanddate.com/leapseconds/leap-seconds.html
         if (m_leapSec != 9999)
         {
            // Skipped when leapSec still holds 9999.
            CheaderRecord LEAPSECONDS = new CheaderRecord();
            LEAPSECONDS.label = m_headerRecs[(int)recType.leapSecRec].recID;
            LEAPSECONDS.first60 = string.Format(m_provider, "{0,6:D}", m_leapSec);
            rinexHeaderImage.appendRecord(LEAPSECONDS);
         }

         // END OF HEADER
         CheaderRecord ENDOFHEADER = new CheaderRecord();
         ENDOFHEADER.label = m_headerRecs[(int)recType.endHeaderRec].recID;
         // 60 blanks, as in the other builders.
         ENDOFHEADER.first60 = string.Format(m_provider, "{0,60:G}", ' ');
         rinexHeaderImage.appendRecord(ENDOFHEADER);
      }


   }// end CgeostationaryNavFile class

}
