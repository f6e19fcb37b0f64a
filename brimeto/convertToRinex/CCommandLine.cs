using System;
using System.Collections.Generic;

namespace brimeto.convertToRinex
{
    /// <summary>
    /// Splits the process arguments into file names, one parameter file and switch/value pairs.
    /// </summary>
    public class CcommandLine
    {
        //Declarations
        private List<string> m_fileNames = new List<string>();

        /*
         * A dictionary containing the switches and arguments. A Dictionary uses a hash table as its
         * implementation, so an switch is guaranteed to appear only once.
         */
        private Dictionary<string, string> m_switches = new Dictionary<string, string>();

        /// <summary>
        /// Stays empty when no argument starts with '@'. If several do, the last one wins.
        /// </summary>
        private string m_parameterFile = string.Empty;

        private const Char swDash = '-';
        private const Char swAt = '@';
        //Under WIN9X, an '/' sign could be part of a command line filename.
        private const Char swSlash = '/';
        /// <summary>
        /// Only the first character of an argument is tested against these.
        /// </summary>
        private static readonly Char[] switchChars = { swAt, swDash, swSlash };

        public CcommandLine(string[] args) //<-Here comes the parameters
        {
            //Loop through each argument in the array, which is passed to the main function. 
            for (int i = 0; i < args.Length; i++)
            {
                //Get the first letter of the argument.
                string curArg = (args[i][0]).ToString();

                // This indexes the first character, so an empty argument string throws here.
                if (curArg.IndexOfAny(switchChars) != -1) //The curArg contains a -,@ or a /
                {
                    if (curArg.IndexOf(swAt) != -1)  //The curArg contains a @
                    {
                        // Everything after '@' becomes the parameter file. For example, "@job.t01"
                        // gives "job.t01".
                        this.m_parameterFile = args[i].Substring(1);
                    }
                    else
                    {
                        // The switch key is case-sensitive and keeps everything after the first
                        // character. For example, "-rx" gives the key "rx".
                        string switchChar = args[i].Substring(1);  //Here we srip off the - or /

                        if (switchChar.Length > 2)
                            switchChar.Remove(2);

                        // Add throws ArgumentException when the same switch appears twice on the
                        // command line.
                        this.m_switches.Add(switchChar, string.Empty);

                        //Check that the switch is not the last argument, and fetching the
                        //switches argument.

                        if (i + 1 < args.Length)
                        {
                            // The next argument becomes the value only if it does not start with a
                            // switch character. That argument is then skipped by the loop, so it
                            // is not added as a file name.
                            curArg = (args[i + 1][0]).ToString();

                            //Make sure the arguments does not also contain a switch. Lazy evaluation
                            if (curArg.IndexOfAny(switchChars) == -1)
                            {
                                /*
                                 * And the next argument into the hash table. Otherwise the
                                 * switch value stays an empty string
                                 * */
                                this.m_switches[switchChar] = args[i + 1];
                                i++;
                            }
                        } //Endif all other cases
                    }
                }
                else
                {
                    /*
                     * Assume it is a part of the file name. Note, the command line can include several
                     * file names separated with white spaces, and the Ccommand_line object assume these 
                     * all are filenames
                     * */
                    this.m_fileNames.Add(args[i]);

                }
            }
        }
        //This list contains the command line file names, which presumably are the GPS files to convert. 
        public List<string> fileNames
        {
            get
            {
                return m_fileNames;
            }
        }

        /*
         * When the command line has a parameter file included, it has the format
         // t01Convert2 @myFile1.t01
         // so the parameter file here is 
         // "myFile1.t01"
         */ 
        public string parameterFile
        {
            get
            {
                return m_parameterFile;
            }
        }

        /*
         * Checks the hashtable if the literal switch exists
         * 
         * @switch is the switch name without the dash
         *
         */
        public Boolean switchExists(string switchChar)
        {
            // Lookups must use the switch without its leading '-' or '/'.
            if (m_switches.ContainsKey(switchChar)) { return true; }
            return false;
        }

        //Just give me the string part of the switch argument
        public string getSwitchString(string switchChar)
        {
            // Empty is returned both for a missing switch and for a switch given without a value.
            if (m_switches.ContainsKey(switchChar))
            {
                return m_switches[switchChar];
            }
            return string.Empty;
        }
        //Transforms the switch to an integer. Does not check if is a valid integer.
        //If the switch is not found the function returns the value "int32.MinValue"
        //This function should run in an
        // try catch Exception clause
        public int getSwitchInt(string switchChar)
        {
            // An empty value, which happens when a switch has no argument, makes Convert.ToInt32
            // throw FormatException.
            if (m_switches.ContainsKey(switchChar))
            {
                return System.Convert.ToInt32(m_switches[switchChar]);
            }
            // Int32.MinValue is the sentinel for a missing switch, so that value cannot be told
            // apart from a real argument.
            return Int32.MinValue;
        }

        /// <summary>
        /// Parsing uses the current culture, so the decimal separator depends on the machine
        /// locale.
        /// </summary>
        public double getSwitchDouble(string switchChar)
        {
            if (m_switches.ContainsKey(switchChar))
            {
                return System.Convert.ToDouble(m_switches[switchChar]);
            }

            // double.MinValue is the sentinel for a missing switch. An empty value throws
            // FormatException instead.
            return double.MinValue;
        }
    }
}
