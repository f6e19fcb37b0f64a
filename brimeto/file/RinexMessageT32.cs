using System;
using System.Linq;
using System.IO;
using System.Globalization;
using brimeto.datetime;

// using the CdateTime class
namespace brimeto.file
{
    // It creates a line with the ionosphere message
    public class CgalIonMSG : CsystemMsg
    {

        protected static NumberFormatInfo m_provider = new NumberFormatInfo();
        private ushort m_svPRN = 0;  //satellite prn
        private ushort m_week = 0;   // week number
        private uint m_tow = 0;     // time of week in seconds  
        private double m_ai0 = 0;   // Zeroth order ionospheric correction 
        private double m_ai1 = 0;   // First order ionospheric correction
        private double m_ai2 = 0;   // Second order ionospheric correction, 
        private byte m_sf = 0;      // Ionosphere disturbance flags.

        public CgalIonMSG()
        {
        }
        /// <summary>
        ///  This function loads the contents of a CdatType32_4 into the 
        /// CgalIonMSG message. 
        /// </summary>
        /// <param name="datRecord">an object that has been instanciated as a CdatType32_4</param>
        /// <remarks>
        /// <para>
        /// <u><b>Required to have these variables loaded</b></u> - To be able to write a message
        /// these variables must be loaded from the <paramref name="datRecord"/>.  All the 
        /// variable bellow have to be loaded to successfully create a RINEX record for
        /// the message. 
        /// </para>
        /// <list type="bullet">
        /// <item>
        /// <term><b><i>m_svPRN</i></b> - the svID </term>
        /// </item>
        /// <item><term> <b> <i>m_ai0 to m_ai2</i></b> -  the ionospheric corrections </term>
        /// </item>
        /// </list>
        /// 
        /// </remarks>
        /// 
        public override bool loadRecord(CdatRecord datRecord)
        {

            // The type must match exactly: a subclass of CdatType32_4 is rejected, and the method
            // returns false.
            if (datRecord.GetType().Equals(typeof(CdatType32_4)))
            {
                CdatType32_4 iMsg;
                iMsg = (CdatType32_4)datRecord;
                m_svPRN = iMsg.satelliteID;
                m_week = iMsg.week;
                m_tow = iMsg.tow;

                m_ai0 = iMsg.ai0;
                m_ai1 = iMsg.ai1;
                m_ai2 = iMsg.ai2;
                m_sf = iMsg.sf;

                //ok so far
                return true;
            }

            // Not a type 32_4 record
            return false;
        }
        /// <summary>
        /// To stream the record created from the CdatRecord to a string
        /// </summary>
        /// <returns>
        /// A string containing the ionesphere message is returned.
        /// </returns>
        public override string ToString()
        {
            // Each class uses its own new NumberFormatInfo, which is culture-invariant, so decimal
            // points stay as '.' whatever the machine's locale.
            StringWriter strWriter = new StringWriter(m_provider);
            string numberBlanks = "    ";

            // One-digit PRNs get a leading zero so the PRN always fills its two-character field;
            // PRN 7 becomes "07".
            string svPRN_string = Convert.ToString(m_svPRN);
            if (svPRN_string.Length == 1)
            { // need a 0 before the character
                svPRN_string = "0" + svPRN_string;
            }

            //write ION line of rinex 3.0 document

            //this record starts always with the > character.
            strWriter.Write("{0,1:G}", ">");

            //prints out ION
            strWriter.Write("{0,4:G}", "ION");

            //Since the msg is take from the galileo msg, it automatically
            //contains the E character to specify it is a galileo message
            strWriter.Write("{0,2:G}", "E");

            //write out the prn 
            strWriter.Write("{0,2:G}", svPRN_string);

            //write out the fit flags
            strWriter.Write("{0,5:G}", "IFNV");

            // display the line return
            strWriter.WriteLine();

            // false is passed to CdateTime here, as in most records. The only place that leaves it
            // out is the GPS STO record.
            CdateTime recordTime = new CdateTime(new GPSTime() { gpsWeek = m_week, secondsOfWeek = m_tow }, false);
            YMDHMS recordTimeYMDHMS = recordTime.getYMDHMS();

            // putting the time yyyy mm dd hh mm ss
            strWriter.Write(" {0,7:D4}", recordTimeYMDHMS.year);
            strWriter.Write(" {0,2:D2}", recordTimeYMDHMS.month);
            strWriter.Write(" {0,2:D2}", recordTimeYMDHMS.day);
            strWriter.Write(" {0,2:D2}", recordTimeYMDHMS.hour);
            strWriter.Write(" {0,2:D2}", recordTimeYMDHMS.min);
            strWriter.Write(" {0,2:D2}", (int)recordTimeYMDHMS.sec);

            // Each coefficient is written as a 19-character field with 12 digits after the point.
            // Three fit on the epoch line and four on each line that follows.
            strWriter.Write(brimeto.rinex.CrinexFile.fortranDFormat(m_ai0, 19, 12));
            strWriter.Write(brimeto.rinex.CrinexFile.fortranDFormat(m_ai1, 19, 12));
            strWriter.Write(brimeto.rinex.CrinexFile.fortranDFormat(m_ai2, 19, 12));

            strWriter.WriteLine();

            // The four blanks indent continuation lines so that their numeric fields start at the
            // column the epoch takes on the first line.
            strWriter.Write(numberBlanks);
            // The disturbance flags byte is written as a floating-point field.
            strWriter.Write(brimeto.rinex.CrinexFile.fortranDFormat(m_sf, 19, 12));

            strWriter.WriteLine();

            return strWriter.ToString();
        }
    }
    /// <summary>
    /// Holds the Beidou iono messages
    /// </summary>
    public class CbeidouIonMSG : CsystemMsg
    {
        protected static NumberFormatInfo m_provider = new NumberFormatInfo();
        private ushort m_svPRN = 0;  //satellite prn
        private byte m_source = 0;       // source
        private int m_tx_week;   // transmit week #
        private uint m_tx_tow;   // transmit time of week 

        private double m_alpha0;     // A0 iono
        private double m_alpha1;     // A1 iono
        private double m_alpha2;     // A2 iono
        private double m_alpha3;     // A3 iono
        private double m_beta0;       // Beta0 iono
        private double m_beta1;       // Beta1 iono
        private double m_beta2;       // Beta2 iono
        private double m_beta3;       // Beta3 iono

        //Parameter added for CdatType32_9
        private double m_alpha4;    // alpha4 iono
        private double m_alpha5;    //	alpha5 iono
        private double m_alpha6;    //	alpha6 iono
        private double m_alpha7;    //	alpha7 iono
        private double m_alpha8;    //	alpha8 iono
        private double m_alpha9;    //	alpha9 iono

        private Boolean m_is_BDGIM_model = false;

        /// <summary>
        /// Constructor for CbeidouIonMSG
        /// </summary>
        public CbeidouIonMSG()
        {
        }
        
        //  This function loads the contents of a CdatType32_9, CdatType32_13 or CdatType32_6 into the 
        // CbeidouIonMSG message. 
        // ********************************************************
        public override bool loadRecord(CdatRecord datRecord)
        {
            // Each record type is checked in turn; the first exact match loads its fields and
            // returns.
            if (datRecord.GetType().Equals(typeof(CdatType32_9)))
            {
                // The BDGIM flag picks the nine-coefficient layout in ToString. Every loader sets
                // it, so the most recently loaded record type decides the layout.
                m_is_BDGIM_model = true;
                CdatType32_9 iMsg;
                iMsg = (CdatType32_9)datRecord;

                m_svPRN = iMsg.svPRN;
                m_source = iMsg.source;
                m_tx_week = iMsg.tx_wn;
                m_tx_tow = iMsg.tx_tow;

                //Iono parameters
                m_alpha1 = iMsg.alpha1;
                m_alpha2 = iMsg.alpha2;
                m_alpha3 = iMsg.alpha3;
                m_alpha4 = iMsg.alpha4;
                m_alpha5 = iMsg.alpha5;
                m_alpha6 = iMsg.alpha6;
                m_alpha7 = iMsg.alpha7;
                m_alpha8 = iMsg.alpha8;
                m_alpha9 = iMsg.alpha9;
                
                return true;
            }

            // CdatType32_13 and CdatType32_6 both clear the BDGIM flag, so a message reused after
            // a CdatType32_9 record goes back to the eight-coefficient layout.
            if (datRecord.GetType().Equals(typeof(CdatType32_13)))
            {
                m_is_BDGIM_model = false;
                CdatType32_13 iMsg;
                iMsg = (CdatType32_13)datRecord;
                m_svPRN = iMsg.svPRN;
                m_source = iMsg.source;
                m_tx_week = iMsg.tx_wn;
                m_tx_tow = iMsg.tx_tow;

                //Iono parameters
                m_alpha0 = iMsg.alpha0;
                m_alpha1 = iMsg.alpha1;
                m_alpha2 = iMsg.alpha2;
                m_alpha3 = iMsg.alpha3;
                m_beta0 = iMsg.beta0;
                m_beta1 = iMsg.beta1;
                m_beta2 = iMsg.beta2;
                m_beta3 = iMsg.beta3;
                return true;
            }

            // CdatType32_6 carries no transmit week or time, so the epoch comes from whatever
            // m_tx_week and m_tx_tow already hold, which is 0 on a fresh object.
            if (datRecord.GetType().Equals(typeof(CdatType32_6)))
            {
                m_is_BDGIM_model = false;
                CdatType32_6 iMsg;
                iMsg = (CdatType32_6)datRecord;
                m_svPRN = iMsg.svPRN;
                m_source = iMsg.source;

                //Iono parameters
                m_alpha0 = iMsg.alpha0;
                m_alpha1 = iMsg.alpha1;
                m_alpha2 = iMsg.alpha2;
                m_alpha3 = iMsg.alpha3;
                m_beta0 = iMsg.beta0;
                m_beta1 = iMsg.beta1;
                m_beta2 = iMsg.beta2;
                m_beta3 = iMsg.beta3;
                return true;
            }
            // Not a type 32_x record
            return false;
        }
        /// <summary>
        /// Writes out the Beidou message to a string and returns that.
        /// </summary>
        /// <returns>String of rinex 3.01 format for the Beidou message.</returns>
        public override string ToString()
        {
            StringWriter strWriter = new StringWriter(m_provider);
            
            string numberBlanks = "    ";
            string svPRN_string = Convert.ToString(m_svPRN);
            if (svPRN_string.Length == 1)
            { // need a 0 before the character
                svPRN_string = "0" + svPRN_string;
            }

            // The klobuchar-style block writes alpha0 to alpha3, beta0 to beta3, then a 0.0
            // filler. The BDGIM block writes alpha1 to alpha9 over three lines.
            if (!m_is_BDGIM_model)
            {   //write ION line of rinex 3.0 document

                //this record starts always with the > character.
                strWriter.Write("{0,1:G}", ">");

                //prints out ION
                strWriter.Write("{0,4:G}", "ION");

                //Since the msg is taken from the beidou msg, it automatically
                //contains the C character to specify it is a beidou message
                strWriter.Write("{0,2:G}", "C");

                //write out the prn 
                strWriter.Write("{0,2:G}", svPRN_string);

                //write out the fit flags
                strWriter.Write("{0,5:G}", "D1D2");

                // display the line return
                strWriter.WriteLine();


                CdateTime recordTime = new CdateTime(new GPSTime() { gpsWeek = m_tx_week, secondsOfWeek = m_tx_tow }, false);
                YMDHMS recordTimeYMDHMS = recordTime.getYMDHMS();

                // putting the time yyyy mm dd hh mm ss
                strWriter.Write(" {0,7:D4}", recordTimeYMDHMS.year);
                strWriter.Write(" {0,2:D2}", recordTimeYMDHMS.month);
                strWriter.Write(" {0,2:D2}", recordTimeYMDHMS.day);
                strWriter.Write(" {0,2:D2}", recordTimeYMDHMS.hour);
                strWriter.Write(" {0,2:D2}", recordTimeYMDHMS.min);
                strWriter.Write(" {0,2:D2}", (int)recordTimeYMDHMS.sec);

                strWriter.Write(brimeto.rinex.CrinexFile.fortranDFormat(m_alpha0, 19, 12));
                strWriter.Write(brimeto.rinex.CrinexFile.fortranDFormat(m_alpha1, 19, 12));
                strWriter.Write(brimeto.rinex.CrinexFile.fortranDFormat(m_alpha2, 19, 12));

                strWriter.WriteLine();

                strWriter.Write(numberBlanks);
                strWriter.Write("{0}{1}{2}{3}", brimeto.rinex.CrinexFile.fortranDFormat(m_alpha3, 19, 12),
                    brimeto.rinex.CrinexFile.fortranDFormat(m_beta0, 19, 12),
                    brimeto.rinex.CrinexFile.fortranDFormat(m_beta1, 19, 12),
                    brimeto.rinex.CrinexFile.fortranDFormat(m_beta2, 19, 12));
                strWriter.WriteLine();

                strWriter.Write(numberBlanks);

                strWriter.Write("{0}{1}", brimeto.rinex.CrinexFile.fortranDFormat(m_beta3, 19, 12),
                    brimeto.rinex.CrinexFile.fortranDFormat(0.0, 19, 12));
                strWriter.WriteLine();

            }
            else
            {   // BDGIM format
                //write ION line of rinex 3.0 document

                //this record starts always with the > character.
                strWriter.Write("{0,1:G}", ">");

                //prints out ION
                strWriter.Write("{0,4:G}", "ION");

                //Since the msg is taken from the beidou msg, it automatically
                //contains the C character to specify it is a beidou message
                strWriter.Write("{0,2:G}", "C");

                //write out the prn 
                strWriter.Write("{0,2:G}", svPRN_string);

                //write out the fit flags
                strWriter.Write("{0,5:G}", "CNVX");

                // display the line return
                strWriter.WriteLine();


                CdateTime recordTime = new CdateTime(new GPSTime() { gpsWeek = m_tx_week, secondsOfWeek = m_tx_tow }, false);
                YMDHMS recordTimeYMDHMS = recordTime.getYMDHMS();

                // putting the time yyyy mm dd hh mm ss
                strWriter.Write(" {0,7:D4}", recordTimeYMDHMS.year);
                strWriter.Write(" {0,2:D2}", recordTimeYMDHMS.month);
                strWriter.Write(" {0,2:D2}", recordTimeYMDHMS.day);
                strWriter.Write(" {0,2:D2}", recordTimeYMDHMS.hour);
                strWriter.Write(" {0,2:D2}", recordTimeYMDHMS.min);
                strWriter.Write(" {0,2:D2}", (int)recordTimeYMDHMS.sec);
                // Alpha1 - Alpha3
                strWriter.Write(brimeto.rinex.CrinexFile.fortranDFormat(m_alpha1, 19, 12));
                strWriter.Write(brimeto.rinex.CrinexFile.fortranDFormat(m_alpha2, 19, 12));
                strWriter.Write(brimeto.rinex.CrinexFile.fortranDFormat(m_alpha3, 19, 12));
                strWriter.WriteLine();
                
                // Alpha4- Alpha7
                strWriter.Write(numberBlanks);
                strWriter.Write("{0}{1}{2}{3}", 
                    brimeto.rinex.CrinexFile.fortranDFormat(m_alpha4, 19, 12),
                    brimeto.rinex.CrinexFile.fortranDFormat(m_alpha5, 19, 12),
                    brimeto.rinex.CrinexFile.fortranDFormat(m_alpha6, 19, 12),
                    brimeto.rinex.CrinexFile.fortranDFormat(m_alpha7, 19, 12));
                
                strWriter.WriteLine();
                // Alpha8 - Alpha9
                strWriter.Write(numberBlanks);
                strWriter.Write("{0}{1}",
                    brimeto.rinex.CrinexFile.fortranDFormat(m_alpha8, 19, 12),
                    brimeto.rinex.CrinexFile.fortranDFormat(m_alpha9, 19, 12));
                strWriter.WriteLine();
            }
            
            return strWriter.ToString();


        }
    }
    /// <summary>
    /// The QZSS ION message for tunning.
    /// </summary>
    public class CqzssIonMSG : CsystemMsg
    {
        protected static NumberFormatInfo m_provider = new NumberFormatInfo();
        private int m_svPRN = 0;  //satellite prn
        private int m_tx_week;   // transmit week #
        private uint m_tx_tow;   // transmit time of week 
        private ushort m_source = 0;       // source

        private double m_alpha0;     // A0 iono
        private double m_alpha1;     // A1 iono
        private double m_alpha2;     // A2 iono
        private double m_alpha3;     // A3 iono
        private double m_beta0;       // Beta0 iono
        private double m_beta1;       // Beta1 iono
        private double m_beta2;       // Beta2 iono
        private double m_beta3;       // Beta3 iono

        /// <summary>
        /// Constructor for CqzssIonMSG
        /// </summary>
        public CqzssIonMSG()
        {
        }

        //  This function loads the contents of a CdatType32_12 or CdatType32_5 into the 
        // CqzssIonMSG message. 
        // ********************************************************
        public override bool loadRecord(CdatRecord datRecord)
        {

            if (datRecord.GetType().Equals(typeof(CdatType32_12)))
            {
                CdatType32_12 iMsg;
                iMsg = (CdatType32_12)datRecord;

                if (iMsg.svPRN != 0)
                {
                    // CdatType32_12 PRNs are shifted down by 192 so that the J PRN field holds a
                    // small number. A PRN of 0 is left unshifted and stays 0, and ToString then
                    // writes a blank PRN.
                    m_svPRN = iMsg.svPRN - 192;
                }

                //Iono parameters
                m_alpha0 = iMsg.alpha0;
                m_alpha1 = iMsg.alpha1;
                m_alpha2 = iMsg.alpha2;
                m_alpha3 = iMsg.alpha3;
                m_beta0 = iMsg.beta0;
                m_beta1 = iMsg.beta1;
                m_beta2 = iMsg.beta2;
                m_beta3 = iMsg.beta3;
                m_tx_week = iMsg.tx_wn;
                m_tx_tow = iMsg.tx_tow;
                m_source = iMsg.source;
                
                return true;
            }
            
            // CdatType32_5 leaves the PRN, week, time of week and source at their previous values,
            // or 0 on a fresh object. That means a source of 0, which is written as LNAV, and an
            // epoch built from week 0.
            if (datRecord.GetType().Equals(typeof(CdatType32_5)))
            {
                CdatType32_5 iMsg;
                iMsg = (CdatType32_5)datRecord;

                //Iono parameters
                m_alpha0 = iMsg.alpha0;
                m_alpha1 = iMsg.alpha1;
                m_alpha2 = iMsg.alpha2;
                m_alpha3 = iMsg.alpha3;
                m_beta0 = iMsg.beta0;
                m_beta1 = iMsg.beta1;
                m_beta2 = iMsg.beta2;
                m_beta3 = iMsg.beta3;

                return true;
            }

            // Not a type 32_12 or 32_5 record
            return false;
        }
        /// <summary>
        /// Writes out the QZSS message to a string and returns that.
        /// </summary>
        /// <returns>String of rinex 3.01 format for the QZSS message.</returns>
        public override string ToString()
        {
            StringWriter strWriter = new StringWriter(m_provider);
            
            string numberBlanks = "    ";
            // A PRN of 0 is written as two blanks rather than "00".
            string svPRN_string = "  ";
            if(m_svPRN != 0)
            {
                svPRN_string = Convert.ToString(m_svPRN);
                if(svPRN_string.Length == 1)
                { 
                // need a 0 before the character
                svPRN_string = "0" + svPRN_string;
                }
            }

            //write ION line of rinex 3.0 document

            //this record starts always with the > character.
            strWriter.Write("{0,1:G}", ">");

            //prints out ION
            strWriter.Write("{0,4:G}", "ION");

            //Since the msg is take from the qzss msg, it automatically
            //contains the J character to specify it is a qzss message
            strWriter.Write("{0,2:G}", "J");

            //write out the prn 
            strWriter.Write("{0,2:G}", svPRN_string);

            //write out the fit flags
            if(m_source == 0 || m_source == 1)
            {
                strWriter.Write("{0,5:G}", "LNAV");
            }
            else
            {
                strWriter.Write("{0,5:G}", "CNVX");
            }

            // display the line return
            strWriter.WriteLine();


            CdateTime recordTime = new CdateTime(new GPSTime() { gpsWeek = m_tx_week, secondsOfWeek = m_tx_tow }, false);
            YMDHMS recordTimeYMDHMS = recordTime.getYMDHMS();

            // putting the time yyyy mm dd hh mm ss
            strWriter.Write(" {0,7:D4}", recordTimeYMDHMS.year);
            strWriter.Write(" {0,2:D2}", recordTimeYMDHMS.month);
            strWriter.Write(" {0,2:D2}", recordTimeYMDHMS.day);
            strWriter.Write(" {0,2:D2}", recordTimeYMDHMS.hour);
            strWriter.Write(" {0,2:D2}", recordTimeYMDHMS.min);
            strWriter.Write(" {0,2:D2}", (int)recordTimeYMDHMS.sec);

            strWriter.Write(brimeto.rinex.CrinexFile.fortranDFormat(m_alpha0, 19, 12));
            strWriter.Write(brimeto.rinex.CrinexFile.fortranDFormat(m_alpha1, 19, 12));
            strWriter.Write(brimeto.rinex.CrinexFile.fortranDFormat(m_alpha2, 19, 12));

            strWriter.WriteLine();

            strWriter.Write(numberBlanks);
            strWriter.Write("{0}{1}{2}{3}", brimeto.rinex.CrinexFile.fortranDFormat(m_alpha3, 19, 12),
                brimeto.rinex.CrinexFile.fortranDFormat(m_beta0, 19, 12),
                brimeto.rinex.CrinexFile.fortranDFormat(m_beta1, 19, 12),
                brimeto.rinex.CrinexFile.fortranDFormat(m_beta2, 19, 12));
            strWriter.WriteLine();

            strWriter.Write(numberBlanks);

            strWriter.Write("{0}{1}", brimeto.rinex.CrinexFile.fortranDFormat(m_beta3, 19, 12),
                brimeto.rinex.CrinexFile.fortranDFormat(1.0, 19, 12));
            strWriter.WriteLine();

            return strWriter.ToString();
        }
    }

    public class CirnssIonMSG : CsystemMsg
    {
        protected static NumberFormatInfo m_provider = new NumberFormatInfo();
        private uint m_tx_tow;   // transmit time of week 
        private ushort m_tx_week;   // transmit week #
        private double m_alpha0;     // A0 iono
        private double m_alpha1;     // A1 iono
        private double m_alpha2;     // A2 iono
        private double m_alpha3;     // A3 iono
        private double m_beta0;       // Beta0 iono
        private double m_beta1;       // Beta1 iono
        private double m_beta2;       // Beta2 iono
        private double m_beta3;       // Beta3 iono

        /// <summary>
        /// Constructor for CirnssIonMSG
        /// </summary>
        public CirnssIonMSG()
        {
        }

        //  This function loads the contents of a CdatType32_7 into the 
        // CirnssIonMSG message. 
        // ********************************************************
        public override bool loadRecord(CdatRecord datRecord)
        {
            if (datRecord.GetType().Equals(typeof(CdatType32_7)))
            {
                CdatType32_7 iMsg;
                iMsg = (CdatType32_7)datRecord;

                m_tx_tow = iMsg.tx_tow;
                m_tx_week = iMsg.tx_wn;

                //Iono parameters
                m_alpha0 = iMsg.alpha0;
                m_alpha1 = iMsg.alpha1;
                m_alpha2 = iMsg.alpha2;
                m_alpha3 = iMsg.alpha3;
                m_beta0 = iMsg.beta0;
                m_beta1 = iMsg.beta1;
                m_beta2 = iMsg.beta2;
                m_beta3 = iMsg.beta3;

                return true;
            }

            // Not a type 32_7 record
            return false;
        }
        /// <summary>
        /// Writes out the IRNSS message to a string and returns that.
        /// </summary>
        /// <returns>String of rinex 3.01 format for the IRNSS message.</returns>
        public override string ToString()
        {
            StringWriter strWriter = new StringWriter(m_provider);

            string numberBlanks = "    ";
            
            //write ION line of rinex 3.0 document

            //this record starts always with the > character.
            strWriter.Write("{0,1:G}", ">");

            //prints out ION
            strWriter.Write("{0,4:G}", "ION");

            //Since the msg is take from the irnss msg, it automatically
            //contains the I character to specify it is an irnss message
            strWriter.Write("{0,2:G}", "I");

            //write out the prn 
            strWriter.Write("{0,2:G}", " ");

            //write out the fit flags
            strWriter.Write("{0,5:G}", "LNAV");

            // display the line return
            strWriter.WriteLine();


            CdateTime recordTime = new CdateTime(new GPSTime() { gpsWeek = m_tx_week, secondsOfWeek = m_tx_tow }, false);
            YMDHMS recordTimeYMDHMS = recordTime.getYMDHMS();

            // putting the time yyyy mm dd hh mm ss
            strWriter.Write(numberBlanks);
            strWriter.Write("{0,4:D4}", recordTimeYMDHMS.year);
            strWriter.Write(" {0,2:D2}", recordTimeYMDHMS.month);
            strWriter.Write(" {0,2:D2}", recordTimeYMDHMS.day);
            strWriter.Write(" {0,2:D2}", recordTimeYMDHMS.hour);
            strWriter.Write(" {0,2:D2}", recordTimeYMDHMS.min);
            strWriter.Write(" {0,2:D2}", (int)recordTimeYMDHMS.sec);

            strWriter.Write(brimeto.rinex.CrinexFile.fortranDFormat(m_alpha0, 19, 12));
            strWriter.Write(brimeto.rinex.CrinexFile.fortranDFormat(m_alpha1, 19, 12));
            strWriter.Write(brimeto.rinex.CrinexFile.fortranDFormat(m_alpha2, 19, 12));

            strWriter.WriteLine();

            strWriter.Write(numberBlanks);
            strWriter.Write("{0}{1}{2}{3}", brimeto.rinex.CrinexFile.fortranDFormat(m_alpha3, 19, 12),
                brimeto.rinex.CrinexFile.fortranDFormat(m_beta0, 19, 12),
                brimeto.rinex.CrinexFile.fortranDFormat(m_beta1, 19, 12),
                brimeto.rinex.CrinexFile.fortranDFormat(m_beta2, 19, 12));
            strWriter.WriteLine();

            strWriter.Write(numberBlanks);

            // A 0.0 filler follows beta3, matching the BeiDou layout.
            strWriter.Write("{0}{1}", brimeto.rinex.CrinexFile.fortranDFormat(m_beta3, 19, 12),
                brimeto.rinex.CrinexFile.fortranDFormat(0.0, 19, 12));
            strWriter.WriteLine();

            return strWriter.ToString();
        }
    }

    /// <summary>
    /// This class is used to store GPS STO message.
    /// </summary>
    public class CgpsStoMSG : CsystemMsg
    {
        protected static NumberFormatInfo m_provider = new NumberFormatInfo();
        private ushort m_svPRN = 0;       // svPRN
        private byte m_source = 0;       // source
        private double m_a0;   //  Truncated GPS-UTC polynomial term 0
        private double m_a1;    //Truncated GPS-UTC polynomial term 1 
        private double m_a2;    //Truncated GPS-UTC polynomial term 2   
        private int m_ref_U8week; // week of ref time, week # [U8]
        private int m_ref_time; // reference time [s]  
        private double m_tx_tm; // transmission time

        /// <summary>
        /// Constructor for CgpsStoMSG
        /// </summary>
        public CgpsStoMSG()
        {
        }
        
        //  This function loads the contents of a CdatType32_11 or CdatType15 into the 
        //   CGpsStoMSG message. 
        // ********************************************************
        public override bool loadRecord(CdatRecord datRecord)
        {

            // CdatType32_11 supplies the PRN, source and a2. CdatType15 leaves those at their
            // previous values, which means LNAV and a2 = 0 on a fresh object.
            if (datRecord.GetType().Equals(typeof(CdatType32_11)))
            {
                CdatType32_11 iMsg;
                iMsg = (CdatType32_11)datRecord;

                m_svPRN = iMsg.svPRN;
                m_source = iMsg.source;

                m_a0 = iMsg.a0;
                m_a1 = iMsg.a1;
                m_a2 = iMsg.a2;
                // Convert.ToInt32 throws OverflowException if the value does not fit in an int.
                m_ref_time = Convert.ToInt32(iMsg.tsub0T);
                m_ref_U8week = Convert.ToInt32(iMsg.weeknsubT);
                m_tx_tm = iMsg.ionoReportTime;

                return true;
            }
            if (datRecord.GetType().Equals(typeof(CdatType15)))
            {
                CdatType15 iMsg;
                iMsg = (CdatType15)datRecord;

                m_a0 = iMsg.a0;
                m_a1 = iMsg.a1;
                m_ref_time = Convert.ToInt32(iMsg.tsub0T);
                m_ref_U8week = Convert.ToInt32(iMsg.weeknsubT);
                m_tx_tm = iMsg.ionoReportTime;
                return true;
            }
            

            // Not a type 32_11 or 15 record
            return false;
        }
        /// <summary>
        /// Writes out the GPS STO message to a string and returns that.
        /// </summary>
        /// <returns>String of rinex 3.01 format for the GPS STO message.</returns>
        public override string ToString()
        {
            StringWriter strWriter = new StringWriter(m_provider);
            string numberBlanks = "    ";

            // With LNAV this single space stays the PRN text, and "{0,2:G}" pads it to two spaces.
            string svPRN_string = " ";
            string constellation = "";

            // Sources 0 and 1 are written as LNAV with a blank PRN field. Every other source value
            // is written as CNVX with a zero-padded PRN.
            if (m_source == 0 || m_source == 1)
            {    // LNAV
                constellation = "LNAV";
            }
            else
            {  //(m_source == 2 || m_source == 3)
                // CNVX
                constellation = "CNVX";
                svPRN_string = Convert.ToString(m_svPRN);
                if (svPRN_string.Length == 1)
                {
                    // need a 0 before the character
                    svPRN_string = "0" + svPRN_string;
                }
            }

            //write STO line of rinex 3.0 document

            //this record starts always with the > character.
            strWriter.Write("{0,1:G}", ">");

            //prints out STO
            strWriter.Write("{0,4:G}", "STO");

            //Since the msg is take from the gps msg, it automatically
            //contains the G character to specify it is a gps message
            strWriter.Write("{0,2:G}", "G");
            
            //write out the prn 
            strWriter.Write("{0,2:G}", svPRN_string);

            //write out the fit flags
            strWriter.Write("{0,5:G}", constellation);

            // display the line return
            strWriter.WriteLine();

            // Splits the transmission time into whole weeks since the GPS epoch; 604800 is the
            // number of seconds in one week. Example: m_tx_tm = 1,300,000,000 gives ck = 2149.
            int ck = (int)(m_tx_tm/604800);
            // The reference week is carried only modulo 256, so the transmission week is reduced
            // the same way before the two are compared. Example: 2149 % 256 = 101.
            int msgweek = ck % 256;
            int adjFullWeek = 0;
            // When the reduced transmission week lies within one week of the reduced reference
            // week, the full reference week is rebuilt from the transmission week's 256-week
            // block. Example: ck = 2149, msgweek = 101, m_ref_U8week = 102 gives 2149 - 101 + 102
            // = 2150.
            if (Math.Abs(msgweek - m_ref_U8week) <= 1)
            {
                ck -= msgweek;
                adjFullWeek = ck + m_ref_U8week;
            }else
            {
                // When the two weeks differ by more than one, the reference week is taken as the
                // nearest week to the transmission week with the same value modulo 256. A value
                // reaching across a 256-week boundary (for example msgweek 255 and reference
                // week 0) also lands here.
                int weekDiff = m_ref_U8week - msgweek;
                if (weekDiff > 128) weekDiff -= 256;
                if (weekDiff < -128) weekDiff += 256;
                adjFullWeek = ck + weekDiff;
            }
            // This is the only epoch built with the single-argument CdateTime constructor; every
            // other record passes false as a second argument.
            CdateTime recordTime = new CdateTime(new GPSTime() { gpsWeek = adjFullWeek, secondsOfWeek = m_ref_time });
            YMDHMS recordTimeYMDHMS = recordTime.getYMDHMS();


            // putting the time yyyy mm dd hh mm ss
            strWriter.Write(" {0,7:D4}", recordTimeYMDHMS.year);
            strWriter.Write(" {0,2:D2}", recordTimeYMDHMS.month);
            strWriter.Write(" {0,2:D2}", recordTimeYMDHMS.day);
            strWriter.Write(" {0,2:D2}", recordTimeYMDHMS.hour);
            strWriter.Write(" {0,2:D2}", recordTimeYMDHMS.min);
            strWriter.Write(" {0,2:D2}", (int)recordTimeYMDHMS.sec);
            // The label fields are left-justified to 18 characters and each is preceded by a
            // space, so each takes 19 columns, the same as a numeric field.
            strWriter.Write(" {0,-18:G}", "GPUT");
            strWriter.Write(" {0,-18:G}", " ");
            strWriter.Write(" {0,-18:G}", "UTC(USNO)");
            strWriter.WriteLine();

            strWriter.Write(numberBlanks);

            // Second of week of the transmission time, rounded by Convert.ToInt32. Example:
            // 1,300,000,000 % 604800 = 212800.
            int stow = (Convert.ToInt32(m_tx_tm%604800));
            // The data line holds four 19-wide fields: transmission second of week, then a0, a1
            // and a2. When the record came from CdatType15, m_a2 is never loaded and is written as
            // 0.
            strWriter.Write("{0}{1}{2}{3}", brimeto.rinex.CrinexFile.fortranDFormat(stow, 19, 12), brimeto.rinex.CrinexFile.fortranDFormat(m_a0, 19, 12),
               brimeto.rinex.CrinexFile.fortranDFormat(m_a1, 19, 12),
             brimeto.rinex.CrinexFile.fortranDFormat(m_a2, 19, 12));
            strWriter.WriteLine();

            return strWriter.ToString();

            
        }
    }


    /// <summary>
    /// This class is used to store Galileo STO message.
    /// </summary>
    public class CgalStoMSG : CsystemMsg
    {
        protected static NumberFormatInfo m_provider = new NumberFormatInfo();
        private ushort m_svPRN = 0;       // svPRN, decimal number from 1-37 for Galileo
        private uint m_GST_UTC_ref_time = 0;   // Reference time of week for GST UTC data [SGenRefTime_T U32]
        private ushort m_GST_UTC_ref_week = 0;   //  Week of reference time for GST UTC data [SGenRefWeek_T U16]  
        private uint m_GST_GPS_ref_time = 0;   // Reference time of week for GST GPS data [SGenRefTime_T U32] 
        private ushort m_GST_GPS_ref_week = 0; // Week of reference time for GST GPS data [SGenRefWeek_T U16]
        private double m_a0;   //  correction terms
        private double m_a1;    //correction terms 
        private double m_a2;
        private double m_a0g;   //  correction terms
        private double m_a1g;    //correction terms 
        private double m_a2g;    //correction terms   
        private uint m_tm_tow;
        private ushort m_tm_week;

        /// <summary>
        /// Constructor for CgalStoMSG
        /// </summary>
        public CgalStoMSG()
        {
        }
        
        //  This function loads the contents of a CdatType32_4  into the 
        //   CGalStoMSG message. 
        // ********************************************************
        public override bool loadRecord(CdatRecord datRecord)
        {

            // The Galileo STO message is loaded from the same record type as the Galileo ION
            // message. The two readers take different fields from it.
            if (datRecord.GetType().Equals(typeof(CdatType32_4)))
            {
                CdatType32_4 iMsg;
                iMsg = (CdatType32_4)datRecord;

                m_svPRN = iMsg.satelliteID;
                m_GST_UTC_ref_time = iMsg.tot;
                m_GST_UTC_ref_week = iMsg.wnot;
                m_GST_GPS_ref_time = iMsg.t0g;
                m_GST_GPS_ref_week = iMsg.wn0g;
                m_a0 = iMsg.a0;
                m_a1 = iMsg.a1;
                m_tm_tow = iMsg.tow;
                m_tm_week = iMsg.week;
                m_a0g = iMsg.a0g;
                m_a1g = iMsg.a1g;
                
                //ok so far
                return true;
            }

            // Not a type 32_4 record
            return false;
        }
        /// <summary>
        /// Writes out the Galileo STO message to a string and returns that.
        /// </summary>
        /// <returns>String of rinex 3.01 format for the Galileo STO message.</returns>
        public override string ToString()
        {
            StringWriter strWriter = new StringWriter(m_provider);

            string numberBlanks = "    ";

            string svPRN_string = Convert.ToString(m_svPRN);
            if (svPRN_string.Length == 1)
            { // need a 0 before the character
                svPRN_string = "0" + svPRN_string;
            }

            //write STO line of rinex 3.0 document

            //this record starts always with the > character.
            strWriter.Write("{0,1:G}", ">");

            //prints out STO
            strWriter.Write("{0,4:G}", "STO");

            //Since the msg is take from the galileo msg, it automatically
            //contains the E character to specify it is a galileo message
            strWriter.Write("{0,2:G}", "E");
             
            //write out the prn 
            strWriter.Write("{0,2:G}", svPRN_string);

            //write out the fit flags
            strWriter.Write("{0,5:G}", "IFNV");

            // display the line return
            strWriter.WriteLine();

            CdateTime recordTime = new CdateTime(new GPSTime() { gpsWeek = m_GST_UTC_ref_week, secondsOfWeek = m_GST_UTC_ref_time }, false);
            YMDHMS recordTimeYMDHMS = recordTime.getYMDHMS();


            // putting the time yyyy mm dd hh mm ss
            strWriter.Write(" {0,7:D4}", recordTimeYMDHMS.year);
            strWriter.Write(" {0,2:D2}", recordTimeYMDHMS.month);
            strWriter.Write(" {0,2:D2}", recordTimeYMDHMS.day);
            strWriter.Write(" {0,2:D2}", recordTimeYMDHMS.hour);
            strWriter.Write(" {0,2:D2}", recordTimeYMDHMS.min);
            strWriter.Write(" {0,2:D2}", (int)recordTimeYMDHMS.sec);
            // GAUT is padded to 19 characters while the other STO labels use 18, so everything
            // after it on this line sits one column further right.
            strWriter.Write(" {0,-19:G}", "GAUT");
            strWriter.Write(" {0,-18:G}", " ");
            strWriter.Write(" {0,-18:G}", "UTCGAL");
            strWriter.WriteLine();

            strWriter.Write(numberBlanks);

            // AdjustWeekNumberTOW is expected to place the transmission time next to the reference
            // time. Only the seconds of week of its result are written; the week it produces is
            // dropped.
            GPSTime tx_time = new GPSTime();
            AdjustWeekNumberTOW(m_tm_tow, m_tm_week, m_GST_UTC_ref_time, ref tx_time);
            double ct = tx_time.secondsOfWeek;
            strWriter.Write("{0}", brimeto.rinex.CrinexFile.fortranDFormat(ct, 19, 12));
            // m_a2 is never set in loadRecord, so this field is always 0.
            strWriter.Write("{0}{1}{2}", brimeto.rinex.CrinexFile.fortranDFormat(m_a0, 19, 12),
               brimeto.rinex.CrinexFile.fortranDFormat(m_a1, 19, 12),
             brimeto.rinex.CrinexFile.fortranDFormat(m_a2, 19, 12));
            strWriter.WriteLine();

            //new record
            //this record starts always with the > character.
            strWriter.Write("{0,1:G}", ">");

            //prints out STO
            strWriter.Write("{0,4:G}", "STO");

            //Since the msg is take from the galileo msg, it automatically
            //contains the E character to specify it is a galileo message
            strWriter.Write("{0,2:G}", "E");

            //write out the prn 
            strWriter.Write("{0,2:G}", svPRN_string);

            //write out the fit flags
            strWriter.Write("{0,5:G}", "IFNV");

            // display the line return
            strWriter.WriteLine();

            // The second record uses the GST-GPS reference week and time instead of the GST-UTC
            // pair.
            recordTime = new CdateTime(new GPSTime() { gpsWeek = m_GST_GPS_ref_week, secondsOfWeek = m_GST_GPS_ref_time }, false);
            recordTimeYMDHMS = recordTime.getYMDHMS();

            // putting the time yyyy mm dd hh mm ss
            strWriter.Write(" {0,7:D4}", recordTimeYMDHMS.year);
            strWriter.Write(" {0,2:D2}", recordTimeYMDHMS.month);
            strWriter.Write(" {0,2:D2}", recordTimeYMDHMS.day);
            strWriter.Write(" {0,2:D2}", recordTimeYMDHMS.hour);
            strWriter.Write(" {0,2:D2}", recordTimeYMDHMS.min);
            strWriter.Write(" {0,2:D2}", (int)recordTimeYMDHMS.sec);
            strWriter.Write(" {0,-19:G}", "GAGP");
            strWriter.Write(" {0,-18:G}", " ");
            strWriter.WriteLine();

            strWriter.Write(numberBlanks);

            GPSTime tx_time_GPSZ = new GPSTime();
            AdjustWeekNumberTOW(m_tm_tow, m_tm_week, m_GST_GPS_ref_time, ref tx_time_GPSZ);
            ct = tx_time_GPSZ.secondsOfWeek;
            strWriter.Write("{0}", brimeto.rinex.CrinexFile.fortranDFormat(ct, 19, 12));
            // m_a2g is never loaded, so the third coefficient is always 0.
            strWriter.Write("{0}{1}{2}", brimeto.rinex.CrinexFile.fortranDFormat(m_a0g, 19, 12),
               brimeto.rinex.CrinexFile.fortranDFormat(m_a1g, 19, 12),
             brimeto.rinex.CrinexFile.fortranDFormat(m_a2g, 19, 12));
            strWriter.WriteLine();

            return strWriter.ToString();


        }
    }

    /// <summary>
    /// This class is used to store GLONASS STO message.
    /// </summary>
    public class CgloStoMSG : CsystemMsg
    {
        protected static NumberFormatInfo m_provider = new NumberFormatInfo();
        private byte m_svPRN = 0;       // svPRN
        private double m_A0;   //  correction terms
        private double m_A1;    //correction terms 
        private double m_A2;
        private double m_TauGPS;
        private long m_utcRefTime;
        private int m_utcRefWeek;


        private double m_tx_tm; // transmission time

        /// <summary>
        /// Constructor for CgloStoMSG
        /// </summary>
        public CgloStoMSG()
        {
        }
        
        //  This function loads the contents of a CdatType28_2  into the 
        //   CgloStoMSG message. 
        // ********************************************************
        public override bool loadRecord(CdatRecord datRecord)
        {

            // Only this one record type is accepted; any other type leaves the fields as they were
            // and returns false.
            if (datRecord.GetType().Equals(typeof(CdatType28_2)))
            {
                CdatType28_2 iMsg;
                iMsg = (CdatType28_2)datRecord;
                m_A0 = iMsg.A0;
                m_TauGPS = iMsg.tauGPS;
                m_svPRN = iMsg.satelliteID;
                
                m_utcRefWeek = iMsg.week;
                // The same collection time of week serves as both the reference time and the
                // transmission time.
                m_utcRefTime = iMsg.towCollect;
                m_tx_tm = iMsg.towCollect;
                //ok so far
                return true;
            }

            return false;
        }
        /// <summary>
        /// Writes out the GLONASS STO message to a string and returns that.
        /// </summary>
        /// <returns>String of rinex 3.01 format for the GLONASS STO message.</returns>
        public override string ToString()
        {
            StringWriter strWriter = new StringWriter(m_provider);

            string numberBlanks = "    ";

            string svPRN_string = Convert.ToString(m_svPRN);
            if (svPRN_string.Length == 1)
            { // need a 0 before the character
                svPRN_string = "0" + svPRN_string;
            }

            //write STO line of rinex 3.0 document

            //this record starts always with the > character.
            strWriter.Write("{0,1:G}", ">");

            //prints out STO
            strWriter.Write("{0,4:G}", "STO");

            //Since the msg is take from the glonass msg, it automatically
            //contains the R character to specify it is a glonass message
            strWriter.Write("{0,2:G}", "R");
             
            //write out the prn 
            strWriter.Write("{0,1:G}", svPRN_string);

            //write out the fit flags
            strWriter.Write("{0,5:G}", "FDMA");

            // display the line return
            strWriter.WriteLine();

            // m_utcRefTime holds towCollect, so the epoch is the collection time. The same value
            // is written again below as the transmission time.
            CdateTime recordTime = new CdateTime(new GPSTime() { gpsWeek = m_utcRefWeek, secondsOfWeek = m_utcRefTime }, false);
            YMDHMS recordTimeYMDHMS = recordTime.getYMDHMS();

            // putting the time yyyy mm dd hh mm ss
            strWriter.Write(" {0,7:D4}", recordTimeYMDHMS.year);
            strWriter.Write(" {0,2:D2}", recordTimeYMDHMS.month);
            strWriter.Write(" {0,2:D2}", recordTimeYMDHMS.day);
            strWriter.Write(" {0,2:D2}", recordTimeYMDHMS.hour);
            strWriter.Write(" {0,2:D2}", recordTimeYMDHMS.min);
            strWriter.Write(" {0,2:D2}", (int)recordTimeYMDHMS.sec);
            strWriter.Write(" {0,-18:G}", "GLUT");
            strWriter.Write(" {0,-18:G}", " ");
            strWriter.Write(" {0,-18:G}", "UTC(SU)");
            strWriter.WriteLine();

            strWriter.Write(numberBlanks);

            strWriter.Write("{0}", brimeto.rinex.CrinexFile.fortranDFormat(m_tx_tm, 19, 12));
            // Only m_A0 is loaded; m_A1 and m_A2 stay 0 and are written as zeros.
            strWriter.Write("{0}{1}{2}", brimeto.rinex.CrinexFile.fortranDFormat(m_A0, 19, 12),
               brimeto.rinex.CrinexFile.fortranDFormat(m_A1, 19, 12),
             brimeto.rinex.CrinexFile.fortranDFormat(m_A2, 19, 12));
            strWriter.WriteLine();

            //new record
            //this record starts always with the > character.
            strWriter.Write("{0,1:G}", ">");

            //prints out STO
            strWriter.Write("{0,4:G}", "STO");

            //Since the msg is take from the glonass msg, it automatically
            //contains the R character to specify it is a glonass message
            strWriter.Write("{0,2:G}", "R");

            //write out the prn 
            strWriter.Write("{0,1:G}", svPRN_string);

            //write out the fit flags
            strWriter.Write("{0,5:G}", "FDMA");

            // display the line return
            strWriter.WriteLine();

            // putting the time yyyy mm dd hh mm ss
            strWriter.Write(" {0,7:D4}", recordTimeYMDHMS.year);
            strWriter.Write(" {0,2:D2}", recordTimeYMDHMS.month);
            strWriter.Write(" {0,2:D2}", recordTimeYMDHMS.day);
            strWriter.Write(" {0,2:D2}", recordTimeYMDHMS.hour);
            strWriter.Write(" {0,2:D2}", recordTimeYMDHMS.min);
            strWriter.Write(" {0,2:D2}", (int)recordTimeYMDHMS.sec);
            strWriter.Write(" {0,-18:G}", "GLGP");
            strWriter.Write(" {0,-18:G}", " ");
            strWriter.Write(" {0,-18:G}", " ");
            strWriter.WriteLine();

            strWriter.Write(numberBlanks);

            strWriter.Write("{0}", brimeto.rinex.CrinexFile.fortranDFormat(m_tx_tm, 19, 12));
            // The GLGP record carries only the tauGPS offset; the two remaining coefficient fields
            // are written as fixed zeros.
            strWriter.Write("{0}{1}{2}", brimeto.rinex.CrinexFile.fortranDFormat(m_TauGPS, 19, 12),
               brimeto.rinex.CrinexFile.fortranDFormat(0.0, 19, 12),
             brimeto.rinex.CrinexFile.fortranDFormat(0.0, 19, 12));
            strWriter.WriteLine();

            return strWriter.ToString();


        }
    }

}
