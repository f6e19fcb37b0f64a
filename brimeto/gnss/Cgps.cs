using System;
using System.Text;
using System.Resources;
using System.Reflection;

namespace brimeto.gnss
{
    /// <summary>
    /// All angles are in radians and all vectors are ECEF in meters. Errors are reported as
    /// exceptions whose text is read from m_LocRM.
    /// </summary>
    class Cgps
    {
        /// <summary>
        /// WGS84 ellipsoid semi-major axis.
        /// </summary>
        public const double WGSa = 6378137.0;

        /// <summary>
        /// WGS84 ellipsoid semi-minor axis.
        /// </summary>
        public const double WGSb = 6356752.3142;

        /// <summary>
        /// Speed of light in a vacuum.
        /// </summary>
        public const double WGSc = 299792458.0;

        /// <summary>
        /// WGS84 ellipsoid flattening or oblateness.
        /// </summary>
        public const double WGSf = 1.0 / 298.257223563;

        /// <summary>
        /// WGS84 ellipsoid eccentricity squared.
        /// </summary>
        public const double WGSe2 = (2.0 * WGSf - WGSf * WGSf);

        /// <summary>
        /// WGS84 value for the earth's spin rate.
        /// </summary>
        public const double WGSearthrate = 7.2921151467 * 1.0e-5;

        /// <summary>
        /// WGS84 value for the earth's gravitational constant for mass of the earth's atmosphere.
        /// </summary>
        public const double WGSmu = 3.986005 * 1.0e14;

        /// <summary>
        /// WGS84 standard gravitational acceleration... in units m/s^2
        /// </summary>
        public const double WGSg0 = 9.7803327;

        /// <summary>
        /// The maximum number of distinct PRNS that the Brimeto surveying system that we
        /// support can track.
        /// </summary>
        public const int maxPRN = 32;

        /// <summary>
        /// The maximum number of distinct PRNs that can be tracked simultaneously by
        /// a channel in a Brimeto Geodetic system.
        /// </summary>
        public const int maxInTrack = 12;

        /// <summary>
        /// The nominal chipping rate of the P-code in MHz.
        /// </summary>
        public const double fPcode = 10.23 * 1.0e6;

        /// <summary>
        /// The inbound carrier frequencies of the GPS signals.
        /// The f1 frequency is nominally 1575.42 MHz
        /// The f2 frequency is nominally 1227.60 MHz
        /// The f5 frequency is nominally 1176.45 MHz
        /// </summary>
        public const double gpsF1 = 1.57542 * 1.0e9;
        /// <summary>
        /// wavelengthL1 and wavelengthL2 below equal WGSc divided by gpsF1 and gpsF2, for example
        /// 299792458 / 1.57542e9 ≈ 0.19029 m. wavelengthWL equals WGSc / (gpsF1 - gpsF2) =
        /// 299792458 / 347.82e6 ≈ 0.86192 m.
        /// </summary>
        public const double gpsF2 = 1.2276 * 1.0e9;
        public const double gpsF5 = 1.17645 * 1.0e9;

        /// <summary>
        /// gpsPI is a fixed literal and is separate from pi (Math.PI). greatCircleRangeAndBearing
        /// returns it for points on the polar axis.
        /// </summary>
        public const double gpsPI = 3.1415926535898;

        /// <summary>
        /// The wavelength of the 1575.42 MHz carrier frequency.
        /// </summary>
        public const double wavelengthL1 = 0.19029367279836487;

        /// <summary>
        /// The wavelength of the 1227.60 MHz carrier frequency.
        /// </summary>
        public const double wavelengthL2 = 0.24421021342456825;

        /// <summary>
        /// The wavelength of the wide-lane carrier frequency.
        /// </summary>
        public const double wavelengthWL = 0.8619184003220056;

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
        /// Compute the square of a value
        /// </summary>
        /// <param name="a">value</param>
        /// <returns>result converted to a byte</returns>
        public static byte sqr(byte a)
        {
            return (byte)Convert.ToByte(a * a);
        }

        /// <summary>
        /// Compute the square of a value
        /// </summary>
        /// <param name="a">value</param>
        /// <returns>result converted to a signed byte</returns>
        public static sbyte sqr(sbyte a)
        {
            return (sbyte)Convert.ToSByte(a * a);
        }

        /// <summary>
        /// Compute the square of a value
        /// </summary>
        /// <param name="a">value</param>
        /// <returns>result converted to a short integer</returns>
        public static short sqr(short a)
        {
            return (short)Convert.ToInt16(a * a);
        }

        /// <summary>
        /// Compute the square of a value
        /// </summary>
        /// <param name="a">value</param>
        /// <returns>result converted to an unsigned short integer</returns>
        public static ushort sqr(ushort a)
        {
            return (ushort)Convert.ToUInt16(a * a);
        }

        /// <summary>
        /// Compute the square of a value
        /// </summary>
        /// <param name="a">value</param>
        /// <returns>result converted to an integer</returns>
        public static int sqr(int a)
        {
            return a * a;
        }

        /// <summary>
        /// Compute the square of a value
        /// </summary>
        /// <param name="a">value</param>
        /// <returns>result converted to an unsigned integer</returns>
        public static uint sqr(uint a)
        {
            return a * a;
        }

        /// <summary>
        /// Compute the square of a value
        /// </summary>
        /// <param name="a">value</param>
        /// <returns>result converted to a long integer</returns>
        public static long sqr(long a)
        {
            return a * a;
        }

        /// <summary>
        /// Compute the square of a value
        /// </summary>
        /// <param name="a">value</param>
        /// <returns>result converted to an unsigned long integer</returns>
        public static ulong sqr(ulong a)
        {
            return a * a;
        }

        /// <summary>
        /// Compute the square of a value
        /// </summary>
        /// <param name="a">value</param>
        /// <returns>result converted to a float</returns>
        public static float sqr(float a)
        {
            return a * a;
        }

        /// <summary>
        /// Compute the square of a value
        /// </summary>
        /// <param name="a">value</param>
        /// <returns>result converted to a double</returns>
        public static double sqr(double a)
        {
            return a * a;
        }

        /// <summary>
        /// Defines a "CheaterSensor" - i.e. a means by which we assist our 
        /// communicator (protocol) in figuring out which direction is up
        ///  (when the protocol doesn't know, otherwise that gives us
        /// pitch/roll/heading angles.
        /// </summary>
        /// <param name="lat"></param>
        /// <param name="lon"></param>
        /// <param name="vECEF"></param>
        /// <param name="aECEF"></param>
        /// <param name="pitch"></param>
        /// <param name="roll"></param>
        /// <param name="heading"></param>
        public static void cheaterAngles(double lat, double lon, double[] vECEF,
           double[] aECEF, out double pitch, out double roll, out double heading)
        {
            // vECEF and aECEF must hold three elements. unitMag writes three components, and dot
            // throws when the lengths differ.
            double[] aLevel = { 0, 0, 0 };
            double[] bUp = { 0, 0, 0 };
            double[] bV = { 0, 0, 0 };
            double[] cEast = { 0, 0, 0 };
            double[] cNorth = { 0, 0, 0 };
            double[] dLevel = { 0, 0, 0 };
            double[] mPitch = { 0, 0, 0 };
            double[] mPole = { 0, 0, 0 };
            double magnitude = 0.0;
            double vVa = 0.0;
            int i;

            // Each later step is nested under a successful unitMag. If a vector has no magnitude,
            // the angles that have not yet been set stay 0.
            pitch = 0.0;
            roll = 0.0;
            heading = 0.0;

            mPole[0] = 0.0;
            mPole[1] = 0.0;
            mPole[2] = 1.0;

            // mPitch is the unit ellipsoid normal at lat/lon, so it serves as the local up
            // direction.
            unitNormal(lat, lon, ref mPitch);  //  this is the (unit) normal to horizontal

            if (unitMag(vECEF, ref bV, ref magnitude))
            { //  convert the velocity vector to a unit vector
                //  Since vertical is the same as 'up', vV.mUp is the cosine of the angle
                //  between the normal to the surface (mPitch=Up) and the unit velocity vector
                vVa = dot(bV, mPitch);
                //  the reason for doing the cosine of the angle between the two
                //  vectors is that THAT's what we really need in order to do the
                //  rotation of the gravity vector

                double p2 = 1.0 - vVa * vVa;
                if (p2 > aTad)
                {
                    double p3 = System.Math.Sqrt(p2);
                    // vVa is the sine of the velocity's elevation, and this gives pitch in [-pi/2,
                    // pi/2]. For example, vVa = 0.5 gives pitch = pi/6.
                    pitch = System.Math.Atan2(vVa, p3);
                }
                else if (vVa > 0.0)
                {
                    pitch = pi / 2.0;
                }
                else
                {
                    pitch = -pi / 2.0;
                }

                //  find the east direction unit vector
                cross(mPole, mPitch, out bUp);  //  North cross Up gives East

                // The pole cross up is zero when the position is over a pole. In that case heading
                // and roll stay 0.
                if (unitMag(bUp, ref cEast, ref magnitude))
                {
                    //  find the North unit vector
                    cross(bV, mPitch, out bUp);  //  velocity cross Up gives West
                    // velocity cross up is zero when the velocity is purely vertical. In that case
                    // heading and roll stay 0.
                    if (unitMag(bUp, ref cNorth, ref magnitude))
                    {
                        cross(cNorth, cEast, out bUp);   //  North cross East gives Down
                        vVa = dot(mPitch, bUp);     //  Dot product gives cos of angle
                        magnitude = dot(cNorth, cEast);       //  self-dot product gives sin
                        heading = System.Math.Atan2(vVa, magnitude);

                        //  subtract the centripetal acceleration from the accelleration vector
                        vVa = dot(bV, aECEF) - WGSg0 * System.Math.Sin(pitch);

                        // This removes vVa times the unit velocity from the acceleration and adds
                        // WGSg0 along up.
                        for (i = 0; i < 3; i++)
                        {
                            aLevel[i] = aECEF[i] - vVa * bV[i] + WGSg0 * mPitch[i];
                        }

                        //  Convert the resulting vector into a unit vector
                        if (unitMag(aLevel, ref dLevel, ref magnitude))
                        {
                            //  Find the cross product of this acceleration with the starboard axis to
                            //  find bank.  (as cos of "roll" angle)
                            vVa = dot(cNorth, dLevel);
                            roll = System.Math.Atan2(vVa, System.Math.Sqrt(1.0 - vVa * vVa));
                            if (roll > pi)
                            {
                                roll -= 2 * pi;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A function to clip val into a range [lowerLimit upperLimit]
        /// If val > upperLimit, then upperLimit is returned
        /// If val < lowerLimit, then lowerLimit is returned
        /// Other val is just returned
        /// </summary>
        /// <param name="x">val</param>
        /// <param name="lowerLimit">lower limit</param>
        /// <param name="upperLimit">upper limit</param>
        /// <returns>clipped value</returns>
        public static double clip(double x, double lowerLimit, double upperLimit)
        {
            // If x is NaN, both comparisons are false and NaN is returned.
            if (x < lowerLimit)
            {
                return lowerLimit;
            }
            else if (x > upperLimit)
            {
                return upperLimit;
            }
            return x;
        }

        /// <summary>
        /// Compute the cross product  of two vectors of dimension three.
        /// </summary>
        /// <param name="a">double array of length 3 indexed from 0...2</param>
        /// <param name="b">double array of length 3  indexed from 0...2</param>
        /// <param name="c">double array of length 3 indexed from 0...2</param>
        public static void cross(double[] a, double[] b, out double[] c)
        {
           // Both inputs must have exactly three elements; any other length throws
           // InvalidOperationException. A new array is assigned to c on every call.
           if( a.Length == 3 && b.Length == 3 )
           {
              c = new double[a.Length];
              c[0] = (a[1] * b[2] - a[2] * b[1]);
              c[1] = (a[2] * b[0] - a[0] * b[2]);
              c[2] = (a[0] * b[1] - a[1] * b[0]);
           }
           else
           {
              throw new System.InvalidOperationException(m_LocRM.GetString("strErrorCGPSCrossBadDimensions"));
           }
        }

        /// <summary>
        /// Computes cross product c = a x b
        /// </summary>
        public static double[] cross(double[] a, double[] b)
        {
            // The result array is allocated before the length check, and the check throws for any
            // length other than three.
            double[] c = new double[3];

            if (a.Length == 3 && b.Length == 3)
            {
                c[0] = (a[1] * b[2] - a[2] * b[1]);
                c[1] = (a[2] * b[0] - a[0] * b[2]);
                c[2] = (a[0] * b[1] - a[1] * b[0]);
            }
            else
            {
                throw new System.InvalidOperationException(m_LocRM.GetString("strErrorCGPSCrossBadDimensions"));
            }
            return c;
        }

        /// <summary>
        /// Compute the dot product (also known as the scalar product or inner product)
        /// of vectors u and v
        /// </summary>
        /// <param name="u"> double array</param>
        /// <param name="v"> double array</param>
        /// <returns>sum{u(k) v(k)}</returns>
        public static double dot(double[] u, double[] v)
        {
            double prod = 0.0;
            int iULen = u.Length;
            int iVLen = v.Length;
            // Empty vectors or vectors of different lengths throw InvalidOperationException.
            if (iULen > 0 && iULen == iVLen)
            {
                // yes, they are of the same non-zero length
                for (int k = 0; k < iULen; k++)
                {
                    prod += u[k] * v[k];
                }
            }
            else
            {
                throw new System.InvalidOperationException(m_LocRM.GetString("strErrorCGPSCrossBadDimensions"));
            }

            return prod;
        }

        /// <summary>
        /// Compute the lattitude, longitude and height above the ellipsoid given
        /// an ECEF coordinate.
        /// </summary>
        /// <param name="ecef"></param>
        /// <param name="lat"></param>
        /// <param name="lon"></param>
        /// <param name="hae"></param>
        public static void  ecefToLLH(double[] ecef, out double lat, 
                    out double lon, out double hae)
        {
            lon = System.Math.Atan2(ecef[1], ecef[0]);
            if (lon > pi)
            {
                lon -= 2 * pi;
            }
            double x2y2 = ecef[0]*ecef[0] + ecef[1]*ecef[1];
            double p2;
            if ( x2y2 > aTad)
            {
              p2 = System.Math.Sqrt(x2y2);
            }
            else
            {
              p2 = 0.0;
            }
            
            double p = System.Math.Sqrt(p2*p2+ecef[2]*ecef[2]);
            double lat2 = System.Math.Atan2(ecef[2], p2);
            if (lat2 > pi/2) 
            {
              lat2 -= 2*pi;
            }
            lat = lat2;

            double clat2 = 10.0;

            // The loop has no iteration cap and is skipped when p is 0. Otherwise it ends only when
            // a correction is at or below 1.5678559428873980E-11 rad, which is about 0.1 mm at
            // radius WGSa (6378137 * 1.568e-11 ≈ 1.0e-4 m).
            for (; p > 0.0;)
            {
                double sinlat = System.Math.Sin(lat);
                double N = WGSa / System.Math.Sqrt(1.0 - WGSe2 * sinlat * sinlat);

                clat2 = -(System.Math.Sin(lat - lat2)) + WGSe2 * N * sinlat * System.Math.Cos(lat) / p;

                lat += clat2;

                if (System.Math.Abs(clat2) <= 1.5678559428873980E-11) break;
            } ;

            double sinlat2 = System.Math.Sin(lat);
            double N2 = WGSa / (System.Math.Sqrt(1.0 - WGSe2 * sinlat2 * sinlat2));

            // Above 45 degrees the height is taken from z/sin(lat), because cos(lat) shrinks
            // toward the poles. Below 45 degrees it uses p2/cos(lat), because sin(lat) shrinks
            // toward the equator.
            if (System.Math.Abs(lat) > pi/4)
            {
              hae = ecef[2]/sinlat2 - N2*(1.0 - WGSe2);
            }
            else
            {
              hae = p2/System.Math.Cos(lat) - N2;
            }

        }

        /// <summary>
        ///   Given two points on the surface of the earth, 
        ///  compute the great circle range between them.
        /// </summary>
        /// <param name="pecef1">The ECEF coordinates of point 1 (units meters)</param>
        /// <param name="pecef2">The ECEF coordinates of point 2 (units meters)</param>
        /// <returns></returns>
        public static double greatCircleRange(double[] pecef1, double[] pecef2)
        {
            double[] cn3 = new double[3];
            double magnitude = 0.0;

            // |p2 x p1| is |p1||p2|sin(theta) and the dot product is |p1||p2|cos(theta), so atan2
            // yields the central angle in [0, pi].
            unitMag(cross(pecef2, pecef1), ref cn3, ref magnitude);

            double p0 = dot(pecef2, pecef1);

            // The central angle is scaled by WGSa to give an arc length. For example, theta = pi/2
            // gives about 10018754 m.
            double theta = WGSa * System.Math.Atan2(magnitude, p0);

            return theta;
        }


        /// <summary>
        /// Compute the range, azimuth and elevation from point 1 to point 2
        /// </summary>
        /// <param name="pecef1">ECEF position vector for the first point</param>
        /// <param name="pecef2">ECEF position vector for the second point</param>
        /// <param name="range">The great-circle range from point 1 to point 2</param>
        /// <param name="bearing">The horizon range from true north to point 2 as seen from point 1</param>
        public static void greatCircleRangeAndBearing(double[] pecef1, double[] pecef2, out double range,
            out double bearing)
        {
            // range here is the straight-line distance between the two ECEF points.
            double xsqrd = 0.0;
            for (int k = 0; k < 3; k++)
            {
                double diff = pecef2[k] - pecef1[k];
                xsqrd += sqr(diff);
            }

            if (xsqrd > 0.0)
            {
                range = System.Math.Sqrt(xsqrd);
            }
            else
            {
                // Coincident points return a range of 0 and a bearing of 0.
                range = 0.0;
                bearing = 0.0;
                return;
            }

            double[] UD = new double[3]; // holder unit prime vector
            double[] NH = new double[3];
            double[] ecefpole = { 0, 0, 1 };
            double s0 = 0.0;

            // The pole cross p1 is zero only when point 1 lies on the polar axis. In that case the
            // bearing is +gpsPI in the north and -gpsPI in the south, and range is already set.
            if (!unitMag(cross(ecefpole, pecef1), ref NH, ref s0))
            {
                if (pecef1[2] > 0)
                {
                    bearing = gpsPI;
                }
                else
                {
                    bearing = -gpsPI;
                }
                return;
            }

            double magnitude = 0.0;
            // p2 cross p1 is zero when both points lie on one line through the earth's center. In
            // that case the bearing is 0.
            if (!unitMag(cross(pecef2, pecef1), ref UD, ref magnitude))
            {
                bearing = 0;
            }
            else
            {
                double[] nn = new double[3];

                if (!unitMag(pecef1, ref nn, ref s0))
                {
                    throw new System.InvalidOperationException(m_LocRM.GetString("strErrorCGPSGreatCircleRange"));
                }

                double[] cn3 = cross(UD, NH);
                double p0 = dot(nn, cn3);

                double p2 = dot(UD, NH);

                bearing = System.Math.Atan2(p0, p2);

                // After this step the bearing lies in [0, 2*pi).
                if (bearing < 0.0)
                {
                    bearing += 2 * pi;
                }

            }
        }

        /// <summary>
        /// Compute the inner product of two univariate arrays
        /// of the identical length and return the value to the calling
        /// function.
        /// </summary>
        /// <param name="x">Real array of length n indexed from zero to n-1</param>
        /// <param name="y">Real array of length n indexed from zero to n-1</param>
        /// <returns>The result of sum(x(k)*y(k)) k=0,k< n,++k</returns>
        public static double innerProduct( double[] x, double[] y )
        {
            // This has the same rules as dot but throws with its own message key.
            if (x.Length == 0 || (x.Length != y.Length) )
            {
                throw new System.InvalidOperationException(m_LocRM.GetString("strErrorCGPSInnerProduct"));
            }

            double accumulator = 0.0;

            for( int k = 0 ; k < x.Length ; ++k )
            {
               accumulator += x[k]*y[k];
            }

            return accumulator;
        }

        /// <summary>
        /// A lever arm monitor.
        /// </summary>
        /// <param name="p"></param>
        /// <param name="r"></param>
        /// <param name="az"></param>
        /// <param name="lat"></param>
        /// <param name="lon"></param>
        /// <param name="alpha"></param>
        /// <param name="leverBody"></param>
        /// <param name="leverECEF"></param>
        public static void leverArm(double p, double r, double az, double lat, double lon, double alpha,
             double[] leverBody, out double[] leverECEF)
        {
            throw new System.Exception(m_LocRM.GetString("strErrorCGPSLeverArmNotImplemented"));
        }

        /// <summary>
        /// llhToECEF
        /// Convert  Lat  Long  EllipsoidHeight  to ECEF coordinates
        /// </summary>
        /// <param name="lat">Geodetic latitude</param>
        /// <param name="lon">Geodetic Longitude</param>
        /// <param name="eh">Ellipsoid Height </param>
        /// <param name="ecef">3 element array containing x-, y- and z-components of coordinates</param>
        /// <returns>none</returns>
        public static void llhToECEF( double lat, double lon, double eh, out double[] ecef )
        {
            double sinlat = System.Math.Sin(lat);
            double coslat = System.Math.Cos(lat);
            // rho is the ellipsoid radius of curvature at lat. For example, lat = 0, lon = 0, eh =
            // 0 gives (6378137, 0, 0), and lat = pi/2 gives z = WGSa*sqrt(1 - WGSe2) ≈ 6356752.3.
            double rho = WGSa/System.Math.Sqrt(1.0-WGSe2*sinlat*sinlat);
            ecef = new double[3];

            ecef[0] = (rho + eh)*coslat*System.Math.Cos(lon);
    	    ecef[1] = (rho + eh)*coslat*System.Math.Sin(lon);
    	    ecef[2] = (rho*(1.0-WGSe2) + eh)*sinlat;
            
        }

        /// <summary>
        /// llhToECEF
        /// Convert  Lat  Long  EllipsoidHeight  to ECEF coordinates
        /// </summary>
        /// <param name="lat">Geodetic latitude</param>
        /// <param name="lon">Geodetic Longitude</param>
        /// <param name="eh">Ellipsoid Height</param>
        /// <param name="ecefX">X-component of coordinates</param>
        /// <param name="ecefY">Y-component of coordinates</param>
        /// <param name="ecefZ">Z-component of coordinates</param>
        public static void llhToECEF(double lat, double lon, double eh, out double ecefX, out double ecefY, out double ecefZ)
        {
            double sinlat = System.Math.Sin(lat);
            double coslat = System.Math.Cos(lat);
            // These are the same formulas as the array overload above, so keep the two overloads
            // in step.
            double rho = WGSa / System.Math.Sqrt(1.0 - WGSe2 * sinlat * sinlat);

            ecefX = (rho + eh) * coslat * System.Math.Cos(lon);
            ecefY = (rho + eh) * coslat * System.Math.Sin(lon);
            ecefZ = (rho * (1.0 - WGSe2) + eh) * sinlat;
        }

        /// <summary>
        /// Convert ECEF coordinates into ENU coordinates
        /// </summary>
        /// <param name="pECEF">a double array of 3 elements containing ECEF coordinates</param>
        /// <param name="atLat">The lat at which to compute the rotation</param>
        /// <param name="atLon">The lon at which to compute the rotation</param>
        /// <param name="atEH">The eh at which to compute the rotation</param>
        /// <param name="pENU">the resulting ENU coordinates</param>
        public static void pECEFtoENU(double[] pECEF, double atLat, double atLon, double atEH,
           out double[] pENU)
        {
            throw new System.Exception(m_LocRM.GetString("strErrorCGPSPECEFtoENUNotImplemented"));
        }

        /// <summary>
        /// Solve for the zeros in a quadratic equation.
        /// The roots are computed regardless of whether they are real or imaginary
        /// </summary>
        /// <param name="a">coefficient</param>
        /// <param name="b">coefficient</param>
        /// <param name="c">coefficient</param>
        /// <param name="z1">z1 in a + bx + cx^2</param>
        /// <param name="z2">z2 in a + bx + cx^2</param>
        public static void quadratic(double a, double b, double c, out complex z1, out complex z2)
        {
            if (a == 0.0)
            {
                if (System.Math.Abs(b) > 0.0)
                {
                    z1 = new complex(-c / b, 0.0);
                    z2 = new complex(-c / b, 0.0);
                    return;
                }
                else
                {
                    throw new System.InvalidOperationException(m_LocRM.GetString("strErrorCGPSQuadratic"));
                }
            }

            double q = b * b - 4.0 * a * c;

            double d2 = 2.0 * a;
            double d4;

            if (q > 0.0)
            {		// roots are real and different
                d4 = System.Math.Sqrt(q);
                z1 = new complex((-b + d4) / d2, 0.0);
                z2 = new complex((-b - d4) / d2, 0.0);
            }
            else if (q < 0.0)
            {	// roots are complex conjugates

                d4 = System.Math.Sqrt(-q);
                z1 = new complex(-b / d2, d4 / d2);

                z2 = new complex(-b / d2, -d4 / d2);
            }
            else
            {	// roots are real and equal
                z1 = new complex(-b, 0.0);
                z2 = new complex(-b, 0.0);
            }

        }


        /// <summary>
        /// This special function for conversion to integers, rounding  to  the nearest
        /// whole number
        /// </summary>
        /// <param name="d">value to convert into a rounded integer</param>
        /// <returns>the integer nearest to the value of d</returns>
        public static int roundToLong(double d)
        {
            // Rounding is applied to the magnitude and the sign is restored afterwards, so
            // roundToLong(-d) == -roundToLong(d). Convert.ToInt32 throws OverflowException when
            // |d| + 0.5 is outside the int range.
            int i = Convert.ToInt32(System.Math.Floor((d < 0 ? -d : d) + 0.5));
            if (d < 0)
            {
                i = -i;
            }
            return i;
        }

        /// <summary>
        /// Convert an input array to a unit array that is normalized
        /// so that its length is 1 and compute its original magnitude.
        /// </summary>
        /// <param name="a">Input vector</param>
        /// <param name="u">Output unit vector</param>
        /// <param name="m">Magnitude of input vector</param>
        public static bool unitMag(double[] a, ref double[] u, ref double m)
        {
            // u must be allocated by the caller and hold at least three elements, because only
            // u[0..2] are written. On failure u is left untouched and m is set to 0.
            double dot0 = dot(a, a);

            if (dot0 > 0.0)
            {
                m = System.Math.Sqrt(dot0);

                for (int k = 0; k < 3; ++k)
                {
                    u[k] = a[k] / m;
                }
                return true;
            }
            else
            {
                m = 0.0;
                return false;
            }
        }

        /// <summary>
        /// Find the unit normal to the earth at a specified lat/lon,
        /// used for approximating the local "pole" vector
        /// </summary>
        /// <param name="lat"></param>
        /// <param name="lon"></param>
        /// <param name="unitNormalToEllipsoid"></param>
        public static void unitNormal(double lat, double lon, ref double[] unitNormalToEllipsoid)
        {
            // The result is already of unit length, since cos(lat)^2 * (cos(lon)^2 + sin(lon)^2) +
            // sin(lat)^2 = 1. The caller's array must hold three elements.
            double cosl = System.Math.Cos(lat);

            unitNormalToEllipsoid[0] = cosl * System.Math.Cos(lon);
            unitNormalToEllipsoid[1] = cosl * System.Math.Sin(lon);
            unitNormalToEllipsoid[2] = System.Math.Sin(lat);
        }

        /// <summary>
        /// resource management object to use when handling strings for exception handling
        /// </summary>
        public static ResourceManager m_LocRM = new ResourceManager("brimeto.convertToRinex.convertToRinexProjectStrings", Assembly.GetExecutingAssembly());

    }
}
