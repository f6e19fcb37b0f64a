/*
 * Builds and writes an auxiliary-data RINEX file of type "AUX DATA" on top of CrinexFile.
 * Construction fills a fixed table of header labels and a default observation list of TE, TN and
 * TT. loadStatusInfo or loadConversionInfo then sets the format version, the marker fields and a
 * sensor position. writeHeaderImage builds the header image from those fields when the image is
 * empty and writes it to the output stream, and writeEpoch then appends each epoch's text. A
 * static counter is raised by each constructor and lowered by the finalizer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using brimeto;
using file = brimeto.file;

namespace brimeto.rinex
{
    // CLASS DECLARATION

    public class CrinexAuxFile : CrinexFile
    {

        // MEMBER DATA

        private static uint m_numberAuxFiles = 0;
        /// <summary>
        /// One slot for each recTypeT value, 0 through endHeaderRec, so nine entries indexed by the
        /// enum.
        /// </summary>
        private CrecStruct[] m_headerRecs = new CrecStruct[(int)recTypeT.endHeaderRec + 1];
        private string m_markerName = "";
        private string m_markerNumber = "";
        /// <summary>
        /// Written into the "# / TYPES OF OBSERV" record in this order; filled once per instance by
        /// initializeData.
        /// </summary>
        private List<auxTypeT> m_obsTypeList = new List<auxTypeT>();
        private List<CsensorInfo> m_sensorModAccur = new List<CsensorInfo>();
        /// <summary>
        /// loadConversionInfo appends one position on each call, so repeated calls accumulate
        /// entries.
        /// </summary>
        private List<CsensorPosition> m_sensorXYZh = new List<CsensorPosition>();



        // METHODS

        // 1) constructors, destructor

        public CrinexAuxFile()
        {

            initializeData();

            m_numberAuxFiles++;
        }


        /// <summary>
        /// Passes the path and mode to CrinexFile, then sets the same defaults as the parameterless
        /// constructor.
        /// </summary>
        public CrinexAuxFile(string inputFilePath, FileMode mode)
          : base(inputFilePath, mode)
        {
            initializeData();

            m_numberAuxFiles++;
        }

        /// <summary>
        /// Runs only when the garbage collector finalizes the object, so the count can stay high
        /// after an instance is no longer used.
        /// </summary>
        ~CrinexAuxFile()
        {
            m_numberAuxFiles--;
        }

        public override void loadStatusInfo(brimeto.file.CfileStatus fileStatus, CfileConversionInfo conversionInfo)
        {
            m_markerName = fileStatus.stnName;
            // These values do not last: loadConversionInfo below overwrites both marker fields
            // with the ones in conversionInfo.
            m_markerNumber = fileStatus.currentOccupation.markerNumber;

            loadConversionInfo(conversionInfo);
        }

        /// <summary>
        /// Maps the requested output version to the number printed in the version record, e.g.
        /// ver303 gives 3.03F.
        /// </summary>
        protected override void loadConversionInfo(CfileConversionInfo conversionInfo)
        {
            // set up data
            if (conversionInfo.outFileVersion == CfileConversionInfo.verTypeT.ver210)
            {
                m_formatVersion = 2.10F;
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
                // Any version not listed above falls back to 3.04.
                m_formatVersion = 3.04F;
            }

            m_markerName = conversionInfo.markerName;
            m_markerNumber = conversionInfo.markerNumber;
            m_programRunBy = conversionInfo.runBy;

            {
                // The approximate marker XYZ is stored with the antenna offset as its height and
                // tagged PR.
                CsensorPosition auxAntenna = new CsensorPosition();
                auxAntenna.x = conversionInfo.markerApproxX;
                auxAntenna.y = conversionInfo.markerApproxY;
                auxAntenna.z = conversionInfo.markerApproxZ;
                auxAntenna.h = conversionInfo.antOffset;
                auxAntenna.metObsType = metTypeT.PR;

                m_sensorXYZh.Add(auxAntenna);
            }

            return;
        }

        /// <summary>
        /// Call this before any writeEpoch so the header comes first in the stream.
        /// </summary>
        public void writeHeaderImage()
        {
            // make sure we have the correct image
            if (m_rinexHeaderImage.count == 0)
            {
                // The header is built only while the image is empty, so marker or version changes
                // made after the first build are not picked up.
                generateHeaderRecs();
            }

            m_rinexHeaderImage.writeHeaderImage(m_outputStream);

            return;
        }

        public void writeEpoch(CauxEpoch outputEpoch)
        {
            // Uses Write, not WriteLine, so any line ending has to come from the epoch's own
            // string.
            m_outputStream.Write(outputEpoch.ToString());

            return;
        }



        // HELPER METHODS (private)


        private void initializeData()
        {
            int i;
            m_rinexFileType = "AUX DATA";
            m_satSystem = " ";

            // obs type list
            m_obsTypeList.Add(auxTypeT.TE);
            m_obsTypeList.Add(auxTypeT.TN);
            m_obsTypeList.Add(auxTypeT.TT);

            // Creates every entry before the labels and required flags below are set on them.
            for (i = 0; i <= (int)recTypeT.endHeaderRec; i++)
            {
                m_headerRecs[i] = new CrecStruct();
            }

            // These are the fixed header labels; generateHeaderRecs copies each into its record's
            // label.
            m_headerRecs[(int)recTypeT.versionRec].recID = "RINEX VERSION / TYPE";
            m_headerRecs[(int)recTypeT.versionRec].required = true;

            m_headerRecs[(int)recTypeT.pgmRunByRec].recID = "PGM / RUN BY / DATE";
            m_headerRecs[(int)recTypeT.pgmRunByRec].required = true;

            m_headerRecs[(int)recTypeT.commentRec].recID = "COMMENT";
            m_headerRecs[(int)recTypeT.commentRec].required = false;

            m_headerRecs[(int)recTypeT.markerNameRec].recID = "MARKER NAME";
            m_headerRecs[(int)recTypeT.markerNameRec].required = true;

            m_headerRecs[(int)recTypeT.markerNumRec].recID = "MARKER NUMBER";
            m_headerRecs[(int)recTypeT.markerNumRec].required = false;

            m_headerRecs[(int)recTypeT.obsNumTypesRec].recID = "# / TYPES OF OBSERV";
            m_headerRecs[(int)recTypeT.obsNumTypesRec].required = true;

            m_headerRecs[(int)recTypeT.modTypeAccRec].recID = "SENSOR MOD/TYPE/ACC";
            m_headerRecs[(int)recTypeT.modTypeAccRec].required = false;

            m_headerRecs[(int)recTypeT.xyzHgtRec].recID = "SENSOR POS XYZ/H";
            m_headerRecs[(int)recTypeT.xyzHgtRec].required = false;

            m_headerRecs[(int)recTypeT.endHeaderRec].recID = "END OF HEADER";
            m_headerRecs[(int)recTypeT.endHeaderRec].required = true;
        }

        protected void generateHeaderRecs()
        {
            int i = 2;

            // clear header rec image if not empty
            if (rinexHeaderImage.count > 0)
            {
                // Clearing first keeps a rebuild from appending a second copy of every record.
                rinexHeaderImage.clear();
            }

            // header : versionRec
            i = (int)recTypeT.versionRec;
            brimeto.rinex.CheaderRecord versRec = new brimeto.rinex.CheaderRecord();
            versRec.label = m_headerRecs[i].recID;

            // Fills exactly 60 characters: 9 for the version with two decimals (3.04 gives "
            // 3.04"), 11 spaces, then 20 each for file type and satellite system, left-aligned.
            versRec.first60 = String.Format(m_provider,
                                            "{0,9:F2}           {1,-20:G}{2,-20:G}",
                                            m_formatVersion,
                                            m_rinexFileType,
                                            m_satSystem);
            rinexHeaderImage.appendRecord(versRec);

            // header : pgmRunByRec
            i = (int)recTypeT.pgmRunByRec;
            CheaderRecord pgmRec = new CheaderRecord();
            pgmRec.label = m_headerRecs[i].recID;

            // Three left-aligned 20-character fields make 60; alignment only pads, so a longer
            // value is not cut and pushes the label further right.
            pgmRec.first60 = String.Format(m_provider,
                                            "{0,-20:G}{1,-20:G}{2,-20:G}",
                                            m_rinexProgram,
                                            m_programRunBy,
                                            m_dateFileCreated);
            rinexHeaderImage.appendRecord(pgmRec);

            // header : units of tilt
            i = (int)recTypeT.commentRec;
            brimeto.rinex.CheaderRecord tiltRec = new brimeto.rinex.CheaderRecord();
            tiltRec.label = m_headerRecs[i].recID;

            // The tilt unit from CauxEpoch is placed in a COMMENT record padded to 60 characters,
            // so readers know how TN and TE are scaled.
            tiltRec.first60 = String.Format(m_provider, "{0,-60:G60}", "*** UNIT OF TILT (TN/TE) EQUALS " + CauxEpoch.tiltUnits + " ***");
            rinexHeaderImage.appendRecord(tiltRec);


            // header : markerName
            i = (int)recTypeT.markerNameRec;
            CheaderRecord markerNameRec = new CheaderRecord();
            markerNameRec.label = m_headerRecs[i].recID;

            // Marker name left-aligned and padded to 60 characters.
            markerNameRec.first60 = String.Format(m_provider, "{0,-60:G60}", m_markerName);
            rinexHeaderImage.appendRecord(markerNameRec);

            // header : obsTypesRec
            i = (int)recTypeT.obsNumTypesRec;
            CheaderRecord obsTypesRec = new CheaderRecord();
            obsTypesRec.label = m_headerRecs[i].recID;

            // Count and each type are right-aligned in 6 characters; the default three types give
            // "     3    TE    TN    TT", 24 characters.
            obsTypesRec.first60 = String.Format(m_provider,
                                                 "{0,6:D}",
                                                 m_obsTypeList.Count);
            foreach (auxTypeT obsType in m_obsTypeList)
            {
                // The enum is formatted with G, which prints its name, such as TE.
                obsTypesRec.first60 += String.Format(m_provider,
                                                     "{0,6:G}",
                                                     obsType);
            }

            rinexHeaderImage.appendRecord(obsTypesRec);

            // header : end rec
            i = (int)recTypeT.endHeaderRec;
            CheaderRecord endHeaderRec = new CheaderRecord();
            endHeaderRec.label = m_headerRecs[i].recID;

            // The end record carries 60 blanks before its label.
            endHeaderRec.first60 = new string(' ', 60);
            rinexHeaderImage.appendRecord(endHeaderRec);
        }

        /// <summary>
        /// The order fixes the indices into m_headerRecs, and endHeaderRec sets the array size, so
        /// a new record type must go before endHeaderRec to get a slot.
        /// </summary>
        private enum recTypeT
        {
            versionRec = 0, pgmRunByRec, commentRec, markerNameRec, markerNumRec, obsNumTypesRec,
            modTypeAccRec, xyzHgtRec, endHeaderRec
        }

    }
    // end CLASS
}
