using System;
using System.IO;
using System.Globalization;
using brimeto.datetime;
using brimeto.rinex;

namespace brimeto.file
{
    /// <summary>
    /// Holds one BeiDou time-offset message and writes it as a two-line STO record: a header line
    /// with the epoch and time-system codes, then the transmission time and the offset terms a0,
    /// a1, a2.
    /// </summary>
    public class CbeidouStoMSG : CsystemMsg
    {
        private int m_svPRN;
        private double m_a0;
        private double m_a1;
        private double m_a2;
        private double m_tot;
        private double m_bdRefTime;
        private int m_bdRefWeek;
        private bool m_is_BDGIM_model;
        private double m_tx_time;
        private int m_tx_week;

        protected static NumberFormatInfo m_provider = new NumberFormatInfo();


        public CbeidouStoMSG()
        {
        }

        /// <summary>
        /// Accepts three BeiDou message types and returns false for anything else, leaving the
        /// fields untouched.
        /// </summary>
        public override bool loadRecord(CdatRecord datRecord)
        {
            if (datRecord.GetType().Equals(typeof(CdatType32_9)))
            {
                // Only this message type selects the CNVX source code in the output; the other two
                // write D1D2.
                m_is_BDGIM_model = true;
                CdatType32_9 type_9 = (CdatType32_9)datRecord;
                m_svPRN = type_9.svPRN;
                m_a0 = type_9.a0;
                m_a1 = type_9.a1;
                m_a2 = type_9.a2;
                m_bdRefTime = type_9.toe;
                m_bdRefWeek = type_9.weeknum;
                m_tx_time = type_9.tx_tow;
                m_tx_week = type_9.tx_wn;
                return true;
            }
            else if (datRecord.GetType().Equals(typeof(CdatType32_13)))
            {
                m_is_BDGIM_model = false;
                CdatType32_13 type_13 = (CdatType32_13)datRecord;
                m_svPRN = type_13.svPRN;
                m_a0 = type_13.a0;
                m_a1 = type_13.a1;
                m_a2 = type_13.a2;
                m_tot = type_13.tot;
                m_bdRefTime = type_13.toe;
                // The raw week from this message is offset by 1356 to put it on the same week
                // count as the reference week held by the other BeiDou message types; the value
                // from the first message type is stored as is.
                m_bdRefWeek = type_13.wn + 1356;
                m_tx_time = type_13.tx_tow;
                m_tx_week = type_13.tx_wn;
                return true;
            }
            else if (datRecord.GetType().Equals(typeof(CdatType32_6)))
            {
                m_is_BDGIM_model = false;
                CdatType32_6 type_6 = (CdatType32_6)datRecord;
                m_svPRN = type_6.svPRN;
                m_a0 = type_6.a0;
                m_a1 = type_6.a1;
                m_tot = type_6.tot;
                m_bdRefTime = type_6.toe;
                // This message type carries no second-order term or transmission time, so m_a2,
                // m_tx_time and m_tx_week keep whatever the previous load left in them, or zero on
                // a new object.
                m_bdRefWeek = type_6.wn + 1356;
                return true;
            }
            return false;
        }

        public override string ToString()
        {
            // The writer uses the shared invariant-style format provider so numbers do not pick up
            // the machine's culture settings.
            StringWriter sw = new StringWriter(m_provider);
            String pad = "    ";
            String satellite = Convert.ToString(m_svPRN);
            // Single-digit satellite numbers get a leading zero so the field is always two
            // characters wide.
            if (satellite.Length == 1)
            {
                satellite = "0" + satellite;
            }

            sw.Write("{0,1:G}", ">");
            sw.Write("{0,4:G}", "STO");
            sw.Write("{0,2:G}", "C");
            sw.Write("{0,2:G}", satellite);

            // This should be the code for BeiDou system corrections. In truth it is nothing more than an
            // indicator to cycle recording systems that this message is present in the data.
            if (!m_is_BDGIM_model)
            {
                sw.Write("{0,5:G}", "D1D2");
            }
            else
            {
                sw.Write("{0,5:G}", "CNVX");
            }
            sw.WriteLine();

            // convert GPS time to BeiDou time
            GPSTime bdTime = new GPSTime();
            // When the transmitted reference time is under 14 s, subtracting 14 s would go
            // negative, so the epoch wraps into the previous week: for example a reference time of
            // 10 s in week 900 becomes 604786 s of week 899.
            if (m_tot < 14)
            {
                bdTime.secondsOfWeek = m_bdRefTime + (double)(7 * 86400 - 14);
                bdTime.gpsWeek = m_bdRefWeek - 1;
            }
            else
            {
                // A 14 s shift from the reference time gives the epoch, both here and in the
                // wrapped branch above.
                bdTime.secondsOfWeek = m_bdRefTime - 14;
                bdTime.gpsWeek = m_bdRefWeek;
            }
            CdateTime bdateTime = new CdateTime(bdTime, false);
            YMDHMS ymdhms = bdateTime.getYMDHMS();
            // Yr Mn Day Hr Min Sec of the reference time, not related to the offsets.
            // The second line of the record shows the transmission time.
            sw.Write(" {0,7:D4}", ymdhms.year);
            sw.Write(" {0,2:D2}", ymdhms.month);
            sw.Write(" {0,2:D2}", ymdhms.day);
            sw.Write(" {0,2:D2}", ymdhms.hour);
            sw.Write(" {0,2:D2}", ymdhms.min);
            // Seconds are truncated, not rounded, to whole seconds for the epoch field.
            sw.Write(" {0,2:D2}", (int)ymdhms.sec);

            // I believe the nav file terminology is stu or "system time uncorrelated".
            sw.Write(" {0,-18:G}", "BDUT");

            // I believe this to be an undefined variable, most clock files have SV#, but I don't trust.
            sw.Write(" {0,-18:G}", " ");

            // not sure what the code actually is, I know this is my best representation. The nav file code
            // is UTC(NTSC) so I think this is consistent.
            sw.Write(" {0,-18:G}", "UTC(NTSC)");
            sw.WriteLine();
            // end of the first line

            // pad the front of the 2nd record to indicate new epoch.
            sw.Write(pad);

            // correct transmission time of week to the bdtime
            GPSTime bdTx = new GPSTime();
            // The transmission time is brought into line with the reference time before printing,
            // and only its seconds of week are written; the week that goes with it is not part of
            // the record.
            AdjustWeekNumberTOW(m_tx_time, m_tx_week, m_bdRefTime, ref bdTx);
            double adj_tot; // the bdtx time of week
            adj_tot = bdTx.secondsOfWeek;

            // Each value is written as a 19-character Fortran D-style number with 12 decimals to
            // match the fixed columns of the record.
            sw.Write("{0}", CrinexFile.fortranDFormat(adj_tot, 19, 12));
            sw.Write("{0}{1}{2}", CrinexFile.fortranDFormat(m_a0, 19, 12)
                                , CrinexFile.fortranDFormat(m_a1, 19, 12)
                                , CrinexFile.fortranDFormat(m_a2, 19, 12));
            sw.WriteLine();

            return sw.ToString();
        }
    }

    /// <summary>
    /// Holds one QZSS time-offset message and writes it as the same two-line STO record, with
    /// system letter J.
    /// </summary>
    public class CqzssStoMSG : CsystemMsg
    {
        private UInt16 m_source;
        private int m_svPRN;
        private UInt16 m_tx_week;
        private UInt32 m_tx_tow;
        private double m_ref_tot;
        private double m_a0;
        private double m_a1;
        private double m_a2;
        protected static NumberFormatInfo m_provider = new NumberFormatInfo();

        public CqzssStoMSG()
        {
        }


        /// <summary>
        /// Accepts two QZSS message types and returns false for anything else.
        /// </summary>
        public override bool loadRecord(CdatRecord datRecord)
        {
            if (datRecord.GetType().Equals(typeof(CdatType32_12)))
            {
                CdatType32_12 type_12 = (CdatType32_12)datRecord;
                if (type_12.svPRN != 0)
                {
                    // The receiver PRN is shifted down by 192 to give the QZSS satellite number; a
                    // PRN of zero is treated as absent and leaves the previous number, which
                    // prints as two blanks when it is still zero.
                    m_svPRN = type_12.svPRN - 192;
                }
                m_source = type_12.source;
                m_a0 = type_12.a0;
                m_a1 = type_12.a1;
                m_a2 = type_12.a2;
                m_ref_tot = type_12.tot;
                m_tx_week = type_12.tx_wn;
                m_tx_tow = type_12.tx_tow;
                return true;
            }
            else if (datRecord.GetType().Equals(typeof(CdatType32_5)))
            {
                // This message type sets only a0, a1 and the reference time; source, PRN, a2 and
                // the transmission week and time keep earlier values, so the record prints LNAV
                // when source is still zero.
                CdatType32_5 type_5 = (CdatType32_5)datRecord;
                m_a0 = type_5.a0;
                m_a1 = type_5.a1;
                m_ref_tot = type_5.tot;
                return true;
            }
            return false;
        }

        public override string ToString()
        {
            StringWriter sw = new StringWriter(m_provider);
            String pad = "    ";
            // With no satellite number the field is two blanks, keeping the header columns
            // aligned.
            String satellite = "  ";
            if (m_svPRN != 0)
            {
                satellite = Convert.ToString(m_svPRN);
                if (satellite.Length == 1)
                {
                    satellite = "0" + satellite;
                }
            }

            sw.Write("{0,1:G}", ">");
            sw.Write("{0,4:G}", "STO");
            sw.Write("{0,2:G}", "J");
            sw.Write("{0,2:G}", satellite);

            // This should be the code for QZSS system corrections. In truth it is nothing more than an
            // indicator to cycle recording systems that this message is present in the data.
            if (m_source == 0 || m_source == 1) // consistent with RINEX v3.04a3
            { // L1C/A signal
                // should send LNAV
                sw.Write("{0,5:G}", "LNAV");
            }
            else
            {
                // send CNVX
                sw.Write("{0,5:G}", "CNVX");
            }
            sw.WriteLine();

            // convert GPS time to QZSS time
            GPSTime toe = new GPSTime();
            // The epoch pairs the transmission week with the reference time of week, so it is only
            // right while both fall in the same week.
            toe.gpsWeek = m_tx_week;
            toe.secondsOfWeek = m_ref_tot;
            CdateTime ymdhms_toe = new CdateTime(toe, false);
            {
                YMDHMS ymdhms = ymdhms_toe.getYMDHMS();
                // Yr Mn Day Hr Min Sec of the reference time, not related to the offsets.
                // The second line of the record shows the transmission time.
                sw.Write(" {0,7:D4}", ymdhms.year);
                sw.Write(" {0,2:D2}", ymdhms.month);
                sw.Write(" {0,2:D2}", ymdhms.day);
                sw.Write(" {0,2:D2}", ymdhms.hour);
                sw.Write(" {0,2:D2}", ymdhms.min);
                sw.Write(" {0,2:D2}", (int)ymdhms.sec);

                // I believe the nav file terminology is stu or "system time uncorrelated".
                sw.Write(" {0,-18:G}", "QZUT");

                // I believe this to be an undefined variable, most clock files have SV#, but I don't trust.
                sw.Write(" {0,-18:G}", " ");

                // not sure what the code actually is, I know this is my best representation. The nav file code
                // is UTC(NICT) so I think this is consistent.
                sw.Write(" {0,-18:G}", "UTC(NICT)");
                sw.WriteLine();
                // end of the first line

                // pad the front of the 2nd record to indicate new epoch.
                sw.Write(pad);
                // Here the raw transmission time of week is written with no week adjustment,
                // unlike the BeiDou and IRNSS records.
                sw.Write("{0}", CrinexFile.fortranDFormat((double)m_tx_tow, 19, 12));
                sw.Write("{0}{1}{2}", CrinexFile.fortranDFormat(m_a0, 19, 12)
                                    , CrinexFile.fortranDFormat(m_a1, 19, 12)
                                    , CrinexFile.fortranDFormat(m_a2, 19, 12));
                sw.WriteLine();

                return sw.ToString();
            }
        }
    }

    public class CirnssStoMSG : CsystemMsg
    {
        private double m_a0;
        private double m_a1;
        private double m_a2;
        private double m_ref_time;    // week number differs for this value
        private int m_ref_week;       // and this values so it's reported here
        private double m_tx_tm;       // time tag for when the valid Message was received
        private int m_tx_week;        // and it's associated week number so don't need to adjust

        protected static NumberFormatInfo m_provider = new NumberFormatInfo();

        public CirnssStoMSG()
        {
        }


        /// <summary>
        /// Only one IRNSS message type is accepted; anything else returns false.
        /// </summary>
        public override bool loadRecord(CdatRecord datRecord)
        {
            if (datRecord.GetType().Equals(typeof(CdatType32_7)))
            {
                CdatType32_7 type_7 = (CdatType32_7)datRecord;
                m_a0 = type_7.a0;
                m_a1 = type_7.a1;
                m_a2 = type_7.a2;
                // The reference time and week come from the message's own reference fields; the
                // transmission fields are kept separately and used only to print the second line.
                m_ref_time = type_7.Tsub0T;
                m_ref_week = type_7.wn_subT;

                // the tx time and tx week are leftover from when receiver would send other messages first, when in question
                // they should always be identical with the ref_time ref_week stored above.  Added them here in case the behavior
                // changes somehow.  This information isn't stored when saving a TDAT file, afterall.
                m_tx_tm = type_7.tx_tow;
                m_tx_week = type_7.tx_wn;
                return true;
            }
            return false;
        }

        public override string ToString()
        {
            StringWriter sw = new StringWriter(m_provider);
            String pad = "    ";

            sw.Write("{0,1:G}", ">");
            // Satellite system Observation: time System Correction
            sw.Write("{0,4:G}", "STO");

            // IRNSS
            sw.Write("{0,2:G}", "I");

            // no satellite number
            sw.Write("{0,2:G}", " ");

            // data source for nav data, L1SPS data factory default
            sw.Write("{0,5:G}", "LNAV");
            sw.WriteLine();

            // convert reference time to IRNSS time
            GPSTime toe = new GPSTime();
            toe.gpsWeek = m_ref_week;
            toe.secondsOfWeek = m_ref_time;
            CdateTime ymdhms_toe = new CdateTime(toe, false);
            {
                YMDHMS ymdhms = ymdhms_toe.getYMDHMS();
                // Yr Mn Day Hr Min Sec of the reference time, not related to the offsets.
                // The second line of the record shows the transmission time.

                sw.Write(" {0,7:D4}", ymdhms.year);
                sw.Write(" {0,2:D2}", ymdhms.month);
                sw.Write(" {0,2:D2}", ymdhms.day);
                sw.Write(" {0,2:D2}", ymdhms.hour);
                sw.Write(" {0,2:D2}", ymdhms.min);
                sw.Write(" {0,2:D2}", (int)ymdhms.sec);

                // No suitable time code available from rinex solution, IRUT and " " to define exactly and
                // after this define the remaining characters based on these initial two characters.  This
                // can be corrected at any time, since this is neatly bounded.
                sw.Write(" {0,-18:G}", "IRUT");

                // I believe this to be an undefined variable, most clock files have SV#, but I don't trust.
                sw.Write(" {0,-18:G}", " ");

                // not sure what the code actually is, I know this is my best representation. QZSS nav file code
                // is UTC(NICT) NAVIC SERVICE manual says its the UTC(NPLI) value for this value.
                sw.Write(" {0,-18:G}", "UTCIRN");
                sw.WriteLine();
                // end of the first line

                // pad the front of the 2nd record to indicate new epoch.
                sw.Write(pad);

                // The actual NAVIC transmission time is in both seconds and weeks.  Adjust for the week value
                // creeping up because the receiver doesn't learn this until it transmits its version
                // of this message.
                GPSTime tx_time = new GPSTime();
                // The transmission time is adjusted against the reference time of week so the
                // seconds printed stay consistent with the reference epoch even when the week
                // count has moved on.
                AdjustWeekNumberTOW(m_tx_tm, m_tx_week, m_ref_time, ref tx_time);

                // grab the seconds only part from the class.
                double tx_tm = tx_time.secondsOfWeek;

                sw.Write("{0}", CrinexFile.fortranDFormat(tx_tm, 19, 12));
                sw.Write("{0}{1}{2}", CrinexFile.fortranDFormat(m_a0, 19, 12)
                                    , CrinexFile.fortranDFormat(m_a1, 19, 12)
                                    , CrinexFile.fortranDFormat(m_a2, 19, 12));
                sw.WriteLine();

                return sw.ToString();
            }
        }
    }
}
