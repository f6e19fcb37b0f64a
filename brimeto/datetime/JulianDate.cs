/*
 * Day-number-plus-fraction time values, where normalize moves whole days out of the fraction so
 * that it ends in [0, 1).
 */
using System;

namespace brimeto.datetime
{
    public struct JD
    {
        public int jd;
        public double fractionOfDay;

        /// <summary>
        /// Math.Floor carries any number of days in one step; e.g. jd 10 with fraction -0.25 gives
        /// floor -1, so jd becomes 9 and fraction 0.75.
        /// </summary>
        public void normalize()
        {
            if (fractionOfDay >= 1.0 || fractionOfDay < 0)
            {
                Double tmp = Math.Floor(fractionOfDay);
                jd += Convert.ToInt32(tmp);
                fractionOfDay -= tmp;
            }
        }
    }

    public struct MJD
    {
        public int mjd;
        public double fractionOfDay;

        public void normalize()
        {
            if (fractionOfDay >= 1.0 || fractionOfDay < 0)
            {
                Double tmp = Math.Floor(fractionOfDay);
                mjd += Convert.ToInt32(tmp);
                fractionOfDay -= tmp;
            }
        }
    }
}
