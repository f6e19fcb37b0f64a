/*
 * Serves as the shared base for classes that read or write fixed-column RINEX text files. It holds
 * the open stream, the header identity fields, counts of lines, warnings and errors, and helpers
 * for 80-column records and number parsing. A constructor in Open mode checks the first header
 * line and the program/agency line, then reopens the file so a derived class reads it from the
 * start; any other mode creates or appends to an output file, which Close deletes if nothing was
 * written. Problems are gathered as text through appendToWarningMessages and
 * appendToErrorMessages, which also bump the counts, before an exception is thrown where reading
 * can't go on. Static antenna and receiver tables are filled once from a native library on first
 * use and shared by every instance.
 */
using System;
using System.IO;
using System.Globalization;
using Brimeto.Antenna;
using Brimeto.Receiver;
using brimeto.datetime;
using brimeto.convertToRinex;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.Text;

namespace brimeto.rinex
{
    /// <summary>
    /// Derived classes must supply loadStatusInfo and loadConversionInfo; the file handling,
    /// parsing helpers and lookup tables below are shared by all of them.
    /// </summary>
    public abstract class CrinexFile
    {
        /// <summary>
        /// This and all derivatives are hard-copied from common code in p6t and t02 libraries.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="fieldWidth"></param>
        /// <param name="decimalPlaces"></param>
        /// <returns></returns>
        public static string fortranDFormat(double value, int fieldWidth, int decimalPlaces)
        {
            // Writes value as a mantissa with one nonzero digit before the point, then the letter
            // e, a sign and a two-digit exponent, right-aligned in fieldWidth characters. Example:
            // 1234.5 with width 12 and 4 decimals gives exponent 3, mantissa 1.2345 and "
            // 1.2345e+03". Zero skips the scaling and prints 0 with exponent +00.
            double mantissa = 0.0;
            int exponent = 0;
            char sign = '+';

            // Seven characters are kept beyond the decimals: the leading digit, the point, a
            // possible minus sign, and the four of e, sign and two exponent digits. A narrower
            // width is widened to fit.
            if (fieldWidth < (decimalPlaces + 7))
            {
                fieldWidth = decimalPlaces + 7;
            }

            if (value != 0.0)
            {
                // The cast truncates toward zero, so for values below 1 the estimate is one too
                // high, and the next step lowers it. Example: 0.05 gives log10 of -1.30, truncated
                // to -1, lowered to -2, and the mantissa is then 5.
                exponent = (int)Math.Log10(Math.Abs(value));

                // Exactly 1 also lands here: log10 is 0, so the exponent becomes -1 and the
                // mantissa 10. The loop below then corrects this to exponent 0 and mantissa 1.
                if (exponent <= 0)
                    exponent--;

                mantissa = value / (Math.Pow(10.0, (double)exponent));

                // Corrects any estimate that left the mantissa at 10 or more by raising the
                // exponent one step at a time.
                while (Math.Abs(mantissa) >= 10)
                {
                    exponent++;
                    mantissa = value / (Math.Pow(10.0, (double)exponent));
                }

                // A mantissa that rounds up to 10 moves to the next exponent: 9.9999999999999e-10
                // gives 1.000000000000e-09.
                if (Math.Abs(Math.Round(mantissa, decimalPlaces, MidpointRounding.AwayFromZero)) >= 10)
                {
                    exponent++;
                    mantissa /= 10.0;
                }

                // The exponent is printed as a magnitude with the sign character in front of it,
                // so a negative exponent is stored positive from here on.
                if (exponent < 0)
                {
                    exponent = -exponent;
                    sign = '-';
                }
            }

            // Builds a second format string: the mantissa right-aligned in fieldWidth - 4 columns
            // with decimalPlaces fixed decimals, then a literal e, the sign char, and the exponent
            // padded to two digits. With width 12 and 4 decimals this is
            // "{0,8:F4}e{1,1:G1}{2,2:D2}"; the doubled braces survive the first Format as single
            // braces.
            string format = String.Format(m_provider, "{{0,{0}:F{1}}}e{{1,1:G1}}{{2,2:D2}}", fieldWidth - 4, decimalPlaces);
            // m_provider makes '.' the decimal separator whatever the machine's regional settings.
            // An exponent of 100 or more prints three digits and widens the result by one.
            return String.Format(m_provider, format, mantissa, sign, exponent);
        }


        public abstract void loadStatusInfo(brimeto.file.CfileStatus fileStatus, CfileConversionInfo conversionInfo);

        protected abstract void loadConversionInfo(CfileConversionInfo conversionInfo);

        /// <summary>
        /// Used as the path when none is given; the parameterless constructor keeps it and opens no
        /// stream.
        /// </summary>
        protected string m_pathFilename = "nofilename.out";

        /// <summary>
        /// Open means this instance reads through m_inputStream; any other mode means it writes
        /// through m_outputStream. The constructor, Close and Delete all branch on this value.
        /// </summary>
        protected FileMode m_fileMode = FileMode.Create;

        /// <summary>
        /// Only one of these two streams is opened, chosen by m_fileMode.
        /// </summary>
        protected StreamWriter m_outputStream;
        protected StreamReader m_inputStream;

        protected CrinexHeader m_rinexHeaderImage = new CrinexHeader();

        /// <summary>
        /// When reading, this is replaced by the version parsed from columns 0–8 of the first line.
        /// </summary>
        protected float m_formatVersion = (float)3.04;

        /// <summary>
        /// Holds the one-character RINEX file type taken from column 20 of the first line.
        /// </summary>
        protected string m_rinexFileType = " ";

        /// <summary>
        /// Holds the one-character satellite system from column 40, which is read only for
        /// observation ('O') files.
        /// </summary>
        protected string m_satSystem = " ";

        /// <summary>
        /// initialize appends the assembly version to this name, and readFileTypeAndProgramName
        /// overwrites it with the file's 20-character program field.
        /// </summary>
        protected string m_rinexProgram = "cnvtToRINEX";

        /// <summary>
        /// Replaced by the assembly company attribute whenever that attribute is non-empty.
        /// </summary>
        protected string m_createdByAgency = "Brimeto Navigation, Ltd."; 

        protected string m_programRunBy = "convertToRINEX OPR";

        /// <summary>
        /// Fixed when the instance is created, using en-US formatting so the digits and layout
        /// don't depend on the machine's culture. Reading a file replaces it with that file's date
        /// field.
        /// </summary>
        protected string m_dateFileCreated = 
            DateTime.UtcNow.ToString("yyyyMMdd HHmmss UTC", CultureInfo.CreateSpecificCulture("en-US"));

        /// <summary>
        /// Counts lines read, for the "On line #" prefix of messages. validFirstLine increments it,
        /// but the header scan in readFileTypeAndProgramName does not.
        /// </summary>
        protected ulong m_numberLinesRead = 0;

        protected ulong m_numberErrors = 0;

        protected ulong m_numberWarnings = 0;

        /// <summary>
        /// Holds invalidTime until a date within 1980–2079 is assigned through currentEpoch.
        /// </summary>
        protected CdateTime m_currentEpoch = CdateTime.invalidTime;

        /// <summary>
        /// A new NumberFormatInfo is culture-independent, with '.' as the decimal separator. Both
        /// fortranDFormat and getDouble use it, so output and parsing agree.
        /// </summary>
        protected static NumberFormatInfo m_provider = new NumberFormatInfo();

        /// <summary>
        /// Accumulated message text; each append also increments the matching count.
        /// </summary>
        protected string m_errorMessages = "";

        protected string m_warningMessages = "";

        /// <summary>
        /// Set only after staticsInit has filled both tables; every static accessor checks it
        /// first.
        /// </summary>
        private static bool m_staticsInitialized = false;

        /// <summary>
        /// Antenna by type number, filled once by staticsInit and shared by all instances.
        /// </summary>
        private static Dictionary<int, Antenna> m_antennaDict = new Dictionary<int, Antenna>();

        /// <summary>
        /// Maps an antenna character code to its type number, which is then a key into
        /// m_antennaDict.
        /// </summary>
        private static Dictionary<string, int> m_antennaCodeMap = new Dictionary<string, int>();

        /// <summary>
        /// Antenna types in the order the library listed them.
        /// </summary>
        private static List<int> m_antennaList = new List<int>();

        /// <summary>
        /// Receiver by ID, filled once by staticsInit.
        /// </summary>
        private static Dictionary<int, Receiver> m_receiverDict = new Dictionary<int,Receiver>();

        /// <summary>
        /// Receiver IDs, sorted ascending after loading.
        /// </summary>
        private static List<int> m_receiverList = new List<int>();
        

        public CrinexFile()
        {
            // Fills the static tables and sets the program and agency names, but opens no file.
            initialize();
        }

        public CrinexFile(string inputFilePath, FileMode mode)
        {
            // initialize runs first, so the program and agency defaults exist before reading may
            // overwrite them from the file.
            initialize();
            m_pathFilename = inputFilePath;
            m_fileMode = mode;
            if (m_fileMode == FileMode.Open)
            {
                // A missing file is recorded as an error and thrown, so the caller never gets a
                // reading instance without an input stream.
                if (!File.Exists(m_pathFilename))
                {
                    string errMessage = "Error: CrinexFile - unable to open file: ";
                    errMessage += m_pathFilename;
                    errMessage += " using mode: ";
                    errMessage += fileMode.ToString();
                    errMessage += "\n";
                    appendToErrorMessages(errMessage);
                    throw new brimeto.rinex.CrinexFileException(errMessage);
                }
                
                m_inputStream = File.OpenText(m_pathFilename);

                // Reads ahead through the header to set the format version, file type, satellite
                // system, program and agency. It throws if the first line is wrong.
                readFileTypeAndProgramName();

                // And start over
                m_inputStream.Close();

                // Reopening returns the reader to line one, so the derived class parses the whole
                // file, header included. The counts are reset because that pass counts the same
                // lines again; the message text gathered so far is kept.
                m_inputStream = File.OpenText(m_pathFilename);
                m_numberLinesRead = 0;
                m_numberWarnings = 0;
                m_numberErrors = 0;
            }
            else
            {

                try
                {
                    // Create makes a new file or empties an existing one.
                    if (m_fileMode == FileMode.Create)
                    {
                        m_outputStream = File.CreateText(m_pathFilename);
                    }
                    else // ( m_fileMode == FileMode.Append or Truncate)
                    {
                        // Every other mode, Truncate included, appends to the file and creates it
                        // if it is absent.
                        m_outputStream = File.AppendText(m_pathFilename);
                    }
                    // Each write goes straight into the file stream. Close relies on this when it
                    // tests the stream length.
                    m_outputStream.AutoFlush = true;
                }
                catch (Exception except)
                {
                    // Any failure to create or open the file is recorded and rethrown as
                    // CrinexFileException, with the path and mode in the text.
                    string errMessage = "Error: CrinexFile - ";
                    errMessage += except.ToString();
                    errMessage += ": ";
                    errMessage += m_pathFilename;
                    errMessage += " using mode: ";
                    errMessage += m_fileMode.ToString();
                    errMessage += "\n";
                    appendToErrorMessages(errMessage);
                    throw new brimeto.rinex.CrinexFileException(errMessage);
                }
            }
        }

        /// <summary>
        /// Does nothing, so the streams stay open until Close or Delete is called.
        /// </summary>
        ~CrinexFile()
        {
        }



        /// <summary>
        /// Closes whichever stream the mode opened. An output file that received no bytes is
        /// removed, so a run that wrote nothing leaves no empty file behind.
        /// </summary>
        public void Close()
        {
            if (m_fileMode == FileMode.Open)
            {
                m_inputStream.Close();
            }
            else
            {
                // The length is checked before closing, since it can't be read from a closed
                // stream.
                if (m_outputStream.BaseStream.Length == 0)
                {
                    m_outputStream.Close();
                    File.Delete(m_pathFilename);
                }
                else
                {
                    m_outputStream.Close();
                }
            }
        }

        /// <summary>
        /// Discards the output file whatever it holds. m_outputStream exists only when the mode
        /// isn't Open, so this applies to writing instances.
        /// </summary>
        public void Delete()
        {
            m_outputStream.Close();
            File.Delete(m_pathFilename);
        }

        

        protected void initialize()
        {
            staticsInit();
            if (AssemblyCompany.Length > 0)
            {
                m_createdByAgency = AssemblyCompany;
            }
            if (AssemblyVersion.Length > 0)
            {
                string[] version = AssemblyVersion.Split('.');
                m_rinexProgram =
                    String.Format("{0} {1}.{2}{3}.{4}", m_rinexProgram, version[0], version[1], version[2], version[3]);
            }
        }


        /// <summary>
        /// Checks that the first line carries the "RINEX VERSION / TYPE" label at column 60. It
        /// reads the format version from columns 0–8, the file type from column 20 and, for
        /// observation files, the satellite system from column 40. Each problem adds a warning and
        /// makes the result false, but all checks still run so every problem is reported. An empty
        /// first line is an error and throws CrinexReadingException. recordReadIn hands the line
        /// back for the caller's message.
        /// </summary>
        protected bool validFirstLine(out string recordReadIn)
        {
            //All rinex data files must have a RINEX VERSION / TYPE record as the first record in the file.
            string str = m_inputStream.ReadLine();
            if (str.Length > 0)
            {
                m_numberLinesRead++;
                recordReadIn = str;
                bool firstLineIsIncorrect = false;
                // The label must start exactly at column 60; a line that holds it anywhere else
                // counts as not a version line.
                if (str.IndexOf("RINEX VERSION / TYPE") == 60)
                {
                    string versionStr = str.Substring(0, 9);
                    double tmpD;
                    // An unparsable version leaves m_formatVersion at its earlier value.
                    if (getDouble(versionStr, out tmpD))
                        m_formatVersion = (float)tmpD;
                    // A version outside 1 to 2.10 adds a warning and fails the check.
                    if (m_formatVersion < 1 || m_formatVersion > 2.10)
                    {
                        string warningMessage = "On line #";
                        warningMessage += m_numberLinesRead;
                        warningMessage += ":\n";
                        warningMessage += str;
                        warningMessage += "\nFormat version is  incorrect:";
                        warningMessage += versionStr;
                        warningMessage += ".\n";
                        appendToWarningMessages(warningMessage);
                        firstLineIsIncorrect = true;
                    }

                    m_rinexFileType = str.Substring(20, 1);

                    // Accepts O, N, M, G, H or C; anything else fails the check.
                    if ((m_rinexFileType[0] != 'O') &&
                        (m_rinexFileType[0] != 'N') &&
                        (m_rinexFileType[0] != 'M') &&
                        (m_rinexFileType[0] != 'G') &&
                        (m_rinexFileType[0] != 'H') &&
                        (m_rinexFileType[0] != 'C'))
                    {
                        string warningMessage = "On line #";
                        warningMessage += m_numberLinesRead;
                        warningMessage += ":\n";
                        warningMessage += str;
                        warningMessage += "\nRINEX File Type is unacceptable: ";
                        warningMessage += versionStr;
                        warningMessage += ".\n";
                        warningMessage += "File Type must be O, N, M, G, H, or C !\n";
                        appendToWarningMessages(warningMessage);
                        firstLineIsIncorrect = true;
                    }

                    // Only observation files carry the satellite system in column 40, and it is
                    // stored through the satSystem property.
                    if (rinexFileType[0] == 'O')
                    {
                        satSystem = str.Substring(40, 1);
                        // A blank column counts as a valid system.
                        if ((m_satSystem[0] != 'G') &&
                            (m_satSystem[0] != ' ') &&
                            (m_satSystem[0] != 'R') &&
                            (m_satSystem[0] != 'M'))
                        {
                            string warningMessage = "On line #";
                            warningMessage += m_numberLinesRead;
                            warningMessage += ":\n";
                            warningMessage += str;
                            warningMessage += "\nSatellite System is unacceptable: ";
                            warningMessage += versionStr;
                            warningMessage += ".\n";
                            warningMessage += "Satellite System must be G, R, M, or blank !\n";
                            warningMessage += "Sat System = >";
                            warningMessage += m_satSystem;
                            warningMessage += "<  \n";
                            appendToWarningMessages(warningMessage);
                            firstLineIsIncorrect = true;
                        }
                    }
                }
                else
                {
                    // Recorded as a warning, though the caller turns the false result into an
                    // error and an exception.
                    string errMessage;
                    errMessage = "On line #";
                    errMessage += m_numberLinesRead;
                    errMessage += ":\n";
                    errMessage += str;
                    errMessage += "\nFirst line is not RINEX VERSION / TYPE .\n";
                    appendToWarningMessages(errMessage);
                    firstLineIsIncorrect = true;
                }

                if (firstLineIsIncorrect)
                    return false;

                return true;
            }
            else
            {
                string errMessage;
                errMessage = "On line #";
                errMessage += m_numberLinesRead;
                errMessage += ":\n";
                errMessage += str;
                errMessage += "\nError reading the first line of file: ";
                errMessage += pathFilename;
                errMessage += "\n";
                appendToErrorMessages(errMessage);
                throw new brimeto.rinex.CrinexReadingException(errMessage);
            }
        }

        /// <summary>
        /// True when every character is a space, which includes an empty string; tabs count as
        /// non-blank.
        /// </summary>
        protected bool blankString(string inputStr)
        {
            for (int i = 0; i < inputStr.Length; i++)
            {
                if (inputStr[i] != ' ')
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// True as soon as any character is a letter by char.IsLetter, so a string of only digits,
        /// spaces and punctuation gives false.
        /// </summary>
        protected bool alphasInString(string inputStr)
        {
            foreach(char c in inputStr)
            {
                if (char.IsLetter(c))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Forces a record to exactly 80 columns and returns it as a new string. A record longer
        /// than 83 gets a warning and is cut to 80, one of 81 to 83 is cut silently to allow a few
        /// trailing characters, and one shorter than 80 is padded with spaces. Example: a
        /// 75-character record gets 5 spaces.
        /// </summary>
        protected string makeRecordLength80(string inputRec)
        {
            if (inputRec.Length > 83)
            {
                // Problem ... the input record has more characters than we expected.
                // write warning and truncate
                string warning = "Warning! On line #";
                warning += numberLinesRead.ToString();
                warning += ":\n";
                warning += inputRec;
                warning += "\n";
                warning += " the Rinex record has ";
                warning += inputRec.Length.ToString();
                warning += " characters. This record will be truncated to 80 characters.\n";

                appendToWarningMessages(warning);
                inputRec = inputRec.Substring(0, 80);
            }
            else if ((inputRec.Length > 80) && (inputRec.Length <= 83))
            {
                inputRec = inputRec.Substring(0, 80);
            }
            else if (inputRec.Length < 80)
            {
                // append blanks
                string pad = "                                        ";
                pad += "                                        ";
                int howMany = 80 - inputRec.Length;
                inputRec += pad.Substring(0, howMany);
            }

            return inputRec;
        }

        /// <summary>
        /// Follows the same rules as makeRecordLength80, so a header record also comes back exactly
        /// 80 columns, padded or cut; only the spacing of the warning text differs.
        /// </summary>
        protected string truncateHeaderRec(string inputRec)
        {
            if (inputRec.Length > 83)
            {
                // Problem ... the input record has more characters than we expected.
                // write warning and truncate
                string warning = "Warning! On line #";
                warning += numberLinesRead.ToString();
                warning += ":\n";
                warning += inputRec;
                warning += "\nthe Rinex record has ";
                warning += inputRec.Length.ToString();
                warning += " characters. This record will be truncated to 80 characters.\n";

                appendToWarningMessages(warning);
                inputRec = inputRec.Substring(0, 80);
            }
            else if ((inputRec.Length > 80) && (inputRec.Length <= 83))
            {
                inputRec = inputRec.Substring(0, 80);
            }
            else if (inputRec.Length < 80)
            {
                // append blanks
                string pad = "                                        ";
                pad += "                                        ";
                int howMany = 80 - inputRec.Length;
                inputRec += pad.Substring(0, howMany);
            }

            return inputRec;
        }

        /// <summary>
        /// Parsing with Float | AllowThousands accepts surrounding blanks, a sign, a decimal point,
        /// an exponent and thousands commas. This lets padded fixed-width fields parse as they
        /// stand. The result is false when parsing fails.
        /// </summary>
        protected bool getDouble(string input, out double output)
        {
            output = 0.0;
            try
            {
                // TryParse uses the file's number format, so '.' is the decimal separator whatever
                // the regional settings, and sets output to 0 on failure.
                return double.TryParse(input, NumberStyles.Float | NumberStyles.AllowThousands, m_provider, out output);
                
            }
            catch (Exception e)
            {
                string warning = e.ToString();
                warning += "\nOn line #";
                warning += numberLinesRead.ToString();
                warning += ",\nexception in getDouble() reading string: >";
                warning += input;
                warning += "<\n";

                appendToWarningMessages(warning);
                return false;
            }
        }

        /// <summary>
        /// Parses with the current culture and integer style, allowing leading and trailing blanks
        /// and a sign. It returns false, with output 0, when the text isn't a whole number within
        /// the long range.
        /// </summary>
        protected bool getLong(string input, out long output)
        {
            output = 0;
            try
            {
                return long.TryParse(input, out output);
                
            }
            catch (Exception e)
            {
                string warning = e.ToString();
                warning += "\nOn line #";
                warning += numberLinesRead.ToString();
                warning += ",\nexception in getLong() reading string: >";
                warning += input;
                warning += "<\n";

                appendToWarningMessages(warning);
                return false;
            }
        }

        /// <summary>
        /// Scans the header lines after the first until it finds END OF HEADER or PGM / RUN BY /
        /// DATE at column 60. The program, agency and date come from the three 20-column fields of
        /// that record. For versions below 2.00 a blank line also ends the scan.
        /// </summary>
        public void readFileTypeAndProgramName()
        {
            //note: we call this function only once after we open the file in read-only mode, it just
            //      verifies that we correctly setup the input file type O, G, or N, etc, and
            //      reads the name of the program that created the file, and the agency who ran the program
            //      if not specified in our class constructor.
            //All rinex data files must have a RINEX VERSION / TYPE record as the first record in the file.
            //All rinex files must have an END OF HEADER record in the file.
            string str;
            bool done = false;
            // A bad first line is rethrown as CrequiredRecordMissingException, after its warnings
            // have already been recorded.
            bool firstLineOK = validFirstLine(out str);
            if (!firstLineOK)
            {
                string errMessage = "Error: First Line is incorrect in File: ";
                errMessage += pathFilename;
                errMessage += "\n";
                errMessage += str;
                errMessage += "\n";
                appendToErrorMessages(errMessage);
                throw new brimeto.rinex.CrequiredRecordMissingException(errMessage);
            }

            while (!done)
            {
                str = m_inputStream.ReadLine();

                // An empty line inside the header is treated as a read failure and throws.
                if (str.Length <= 0)
                {
                    string errMessage = "Error reading a header line of file: ";
                    errMessage += pathFilename;
                    errMessage += "\n";
                    appendToErrorMessages(errMessage);
                    throw new brimeto.rinex.CrinexReadingException(errMessage);

                }

                // if the record is blank ... could be anything, so we loop back to read another
                // however if it's an older format file ( <2.0 ) we may have just
                // passed the header ... exit the loop without finding the PGM/RUN BY
                if(blankString(str))
                {
                    if (m_formatVersion < 2.00)
                        done = true;
                }
                else
                {
                    // Check the rest of the header lines for something to indicate the end of the header
                    // PGM / RUN BY / DATE record may lie between the first line of the file
                    // and the End Of Header  line

                    if (str.IndexOf("END OF HEADER") == 60)
                    {
                        done = true;
                    }
                    else if (str.IndexOf("PGM / RUN BY / DATE") == 60)
                    {
                        // The fields keep their padding, each exactly 20 characters; the label
                        // found at column 60 ensures the line is long enough for all three.
                        m_rinexProgram = str.Substring(0, 20);
                        m_createdByAgency = str.Substring(20, 20);
                        m_dateFileCreated = str.Substring(40, 20);
                        done = true;
                    }
                }
            } // end -- while not done loop
        } // end -- readFileTypeAndProgramName

        /// <summary>
        /// Checks each part of a date and time and adds a line to warningString for every failure,
        /// so several problems are reported together. Years must fall in 1980–2079, the same range
        /// currentEpoch accepts. February always allows 29 days, whatever the year, and seconds may
        /// be fractional but must stay below 60.
        /// </summary>
        protected bool validYMDHMS(
            UInt16 year, UInt16 month, UInt16 day,
            UInt16 hour, UInt16 minute, double second, out string warningString)
        {
            bool retVal = true;
            // assumes leap year since 1980 ... which is when gps time starts??
            int[] daysInMonth = { 31, 29, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };
            warningString = "";

            // make sure the inputs are valid

            if ((year < 1980) || (year > 2079))
            {
                warningString += "The year is incorrect\n";
                retVal = false;
            }

            if ((month < 1) || (month > 12))
            {
                warningString += "The month is incorrect\n";
                retVal = false;
            }

            // The day limit is looked up only when the month is valid, so a bad month never
            // indexes outside daysInMonth.
            if ((day < 1) || ((month >= 1) && (month <= 12) && (day > daysInMonth[month - 1])))
            {
                warningString += "The day is incorrect\n";
                retVal = false;
            }

            if (hour > 23)
            {
                warningString += "The hour is incorrect\n";
                retVal = false;
            }

            if (minute > 59)
            {
                warningString += "The minute is incorrect\n";
                retVal = false;
            }

            if (second >= 60.0)
            {
                warningString += "The seconds are incorrect\n";
                retVal = false;
            }

            return retVal;
        }

        // String properties are done as convenience protected using standard GS methods
        public string pathFilename
        {
            get { return m_pathFilename; }
            set { m_pathFilename = value; }
        }

        public FileMode fileMode
        {
            get { return m_fileMode; }
            set { m_fileMode = value; }
        }

        public CrinexHeader rinexHeaderImage
        {
            get { return m_rinexHeaderImage; }
            set { m_rinexHeaderImage = value; }
        }

        public float formatVersion
        {
            get { return m_formatVersion; }
            set { m_formatVersion = value; }
        }

        public string rinexFileType
        {
            get { return m_rinexFileType; }
            set { m_rinexFileType = value; }
        }


        public string satSystem
        {
            get { return m_satSystem; }
            set { m_satSystem = value; }
        }


        public string rinexProgram
        {
            get { return m_rinexProgram; }
            set { m_rinexProgram = value; }
        }

        public string createdByAgency
        {
            get { return m_createdByAgency; }
            set { m_createdByAgency = value; }
        }

        public string programRunBy
        {
            get { return m_programRunBy; }
            set { m_programRunBy = value; }
        }

        public string dateFileCreated
        {
            get { return m_dateFileCreated; }
            set { m_dateFileCreated = value; }
        }



        // error and count recording
        public ulong numberErrors
        {
            get { return m_numberErrors; }
            set { m_numberErrors = value; }
        }

        public ulong numberWarnings
        {
            get { return m_numberWarnings; }
            set { m_numberWarnings = value; }
        }

        public ulong numberLinesRead
        {
            get { return m_numberLinesRead; }
            set { m_numberLinesRead = value; }
        }


        // current epoch
        public CdateTime currentEpoch
        {
            get { return m_currentEpoch; }
            // A date outside 1980–2079 is stored as invalidTime instead of throwing, so callers
            // must test for that value.
            set
            {
                CdateTime minTime = CdateTime.Jan01_1980;
                CdateTime maxTime = CdateTime.Dec31_2079;

                if (value >= minTime && value <= maxTime)
                {
                    m_currentEpoch = value;
                }
                else
                {
                    m_currentEpoch = CdateTime.invalidTime;
                }
            }
        }

        public string errorMessages
        {
            get { return m_errorMessages; }
        }

        public string warningMessages
        {
            get { return m_warningMessages; }
        }

        /// <summary>
        /// Each call counts as one error, however many lines the text holds.
        /// </summary>
        public void appendToErrorMessages(string errMessage)
        {
            m_errorMessages += errMessage;
            m_numberErrors++;
        }

        /// <summary>
        /// Each call counts as one warning, however many lines the text holds.
        /// </summary>
        public void appendToWarningMessages(string warnMessage)
        {
            m_warningMessages += warnMessage;
            m_numberWarnings++;
        }

        /// <summary>
        /// Attempt to lookup the antenna name.  If not found, return
        /// unknown antenna.
        /// </summary>
        /// <param name="antennaType">Antenna type number
        /// </param>
        /// <returns>
        /// Antenna object.  Name is set to the empty string
        /// if the antenna type is not recognized.
        /// </returns>
        public static Antenna getAntenna(int antennaType)
        {
            // An unrecognized type returns a newly created unknown antenna, never null.
            if (!m_staticsInitialized)
                staticsInit();
            if (m_antennaDict.ContainsKey(antennaType))
            {
                return m_antennaDict[antennaType];
            }
            return Antenna.CreateUnknownAntenna();
        }


        /// <summary>
        /// Attempt to find antenna type that maps to antenna Code
        /// </summary>
        /// <param name="antennaCode">antenna code</param>
        /// <returns>Antenna</returns>
        public static Antenna getAntenna(string antennaCode)
        {
            if (!m_staticsInitialized)
                staticsInit();
            
            // A code maps to a type, which then keys the antenna table. Codes are only mapped for
            // antennas that were added to that table.
            if (m_antennaCodeMap.ContainsKey(antennaCode))
            {
                return m_antennaDict[m_antennaCodeMap[antennaCode]];
            }
            return Antenna.CreateUnknownAntenna();
        }


        /// <summary>
        /// Searches the library order by exact, case-sensitive Name, and the first match wins. When
        /// nothing matches, it returns the type of getAntenna(0), which is the unknown antenna's
        /// type if type 0 was not loaded.
        /// </summary>
        public static int getAntennaID(string Name)
        {
            if (!m_staticsInitialized)
                staticsInit();
            
            foreach(int antennaType in antennaList)
            {
                if (getAntenna(antennaType).Name.Equals(Name))
                    return getAntenna(antennaType).Type;
            }
            return getAntenna(0).Type;
        }

        public static List<int> antennaList
        {
            get
            {
                if (!m_staticsInitialized)
                    staticsInit();
                return m_antennaList;
            }
        }

        /// <summary>
        /// Attempt to lookup the receiver name.  If not found, return unknown receiver.
        /// </summary>
        /// <param name="receiverID">Receiver ID number</param>
        /// <returns>Receiver object.  Name is set to the empty string if the receiver type is not recognized.</returns>
        public static Receiver getReceiver(int receiverID)
        {
            // An ID that isn't in the table falls back to the entry stored under 255; the catch
            // returns that same entry.
            try
            {
                if (!m_staticsInitialized)
                    staticsInit();
                if (m_receiverDict.ContainsKey(receiverID))
                {
                    return m_receiverDict[receiverID];
                }
                return m_receiverDict[255];
            }
            catch (Exception)
            {
                // Return the unknownReceiver just in case.
                return m_receiverDict[255];
            }
        }

        public static List<int> receiverList
        {
            get
            {
                if (!m_staticsInitialized)
                    staticsInit();
                return m_receiverList;
            }
        }
        /// <summary>
        /// Loads both tables once per process, and later calls return at once. The flag is set only
        /// at the end, so an exception partway through leaves it false and the next call tries
        /// again; the ContainsKey checks skip entries already added.
        /// </summary>
        private static void staticsInit()
        {

            // One place to init the antenna and receiver dictionaries.
            if (m_staticsInitialized)
                return;

            // Antenna Library and Receivers Library

                       
            
            // Now Get Antennas from LIBRARY
            
            // Set up antenna types from library (specified in AntNG.INI)
            
            AntennaDllProxy.AntDescriptor_t antDescriptor = new AntennaDllProxy.AntDescriptor_t();
            // Reset the iterator each time we call this
            antDescriptor.DefaultMethod = 0;
            antDescriptor.szDesc = new String(' ', 41);
            antDescriptor.szName = new String(' ', 41);
            antDescriptor.SupportedMethods = new int[10];
            antDescriptor.Type = 0;
            short next = 0;
            // The antenna library is initialized with the configuration folder only when it isn't
            // already. The same condition later decides whether the receiver library is
            // initialized.
            bool isInitd = AntennaDllProxy.ant_IsInitialized();
            if(!isInitd) {
                StringBuilder pathbuf = new StringBuilder(1024);
                pathbuf.Append("C:\\Program Files (x86)\\Common Files\\Brimeto\\Config\\");
                AntennaDllProxy.ant_Initialize(pathbuf);
                AntennaDllProxy.ant_IsInitialized();   
            }
            
            // Walks the library entries, with next as the cursor the library advances, until the
            // call returns nonzero.
            while (true)
            {
                StringBuilder desc = new StringBuilder(512);
                if (AntennaDllProxy.ant_GetNextAntennaEntry(null, ref next, ref antDescriptor) != 0)
                    break;

                // Each descriptor name becomes an Antenna. A type already seen, or one without a
                // RINEX name, is skipped, so the first library entry for each type wins.
                Antenna potential = Antenna.CreateAntennaByName(antDescriptor.szName);
                if (!m_antennaDict.ContainsKey(potential.Type))
                {
                        // We can set up Rinex name from library, use potential.RINEXName

                        if (potential.RINEXName.Length > 0)
                        {
                            m_antennaDict.Add(potential.Type, potential);
                            m_antennaList.Add(potential.Type);

                            // A character code maps to the first type that has it; empty codes get
                            // no mapping.
                            if (!m_antennaCodeMap.ContainsKey(potential.CharCode) && potential.CharCode.Length>0)
                            {
                                m_antennaCodeMap.Add(potential.CharCode, potential.Type);
                            }

                        }
                }

              }
            
            if (!isInitd) {
                StringBuilder pathbuf = new StringBuilder(1024);
                pathbuf.Append("C:\\Program Files (x86)\\Common Files\\Brimeto\\Config\\");
                AntennaDllProxy.rxi_Initialize(pathbuf);   
            }
            
            
            // Set up reciever types from library

            StringBuilder rxName = new StringBuilder(512);
            rxName.Append("");
            AntennaDllProxy.RxInfo_t rxInfo = new AntennaDllProxy.RxInfo_t();
            rxInfo.nRxAlias = 0;
            rxInfo.RxManufacturerId = 0;
            rxInfo.RxOldId = 0;
            rxInfo.RxFlags = 0;
            rxInfo.RxName = new String(' ', 20);
            rxInfo.RxIGSReceiver = new String(' ', 20);
            rxInfo.RxManufacturer = new String(' ', 20);
            rxInfo.RxObsParams = new double[10];
            // Called with an empty name before the walk starts, and its result isn't checked.
            AntennaDllProxy.rxi_GetReceiverEntryByName(rxName, ref rxInfo);
            IntPtr offset = new IntPtr();
            // offset is the cursor for the receiver walk, which goes on while the call returns 0.
            // Receivers are keyed by RxId, and repeated IDs are dropped.
            while(AntennaDllProxy.rxi_GetNextReceiverEntry(ref offset, ref rxInfo, false) == 0) {
                if(!m_receiverDict.ContainsKey((int)rxInfo.RxId)) {
                    Receiver nextRx = new Receiver(rxInfo.RxName, rxInfo.RxManufacturer, rxInfo.RxId);
                    m_receiverDict.Add((int)rxInfo.RxId, nextRx);
                    m_receiverList.Add((int)rxInfo.RxId);
                }
            }
                        
            // Only the receiver list is sorted; the antenna list keeps library order.
            m_receiverList.Sort();

            m_staticsInitialized = true;
        }


        #region Assembly Attribute Accessors

        /// <summary>
        /// Returns the first non-empty title attribute, otherwise the executable's file name
        /// without its extension.
        /// </summary>
        public String AssemblyTitle
        {
            get
            {
                // Get all Title attributes on this assembly
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                // If there is at least one Title attribute
                if (attributes.Length > 0)
                {
                    // Select the first one
                    AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];
                    // If it is not an empty string, return it
                    if (titleAttribute.Title != "")
                        return titleAttribute.Title;
                }
                // If there was no Title attribute, or if the Title attribute was the empty string, return the .exe name
                return System.IO.Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
            }
        }

        public String AssemblyVersion
        {
            get
            {
                // Gives four dotted parts, which initialize splits to build the program name.
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        /// <summary>
        /// Empty when there is no company attribute, which leaves the default agency in place.
        /// </summary>
        public String AssemblyCompany
        {
            get
            {
                // Get all Company attributes on this assembly
                string iname = "";
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                // If there is at least one Company attribute
                if (attributes.Length > 0)
                {
                    // Select the first one
                    AssemblyCompanyAttribute attribute = (AssemblyCompanyAttribute)attributes[0];
                    iname = attribute.Company;
                }
                return iname;
            }
        }
        #endregion

    }
}
