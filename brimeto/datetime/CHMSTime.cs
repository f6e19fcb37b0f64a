/*
 * Two calendar-time records, one keyed by day of year and one by month and day, each with a
 * normalize method that brings its fields back into range. It carries or borrows one unit into the
 * next larger field, in order from seconds up to the year. Year and month lengths come from
 * CdateTime.daysInYear and CdateTime.daysInMonth.
 */
using System;

namespace brimeto.datetime
{
	public struct YDOYHMS
	{
		public int year;
		public int dayOfYear;
		public int hour;
		public int min;
		public double sec;

		/// <summary>
		/// Each field moves by at most one unit, so input should be at most one unit out of range;
		/// e.g. sec 60.5 with min 59 gives sec 0.5, min 0 and one more hour. A negative sec smaller
		/// than 1e-10 in size is set to 0 instead of borrowing a minute.
		/// </summary>
		public void normalize()
		{
			if(sec<0.0)
			{
				if(Math.Abs(sec) < 1.0E-10)
					sec = 0.0;
				else
				{
					min--;
					sec +=60.0;
				}
			}
			else if(sec >= 60.0)
			{
				min++;
				sec -= 60.0;
			}
			if(min < 0)
			{
				hour--;
				min +=60;
			}
			else if(min > 59)
			{
				hour++;
				min -=60;
			}
			if(hour < 0)
			{
				hour+=24;
				dayOfYear--;
			}
			else if(hour > 23)
			{
				hour-=24;
				dayOfYear++;
			}

			if(dayOfYear < 1)
			{
				year --;
				dayOfYear += CdateTime.daysInYear(year);
			}
			else if(dayOfYear > CdateTime.daysInYear(year))
			{
				dayOfYear -= CdateTime.daysInYear(year);
				year ++;
			}

		}
	}

	public struct YMDHMS
	{
		public int year;
		public int month;
		public int day;
		public int hour;
		public int min;
		public double sec;

		public void normalize()
		{
			if (sec < 0.0)
			{
				if (Math.Abs(sec) < 1.0E-10)
					sec = 0.0;
				else
				{
					min--;
					sec += 60.0;
				}
			}
			else if (sec >= 60.0)
			{
				min++;
				sec -= 60.0;
			}
			if (min < 0)
			{
				hour--;
				min += 60;
			}
			else if (min > 59)
			{
				hour++;
				min -= 60;
			}
			if (hour < 0)
			{
				hour += 24;
				day--;
			}
			else if (hour > 23)
			{
				hour -= 24;
				day++;
			}

			// Month is decremented and wrapped before daysInMonth is read, so the borrowed days
			// come from the previous month, which is now valid.
			if (day < 1)
			{
				month--;
				if (month < 1)
				{
					year --;
					month += 12;
				}
				day += CdateTime.daysInMonth(year, month);
			}
			else if (day > CdateTime.daysInMonth(year, month))
			{
				day -= CdateTime.daysInMonth(year, month);
				month ++;
			}

			if(month < 1)
			{
				year --;
				month+=12;
			}
			else if(month > 12)
			{
				month -= 12;
				year ++;
			}

		}
	}
}
