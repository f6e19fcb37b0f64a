/*
 * Holds one clock data record and formats it as one or two text lines. The clock type, the
 * receiver or satellite name and the epoch lead the first line. numDataValues then decides how
 * many of the six stored values are written: up to two on the first line, and a second line with
 * up to four more only when the count is at least three. Setters check only the clock type and the
 * epoch; the count and the values are stored as given.
 */
using System.IO;
using System.Globalization;
using brimeto.file;
using brimeto.datetime;

namespace brimeto.rinex
{
    public class CclkEpoch
    {
        /// <summary>
        /// Starts as noClk, which ToString prints as two spaces.
        /// </summary>
        private clkTypeT m_clockDataType = clkTypeT.noClk;
        private string m_rcvrSatName = "";
        private CdateTime m_epochTime = CdateTime.invalidTime;
        private ushort m_numDataValues = 0;
        private double m_clockBias = 0.0;
        private double m_clockBiasSigma = 0.0;
        private double m_clockRate = 0.0;
        private double m_clockRateSigma = 0.0;
        private double m_clockAcceleration = 0.0;
        private double m_clockAccelSigma = 0.0;

        public CclkEpoch()
        {
        }

        public override string ToString()
        {
            System.IO.StringWriter strw = new System.IO.StringWriter(m_provider);
            YMDHMS local = m_epochTime.getYMDHMS();
            // print the clock data type
            string typeString = "  ";
            if (m_clockDataType == clkTypeT.AR)
            {
                typeString = "AR";
            }
            else if (m_clockDataType == clkTypeT.AS)
            {
                typeString = "AS";
            }
            else if (m_clockDataType == clkTypeT.CR)
            {
                typeString = "CR";
            }
            else if (m_clockDataType == clkTypeT.DR)
            {
                typeString = "DR";
            }
            else if (m_clockDataType == clkTypeT.MS)
            {
                typeString = "MS";
            }
            strw.Write("{0,2}", typeString);
            // print the receiver or satellite name
            strw.Write(" {0,-4}", m_rcvrSatName);
            // print the epoch
            strw.Write(" {0,4:D4}", local.year);
            strw.Write(" {0,2:D2}", local.month);
            strw.Write(" {0,2:D2}", local.day);
            strw.Write(" {0,2:D2}", local.hour);
            strw.Write(" {0,2:D2}", local.min);
            // Seconds keep three decimals in eight columns, so 5.5 prints as "   5.500".
            strw.Write(" {0,8:F3}", local.sec);
            // print the number of data values
            strw.Write(" {0,3:D}   ", m_numDataValues);
            // print the first data item
            if (m_numDataValues >= 1)
            {
                // The bias gets 19 columns and the sigma 20, both with 12 decimals, formatted
                // through CrinexFile.fortranDFormat.
                strw.Write(CrinexFile.fortranDFormat(m_clockBias, 19, 12));
            }
            // print the second data item
            if (m_numDataValues >= 2)
            {
                strw.Write(CrinexFile.fortranDFormat(m_clockBiasSigma, 20, 12));
            }
            strw.WriteLine();
            // A count of 0 to 2 gives a single line, and 3 to 6 adds a second line. A count above
            // 6 is printed as given, but only six values are written.
            if (m_numDataValues >= 3)
            {
                // print the third data item
                if (m_numDataValues >= 3)
                {
                    strw.Write(CrinexFile.fortranDFormat(m_clockRate, 19, 12));
                }
                // print the fourth data item
                if (m_numDataValues >= 4)
                {
                    strw.Write(CrinexFile.fortranDFormat(m_clockRateSigma, 20, 12));
                }
                // print the fifth data item
                if (m_numDataValues >= 5)
                {
                    strw.Write(CrinexFile.fortranDFormat(m_clockAcceleration, 20, 12));
                }
                // print the sixth data item
                if (m_numDataValues >= 6)
                {
                    strw.Write(CrinexFile.fortranDFormat(m_clockAccelSigma, 20, 12));
                }
                strw.WriteLine();
            }
            return strw.ToString();
        }
        private static NumberFormatInfo m_provider = new NumberFormatInfo();
        public clkTypeT clockDataType
        {
            get { return m_clockDataType; }
            set 
            {
                // Any other value, including noClk itself, is stored as noClk.
                if (value == clkTypeT.AR || value == clkTypeT.AS || value == clkTypeT.CR ||
                      value == clkTypeT.DR || value == clkTypeT.MS)
                {
                    m_clockDataType = value;
                }
                else
                {
                    m_clockDataType = clkTypeT.noClk;
                }
            }
        }
        public string rcvrSatName
        {
            get { return m_rcvrSatName; }
            set { m_rcvrSatName = value; }
        }
        public CdateTime epochTime
        {
            get { return m_epochTime; }
            set
            {
                CdateTime Jan01_1980 = new CdateTime(1980, 1, 1, 0, 0, 0);
                CdateTime Dec31_2079 = new CdateTime(2079, 12, 31, 23, 59, 59.999);
                // Outside the range built on the two lines above, the epoch becomes
                // CdateTime.invalidTime rather than keeping its old value.
                if (value >= Jan01_1980 && value <= Dec31_2079)
                {
                    m_epochTime = value;
                }
                else
                {
                    m_epochTime = CdateTime.invalidTime;
                }
            }
        }
        public ushort numDataValues
        {
            get { return m_numDataValues; }
            // No limit is applied here; ToString relies on this count alone to decide which values
            // to print.
            set { m_numDataValues = value; }
        }
        public double clockBias
        {
            get { return m_clockBias; }
            set { m_clockBias = value; }
        }
        public double clockBiasSigma
        {
            get { return m_clockBiasSigma; }
            set { m_clockBiasSigma = value; }
        }
        public double clockRate
        {
            get { return m_clockRate; }
            set { m_clockRate = value; }
        }
        public double clockRateSigma
        {
            get { return m_clockRateSigma; }
            set { m_clockRateSigma = value; }
        }
        public double clockAcceleration
        {
            get { return m_clockAcceleration; }
            set { m_clockAcceleration = value; }
        }
        public double clockAccelSigma
        {
            get { return m_clockAccelSigma; }
            set { m_clockAccelSigma = value; }
        }
    }	// end of CclkEpoch class

}	// end of namespace brimeto.rinex
