/*
 * Builds the text block of an EOP message. loadRecord copies values out of a CdatType32_8 record,
 * and ToString formats them as a header line followed by three data lines. The header shows a
 * system letter, a two-digit number and a source label chosen from gnssType, svPRN and source. The
 * lines below give an epoch built from wn and t_eop, then the PM_X, PM_Y and delta_UT1 values with
 * their rates. Properties let callers set the same fields directly instead of going through
 * loadRecord.
 */
using System;
using System.Globalization;
using System.IO;

using brimeto.file;
using brimeto.datetime;
using brimeto.rinex;

namespace brimeto.file
{
	public class CeopMSG : CsystemMsg
	{
        /// <summary>
        /// A new NumberFormatInfo is culture-independent, so numbers written through this
        /// StringWriter use '.' as the decimal separator whatever the machine's culture. It is
        /// static and shared by all instances.
        /// </summary>
        protected static NumberFormatInfo m_provider = new NumberFormatInfo();

		private byte m_gnssType;
		private ushort m_svPRN;
		private byte m_source;
		private ushort m_wn;
		private uint m_tm;
        private uint m_t_eop;
		private double m_PM_X;
		private double m_PM_Xdot;
        private double m_PM_Xdot2;
        private double m_PM_Y;
        private double m_PM_Ydot;
        private double m_delta_UT1;
        private double m_delta_UT1dot;
        private double m_delta_UT1dot2;

		public CeopMSG()
		{
		}

		public override bool loadRecord(CdatRecord datRecord)
		{
			// Matches only when the runtime type is exactly CdatType32_8, so a subclass is
			// rejected. A false return leaves every field unchanged, and a null record throws
			// NullReferenceException at GetType. The record's tow lands in m_tm.
			if (datRecord.GetType().Equals(typeof(CdatType32_8)))
			{
				CdatType32_8 datType32_8 = (CdatType32_8)datRecord;
				this.m_gnssType = datType32_8.gnssType;
				this.m_svPRN = datType32_8.svPRN;
				this.m_source = datType32_8.source;
				this.m_wn = datType32_8.wn;
                this.m_tm = datType32_8.tow;
                this.m_t_eop = datType32_8.t_eop;
                this.m_PM_X = datType32_8.PM_X;
                this.m_PM_Xdot = datType32_8.PM_Xdot;
                this.m_PM_Y = datType32_8.PM_Y;
                this.m_PM_Ydot = datType32_8.PM_Ydot;
                this.m_delta_UT1 = datType32_8.delta_UT1;
                this.m_delta_UT1dot = datType32_8.delta_UT1dot;
				return true;
			}
			return false;
		}

		public override string ToString()
		{
			StringWriter retval = new StringWriter(m_provider);
			string retvalInset = "    ";
			string retvalSvid = "";

            // Each {0,n} pads on the left to n columns. GPS PRN 5 with source 1 traces to ">" + "
            // EOP" + " G" + "05" + " LNAV" = "> EOP G05 LNAV". A gnssType other than 0, 4, 5 or 6
            // writes no system fields, leaving just "> EOP".
            retval.Write("{0,1:G}", ">");
            retval.Write("{0,4:G}", "EOP");
            if (m_gnssType == 0)
            {
                retvalSvid = Convert.ToString(m_svPRN);
                // Pads one-digit numbers with a leading zero. Numbers of three or more digits
                // overflow the two-column field rather than being cut.
                if (retvalSvid.Length == 1)
                    retvalSvid = "0" + retvalSvid;
                retval.Write("{0,2:G}", "G");
                retval.Write("{0,2:G}", retvalSvid);

                // Sources 0 and 1 print LNAV, and any other value prints CNVX.
                if (m_source == 0 || m_source == 1)
                {
                    retval.Write("{0,5:G}", "LNAV");
                }
                else
                {
                    retval.Write("{0,5:G}", "CNVX");
                }
            }
            if (m_gnssType == 4)
            {
                // Numbers are shifted down by 192 before printing, so 193 prints as "01".
                retvalSvid = Convert.ToString(m_svPRN - 192);
                if (retvalSvid.Length == 1)
                    retvalSvid = "0" + retvalSvid;
                retval.Write("{0,2:G}", "J");
                retval.Write("{0,2:G}", retvalSvid);

                if (m_source == 0 || m_source == 1)
                {
                    retval.Write("{0,5:G}", "LNAV");
                }
                else
                {
                    retval.Write("{0,5:G}", "CNVX");
                }
            }
            if (m_gnssType == 5)
            {
                retvalSvid = Convert.ToString(m_svPRN);
                if (retvalSvid.Length == 1)
                    retvalSvid = "0" + retvalSvid;
                retval.Write("{0,2:G}", "C");
                retval.Write("{0,2:G}", retvalSvid);
                // For this system, sources 0, 1 and 2 all print D1D2, and anything else prints
                // CNVX.
                if (m_source == 0 || m_source == 1 || m_source == 2)
                {
                    retval.Write("{0,5:G}", "D1D2");
                }
                else
                {
                    retval.Write("{0,5:G}", "CNVX");
                }
            }
            // Type 6 ignores svPRN and source: the number field is blank and the label is always
            // LNAV.
            if (m_gnssType == 6)
            {
                retval.Write("{0,2:G}", "I");
                retval.Write("{0,2:G}", " ");
                retval.Write("{0,5:G}", "LNAV");
            }
            retval.WriteLine();

            // The epoch uses wn as the week and t_eop as seconds of week, and CdateTime turns it
            // into calendar fields.
            GPSTime gpsTOW = new GPSTime();
            gpsTOW.gpsWeek = (int)m_wn;
            gpsTOW.secondsOfWeek = m_t_eop;
            CdateTime tmpToc = new CdateTime(gpsTOW, false);

            YMDHMS EphTimeOfC = tmpToc.getYMDHMS();
            // The year is zero-padded to four digits inside a seven-column field after a space.
            // Each later field is two digits after a space, so the date-time prefix is 8 + 5 × 3 =
            // 23 columns.
            retval.Write(" {0,7:D4}", (int)EphTimeOfC.year);
            retval.Write(" {0,2:D2}", (int)EphTimeOfC.month);
            retval.Write(" {0,2:D2}", (int)EphTimeOfC.day);
            retval.Write(" {0,2:D2}", (int)EphTimeOfC.hour);
            retval.Write(" {0,2:D2}", (int)EphTimeOfC.min);
            retval.Write(" {0,2:D2}", (int)EphTimeOfC.sec);
            retval.Write("{0}{1}{2}", CrinexFile.fortranDFormat(this.m_PM_X, 19, 12),
                CrinexFile.fortranDFormat(this.m_PM_Xdot, 19, 12),
                CrinexFile.fortranDFormat(this.m_PM_Xdot2, 19, 12));
            retval.WriteLine();
            retval.Write(retvalInset);
            // An empty string padded to 19 columns; the D1 specifier has no effect on a string.
            // With the four-space inset this makes 23 columns, so the values that follow start
            // under the three values on the line above.
            retval.Write("{0,19:D1}", "");
            retval.Write("{0}{1}{2}", CrinexFile.fortranDFormat(this.m_PM_Y, 19, 12),
                CrinexFile.fortranDFormat(this.m_PM_Ydot, 19, 12),
                CrinexFile.fortranDFormat(this.m_PM_Xdot2, 19, 12));
            retval.WriteLine();
            retval.Write(retvalInset);
            // The third line starts with m_tm, which holds the tow copied from the record,
            // followed by the delta_UT1 terms.
            retval.Write("{0}{1}{2}{3}", CrinexFile.fortranDFormat(this.m_tm, 19, 12),
                CrinexFile.fortranDFormat(this.m_delta_UT1, 19, 12),
                CrinexFile.fortranDFormat(this.m_delta_UT1dot, 19, 12),
                CrinexFile.fortranDFormat(this.m_delta_UT1dot2, 19, 12));
            retval.WriteLine();

            return retval.ToString();
		}

		// Public access
		//////////////////////////////////////////////////////////////////		
		public byte gnssType
		{
			get { return this.m_gnssType; }
			set { this.m_gnssType = value; }
		}
		public ushort svPRN
		{
			get { return this.m_svPRN; }
			set { this.m_svPRN = value; }
		}
		public byte source
		{
			get { return this.m_source; }
			set { this.m_source = value; }
		}
		public ushort wn
		{
			get { return this.m_wn; }
			set { this.m_wn = value; }
		}
		public uint tm
		{
			get { return this.m_tm; }
			set { this.m_tm = value; }
		}
        public uint t_eop
        {
            get { return this.m_t_eop; }
            set { this.m_t_eop = value; }
        }
        public double PM_X
		{
			get { return this.m_PM_X; }
			set { this.m_PM_X = value; }
		}
		public double PM_Xdot
		{
			get { return this.m_PM_Xdot; }
			set { this.m_PM_Xdot = value; }
		}
        public double PM_Y
        {
            get { return this.m_PM_Y; }
            set { this.m_PM_Y = value; }
        }
        public double PM_Ydot
        {
            get { return this.m_PM_Ydot; }
            set { this.m_PM_Ydot = value; }
        }
        public double delta_UT1
		{
			get { return this.m_delta_UT1; }
			set { this.m_delta_UT1 = value; }
		}
		public double delta_UT1dot
		{
			get { return this.m_delta_UT1dot; }
			set { this.m_delta_UT1dot = value; }
		}
	}
}
