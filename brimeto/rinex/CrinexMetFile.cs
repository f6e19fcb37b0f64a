/*
 * Writes a RINEX meteorological data file. initializeData sets the file type, a default list of
 * three observation types and a nine-entry header label table. loadStatusInfo and
 * loadConversionInfo fill the marker fields and add a sensor position built from the marker
 * coordinates. writeHeaderImage builds the header records from those fields once and writes them,
 * and writeEpoch appends each epoch's text. A static counter tracks how many instances exist.
 */
using System;
using System.IO;
using System.Collections.Generic;
using brimeto.@file;
using brimeto.datetime;
using System.Linq;

namespace brimeto.rinex
{
   /// <summary>
   /// RINEX meteorological (met) data file:
   /// </summary>
   public class CrinexMetFile : CrinexFile
   {
      /// <summary>
      /// Member values index m_headerRecs, so the order must match initializeData.
      /// generateHeaderRecs uses them to look up each record's label.
      /// </summary>
      private enum recTypeT
      {
         versionRec, pgmRunByRec, commentRec,
         markerNameRec, markerNumRec,
         obsNumTypesRec, modTypeAccRec, xyzHgtRec, endHeaderRec
      }

      // Met file private variables:
      private string m_markerName = "";
      /// <summary>
      /// An empty value leaves the MARKER NUMBER record out of the header.
      /// </summary>
      private string m_markerNumber = "";
      private uint m_numberMetEpochs;
      /// <summary>
      /// The list order sets the column order in the # / TYPES OF OBSERV record.
      /// </summary>
      private List<metTypeT> m_obsTypeList;
      private List<CsensorInfo> m_sensorModAccur;
      /// <summary>
      /// Each entry becomes one SENSOR POS XYZ/H record.
      /// </summary>
      private List<CsensorPosition> m_sensorXYZh;
      /// <summary>
      /// Shared by all instances. It is raised in the constructors and lowered in the finalizer.
      /// </summary>
      private static uint m_numberMetFiles;

      private CrecStruct[] m_headerRecs = new CrecStruct[9];

      // constructors and destructor:
      public CrinexMetFile(): base()
      {
         initializeData();
         m_numberMetEpochs = 0;
         // Counted here, while the decrement in the finalizer runs only when the object is
         // collected.
         m_numberMetFiles++;
      }
      // pathFilename is the full path with a file name and extension:
      public CrinexMetFile(string inputFilePath, FileMode mode) : base(inputFilePath, mode)
      {
         initializeData();
         m_numberMetEpochs = 0;
         m_numberMetFiles++;
      }
      ~CrinexMetFile()
      {
         m_numberMetFiles--;
      }

      public override void loadStatusInfo(CfileStatus fileStatus, CfileConversionInfo conversionInfo)
      {
         m_markerName = fileStatus.stnName;
         m_markerNumber = fileStatus.currentOccupation.markerNumber;

         // Called last, so the marker name and number set above are replaced by the conversionInfo
         // values.
         loadConversionInfo(conversionInfo);
      }

      protected override void loadConversionInfo(CfileConversionInfo conversionInfo)
      {
         // The version only changes the number printed in RINEX VERSION / TYPE; this file's header
         // layout is the same for every version.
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
            m_formatVersion = 3.04F;
         }
         m_markerName = conversionInfo.markerName;
         m_markerNumber = conversionInfo.markerNumber;
         m_programRunBy = conversionInfo.runBy;

         // Each call appends one more entry, so calling this twice adds two SENSOR POS XYZ/H
         // records. x, y and z come from the approximate marker position and h from the antenna
         // offset, tagged metTypeT.PR.
         CsensorPosition x = new CsensorPosition();
         x.x = conversionInfo.markerApproxX;
         x.y = conversionInfo.markerApproxY;
         x.z = conversionInfo.markerApproxZ;
         x.h = conversionInfo.antOffset;
         x.metObsType = metTypeT.PR;
         m_sensorXYZh.Add(x);
      }

      public void initEpochInfo(out CmetEpoch epoch)
      {
         // The new epoch starts with CdateTime.invalidTime and an empty metList.
         CmetEpoch epoch2 = new CmetEpoch();
         epoch2.epochTime = CdateTime.invalidTime;
         epoch2.metList.Clear();
         epoch = epoch2;
      }

      public bool readHeader()
      {
         return false;
      }

      public bool readEpoch(out CmetEpoch epoch)
      {
         // The out parameter gets a new empty epoch, and the method returns false.
         epoch = new CmetEpoch();
         return false;
      }

      public void writeHeaderImage()
      {
         // The header is built on the first call only; later field changes do not reach an image
         // that is already built.
         if (m_rinexHeaderImage.count == 0)
         {
            generateHeaderRecs();
         }
         m_rinexHeaderImage.writeHeaderImage(m_outputStream);
      }

      public void writeEpoch(CmetEpoch outputEpoch)
      {
         m_outputStream.Write(outputEpoch.ToString());
      }

      // set/get met variables:
      private string markerName
      {
         get { return m_markerName; }
         set { m_markerName = value.Substring(0, 60); }
      }
      private string markerNumber
      {
         get { return m_markerNumber; }
         set { m_markerNumber = value.Substring(0, 20); }
      }
      private int numMetTypes
      {
         // Derived from the list, so it always matches the count written in # / TYPES OF OBSERV.
         get { return m_obsTypeList.Count; }
      }
      private List<metTypeT> obsTypeList
      {
         get { return m_obsTypeList; }
         set { m_obsTypeList = value; }
      }
      private List<CsensorInfo> sensorModAccur
      {
         get { return m_sensorModAccur; }
         set { m_sensorModAccur = value; }
      }
      private List<CsensorPosition> sensorXYZh
      {
         get { return m_sensorXYZh; }
         set { m_sensorXYZh = value; }
      }
      private uint numberMetEpochs
      {
         get { return m_numberMetEpochs; }
         set { m_numberMetEpochs = value; }
      }
      private static uint metFilesCount
      {
         get { return m_numberMetFiles; }
         set { m_numberMetFiles = value; }
      }


      // private methods:
      private void initializeData()
      {
         // The system field is a single blank, which the 20-wide field pads out.
         m_rinexFileType = "MET DATA";
         m_satSystem = " ";

         m_obsTypeList = new List<metTypeT>();
         // Default types in header order: PR, TD, HR.
         m_obsTypeList.Add(metTypeT.PR);
         m_obsTypeList.Add(metTypeT.TD);
         m_obsTypeList.Add(metTypeT.HR);

         // Both sensor lists start empty. An empty list produces no records of its kind.
         m_sensorModAccur = new List<CsensorInfo>();

         m_sensorXYZh = new List<CsensorPosition>();

         for (int k = 0; k < 9; k++)
         {
            m_headerRecs[k] = new CrecStruct();
         }

         // Labels for the nine records, in recTypeT order.
         m_headerRecs[0].recID = "RINEX VERSION / TYPE";
         m_headerRecs[0].required = true;
         m_headerRecs[1].recID = "PGM / RUN BY / DATE";
         m_headerRecs[1].required = true;
         m_headerRecs[2].recID = "COMMENT";
         m_headerRecs[2].required = false;
         m_headerRecs[3].recID = "MARKER NAME";
         m_headerRecs[3].required = true;
         m_headerRecs[4].recID = "MARKER NUMBER";
         m_headerRecs[4].required = false;
         m_headerRecs[5].recID = "# / TYPES OF OBSERV";
         m_headerRecs[5].required = true;
         m_headerRecs[6].recID = "SENSOR MOD/TYPE/ACC";
         m_headerRecs[6].required = false;
         m_headerRecs[7].recID = "SENSOR POS XYZ/H";
         m_headerRecs[7].required = false;
         m_headerRecs[8].recID = "END OF HEADER";
         m_headerRecs[8].required = true;
      }

      protected void generateHeaderRecs()
      {
         // k holds the m_headerRecs index for each record built below.
         int k = 2;

         if (rinexHeaderImage.count > 0)
         {
            rinexHeaderImage.clear();
         }

         // RINEX VERSION / TYPE:
         k = (int)recTypeT.versionRec;
         CheaderRecord RINEXVERSIONTYPE = new CheaderRecord();
         RINEXVERSIONTYPE.label = m_headerRecs[k].recID;
         // Version 9, blanks 11, type 20 and system 20 make 60 columns. For example, 3.04 prints
         // as "     3.04".
         RINEXVERSIONTYPE.first60 = string.Format(m_provider, "{0,9:F2}           {1,-20:G}{2,-20:G}", m_formatVersion, m_rinexFileType, m_satSystem);
         rinexHeaderImage.appendRecord(RINEXVERSIONTYPE);

         // PGM / RUN BY / DATE
         k = (int)recTypeT.pgmRunByRec;
         CheaderRecord PGMRUNBYDATE = new CheaderRecord();
         PGMRUNBYDATE.label = m_headerRecs[k].recID;
         PGMRUNBYDATE.first60 = string.Format(m_provider, "{0,-20:G}{1,-20:G}{2,-20:G}", m_rinexProgram, m_programRunBy, m_dateFileCreated);
         rinexHeaderImage.appendRecord(PGMRUNBYDATE);

         // COMMENT
         k = (int)recTypeT.commentRec;
         CheaderRecord COMMENT = new CheaderRecord();
         COMMENT.label = m_headerRecs[k].recID;
         COMMENT.first60 = new String('-', 59);
         rinexHeaderImage.appendRecord(COMMENT);

         // MARKER NAME
         k = (int)recTypeT.markerNameRec;
         CheaderRecord MARKERNAME = new CheaderRecord();
         MARKERNAME.label = m_headerRecs[k].recID;
         // The marker name is left-aligned in a 60-column field.
         MARKERNAME.first60 = string.Format(m_provider, "{0,-60:G60}", m_markerName);
         rinexHeaderImage.appendRecord(MARKERNAME);

         // MARKER NUMBER
         k = (int)recTypeT.markerNumRec;
         if (m_markerNumber.Length > 0)
         {
            // Written only when the marker number is not empty.
            CheaderRecord MARKERNUMBER = new CheaderRecord();
            MARKERNUMBER.label = m_headerRecs[k].recID;
            MARKERNUMBER.first60 = string.Format(m_provider, "{0,-20:G20}", m_markerNumber);
            rinexHeaderImage.appendRecord(MARKERNUMBER);
         }

         // # / TYPES OF OBSERV
         k = (int)recTypeT.obsNumTypesRec;
         CheaderRecord NUMTYPESOBSERV = new CheaderRecord();
         NUMTYPESOBSERV.label = m_headerRecs[k].recID;
         // The count comes first in 6 columns, then each type name right-aligned in 6. For the
         // three defaults this gives "     3    PR    TD    HR", 24 columns.
         NUMTYPESOBSERV.first60 = string.Format(m_provider, "{0,6:D}", m_obsTypeList.Count);
         foreach (metTypeT obsType in m_obsTypeList)
         {
            NUMTYPESOBSERV.first60 += string.Format(m_provider, "{0,6:G}", obsType);
         }
         rinexHeaderImage.appendRecord(NUMTYPESOBSERV);

         // SENSOR MOD/TYPE/ACC
         k = (int)recTypeT.modTypeAccRec;
         foreach (CsensorInfo sensor in m_sensorModAccur)
         {
            CheaderRecord SENSORMODTYPEACC = new CheaderRecord();
            SENSORMODTYPEACC.label = m_headerRecs[k].recID;
            // Model 20, type 20, accuracy 13 with one decimal, type name 6 and one blank make 60
            // columns. An accuracy of 0.1 prints as "0.1" right-aligned in 13.
            SENSORMODTYPEACC.first60 = string.Format(m_provider, "{0,-20:G}{1,-20:G}{2,13:F1}{3,6:G} ",
                     sensor.model, sensor.type, sensor.accuracy, sensor.metObsType);
            rinexHeaderImage.appendRecord(SENSORMODTYPEACC);
         }

         // SENSOR POS XYZ/H
         k = (int)recTypeT.xyzHgtRec;
         foreach (CsensorPosition sensor in m_sensorXYZh)
         {
            CheaderRecord SENSORPOSXYZH = new CheaderRecord();
            SENSORPOSXYZH.label = m_headerRecs[k].recID;
            // Four 14-wide values with four decimals, a blank, the 2-wide type name and a trailing
            // blank make 60 columns. A pressure sensor ends in " PR ".
            SENSORPOSXYZH.first60 = string.Format(m_provider, "{0,14:F4}{1,14:F4}{2,14:F4}{3,14:F4} {4,2:G} ",
                   sensor.x, sensor.y, sensor.z, sensor.h, sensor.metObsType);
            rinexHeaderImage.appendRecord(SENSORPOSXYZH);
         }

         // END OF HEADER
         k = (int)recTypeT.endHeaderRec;
         CheaderRecord ENDOFHEADER = new CheaderRecord();
         ENDOFHEADER.label = m_headerRecs[k].recID;
         // 60 blanks, since the record carries only its label.
         ENDOFHEADER.first60 = new String(' ', 60);
         rinexHeaderImage.appendRecord(ENDOFHEADER);
      }

      private bool validHeaderRecord(string inputRec)
      {
         return false;
      }

   }
}
