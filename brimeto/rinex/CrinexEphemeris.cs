/*
 * Abstract base for ephemeris records whose storage is left to derived classes. It also provides
 * shared helpers for exponent-notation output, conversion of a URA index to meters, and rollover
 * of the week and time of week.
 */
using System;
using System.Globalization;
using brimeto.file;
using brimeto.datetime;

namespace brimeto.rinex
{
    public abstract class CrinexEphemeris
    {
        // individual ephemeris record structures differ,
        // so derived classes must handle storage
        public abstract bool loadRecord(CdatRecord datRecord);

        protected static NumberFormatInfo m_provider = new NumberFormatInfo();
        public static string fortranDFormat(double value, int fieldWidth, int decimalPlaces)
        {
            double exponentialStr = 0.0;
            int exponentialNum = 0;
            char exponentialSign = '+';
            // The minimum width fits a sign, one digit, the point, the decimals, 'e', the exponent
            // sign and two exponent digits.
            if (fieldWidth < decimalPlaces + 7)
            {
                fieldWidth = decimalPlaces + 7;
            }
            if (value != 0.0)
            {
                // The cast truncates toward zero, so for values below 1 the decrement turns it
                // into the floor, and the loop below corrects exact powers of ten. For example,
                // 0.05 gives -2 and a mantissa of 5.0, while 1.0 first gives -1 with mantissa 10,
                // then 0 with 1.0.
                exponentialNum = (int)(Math.Log10(Math.Abs(value)));
                if (exponentialNum <= 0)
                    exponentialNum--;
                exponentialStr = value / Math.Pow(10.0, exponentialNum);
                while (Math.Abs(exponentialStr) >= 10.0)
                {
                    exponentialNum++;
                    exponentialStr = value / Math.Pow(10.0, exponentialNum);
                }
                // A mantissa that rounds up to 10 moves to the next exponent: 9.9999999999999e-10
                // gives 1.000000000000e-09.
                if (Math.Abs(Math.Round(exponentialStr, decimalPlaces, MidpointRounding.AwayFromZero)) >= 10.0)
                {
                    exponentialNum++;
                    exponentialStr /= 10.0;
                }
                if (exponentialNum < 0)
                {
                    exponentialNum = -exponentialNum;
                    exponentialSign = '-';
                }
            }
            // The mantissa is right-aligned in fieldWidth minus 4 columns, followed by 'e', the
            // sign and an exponent of at least two digits. For example, 1234.5 with width 19 and
            // 12 decimals gives " 1.234500000000e+03". Zero yields a zero mantissa with exponent
            // +00.
            string formatString = string.Format(m_provider, "{{0,{0}:F{1}}}e{{1,1:G1}}{{2,2:D2}}", fieldWidth - 4, decimalPlaces);
            return string.Format(m_provider, formatString, exponentialStr, exponentialSign, exponentialNum);
        }

        // conversion of URA index to meters
        public static double URAInMeters(double Index)
        {
            // Index 1 gives 2^1.5 = 2.828, rounded to 2.8; index 7 gives 32 and index 15 gives
            // 8192. Negative values, values of 16 or more, and NaN fall through to 8192.
            if (Index >= 0 && Index < 7)
            {
                return Math.Round(Math.Pow(2, 1.0 + Index / 2.0), 1);
            }
            if (Index >= 7 && Index < 16)
            {
                return Math.Round(Math.Pow(2, Index - 2.0), 1);
            }
            return 8192;
        }

        // Computes proper transmission time of week for file navigation messages
        public void AdjustWeekNumberTOW(double towCollect, int week, double toc, ref GPSTime gpsTOW)
        {
            // A gap of more than half a week means the collection time is re-expressed against the
            // adjacent week for the same instant, so secondsOfWeek can go negative or past a week.
            // For example, towCollect 604000 with toc 100 and week 1000 gives week 1001 and -800
            // seconds.
            double dt = towCollect - toc;

            gpsTOW.gpsWeek = week;
            gpsTOW.secondsOfWeek = towCollect;

            if (dt > 302400.0)
            {
                gpsTOW.gpsWeek++;
                gpsTOW.secondsOfWeek -= 604800.0;
            }
            else if (dt < -302400.0)
            {
                gpsTOW.gpsWeek--;
                gpsTOW.secondsOfWeek += 604800.0;
            }
        }
    }
}	// end of namespace brimeto.rinex
