/*
 * Turns the tilt part of a CdatType16_254 record into one epoch of auxiliary observations and
 * prints that epoch as a single text line. loadData fills an ordered list of CauxSet entries (east
 * tilt, north tilt, sensor temperature) and sets the epoch time. ToString writes the epoch and
 * then each present value in list order. The tilt scale factor is static, so forceCentidegrees or
 * forceTenthmilliradians changes the scaling of every later loadData call on any instance, and
 * also the label that tiltUnits reports.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using brimeto.file;
using brimeto.datetime;

namespace brimeto.rinex
{
    public class CauxEpoch
    {
        private CdateTime m_epochTime = CdateTime.invalidTime;
        private List<CauxSet> m_auxList = new List<CauxSet>();

        /// <summary>
        /// Shared by all instances. It starts at the same value that forceTenthmilliradians
        /// restores, and tiltUnits tells the two settings apart by comparing against 150.
        /// </summary>
        private static double tilt_conversion = 174.53292519943295;

        public CauxEpoch() { }

        public bool loadData(CdatType16_254 dat)
        {
            // The list is emptied before the tilt check, so a record without tilt leaves an empty
            // list and returns false, while the epoch time keeps its earlier value.
            m_auxList.Clear();
            if (dat.haveTilt == true)
            {
                GPSTime gps;
                gps.gpsWeek = dat.tiltGPSWeek;
                gps.secondsOfWeek = dat.tiltTimeOfWeek;
                // The time is set through setTime on the field, so the range check in the
                // epochTime setter does not apply here.
                m_epochTime.setTime(gps);
                // store east component of tilt vector
                CauxSet cas = new CauxSet();
                cas.observation = dat.tiltEast * tilt_conversion;
                cas.m_type = auxTypeT.TE;
                cas.m_obsPresent = true;
                m_auxList.Add(cas);
                // store north component of tilt vector
                cas = new CauxSet();
                cas.observation = dat.tiltNorth * tilt_conversion;
                cas.m_type = auxTypeT.TN;
                cas.m_obsPresent = true;
                m_auxList.Add(cas);
                // store tilt sensor temperature
                cas = new CauxSet();
                // Temperature arrives in hundredths: a raw 2345 becomes 23.45, which ToString
                // prints as 23.5.
                cas.observation = Convert.ToDouble(dat.tiltTemp) * 0.01;
                cas.m_type = auxTypeT.TT;
                cas.m_obsPresent = true;
                m_auxList.Add(cas);
                return true;
            }
            return false;
        }

        public override string ToString()
        {
            System.IO.StringWriter strw = new System.IO.StringWriter(m_provider);
            YMDHMS local = m_epochTime.getYMDHMS();
            // print the epoch
            strw.Write(" {0,2:D2}", local.year % 100);
            strw.Write(" {0,2:D2}", local.month);
            strw.Write(" {0,2:D2}", local.day);
            strw.Write(" {0,2:D2}", local.hour);
            strw.Write(" {0,2:D2}", local.min);
            strw.Write(" {0,2:D2}", (int)(local.sec));
            foreach (CauxSet cas in m_auxList)
            {
                if (cas.obsPresent == true)
                {
                    strw.Write("{0,7:F1}", cas.observation);
                }
            }
            strw.WriteLine();
            return strw.ToString();
        }
        /// <summary>
        /// After this call every later load multiplies tilt by 100, and tiltUnits reports 0.01
        /// DEGREES.
        /// </summary>
        public static void forceCentidegrees()
        {
            tilt_conversion = 100.0;
        }
        public static void forceTenthmilliradians()
        {
            tilt_conversion = 174.53292519943295;
        }
        private static NumberFormatInfo m_provider = new NumberFormatInfo();
        public CdateTime epochTime
        {
            get { return m_epochTime; }
            set
            {
                CdateTime Jan01_1980 = new CdateTime(1980, 1, 1, 0, 0, 0);
                CdateTime Dec31_2079 = new CdateTime(2079, 12, 31, 23, 59, 59.999);
                // Out-of-range values are not rejected; the field is reset to
                // CdateTime.invalidTime instead.
                if (value >= Jan01_1980 && value <= Dec31_2079)
                {
                    m_epochTime = value;
                }
                else
                {
                    m_epochTime = CdateTime.invalidTime;
                }
            }
        }
        public List<CauxSet> auxList
        {
            get { return m_auxList; }
            // Stores the caller's list itself, so later changes to that list show up in this
            // epoch's output.
            set { m_auxList = value; }
        }
        public static string tiltUnits
        {
            get
            {
                if (tilt_conversion > 150.0)
                    return "0.1 MILLIRADIANS";
                return "0.01 DEGREES";
            }
        }


    }	// end of CauxEpoch class

}	// end of namespace brimeto.rinex
