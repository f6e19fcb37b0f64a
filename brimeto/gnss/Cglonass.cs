using System;
using System.Resources;

namespace brimeto.gnss
{
    class Cglonass
    {
        public const double PZa = 6378136.0;
        public const double PZb = 6356751.3617;
        public const double PZc = 299792458.0;
        /// <summary>
        /// The flattening here is 1/298.257, which is close to WGSf in Cgps but not equal to it.
        /// Keep the two sets of constants apart.
        /// </summary>
        public const double PZf = 1.0 / 298.257;
        /// <summary>
        /// The eccentricity squared is derived as 2f - f*f. With f ≈ 0.00335281 this gives about
        /// 0.0066944.
        /// </summary>
        public const double PZe2 = (2.0 * PZf - PZf * PZf);
        public const double PZearthrate = 7.292115 * 1.0e-5;
        public const double PZmu = 3.98600440 * 1.0e14;
        public const double PZg0 = 9.7803328;
        public const double PZdeltag = -9.0 * 1.0e-6;
        public const double PZJ20 = 1082.6257 * 1.0e-6;
        public const double PZJ40 = -2.3709 * 1.0e-6;

        public const double PZU0 = 62636861.074;

        public const double PZfMa = 350000000.0;

        public const int maxPRN = 24;
        public const int maxInTrack = 12;
        public const int prnOffsetRcvr = 51;
        public const int prnOffsetTerrasatAlm = 37;

        /// <summary>
        /// Channel k uses the carrier f01 + k*df01. For example, k = 1 gives 1602.5625 MHz, and f02
        /// + k*df02 gives 1246.4375 MHz.
        /// </summary>
        public const double f01 = 1602.0 * 1.0e6;
        public const double f02 = 1246.0 * 1.0e6;
        public const double df01 = 0.5625 * 1.0e6;
        public const double df02 = 0.4375 * 1.0e6;
        public const double glonassPI = 3.1415926536;
        /// <summary>
        /// 10800 s is 3 hours.
        /// </summary>
        public const double utcOffset = 10800.0;
        /// <summary>
        /// 1461 is 4*365 + 1, the number of days in four years including one leap day.
        /// </summary>
        public const uint daysInFourYears = 1461;

        /// <summary>
        /// base of natural logarithm
        /// </summary>
        public const double e = 2.718281828459045;
        /// <summary>
        /// Ratio of circumference to diameter.
        /// </summary>
        public const double pi = System.Math.PI;
        /// <summary>
        /// Indication of an invalid value
        /// </summary>
        public const double aTad = double.NegativeInfinity;

        /// <summary>
        /// Compute the square of x
        /// </summary>
        /// <param name="a">value</param>
        /// <returns>result converted to a byte</returns>
        public static byte sqr(byte a)
        {
            // a*a is computed as an int. Convert.ToByte throws OverflowException once the result
            // passes 255, which happens for a >= 16.
            return (byte)Convert.ToByte(a * a);
        }

        /// <summary>
        /// Compute the square of x
        /// </summary>
        /// <param name="a">value</param>
        /// <returns>result converted to a signed byte</returns>
        public static sbyte sqr(sbyte a)
        {
            // Convert.ToSByte throws OverflowException once the result passes 127, which happens
            // for |a| >= 12.
            return (sbyte)Convert.ToSByte(a * a);
        }

        /// <summary>
        /// Compute the square of x
        /// </summary>
        /// <param name="a">value</param>
        /// <returns>result converted to a short integer</returns>
        public static short sqr(short a)
        {
            // Convert.ToInt16 throws OverflowException once the result passes 32767, which happens
            // for |a| >= 182 (181*181 = 32761).
            return (short)Convert.ToInt16(a * a);
        }

        /// <summary>
        /// Compute the square of x
        /// </summary>
        /// <param name="a">value</param>
        /// <returns>result converted to an unsigned short integer</returns>
        public static ushort sqr(ushort a)
        {
            // Convert.ToUInt16 throws OverflowException for a >= 256, because 256*256 = 65536.
            return (ushort)Convert.ToUInt16(a * a);
        }

        /// <summary>
        /// Compute the square of x
        /// </summary>
        /// <param name="a">value</param>
        /// <returns>result converted to an integer</returns>
        public static int sqr(int a)
        {
            // Unlike the byte and short overloads, this one and the wider integer overloads below
            // wrap silently on overflow in an unchecked context.
            return a * a;
        }

        /// <summary>
        /// Compute the square of x
        /// </summary>
        /// <param name="a">value</param>
        /// <returns>result converted to an unsigned integer</returns>
        public static uint sqr(uint a)
        {
            return a * a;
        }

        /// <summary>
        /// Compute the square of x
        /// </summary>
        /// <param name="a">value</param>
        /// <returns>result converted to a long integer</returns>
        public static long sqr(long a)
        {
            return a * a;
        }

        /// <summary>
        /// Compute the square of x
        /// </summary>
        /// <param name="a">value</param>
        /// <returns>result converted to an unsigned long integer</returns>
        public static ulong sqr(ulong a)
        {
            return a * a;
        }

        /// <summary>
        /// Compute the square of x
        /// </summary>
        /// <param name="a">value</param>
        /// <returns>result converted to a float</returns>
        public static float sqr(float a)
        {
            return a * a;
        }

        /// <summary>
        /// Compute the square of x
        /// </summary>
        /// <param name="a">value</param>
        /// <returns>result converted to a double</returns>
        public static double sqr(double a)
        {
            return a * a;
        }
    }
}
