/*
 * Holds a time as an integer day count plus a double second count, with no methods or range
 * checks.
 */
namespace brimeto.datetime
{
    public struct GLONASSTime
    {
        public int dayNumber;
        public double secondsOfDay;
    }
}
