/*
 * Keeps one instant as a whole Modified Julian Day in m_mjd plus the elapsed part of that day in
 * m_fractionOfDay, and converts it to and from GPS week and seconds, GLONASS day number and
 * seconds, Julian Day, year with day of year, and calendar date and time. Every constructor hands
 * its input to the matching setTime overload, which writes both fields. Each get method then
 * derives its form from that pair alone. GPS and GLONASS setters return without change on
 * out-of-range input, so the fields keep whatever they held before. GLONASS conversions also
 * depend on m_glonassRefDay, a start-of-period day that reading glonassRefDay or calling
 * GetGloRefDay moves in 1461-day steps, so those reads change state.
 */
using System;
using System.Reflection;
using System.Resources;

namespace brimeto.datetime
{
    public class CdateTime
    {		
		// constants
        public static ResourceManager m_LocRM =
            new ResourceManager("brimeto.convertToRinex.convertToRinexProjectStrings", Assembly.GetExecutingAssembly());

        public const int maxGPSWeek = 2560;
		public const int daysIn1Year = 365;
        public const int daysIn4Years = 1461;
        public const int JAN_01_2012 = 55927;
        public const int JAN_01_2008 = 54466;
        public const int JAN_01_2004 = 53005;
		public const int JAN_06_1980 = 44244;
		public const int JAN_01_1901 = 15385;
		public const double secondsInWeek = 604800.0;
		public const double secondsInHalfWeek = 302400.0;
		public const double secondsInDay = 86400.0;
		public const double secondsInHour = 3600.0;
		public const double secondsInMin = 60.0;
        public const double secondsInYear = 31536000.0;
        public const double aTad = 1e-10;

		/// <summary>
		/// Cumulative days before each month, indexed from 0, with index 12 holding the year
		/// length; a month m starts after table[m-1] days, so a date's day of year is table[m-1] +
		/// day.
		/// </summary>
		protected static int[] leapMonths   = {0,31,60,91,121,152,182,213,244,274,305,335,366};
		protected static int[] normalMonths = {0,31,59,90,120,151,181,212,243,273,304,334,365};
		/// <summary>
		/// Static initialisers run in textual order, so the month tables above already exist when
		/// these constructors call setTime; declaring these instances first would hand those
		/// constructors null tables.
		/// </summary>
		private static CdateTime m_Jan01_1980 = new CdateTime(1980,1,1,0,0,0);
		private static CdateTime m_Dec31_2079 = new CdateTime(2079,12,31,25,59,59.999);

		// private members
		private double m_fractionOfDay	= 0;
		/// <summary>
		/// Starts equal to JAN_06_1980, so a constructor whose setter rejects its input leaves the
		/// object at the GPS start day, midnight.
		/// </summary>
		private int m_mjd				= 44244;
		/// <summary>
		/// Starts equal to JAN_01_2004 and is shifted in 1461-day steps by glonassRefDay and
		/// GetGloRefDay; the one-argument GLONASS setter reads it as it stands.
		/// </summary>
		private int m_glonassRefDay	= 53005;
		
		/// Default constructor.  Time is set to current system time
		public CdateTime()
		{
			setTime();
		}
		
        public CdateTime(GPSTime gpstime)
		{
			setTime(gpstime);
		}

        public CdateTime(GPSTime gpstime, bool bValidate)
        {
            if (!bValidate)
            {
                setTimeWithOutValidation(gpstime);
            }
            else
            {
                setTime(gpstime);
            }
        }

		public CdateTime (GLONASSTime glonassTime)
		{
			setTime(glonassTime);
		}

		public CdateTime (GLONASSTime glonassTime, GPSTime gpsTime)
		{
			setTime(glonassTime, gpsTime);
		}

		public CdateTime(JD jd)
		{
			setTime(jd);
		}
		
		public CdateTime(MJD mjd)
		{
			setTime(mjd);
		}
		
		public CdateTime (YDOYHMS yearDoyHMS)
		{
			setTime(yearDoyHMS);
		}

		public CdateTime(YMDHMS yearMonthDayHMS)
		{
			setTime(yearMonthDayHMS);
		}

        public CdateTime(int year, int month, int day, int hour, int min, double sec)
        {
            setTime(year, month, day, hour, min, sec);
        }

        /// <summary>
        /// Constructor that takes as an argument a uint containing GPS seconds
        /// </summary>
        /// <param name="T">uint containing GPS seconds</param>
        public CdateTime(uint T)
        {
            // Below this value the time falls back to the GPS start day; otherwise whole weeks and
            // the remainder are split out, e.g. T = 604800*1000 + 3600 gives week 1000, second
            // 3600.
            if (T < 157420800)
            {
                // default the time to Start of GPS
                setTime(1980, 1, 6, 0, 0, 0);
            }
            else
            {
                GPSTime tempTime = new GPSTime();
                tempTime.gpsWeek = Convert.ToInt32(Math.Floor(T / CdateTime.secondsInWeek));
                tempTime.secondsOfWeek = Convert.ToInt32(T % CdateTime.secondsInWeek);
                setTime(tempTime);
            }
        }

		public void setTime()
		{
			// Uses UTC and carries the milliseconds into the fractional seconds, so resolution is
			// one millisecond.
			DateTime tempTime = DateTime.UtcNow;
			YMDHMS ymdhms;
			ymdhms.hour = tempTime.Hour;
			ymdhms.min = tempTime.Minute;
			ymdhms.sec = Convert.ToDouble(tempTime.Second)+Convert.ToDouble(tempTime.Millisecond)/1000.0;
			ymdhms.year = tempTime.Year;
			ymdhms.month = tempTime.Month;
			ymdhms.day = tempTime.Day;
			setTime(ymdhms);
		}

		/// <summary>
		/// Set the time using a GPSTime structure
		/// </summary>
		/// <param name="gpsTime">GPSTime struct containing a GPS week number and 
		/// Seconds of Week</param>
		public void setTime(GPSTime gpsTime)
		{
            // make sure week is within range
            if ((gpsTime.gpsWeek < 0) || (gpsTime.gpsWeek > maxGPSWeek))
                return;
			// make sure seconds of week it within 0 - 604800
			if((gpsTime.secondsOfWeek < 0.0) || (gpsTime.secondsOfWeek > secondsInWeek))
				return;
			// calculate MJD
			m_mjd = gpsTime.gpsWeek * 7 + Convert.ToInt32(Math.Floor(gpsTime.secondsOfWeek/secondsInDay)) + JAN_06_1980;
			// Whole days of the week are added to the GPS start day and the rest becomes the
			// fraction: week 1000, second 302400 gives MJD 7000 + 3 + 44244 = 51247 and fraction
			// 43200/86400 = 0.5.
			m_fractionOfDay = (gpsTime.secondsOfWeek%secondsInDay)/secondsInDay;
		}

        /// <summary>
        /// Set the time using a GPSTime structure without validation. This is added so that we can correctly set search
        /// datetimes irrespective of the seconds of week value.
        /// </summary>
        /// <param name="gpsTime">GPSTime struct containing a GPS week number and 
        /// Seconds of Week</param>
        public void setTimeWithOutValidation(GPSTime gpsTime)
        {
            // Only the week is checked; a negative second count borrows one week, e.g. week 10,
            // second -100 becomes week 9, second 604700. Counts beyond one week simply add their
            // floored days to the MJD, e.g. 700000 s adds 8 days.
            if ((gpsTime.gpsWeek < 0) || (gpsTime.gpsWeek > maxGPSWeek))
                return;

            if (gpsTime.secondsOfWeek < 0.0)
            {
                gpsTime.gpsWeek--;
                gpsTime.secondsOfWeek += secondsInWeek;
            }

            // calculate MJD
            m_mjd = gpsTime.gpsWeek * 7 + Convert.ToInt32(Math.Floor(gpsTime.secondsOfWeek / secondsInDay)) + JAN_06_1980;
            m_fractionOfDay = (gpsTime.secondsOfWeek % secondsInDay) / secondsInDay;
        }


		public void setTime(GLONASSTime glonassTime)
		{
			if ((glonassTime.dayNumber < 1) || (glonassTime.dayNumber > daysIn4Years))
				return;

			if ((glonassTime.secondsOfDay < 0) || (glonassTime.secondsOfDay > secondsInDay))
				return;

			// calculate MJD
			m_mjd = m_glonassRefDay + (glonassTime.dayNumber - 1);
			// The seconds are moved back three hours before becoming a fraction; a negative result
			// borrows a day. E.g. dayNumber 1, secondsOfDay 3600 gives fraction -0.0833, so MJD is
			// the reference day minus one with fraction 0.9167.
			m_fractionOfDay = (glonassTime.secondsOfDay-10800)/secondsInDay;

			if (m_fractionOfDay < 0)
			{
				m_mjd--;
				m_fractionOfDay++;
			}
		}


		public void setTime(GLONASSTime glonassTime, GPSTime gpsTime)
		{
			if ((glonassTime.dayNumber < 1) || (glonassTime.dayNumber > daysIn4Years))
				if (glonassTime.secondsOfDay >=0 || glonassTime.secondsOfDay <=secondsInDay)
					return;
			if ((glonassTime.secondsOfDay < 0) || (glonassTime.secondsOfDay > secondsInDay))
				return;

			// Setting the GPS time first puts m_mjd near the true day, and GetGloRefDay uses that
			// m_mjd to pick the four-year period before m_mjd is overwritten; reversing these
			// steps would choose the period from the old time.
			setTime(gpsTime);

			// calculate MJD
		    m_mjd = GetGloRefDay(glonassTime.dayNumber) + (glonassTime.dayNumber - 1);
			m_fractionOfDay = (glonassTime.secondsOfDay-10800)/secondsInDay;

			if (m_fractionOfDay < 0)
			{
				m_mjd--;
				m_fractionOfDay++;
			}
		}


		public void setTime(JD jd)
		{
			// JD days begin at noon while MJD days begin at midnight, so half a day is taken from
			// the fraction and a negative result borrows a day: JD 2451545 fraction 0 gives MJD
			// 51544 fraction 0.5.
			jd.normalize();
			m_mjd = jd.jd - 2400000;
			m_fractionOfDay = jd.fractionOfDay - 0.5;

			if (m_fractionOfDay < 0)
			{
				m_fractionOfDay++;
				m_mjd--;
			}
		}


		public void setTime(MJD mjd)
		{
			mjd.normalize();
			m_mjd = mjd.mjd;
			m_fractionOfDay = mjd.fractionOfDay;
		}

		
		public void setTime(YDOYHMS yearDoyHMS)
		{
			yearDoyHMS.normalize();

			// days into the present cycle of 4 years
			m_mjd = (int)(yearDoyHMS.year - 1901) / 4 * daysIn4Years + 
			((int)(yearDoyHMS.year - 1901) % 4) * daysIn1Year + yearDoyHMS.dayOfYear - 1 + JAN_01_1901;
			
			// Converts time of day to a day fraction from seconds upward, e.g. 12:30:00 gives
			// (30/60 + 12)/24 = 0.520833.
			m_fractionOfDay = (((yearDoyHMS.sec / secondsInMin) + yearDoyHMS.min) / secondsInMin + yearDoyHMS.hour) / 24.0;
		}

		
		public void setTime(YMDHMS ymdhms)  
		{
			ymdhms.normalize();
			int dayOfYear;

			if (leapYear(ymdhms.year))
				dayOfYear = leapMonths[ymdhms.month-1] + ymdhms.day;
			else
				dayOfYear = normalMonths[ymdhms.month-1] + ymdhms.day;

			// days into the present cycle of 4 years
			m_mjd = (int)((ymdhms.year - 1901) / 4) * daysIn4Years + (int)((ymdhms.year - 1901) % 4) * 
			daysIn1Year + dayOfYear - 1 + JAN_01_1901;

			// Counts whole four-year cycles from 1901 (three ordinary years then a leap year),
			// then years into the cycle, then the day of year: 1 Jan 2004 gives 25*1461 + 3*365 +
			// 0 + 15385 = 53005, matching JAN_01_2004.
			m_fractionOfDay = (((ymdhms.sec / secondsInMin) + ymdhms.min) / secondsInMin + ymdhms.hour) / 24.0;
		}
		

        public void setTime(int year, int month, int day, int hour, int min, double sec)
        {
            int dayOfYear;

            // Does the same as the YMDHMS overload but calls no normalize, so month must be 1 to
            // 12 or the table lookup fails.
            if (leapYear(year))
                dayOfYear = leapMonths[month - 1] + day;
            else
                dayOfYear = normalMonths[month - 1] + day;

            // days into the present cycle of 4 years
            m_mjd = (int)(year - 1901) / 4 * daysIn4Years + (int)((year - 1901) % 4) *
            daysIn1Year + dayOfYear - 1 + JAN_01_1901;

            m_fractionOfDay = (((sec / secondsInMin) + min) / secondsInMin + hour) / 24.0;
        }


		public GPSTime getGPSTime()
		{
			GPSTime gpsTime;
			// Integer division gives the week and the remainder gives the day in the week; MJD
			// 51247 with fraction 0.5 returns week 1000, second 302400, the reverse of the GPS
			// setter example.
			gpsTime.gpsWeek = (m_mjd - JAN_06_1980) / 7;
			gpsTime.secondsOfWeek = (((double)(m_mjd - JAN_06_1980) % 7) + m_fractionOfDay) * secondsInDay;
			
			return gpsTime;
		}


		public GLONASSTime getGLONASSTime()
		{
			GLONASSTime glonassTime;
			// Reads glonassRefDay, which first moves the stored period start so it holds m_mjd;
			// three hours are then added and a result of a full day or more rolls into the next
			// day number, e.g. fraction 0.9 gives 88560 s, so day+1 and 2160 s.
			glonassTime.dayNumber = m_mjd - glonassRefDay + 1;
			glonassTime.secondsOfDay = m_fractionOfDay * secondsInDay + 10800;

			if (glonassTime.secondsOfDay >= secondsInDay)
			{
				glonassTime.dayNumber++;
				glonassTime.secondsOfDay -= secondsInDay;
			}

			return glonassTime;
		}

		
		public JD getJD()
		{
			JD jd;

			// Adds the half day back and carries into the next JD day when the fraction reaches 1.
			jd.jd = m_mjd + 2400000;
			jd.fractionOfDay = m_fractionOfDay + 0.5;
			
			if (jd.fractionOfDay >= 1.0)
			{
				jd.jd ++;
				jd.fractionOfDay--;
			}

			return jd;
		}
	
		public MJD getMJD()
		{
			MJD mjd;
			mjd.mjd = m_mjd;
			mjd.fractionOfDay = m_fractionOfDay;
			return mjd;
		}
		

		public YDOYHMS getYDOYHMS()
		{
			int daysIntoYear = m_mjd - JAN_01_1901;
			// days into the present cycle of 4 years
			int numberOfCycles = daysIntoYear / daysIn4Years;
			int baseYear = 1901 + 4 * numberOfCycles;
			int daysIntoCycle = daysIntoYear - daysIn4Years * numberOfCycles;
			// Cycle days run 0 to 1460; dividing by 365 gives the year, and the subtraction pulls
			// day 1460, the leap year's last day, back from 4 to 3 so its day of year comes out
			// 366.
			int yearIntoCycle = daysIntoCycle/(daysIn1Year) - daysIntoCycle/1460;

			YDOYHMS yearDoyHMS;
			yearDoyHMS.year = baseYear + yearIntoCycle;
			yearDoyHMS.dayOfYear = daysIntoCycle - daysIn1Year * yearIntoCycle + 1;
			// Convert.ToInt32 rounds to nearest rather than truncating, so hour and min can exceed
			// the truncated value and sec, taken as the remainder, then comes out negative before
			// normalize is called.
			yearDoyHMS.hour = Convert.ToInt32 (m_fractionOfDay * 24.0);
            yearDoyHMS.min = Convert.ToInt32(m_fractionOfDay * 24.0 * secondsInMin - yearDoyHMS.hour * secondsInMin);
			yearDoyHMS.sec = m_fractionOfDay * 24.0 * secondsInHour - yearDoyHMS.hour * secondsInHour - yearDoyHMS.min * secondsInMin;
			yearDoyHMS.normalize();
			
			return yearDoyHMS;
		}


		public YMDHMS getYMDHMS()
		{
			// days into the current 4 year cycle
			int daysIntoYear = m_mjd - JAN_01_1901;
			int numberOfCycles = daysIntoYear / daysIn4Years;
			int baseYear = 1901 + 4 * numberOfCycles;
			int daysIntoCycle = daysIntoYear - daysIn4Years * numberOfCycles;
			int yearIntoCycle = daysIntoCycle/(daysIn1Year) - daysIntoCycle/1460;
			int dayOfYear = daysIntoCycle - daysIn1Year * yearIntoCycle + 1;

			YMDHMS ymdhms;
			ymdhms.year = baseYear + yearIntoCycle;
			ymdhms.hour = Convert.ToInt32(m_fractionOfDay * 24.0);
            ymdhms.min = Convert.ToInt32(m_fractionOfDay * 24.0 * secondsInMin - ymdhms.hour * secondsInMin);
			// Rounded to the nanosecond, so that a whole second does not come out a hair below it
			// (24.99999999999), which the writers' integer seconds would cut to 24.
			ymdhms.sec = Math.Round(m_fractionOfDay * 24.0 * secondsInHour - ymdhms.hour * secondsInHour - ymdhms.min * secondsInMin, 9);

			// get month and day
			int iMonth = Convert.ToInt32(((double)dayOfYear * 12) / 365);
			// The rounded estimate iMonth is the month or the one before it; overRun adds one when
			// dayOfYear lies past that month's cumulative end. E.g. day 45 of an ordinary year:
			// 45*12/365 rounds to 1, 45 > 31 gives month 2, day 45 - 31 = 14; day 5 rounds to 0,
			// giving month 1, day 5.
			int overRun = 0;

			if(leapYear(ymdhms.year))
			{
				if(dayOfYear > leapMonths[iMonth])
					overRun = 1;

				ymdhms.month = iMonth + overRun;
				ymdhms.day = dayOfYear - leapMonths[iMonth+overRun-1];
			}
			else
			{
				if(dayOfYear > normalMonths[iMonth]) 
					overRun = 1;

				ymdhms.month = iMonth + overRun;
				ymdhms.day = dayOfYear - normalMonths[iMonth+overRun-1];
			}
			
			ymdhms.normalize();
			
			return ymdhms;
		}

		static public CdateTime operator+ (CdateTime lhs, double days)
		{
			MJD temp = lhs.getMJD();
			// The days are added to the fraction and the result passes through the MJD
			// constructor; whole days still in the fraction afterwards are carried here, e.g. MJD
			// 100 fraction 0.75 plus 2.5 gives fraction 3.25, then MJD 103, fraction 0.25.
			temp.fractionOfDay += days;
			CdateTime toReturn = new CdateTime(temp);
		
			if(toReturn.m_fractionOfDay > 1)
			{
				double mod = Math.Floor(toReturn.m_fractionOfDay);
				toReturn.m_mjd = toReturn.m_mjd + Convert.ToInt32(mod);
				toReturn.m_fractionOfDay = toReturn.m_fractionOfDay - mod;
			}

			return toReturn;
		}
		
		/// <summary>
		/// Returns the difference in days; the two integer MJDs are subtracted before converting to
		/// double, so large day numbers do not swamp the fractions.
		/// </summary>
		static public double operator- (CdateTime lhs, CdateTime rhs)
		{
			// have to do it this way to avoid loss of precision
			return Convert.ToDouble(lhs.m_mjd - rhs.m_mjd) + lhs.m_fractionOfDay - rhs.m_fractionOfDay;
		}
	
		static public bool operator== (CdateTime lhs, CdateTime rhs)
		{
			if (Object.ReferenceEquals(lhs, rhs))
			{
				return true;
			}
			if (Object.ReferenceEquals(lhs, null) || Object.ReferenceEquals(rhs, null))
			{
				return false;
			}
			
			// Equality is exact on both fields, so times that differ by any rounding in the
			// fraction compare unequal.
			return lhs.m_mjd == rhs.m_mjd && lhs.m_fractionOfDay == rhs.m_fractionOfDay;
		}
	
		static public bool operator!= (CdateTime lhs, CdateTime rhs)
		{
            return !(lhs == rhs);
		}

		static public bool operator> (CdateTime lhs, CdateTime rhs)
		{
			// Orders by day first and uses the fraction only when days are equal; the other three
			// relational operators follow the same pattern.
			if(lhs.m_mjd > rhs.m_mjd || 
				(lhs.m_mjd == rhs.m_mjd && lhs.m_fractionOfDay > rhs.m_fractionOfDay))
				return true;
			else
				return false;
		}
	
		static public bool operator>= (CdateTime lhs, CdateTime rhs)
		{
			if(lhs.m_mjd > rhs.m_mjd || 
				(lhs.m_mjd == rhs.m_mjd && lhs.m_fractionOfDay >= rhs.m_fractionOfDay))
				return true;
			else
				return false;
		}
		
		static public bool operator< (CdateTime lhs, CdateTime rhs)
		{
			if(lhs.m_mjd < rhs.m_mjd || 
				(lhs.m_mjd == rhs.m_mjd && lhs.m_fractionOfDay < rhs.m_fractionOfDay))
				return true;
			else
				return false;
		}
		
		static public bool operator<= (CdateTime lhs, CdateTime rhs)
		{
			if(lhs.m_mjd < rhs.m_mjd || 
				(lhs.m_mjd == rhs.m_mjd && lhs.m_fractionOfDay <= rhs.m_fractionOfDay))
				return true;
			else
				return false;
		}


		public override bool Equals (object obj)
		{
			if (obj == null)
			{
				return false;
			}
			if (!(obj is CdateTime))
			{
				return false;
			}
			return this == (CdateTime)obj;
		}
		
		public override int GetHashCode ()
		{
			// Built from the same two fields that == compares, so equal instances hash alike.
			return m_mjd.GetHashCode() ^ m_fractionOfDay.GetHashCode();
		}

		override public string ToString()
		{
			YMDHMS ymdhms = getYMDHMS();
			// Produces "yyyy mm dd  hh:mm:ss.ffffff" from getYMDHMS, with two spaces between date
			// and time.
			return String.Format("{0:D4} {1:D2} {2:D2}  {3:D2}:{4:D2}:{5:F6}", ymdhms.year, ymdhms.month, ymdhms.day, 
								  ymdhms.hour, ymdhms.min, ymdhms.sec);
		}

		public int glonassRefDay
		{
			// Steps the stored start by 1461 days until m_mjd lies within [start, start + 1461);
			// from the initial 53005, MJD 54466 moves it to 54466, giving day number 1.
			get
			{
				// Update the start of the Glonass four-year period to a four year interval
				// following a leap year (last existed in 2008)
				while (m_mjd - m_glonassRefDay >= daysIn4Years)
					m_glonassRefDay += daysIn4Years;

				while (m_mjd - m_glonassRefDay < 0)
					m_glonassRefDay -= daysIn4Years;

				return m_glonassRefDay;
			}
		}

		public int GetGloRefDay(int GloDay)
		{
			// Update the start of the Glonass four-year period to a four year interval
			// following a leap year (last existed in 2008)
			while (m_mjd - m_glonassRefDay >= daysIn4Years)
				m_glonassRefDay += daysIn4Years;

			// After the same adjustment, a day number of 1 while m_mjd sits on the period's final
			// day moves the start forward one period, so the GLONASS day opens the next period
			// rather than wrapping to the old one.
			while (m_mjd - m_glonassRefDay < 0)
				m_glonassRefDay -= daysIn4Years;

			// Check for end of Glonass 4-year period
			if ((GloDay == 1) && (m_glonassRefDay + daysIn4Years - m_mjd == 1))
				m_glonassRefDay += daysIn4Years;

			return m_glonassRefDay;
		}

        /// function to get the number of leap seconds since 1980
        public int leapSeconds
        {
            // Throws, with a message read through m_LocRM, for times before JAN_06_1980; otherwise
            // the count rises by one at each MJD threshold in order, from 0 up to 18 for any later
            // day.
            get
            {
                // this function is meant for dates 1980 or later only
                if (m_mjd < JAN_06_1980)
                    throw new Exception(m_LocRM.GetString("strErrorDateMustBeLaterThan06Jan1980"));

                // list of dates for leap day insertion
                // may or may not be applicable for future leap seconds
                // these leap seconds have no meaning if user is computing RTK receiver navigation solution
                // they are meant only for besurveyor rinex conversion
                if (m_mjd < 44786)
                    return 0;
                else if(m_mjd < 45151)
                    return 1;
                else if (m_mjd < 45516)
                    return 2;
                else if (m_mjd < 46247)
                    return 3;
                else if (m_mjd < 47161)
                    return 4;
                else if (m_mjd < 47892)
                    return 5;
                else if (m_mjd < 48257)
                    return 6;
                else if (m_mjd < 48804)
                    return 7;
                else if (m_mjd < 49169)
                    return 8;
                else if (m_mjd < 49534)
                    return 9;
                else if(m_mjd < 50083)
                    return 10;
                else if (m_mjd < 50630)
                    return 11;
                else if (m_mjd < 51179)
                    return 12;
                else if (m_mjd < 53736)
                    return 13;
                else if (m_mjd < 54832)
                    return 14;
                else if (m_mjd < 56109)
                    return 15;
                else if (m_mjd < 57204)
                    return 16;
                else if (m_mjd < 57754)
                    return 17;
                else
                    return 18;
            }
        }


		static public CdateTime invalidTime
		{
            // A new instance is built on each read, set to 1 Jan 9999.
            get { return new CdateTime(9999, 1, 1, 0, 0, 0); }
		}

		static public CdateTime Jan01_1980
		{
			// Returns the one shared static instance, so calling setTime on it changes it for
			// every caller; Dec31_2079 behaves the same way.
			get {return m_Jan01_1980; }
		}

		static public CdateTime Dec31_2079
		{
			get {return m_Dec31_2079; }
		}
		
		
		////////// static functions //////////
		
		static public int daysInMonth(int year, int month) 
		{
			// Out-of-range months wrap into neighbouring years first: month 0 of 2000 becomes
			// December 1999, giving 31; month 14 of 2003 becomes February 2004, giving 29.
			while(month < 1) {month += 12; year--;}
			while(month > 12) {month -= 12; year++;}
			
			if (leapYear(year))
				return (leapMonths[month] - leapMonths[month-1]);
			else
				return (normalMonths[month] - normalMonths[month-1]);
		}
		
		static public int daysInYear(int year) 
		{
			// The last table entry holds the year length, 366 or 365.
			if (leapYear(year))
				return leapMonths[12];
				return normalMonths[12];
		}
		
		static public bool leapYear(int year)
		{
			// The && binds tighter than ||, giving the Gregorian rule: 1900 is not a leap year,
			// 2000 and 2004 are.
			if ((year%4) == 0 && (year % 100)!=0 || year%400 == 0)
				return true;
			else
				return false;
		}

	}
}
