/*
 * Reads a text file of name=value lines into typed parameter objects, using a caller-supplied
 * dictionary of Cparameter templates that declares each accepted name, its type and its
 * description. The constructor strips '#' comments and splits each line at the first '='. For each
 * name found among the templates, it copies the template, converts the value text by the
 * template's type and stores the result. Callers then read values through the typed getters, which
 * cast the stored object back to that type. Error messages come from a shared resource manager.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Resources;
using System.Reflection;

namespace brimeto.convertToRinex {
    /// <summary>
    /// Describes one accepted parameter and carries its parsed value; the same class serves as the
    /// template in the caller's dictionary and as the stored result.
    /// </summary>
    public class Cparameter {
        private bool m_required     = false;
        private string m_name       = string.Empty;
        /// <summary>
        /// Until the parser assigns a converted value this is a bare object, so a typed cast on an
        /// unparsed template would throw InvalidCastException.
        /// </summary>
        private Object m_value      = new Object();
        private paramT m_type       = paramT.typeStr;
        private string m_description = string.Empty;

        /// <summary>
        /// The type chooses which conversion the constructor of CparameterFile applies to the value
        /// text and which getter's cast will succeed.
        /// </summary>
        public enum paramT {typeBool, typeInt, typeDbl, typeStr, typeIntVector, typeDblVector};
        public Cparameter(string _parameter, bool _required, paramT _type, string _description) {
            m_name = _parameter;
            m_required = _required;
            m_type = _type;
            m_description = _description;
        }
        /// <summary>
        /// Copies everything but the value, so each parsed parameter starts with a fresh value and
        /// the caller's template is never written to.
        /// </summary>
        public Cparameter(Cparameter _param) { // copy constructor
            m_name = _param.name;
            m_required = _param.required;
            m_type = _param.type;
            m_description = _param.description;
        }

        public string name {
            get { return m_name; }
        }
        public Object value {
            get { return m_value; }
            set { m_value = value; }
        }
        public paramT type {
            get { return m_type; }
        }
        public bool required {
            get { return m_required; }
        }
        public string description {
            get { return m_description; }
        }
    } // end class Cparameter

    public class CparameterFile {
        public const char commentChar = '#';
        /// <summary>
        /// The search finds only the first '=', so a string value may itself contain '='.
        /// </summary>
        public const char delimeterChar = '=';
        /// <summary>
        /// Any mix of these separates vector components, and empty entries are dropped, so "1, 2
        /// 3" splits into three parts.
        /// </summary>
        public static readonly char[] vecDelimeters = new char[] {' ', '\t', ',', ';'};
        /// <summary>
        /// Holds only parameters actually present in the file; names in the file that have no
        /// template are ignored.
        /// </summary>
        private Dictionary<string, Cparameter> m_parameters = new Dictionary<string, Cparameter>();
 
        public CparameterFile(string paramFileName, Dictionary<string, Cparameter> paramDict) {
            // Declared outside the try so the catch can report how far reading got.
            int LineNum = 0;
            try {
                // read lines from file
                using ( StreamReader readFile = new StreamReader(paramFileName)) {
                    string lineBuff;
                    while( (lineBuff = readFile.ReadLine()) != null) { // null is end of file
                        LineNum++;
                        int commentIndex =0;
                        // Comments are cut before the '=' search, so "a = 1 # x=2" yields name "a"
                        // and value "1".
                        if( (commentIndex = lineBuff.IndexOf(commentChar)) != -1) {
                            lineBuff = lineBuff.Remove(commentIndex); // delete the comments
                        }
                        if( (commentIndex = lineBuff.IndexOf(delimeterChar)) != -1) {
                            // Lines without '=', such as blank or comment-only lines, fall through
                            // and are skipped without error.
                            string parameter = lineBuff.Substring(0, commentIndex).Trim();
                            string value     = lineBuff.Substring(commentIndex+1).Trim(); 
                             if(paramDict.ContainsKey(parameter)) {
                                // Because later occurrences are skipped, the first value given for
                                // a name is the one kept.
                                if( m_parameters.ContainsKey(parameter) == false) { // allow duplicate parameter setting (nothing gets added to m_parameter the 2nd+ time it's read in)
                                    Cparameter p = new Cparameter(paramDict[parameter]);
                                    switch(p.type) {
                                        case(Cparameter.paramT.typeBool): {
                                            // Only "YES" in any letter case gives true; any other
                                            // text, including "TRUE" or "1", gives false without
                                            // an error.
                                            value = value.ToUpper();
                                            p.value = value.Equals("YES");
                                            break;
                                        }
                                        case (Cparameter.paramT.typeInt): {
                                            p.value = Convert.ToInt32(value);
                                            break;
                                        }
                                        case (Cparameter.paramT.typeDbl): {
                                            p.value = Convert.ToDouble(value);
                                            break;
                                        }
                                        case (Cparameter.paramT.typeIntVector): {
                                            // Exactly three components are kept: "1 2 3 4" gives
                                            // {1, 2, 3}, while "1 2" throws the parsing error.
                                            int[] newVec = new int[3];
                                            string[] args = value.Split(vecDelimeters, StringSplitOptions.RemoveEmptyEntries);
                                            if(args.Length < 3)
                                                throw new Exception(m_LocRM.GetString("strErrorParameterValueParsing"));

                                            newVec[0] = Convert.ToInt32(args[0]);
                                            newVec[1] = Convert.ToInt32(args[1]);
                                            newVec[2] = Convert.ToInt32(args[2]);

                                            p.value = newVec;
                                            break;
                                        }
                                        case (Cparameter.paramT.typeDblVector): {
                                            // input dbl vector
                                            double[] newVec = new double[3];
                                            string[] args = value.Split(vecDelimeters, StringSplitOptions.RemoveEmptyEntries);
                                            if(args.Length < 3)
                                                throw new Exception(m_LocRM.GetString("strErrorParameterValueParsing"));

                                            newVec[0] = Convert.ToDouble(args[0]);
                                            newVec[1] = Convert.ToDouble(args[1]);
                                            newVec[2] = Convert.ToDouble(args[2]);

                                            p.value = newVec;
                                            break;
                                        }
                                        case (Cparameter.paramT.typeStr) : {
                                            p.value = value;
                                            break;
                                        }
                                    } // switch

                                    // Stored under the template's own name, which is the key the
                                    // getters look up.
                                    m_parameters.Add(p.name, p);
                                }
                            }
                         } 
                    } // while
                } // using readfile scope
            } // try
            catch (Exception e) {
                throw new Exception( m_LocRM.GetString("strErrorProcessing")  + 
                                        paramFileName + m_LocRM.GetString("strErrorNearLineNumber") + LineNum.ToString(), e );
            }
        }

        public Dictionary<string, Cparameter> parameters {
            get { return m_parameters; }
        }
        public bool haveParam(string param) {
            return m_parameters.ContainsKey(param);
        }
        /// <summary>
        /// Returns null for an absent name, whereas each typed getter throws instead.
        /// </summary>
        public Cparameter getParam(string param) {
            if(!m_parameters.ContainsKey(param))
                return null;
            return m_parameters[param];
        }
        /// <summary>
        /// Each typed getter throws when the name is absent, and the cast throws
        /// InvalidCastException if the template's type differs from the getter used.
        /// </summary>
        public Boolean getBool(string param){
            if(!m_parameters.ContainsKey(param))
                throw new Exception("<" + param + m_LocRM.GetString("strErrorNotPresentInDictionary"));
            return (Boolean)m_parameters[param].value;
        }
        public int getInt(string param){
            if(!m_parameters.ContainsKey(param))
                throw new Exception("<" + param + m_LocRM.GetString("strErrorNotPresentInDictionary"));
            return (int)m_parameters[param].value;
        }
        public double getDbl(string param){
            if(!m_parameters.ContainsKey(param))
                throw new Exception("<" + param + m_LocRM.GetString("strErrorNotPresentInDictionary"));
            return (double)m_parameters[param].value;
        }
        public string getStr(string param){
            if(!m_parameters.ContainsKey(param))
                throw new Exception("<" + param + m_LocRM.GetString("strErrorNotPresentInDictionary"));
            return (string)m_parameters[param].value;
        }
        public int[] getIntVector(string param){
            if(!m_parameters.ContainsKey(param))
                throw new Exception("<" + param + m_LocRM.GetString("strErrorNotPresentInDictionary"));
            // Returns the stored array itself, so changes the caller makes to it change the stored
            // value.
            return (int[])m_parameters[param].value;
        }
        public double[] getDblVector(string param){
            if(!m_parameters.ContainsKey(param))
                throw new Exception("<" + param + m_LocRM.GetString("strErrorNotPresentInDictionary"));
             return (double[])m_parameters[param].value;
        }
        
        /// <summary>
        /// Shared by all instances; it looks up localized message texts by key from the named
        /// resource set in the executing assembly, both in the constructor and in the getters.
        /// </summary>
        public static ResourceManager m_LocRM =
            new ResourceManager("brimeto.convertToRinex.convertToRinexProjectStrings", Assembly.GetExecutingAssembly());

        
    } // end class CparameterFile
} // end namespace
