/*
 * Holds a time as an integer week count plus a double second count, with no methods or range
 * checks.
 */
namespace brimeto.datetime
{
    public struct GPSTime
    {
        public int gpsWeek;
        public double secondsOfWeek;
    }
}
