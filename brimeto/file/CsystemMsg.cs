/*
 * Base for message classes that load themselves from a CdatRecord and render themselves as text.
 * It also provides a helper that moves a time of week into the adjacent GPS week when it lies more
 * than half a week from a reference time.
 */
using brimeto.datetime;

namespace brimeto.file
{
	public abstract class CsystemMsg
	{
		public abstract bool loadRecord(CdatRecord datRecord);

		public abstract override string ToString();

        public void AdjustWeekNumberTOW(double towCollect, int week, double toc, ref GPSTime gpsTOW)
        {
            double ts_diff = towCollect - toc;
            gpsTOW.gpsWeek = week;
            gpsTOW.secondsOfWeek = towCollect;
            // The half-week test (302400 s) is strict. towCollect 600000, toc 1000 and week 100
            // give week 101 with seconds -4800, while a difference of exactly 302400 changes
            // nothing.
            if (ts_diff > 604800.0 / 2)
            {
                gpsTOW.gpsWeek++;
                gpsTOW.secondsOfWeek -= 604800.0;
            }
            else if (ts_diff < -604800.0 / 2)
            {
                gpsTOW.gpsWeek--;
                gpsTOW.secondsOfWeek += 604800.0;
            }
        }
	}
}
