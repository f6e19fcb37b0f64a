/*
 * Turns the alpha and beta coefficients of a record into a three-line text block. loadRecord
 * accepts either a CdatType32_11 or a CdatType15 and copies the eight coefficients and the report
 * time. ToString prints a header naming the source, then an epoch derived from that time. The
 * coefficients follow: three after the epoch, four on the next line, then beta3 with a zero field.
 */
using System;
using System.Globalization;
using System.IO;

using brimeto.file;
using brimeto.datetime;
using brimeto.rinex;

namespace brimeto.file
{
	/// <summary>
	/// Source data:
	/// 0=undefined
	/// 1=LNAV
	/// 2=CNAV
	/// </summary>
	public class CgpsIonMSG : CsystemMsg
	{
        /// <summary>
        /// Culture-independent format shared by all instances, so decimals always print with '.'.
        /// </summary>
        protected static NumberFormatInfo m_provider = new NumberFormatInfo();
		private ushort m_svPRN;
        private byte m_source;
        private double m_t_tm;
        private double m_alpha0;
        private double m_alpha1;
        private double m_alpha2;
        private double m_alpha3;
        private double m_beta0;
        private double m_beta1;
        private double m_beta2;
        private double m_beta3;

		public CgpsIonMSG()
		{
		}

		public override bool loadRecord(CdatRecord datRecord)
		{
			// Exact type match only. From CdatType15 the svPRN and source are not copied, so they
			// keep their earlier values; on a fresh instance both are zero, which prints as LNAV
			// with a blank number.
			if (datRecord.GetType().Equals(typeof(CdatType32_11)))
			{
				CdatType32_11 datType32_11 = (CdatType32_11)datRecord;

                this.m_svPRN = datType32_11.svPRN;
                this.m_source = datType32_11.source;
				this.m_alpha0 = datType32_11.alpha0;
                this.m_alpha1 = datType32_11.alpha1;
                this.m_alpha2 = datType32_11.alpha2;
                this.m_alpha3 = datType32_11.alpha3;
                this.m_beta0 = datType32_11.beta0;
                this.m_beta1 = datType32_11.beta1;
                this.m_beta2 = datType32_11.beta2;
                this.m_beta3 = datType32_11.beta3;
                this.m_t_tm = datType32_11.ionoReportTime;
				
				return true;
			}
            else if (datRecord.GetType().Equals(typeof(CdatType15)))
            {
                CdatType15 datType15 = (CdatType15)datRecord;

                this.m_alpha0 = datType15.alpha0;
                this.m_alpha1 = datType15.alpha1;
                this.m_alpha2 = datType15.alpha2;
                this.m_alpha3 = datType15.alpha3;
                this.m_beta0 = datType15.beta0;
                this.m_beta1 = datType15.beta1;
                this.m_beta2 = datType15.beta2;
                this.m_beta3 = datType15.beta3;
                this.m_t_tm = datType15.ionoReportTime;

                return true;
            }

			return false;
		}
		
        public override string ToString()
		{
			StringWriter retval = new StringWriter(m_provider);
			string retvalInset = "    ";
            string retvalSvid = " ";
            string retvalSrc = "";

            // With source 0 or 1 the number stays a single space padded to two blanks, as in ">
            // ION G   LNAV". Any other source prints the zero-padded PRN, so source 2 and PRN 7
            // give "> ION G07 CNVX".
            if (m_source == 0 || m_source == 1)  // Undefined or LNAV
            {
                retvalSrc = "LNAV";
            }
            else
            {
                retvalSrc = "CNVX";
                retvalSvid = Convert.ToString(m_svPRN);
                if (retvalSvid.Length == 1)
                    retvalSvid = "0" + retvalSvid;
            }

            retval.Write("{0,1:G}", ">");
            retval.Write("{0,4:G}", "ION");
            retval.Write("{0,2:G}", "G");
            retval.Write("{0,2:G}", retvalSvid);
            retval.Write("{0,5:G}", retvalSrc);
            retval.WriteLine();

            // m_t_tm is split into a week and seconds of week. For example, 1300000 gives
            // floor(1300000 / 604800) = 2 and 1300000 − 1209600 = 90400. Convert.ToInt32 rounds
            // the remainder to the nearest whole second, with halves going to even.
            int WN_ion = Convert.ToInt32(Math.Floor(this.m_t_tm / 604800.0));
            int TOW_ion = Convert.ToInt32(this.m_t_tm % 604800.0);
            GPSTime gpsTOW = new GPSTime();
            gpsTOW.gpsWeek = WN_ion;
            gpsTOW.secondsOfWeek = TOW_ion;
            CdateTime Ephbdsion = new CdateTime(gpsTOW, false);
            YMDHMS EphTimeOfC = Ephbdsion.getYMDHMS();

            retval.Write(" {0,7:D4}", (int)EphTimeOfC.year);
            retval.Write(" {0,2:D2}", (int)EphTimeOfC.month);
            retval.Write(" {0,2:D2}", (int)EphTimeOfC.day);
            retval.Write(" {0,2:D2}", (int)EphTimeOfC.hour);
            retval.Write(" {0,2:D2}", (int)EphTimeOfC.min);
            retval.Write(" {0,2:D2}", (int)EphTimeOfC.sec);

            retval.Write("{0}{1}{2}", 
                CrinexFile.fortranDFormat(this.m_alpha0, 19, 12),
                CrinexFile.fortranDFormat(this.m_alpha1, 19, 12),
                CrinexFile.fortranDFormat(this.m_alpha2, 19, 12));
            retval.WriteLine();
            retval.Write(retvalInset);
            // This line has no blank 19-column lead, so alpha3 starts right after the four-space
            // inset.
            retval.Write("{0}{1}{2}{3}", 
                CrinexFile.fortranDFormat(this.m_alpha3, 19, 12),
                CrinexFile.fortranDFormat(this.m_beta0, 19, 12),
                CrinexFile.fortranDFormat(this.m_beta1, 19, 12),
                CrinexFile.fortranDFormat(this.m_beta2, 19, 12));
            retval.WriteLine();
            retval.Write(retvalInset);


            // The last line carries beta3 followed by a literal 0.0 as its second field.
            retval.Write("{0}{1}", CrinexFile.fortranDFormat(this.m_beta3, 19, 12), CrinexFile.fortranDFormat(0.0, 19, 12));
            retval.WriteLine();

            return retval.ToString();
        }
	}
}
