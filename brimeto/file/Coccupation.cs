/*
 * Holds one occupation record: start and stop epochs, marker name and number, antenna height and
 * its code, an approximate X/Y/Z position and a motion state. Callers fill it through the
 * properties, while repeated updateTime calls set the start only while it is unset and move the
 * stop each time. The valid property then decides whether a position can be computed, with the
 * strict field checks applying only to static occupations. Equals compares the same fields,
 * allowing a 1.0E-6 difference on the doubles.
 */
using System;
using brimeto.datetime;

namespace brimeto.file
{
    /// <summary>
    /// this class describes an occupation (= a time interval
    /// corresponding to static/dynamic data and related information like the marker name.
    /// By using that structure we don't have to deal with the details of T01/T04 in the other
    /// parts of the program)
    /// </summary>
    public class Coccupation 
    {
        /// <summary>
        /// Both epochs begin as the invalid time, and updateTime and valid compare against that
        /// value to tell an unset epoch.
        /// </summary>
        private CdateTime m_timeStart=CdateTime.invalidTime;
		private CdateTime m_timeStop=CdateTime.invalidTime;
		private System.String m_markerName="";
		private System.String m_markerNumber="";
		/// <summary>
		/// A value of (char)0 means no height code, and valid rejects a static occupation that has
		/// it.
		/// </summary>
		private char m_antennaHtCode;
		private double m_antennaHt;
		private double m_approxX;
		private double m_approxY;
		private double m_approxZ;
        private motionStateT m_motionState;

        private bool m_isInCKBlock;

        /// <summary>
        /// sets all values to default values
        /// </summary>
        public void reset()
        {
            // Restores the same defaults as the field initializers, with the motion state set to
            // undefined so valid returns false until a state is given.
            m_timeStart =CdateTime.invalidTime;
			m_timeStop =CdateTime.invalidTime;
			m_markerName="";
			m_markerNumber="";
			m_antennaHtCode = (char)0;
			m_antennaHt = 0.0;
			m_approxX = 0.0;
			m_approxY = 0.0;
			m_approxZ = 0.0;
            m_motionState = motionStateT.motionUndefined;

        }
        /// <summary>
        /// updates the timeStart and timeStop fields with the value from the supplied arguments
        /// </summary>
        public void updateTime(int gpsTimeOfWeek, int gpsWeek)
        {
            // Accepts weeks 1 to 2559 and seconds 0 to 604799, since 7 * 24 * 3600 = 604800
            // seconds make a week; week 2000 with second 86400 passes, while second 604800 or week
            // 0 goes to the else branch.
            if ((gpsWeek > 0) && (gpsWeek < 2560) && gpsTimeOfWeek >= 0 && gpsTimeOfWeek < (7 * 24 * 3600))
            {
                //valid data
                GPSTime time = new GPSTime();
                time.gpsWeek = gpsWeek;
                time.secondsOfWeek = gpsTimeOfWeek;
                // The start is written only while it still equals the invalid time, but the stop
                // is overwritten on every call, so successive calls stretch the interval toward
                // the latest epoch.
                if (m_timeStart == CdateTime.invalidTime)
                {
                    m_timeStart.setTime(time);
                }
                m_timeStop.setTime(time);
            }
            else
            {
                //invalid -> we set the time to 1.1.1980 00:00:00
                GPSTime time = new GPSTime();
                // Out-of-range input is stored as week 0, second 0 rather than skipped, so it
                // still moves the stop and fills an unset start.
                time.gpsWeek = 0;
                time.secondsOfWeek = 0;
                if (m_timeStart == CdateTime.invalidTime)
                {
                    m_timeStart.setTime(time);
                }
                m_timeStop.setTime(time);

            }
        }
        /// <summary>
		/// checks wether the occupation is valid, (== position can be calculated)
		/// </summary>
		public bool valid
		{
			get
			{
				// Undefined motion is never valid, and any state other than undefined or static
				// returns true without further checks.
				if (m_motionState == motionStateT.motionUndefined)
					return false;
				else if (m_motionState == motionStateT.motionStatic)
				{
					// A static occupation needs both epochs set, a non-empty marker name and
					// number, a nonzero height code and a position away from the origin; the
					// position fails only when all three coordinates are within 1.0E-6 of zero, so
					// one nonzero axis is enough.
					if (m_timeStart ==CdateTime.invalidTime)
						return false;
					else if (m_timeStop ==CdateTime.invalidTime)
						return false;
					else if (m_markerName.Length == 0)
						return false;
					else if (m_markerNumber.Length == 0)
						return false;
					else if (m_antennaHtCode == 0)
						return false;
					else if (Math.Abs(m_approxX) < 1.0E-6 &&
						Math.Abs(m_approxY) < 1.0E-6 &&
						Math.Abs(m_approxZ) < 1.0E-6)
						return false;
				}

				return true;
			}
		}

		/// <summary>
		/// override the Equals function
		/// </summary>
		public override bool Equals(object obj)
		{
			// The is test is false for null as well, so the cast below is reached only with a
			// Coccupation.
			if ((obj == null) || !(obj is Coccupation))
				return false;

			// Epochs, marker strings, height code and motion state must match exactly, while
			// antenna height and coordinates may differ by up to 1.0E-6; approxX values 1.0000005
			// and 1.0 count as equal.
			Coccupation s = (Coccupation)obj;
			//timeStart
			if (timeStart != s.timeStart)
				return false;
			//timeStop
			if (timeStop != s.timeStop)
				return false;
			//motionState
			if (motionState != s.motionState)
				return false;
			//markerNumber
			if (markerNumber != s.markerNumber)
				return false;
			//markerName
			if (markerName != s.markerName)
				return false;
			//antennaHtCode
			if (m_antennaHtCode != s.antennaHtCode)
				return false;
			//antennaHt 
			if (Math.Abs(antennaHt - s.antennaHt) > 1.0E-6)
				return false;
			//approxX
			if (Math.Abs(approxX - s.approxX) > 1.0E-6)
				return false;
			//approxY
			if (Math.Abs(approxY - s.approxY) > 1.0E-6)
				return false;
			//approxZ
			if (Math.Abs(approxZ - s.approxZ) > 1.0E-6)
				return false;

			return true;

		}
		public override int GetHashCode()
		{
			// Combines with XOR the hashes of the ten fields that Equals compares.
			return m_timeStart.GetHashCode() ^
                m_timeStop.GetHashCode() ^
				m_markerName.GetHashCode() ^
				m_markerNumber.GetHashCode() ^
				m_antennaHtCode.GetHashCode() ^
				m_antennaHt.GetHashCode() ^
				m_approxX.GetHashCode() ^
				m_approxY.GetHashCode() ^
				m_approxZ.GetHashCode() ^
                m_motionState.GetHashCode();
		}

        /// <summary>
        /// class access methods
        /// </summary>

        public CdateTime timeStart
        {
            // The setters store values without any range or null checks; valid is the only place
            // the fields are judged.
            set
            {
                m_timeStart = value;
            }
            get
            {
                return m_timeStart;
            }
        }

        public CdateTime timeStop
        {
            set
            {
                m_timeStop = value;
            }
            get
            {
                return m_timeStop;
            }
        }

        public string markerName
        {
            set
            {
                m_markerName = value;
            }
            get
            {
                return m_markerName;
            }
        }
        public string markerNumber
        {
            set
            {
                m_markerNumber = value;
            }
            get
            {
                return m_markerNumber;
            }
        }
        public char antennaHtCode
        {
            set
            {
                m_antennaHtCode= value;
            }
            get
            {
               return  m_antennaHtCode;
            }
        }
        public double antennaHt
        {
            set
            {
                m_antennaHt = value;
            }
            get
            {
                return m_antennaHt;
            }
        }
        public double approxX
        {
            set
            {
                m_approxX = value;
            }
            get
            {
                return m_approxX;
            }
        }
        public double approxY
        {
            set
            {
                m_approxY = value;
            }
            get
            {
                return m_approxY;
            }
        }
        public double approxZ
        {
            set
            {
                m_approxZ = value;
            }
            get
            {
                return m_approxZ;
            }
        }
        /// <summary>
        /// The motion state chooses which checks valid applies.
        /// </summary>
        public motionStateT motionState
        {
            set
            {
                m_motionState = value;
            }
            get
            {
                return m_motionState;
            }
        }
    }
}
