/*
 * Turns the meteorological part of a receiver record into one epoch of pressure, dry temperature
 * and humidity values, and prints it as one text line. Each loadData clears the list, sets the
 * epoch and appends the three values in that order. getMetListElement and setMetListElement let
 * callers read or change entries by position. ToString writes the epoch and then each present
 * value in list order, so the column order always follows the list order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using brimeto.file;
using brimeto.datetime;

namespace brimeto.rinex
{
    public class CmetEpoch
    {
        private CdateTime m_epochTime = CdateTime.invalidTime;
        private List<CmetSet> m_metList = new List<CmetSet>();

        public CmetEpoch() { }

        public bool loadData(CdatType16_254 dat)
        {
            // Cleared before the check, so a record without met data leaves an empty list, returns
            // false and keeps the earlier epoch time.
            m_metList.Clear();
            if (dat.haveMet == true)
            {
                GPSTime gps;
                gps.gpsWeek = dat.gpsWeek;
                gps.secondsOfWeek = dat.timeOfWeek;
                m_epochTime.setTime(gps);
                // reported as .1 millibars
                CmetSet cms = new CmetSet();
                // Scaled from tenths: a raw 10132 becomes 1013.2.
                cms.observation = Convert.ToDouble(dat.pressure) * 0.1;
                cms.m_type = metTypeT.PR;
                cms.m_obsPresent = true;
                m_metList.Add(cms);
                // reported as .01 degrees C
                cms = new CmetSet();
                // Scaled from hundredths: a raw 2150 becomes 21.5.
                cms.observation = Convert.ToDouble(dat.tempDryBulb) * 0.01;
                cms.m_type = metTypeT.TD;
                cms.m_obsPresent = true;
                m_metList.Add(cms);
                // reported as .1 percent
                cms = new CmetSet();
                // Scaled from tenths: a raw 455 becomes 45.5.
                cms.observation = Convert.ToDouble(dat.humidity) * 0.1;
                cms.m_type = metTypeT.HR;
                cms.m_obsPresent = true;
                m_metList.Add(cms);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Unlike the CdatType16_254 overload, there is no presence flag to test, so this always
        /// loads and returns true.
        /// </summary>
        public bool loadData(CdatType20_0 dat)
        {
            m_metList.Clear();
            GPSTime gps;
            gps.gpsWeek = dat.gpsWeek;
            gps.secondsOfWeek = dat.timeOfWeek;
            m_epochTime.setTime(gps);
            // reported as .1 millibars
            CmetSet cms = new CmetSet();
            cms.observation = Convert.ToDouble(dat.pressure) * 0.1;
            cms.m_type = metTypeT.PR;
            cms.m_obsPresent = true;
            m_metList.Add(cms);
            // reported as .01 degrees C
            cms = new CmetSet();
            cms.observation = Convert.ToDouble(dat.tempDryBulb) * 0.01;
            cms.m_type = metTypeT.TD;
            cms.m_obsPresent = true;
            m_metList.Add(cms);
            // reported as .1 percent
            cms = new CmetSet();
            cms.observation = Convert.ToDouble(dat.humidity) * 0.1;
            cms.m_type = metTypeT.HR;
            cms.m_obsPresent = true;
            m_metList.Add(cms);
            return true;
        }
        public CmetSet getMetListElement(int i)
        {
            // Returns the stored object itself, so changes to it alter the list. Past the end, a
            // new default CmetSet (noMet, not present) is returned. A negative index passes the
            // check, and the list indexer then throws ArgumentOutOfRangeException.
            if (i < m_metList.Count)
                return m_metList[i];
            return new CmetSet();
        }
        public bool setMetListElement(CmetSet input, int i)
        {
            // Only these six types are accepted.
            if (input.type == metTypeT.PR ||
                 input.type == metTypeT.TD ||
                  input.type == metTypeT.HR ||
                   input.type == metTypeT.ZW ||
                    input.type == metTypeT.ZD ||
                     input.type == metTypeT.ZT)
            {
                if (i < m_metList.Count)
                {
                    // Fields are copied into the existing object, so any references to it held
                    // elsewhere see the new values.
                    m_metList[i].obsPresent = input.obsPresent;
                    m_metList[i].observation = input.observation;
                    m_metList[i].type = input.type;
                }
                else
                {
                    // Appends at the end rather than at i: with three entries, i = 10 places the
                    // input at index 3. The list keeps the input object itself.
                    m_metList.Add(input);
                }
                return true;
            }
            // A type that is not accepted deletes the entry at i, shifts later entries down one
            // place and returns false.
            if (i < m_metList.Count)
            {
                m_metList.RemoveAt(i);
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
            foreach (CmetSet cms in m_metList)
            {
                if (cms.obsPresent == true)
                {
                    strw.Write("{0,7:F1}", cms.observation);
                }
            }
            strw.WriteLine();
            return strw.ToString();
        }
        private static NumberFormatInfo m_provider = new NumberFormatInfo();
        public CdateTime epochTime
        {
            get { return m_epochTime; }
            set 
            {
                CdateTime Jan01_1980 = new CdateTime(1980, 1, 1, 0, 0, 0);
                CdateTime Dec31_2079 = new CdateTime(2079, 12, 31, 23, 59, 59.999);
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
        public List<CmetSet> metList
        {
            get { return m_metList; }
            set { m_metList = value; }
        }


    }	// end of CmetEpoch class

}	// end of namespace brimeto.rinex
