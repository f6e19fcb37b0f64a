/*
 * Writes an SBAS broadcast data file in RINEX form. The constructors fill a five-entry table of
 * header labels, and loadStatusInfo and loadConversionInfo copy the receiver and run-by values
 * into fields. writeHeaderImage turns those fields into header records the first time it is
 * called, then writes them to the output stream. writeEpoch writes each epoch's text after
 * stamping it with the file's receiver index, so writeHeaderImage has to be called before the
 * first epoch for the header to lead the file.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace brimeto.rinex
{
   public class CgeoBroadcastFile : brimeto.rinex.CrinexFile
   {
      // enum for header records list:
      public enum recTypeT
      {
         /// <summary>
         /// Each member's numeric value is the index of its label in m_headerRecs, so this order
         /// must match the order in which initializeData fills the array.
         /// </summary>
         versionRec, pgmRunByRec, commentRec,
         rcvrIndexTypeVerRec, endHeaderRec
      }

      // Geometric nav data file private variables:
      CrecStruct[] m_headerRecs = new CrecStruct[5];
      /// <summary>
      /// Starts at 0 and becomes 1 in loadStatusInfo. writeEpoch converts it with Convert.ToUInt32,
      /// which throws OverflowException for a negative value.
      /// </summary>
      int m_receiverIndex;
      string m_receiverType = "";
      string m_receiverFirmwareVersion = "";

      // constructors and destructors:
      public CgeoBroadcastFile()
      {
         initializeData();
      }
      public CgeoBroadcastFile(string pathFilename, FileMode mode)
         : base(pathFilename, mode)
      {
         initializeData();
      }
      ~CgeoBroadcastFile()
      {
      }

      public override void loadStatusInfo(brimeto.file.CfileStatus fileStatus, CfileConversionInfo conversionInfo)
      {
         m_receiverIndex = 1;
         m_receiverType = fileStatus.rcvrType.ToString();
         m_receiverFirmwareVersion = fileStatus.rcvrVersion;

         // This runs last, so the receiver type and firmware version read from fileStatus above
         // are replaced by the conversionInfo values. Only the receiver index set here survives.
         loadConversionInfo(conversionInfo);
      }
      protected override void loadConversionInfo(CfileConversionInfo conversionInfo)
      {
         // The version is fixed and ignores conversionInfo.outFileVersion. With format F2 it
         // prints as "     2.10".
         m_formatVersion = 2.1F;
         m_programRunBy = conversionInfo.runBy;
         m_receiverType = conversionInfo.rcvrType;
         m_receiverFirmwareVersion = conversionInfo.rcvrVersion;
      }

      public void writeHeaderImage()
      {
         // The header is built only while the image is empty. Once built, it is reused, so field
         // changes made after the first call do not reach the written header.
         if (m_rinexHeaderImage.count == 0)
         {
            generateHeaderRecs();
         }
         m_rinexHeaderImage.writeHeaderImage(m_outputStream);
      }

      public void writeEpoch(CgeoBroadcastEpoch geoEpoch)
      {
         // The epoch's text is produced by its own ToString, so the index must be set on it before
         // formatting.
         geoEpoch.receiverIndex = Convert.ToUInt32(m_receiverIndex);
         m_outputStream.Write(geoEpoch.ToString());
      }


      // private methods:
      private void initializeData()
      {
         // These two values fill the second and third fields of the RINEX VERSION / TYPE record.
         m_rinexFileType = "B SBAS DATA";
         m_satSystem = Convert.ToString(svCode.GEO) + "(SBAS)";

         for (int k = 0; k < 5; k++)
         {
            m_headerRecs[k] = new CrecStruct();
         }

         // Labels are looked up by recTypeT value when the records are generated.
         m_headerRecs[0].recID = "RINEX VERSION / TYPE";
         m_headerRecs[0].required = true;
         m_headerRecs[1].recID = "PGM / RUN BY / DATE";
         m_headerRecs[1].required = true;
         m_headerRecs[2].recID = "COMMENT";
         m_headerRecs[2].required = false;
         m_headerRecs[3].recID = "REC INDEX/TYPE/VERS";
         m_headerRecs[3].required = false;
         m_headerRecs[4].recID = "END OF HEADER";
         m_headerRecs[4].required = true;
      }

      protected void generateHeaderRecs()
      {
         if (rinexHeaderImage.count > 0)
         {
            rinexHeaderImage.clear();
         }

         // RINEX VERSION / TYPE
         CheaderRecord RINEXVERSIONTYPE = new CheaderRecord();
         // The 60 data columns are split into 9 for the version, 11 blanks and two left-aligned
         // 20-wide fields: 9 + 11 + 20 + 20 = 60.
         RINEXVERSIONTYPE.label = m_headerRecs[(int)recTypeT.versionRec].recID;
         // The file's number format is passed here, so the decimal separator in the version is
         // always a point.
         RINEXVERSIONTYPE.first60 = string.Format(m_provider, "{0,9:F2}           {1,-20:G20}{2,-20:G20}",
                        m_formatVersion, m_rinexFileType, m_satSystem);
         rinexHeaderImage.appendRecord(RINEXVERSIONTYPE);

         // PGM / RUN BY / DATE
         CheaderRecord PGMRUNBYDATE = new CheaderRecord();
         PGMRUNBYDATE.label = m_headerRecs[(int)recTypeT.pgmRunByRec].recID;
         PGMRUNBYDATE.first60 = string.Format("{0,-20:G20}{1,-20:G20}{2,-20:G20}",
                                 m_rinexProgram, m_programRunBy, m_dateFileCreated);
         rinexHeaderImage.appendRecord(PGMRUNBYDATE);

         // COMMENT
         CheaderRecord COMMENT = new CheaderRecord();
         COMMENT.label = m_headerRecs[(int)recTypeT.commentRec].recID;
         // 59 dashes form a separator line in place of comment text.
         COMMENT.first60 = new String('-', 59);
         rinexHeaderImage.appendRecord(COMMENT);

         // REC INDEX/TYPE/VERS
         if (m_receiverType.Length != 0)
         {
            // This record is added only when a receiver type is known. Its layout is 6 + 14 + 20 +
            // 20 = 60 columns, so index 1 prints as "     1" followed by 14 blanks.
            CheaderRecord RECINDEXTYPEVERS = new CheaderRecord();
            RECINDEXTYPEVERS.label = m_headerRecs[(int)recTypeT.rcvrIndexTypeVerRec].recID;
            RECINDEXTYPEVERS.first60 = string.Format("{0,6:G6}              {1,-20:G20}{2,-20:G20}",
               m_receiverIndex, m_receiverType, m_receiverFirmwareVersion);
            rinexHeaderImage.appendRecord(RECINDEXTYPEVERS);
         }

         // END OF HEADER
         CheaderRecord ENDOFHEADER = new CheaderRecord();
         ENDOFHEADER.label = m_headerRecs[(int)recTypeT.endHeaderRec].recID;
         // 60 blanks, because this record carries only its label.
         ENDOFHEADER.first60 = new String(' ', 60);
         rinexHeaderImage.appendRecord(ENDOFHEADER);
      }



   }
}
