/*
 * Turns receiver binary measurement records (CdatType17 and CdatType27) into RINEX 3 observation
 * epochs and formats them as text. A loadData overload decodes one record into the inherited
 * satellite list, epoch time and flag, applying the base class's strip, RAIM and clock options.
 * ToString then writes that state as one epoch block. m_obsOrder, keyed by system letter, decides
 * which observation codes each satellite carries; a decoded value is kept only when its code is
 * already a key in the satellite's obsList. Clock-step counts and per-system slip trackers live in
 * the base class and carry over from one loadData call to the next, so records must be loaded in
 * time order.
 */
namespace brimeto.rinex
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using brimeto.@file;
    using brimeto.datetime;

    /// <summary>
    /// RINEX 3 epoch type. Observation codes are keyed per system letter in m_obsOrder, and the
    /// float m_verRINEX selects version-dependent output and the IRNSS filter.
    /// </summary>
    internal class CobsEpochV3 : CobsEpoch
    {
        /// <summary>
        /// Maps a system letter such as 'G' or 'R' to its list of observation code strings. Each
        /// satellite's CsatObsAtEpoch is built from its system's list, and ToString writes obsList
        /// entries in enumeration order.
        /// </summary>
        private Dictionary<char, List<string>> m_obsOrder = new Dictionary<char, List<string>>();

        public CobsEpochV3()
        {
        }

        /// <summary>
        /// Stores the caller's dictionary by reference, not a copy, and derives m_logSNR from it
        /// once. Setting the obsOrder property later does not recompute m_logSNR.
        /// </summary>
        public CobsEpochV3(Dictionary<char, List<string>> obsOrder)
        {
            this.m_obsOrder = obsOrder;
            base.m_logSNR = this.haveSNRobs();
        }

        /// <summary>
        /// Passes the strip and clock options to the base class. m_logSNR is computed from obsOrder
        /// before m_verRINEX is set, which is harmless because haveSNRobs does not read the
        /// version.
        /// </summary>
        public CobsEpochV3(float verRINEX, Dictionary<char, List<string>> obsOrder, bool _stripGPS, bool _continuousClock, bool _logClockOffset, bool _logOnlyRAIMpassData, bool _stripGlonass, bool _stripGalileo, bool _stripBeidou, bool _stripQZSS, bool _stripIRNSS) : base(_stripGPS, _continuousClock, _logClockOffset, _logOnlyRAIMpassData, _stripGlonass, _stripGalileo, _stripBeidou, _stripQZSS, _stripIRNSS)
        {
            this.m_obsOrder = obsOrder;
            base.m_logSNR = this.haveSNRobs();
            this.m_verRINEX = verRINEX;
        }

        /// <summary>
        /// Same as the constructor above, but also hands the occupation list to the base class.
        /// </summary>
        public CobsEpochV3(float verRINEX, Dictionary<char, List<string>> obsOrder, bool _stripGPS, bool _continuousClock, bool _logClockOffset, List<Coccupation> _occupationList, bool _logOnlyRAIMpassData, bool _stripGlonass, bool _stripGalileo, bool _stripBeidou, bool _stripQZSS, bool _stripIRNSS) : base(_stripGPS, _continuousClock, _logClockOffset, _occupationList, _logOnlyRAIMpassData, _stripGlonass, _stripGalileo, _stripBeidou, _stripQZSS, _stripIRNSS)
        {
            this.m_verRINEX = verRINEX;
            this.m_obsOrder = obsOrder;
            base.m_logSNR = this.haveSNRobs();
        }

        /// <summary>
        /// Writes the '&gt;' epoch line and then either one line per satellite or the stored header
        /// records. The satellite list is sorted in place by CompareBySatCodeNum first, so calling
        /// this reorders m_satList.
        /// </summary>
        public override string ToString()
        {
            StringWriter writer = new StringWriter(CobsEpoch.m_provider);
            YMDHMS gymdhms = base.m_epochTime.getYMDHMS();
            base.m_satList.Sort(new Comparison<CsatObsAtEpoch>(CsatObsAtEpoch.CompareBySatCodeNum));
            writer.Write(">");
            // 0x270f is 9999, used here as the unset marker. The date is written only when the
            // year is set and the flag is not 2, 3 or 4. Otherwise 28 blanks keep the flag in its
            // column: 5 for the year, 4×3 for month to minute, 11 for seconds.
            if ((gymdhms.year != 0x270f) && ((base.m_epochFlag < 2) || (base.m_epochFlag > 4)))
            {
                // From version 3.02 the fields are zero-padded ("2024 03 05 07 09"). Earlier
                // versions pad with spaces (" 3  5  7  9").
                if (this.m_verRINEX >= 3.02f)
                {
                    writer.Write(" {0,4:D4}", gymdhms.year);
                    writer.Write(" {0,2:D2}", gymdhms.month);
                    writer.Write(" {0,2:D2}", gymdhms.day);
                    writer.Write(" {0,2:D2}", gymdhms.hour);
                    writer.Write(" {0,2:D2}", gymdhms.min);
                }
                else
                {
                    writer.Write(" {0,4:D}", gymdhms.year);
                    writer.Write(" {0,2:D}", gymdhms.month);
                    writer.Write(" {0,2:D}", gymdhms.day);
                    writer.Write(" {0,2:D}", gymdhms.hour);
                    writer.Write(" {0,2:D}", gymdhms.min);
                }
                // Seconds use width 11 with 7 decimals, e.g. 30 s becomes " 30.0000000".
                writer.Write("{0,11:F7}", gymdhms.sec);
            }
            else
            {
                writer.Write("                            ");
            }
            // An unset flag (9999) becomes three blanks so the satellite count keeps its column.
            if (base.m_epochFlag != 0x270f)
            {
                writer.Write("  {0,1:D}", base.m_epochFlag);
            }
            else
            {
                writer.Write("   ");
            }
            // Flags 0, 1 and 6 produce a satellite block. Flags 2 to 5 produce header records. Any
            // other flag, including the 9999 left by a failed loadData, ends with the epoch line
            // and no line break.
            if (((base.m_epochFlag == 0) || (base.m_epochFlag == 1)) || (base.m_epochFlag == 6))
            {
                // An unset count is replaced by three blanks only when the clock offset will
                // follow, so the offset column stays aligned.
                if (base.m_numSat != 0x270f)
                {
                    writer.Write("{0,3:D}", base.m_numSat);
                }
                else if (base.m_logClockOffest)
                {
                    writer.Write("   ");
                }
                // Six blanks separate the count from the receiver clock offset field.
                if (base.m_logClockOffest)
                {
                    writer.Write("      ");
                }
                // The stored offset is divided by 1000 and written as F15.12. It is omitted while
                // still at the 9999 marker or when its scaled magnitude is 9e-10 or less, so a
                // zero offset leaves the field empty.
                if ((base.m_logClockOffest && (base.m_rcvrClockOffset != 9999.0)) && (Math.Abs((double) (base.m_rcvrClockOffset / 1000.0)) > 9E-10))
                {
                    writer.Write("{0,15:F12}", base.m_rcvrClockOffset / 1000.0);
                }
                writer.WriteLine();
                // The loop runs to m_numSat, not m_satList.Count. Both loadData overloads leave
                // the two equal on success.
                for (int i = 0; i < base.m_numSat; i++)
                {
                    if (base.m_satList[i].satCode == 'J')
                    {
                        // QZSS numbers above 192 (0xc0) are rebased in place, e.g. 193 becomes 1.
                        // The change persists in m_satList.
                        base.m_satList[i].satNum = (base.m_satList[i].satNum > 0xc0) ? ((ushort) (base.m_satList[i].satNum - 0xc0)) : base.m_satList[i].satNum;
                    }
                    writer.Write("{0,1:G1}", base.m_satList[i].satCode);
                    // Only the last two digits are written, so 105 prints as "05".
                    writer.Write("{0,2:D2}", base.m_satList[i].satNum % 100);
                    int index = 0;
                    // Each present observation fills 16 columns: the F14.3 value, an LLI digit and
                    // a signal-strength digit.
                    foreach (KeyValuePair<string, CobsSet> pair in base.m_satList[i].obsList)
                    {
                        if (pair.Value.obsPresent)
                        {
                            writer.Write("{0,14:F3}", pair.Value.observation);
                            // A zero or unset (9999) LLI is written as a blank rather than the
                            // digit 0.
                            if ((pair.Value.LLI == 0x270f) || (pair.Value.LLI == 0))
                            {
                                writer.Write(" ");
                            }
                            else
                            {
                                writer.Write("{0,1:D1}", pair.Value.LLI);
                            }
                            // Signal strength follows the same rule, so SNR observations, stored
                            // with sigStrength 0, always get a blank there.
                            if ((pair.Value.sigStrength == 0x270f) || (pair.Value.sigStrength == 0))
                            {
                                writer.Write(" ");
                            }
                            else
                            {
                                writer.Write("{0,1:D1}", pair.Value.sigStrength);
                            }
                        }
                        else if (index != (base.m_satList[i].obsList.Count - 1))
                        {
                            // A missing observation is padded with 16 blanks, except in the last
                            // position, so the line carries no trailing blanks for it.
                            writer.Write("                ");
                        }
                        index++;
                    }
                    writer.WriteLine();
                }
            }
            else if ((base.m_epochFlag >= 2) && (base.m_epochFlag <= 5))
            {
                // For header-record flags, the epoch line ends with the record count in three
                // columns.
                writer.WriteLine("{0,3:D}", base.epochHeader.count);
                if (base.epochHeader.count > 0)
                {
                    // The header text is written, and clear is called after it is output, and only
                    // when the count is above zero.
                    writer.Write(base.epochHeader.ToString());
                    base.epochHeader.clear();
                }
            }
            return writer.ToString();
        }

        /// <summary>
        /// Decodes a CdatType17 record of GPS and SBAS measurements into this epoch. Returns false
        /// for any object whose runtime type is not exactly CdatType17, including subclasses, and
        /// true otherwise.
        /// </summary>
        public override bool loadData(CdatType17 dat)
        {
            // State is reset before the type check, so a rejected record leaves an empty epoch
            // with flag and count at 9999.
            base.m_satList.Clear();
            base.m_epochFlag = 0x270f;
            base.m_numSat = 0x270f;
            if (!dat.GetType().Equals(typeof(CdatType17)))
            {
                return false;
            }
            // The clock offset is read only when it is logged or needed for continuous-clock or
            // rollover handling.
            if ((base.m_logClockOffest || base.m_continuousClock) || base.m_rolloverProcessing)
            {
                // Rounds the offset to six decimals through an int, e.g. 0.12345678 becomes 123457
                // and then 0.123457. Halves round to even, and an offset whose scaled value
                // exceeds the int range makes Convert.ToInt32 throw.
                double recr_clk_ofs_at_tmeasRCVR = Convert.ToDouble(Convert.ToInt32((double) (dat.clockOffset * 1000000.0))) / 1000000.0;
                if (base.m_continuousClock || base.m_rolloverProcessing)
                {
                    // While the previous offset is still the 9999 marker, no step is added, so the
                    // first epoch never moves the counts. Both counts accumulate the same step
                    // from receiverTimeStepMilliseconds.
                    if (base.m_rcvrClockOffset < 9999.0)
                    {
                        base.m_clockRolloverCount += CobsEpoch.receiverTimeStepMilliseconds(recr_clk_ofs_at_tmeasRCVR, base.m_rcvrClockOffset);
                        base.m_clockRolloverCountPhase += CobsEpoch.receiverTimeStepMilliseconds(recr_clk_ofs_at_tmeasRCVR, base.m_rcvrClockOffset);
                    }
                }
                base.m_rcvrClockOffset = recr_clk_ofs_at_tmeasRCVR;
            }
            GPSTime newTime = new GPSTime();
            newTime.gpsWeek = dat.gpsWeek;
            // The accumulated count is taken off tmeasRCVR before dividing by 1000. For example,
            // 345600123 with a count of 123 gives 345600.0 seconds of week.
            newTime.secondsOfWeek = (double) ((dat.tmeasRCVR - base.m_clockRolloverCount) / 1000.0);
            base.m_epochTime.setTime(newTime);
            base.m_epochFlag = 0;
            // Starts at the record's set count and is decremented for each stripped satellite, so
            // it matches m_satList.Count at the end.
            base.m_numSat = dat.nMeasurementSets;
            for (int k = 0; k < dat.nMeasurementSets; k++)
            {
                char ch2;
                CdatType17.measT meast = dat.svMeas[k];
                // A PRN above 32 (0x20) is treated as SBAS, and any other as GPS.
                if (meast.prn > 0x20)
                {
                    ch2 = 'S';
                }
                else
                {
                    ch2 = 'G';
                }
                // Stripped GPS satellites are left out, as in the record 27 path.
                if (base.m_stripGPS && (ch2 == 'G'))
                {
                    base.m_numSat--;
                    continue;
                }
                // Requires m_obsOrder to hold a list for 'G' or 'S'. Indexing a missing key throws
                // KeyNotFoundException, unlike the record 27 path, which checks first.
                CsatObsAtEpoch epoch = new CsatObsAtEpoch(this.m_obsOrder[ch2]);
                epoch.satCode = ch2;
                epoch.satNum = meast.prn;
                // Bits 0x01, 0x02, 0x04, 0x10, 0x20 and 0x40 of flags1 and bit 0x10 of flags2 gate
                // the observations below. flag11 is true when flags2 bits 0x02 and 0x04 are both
                // clear.
                bool flag = (meast.flags1 & 1) > 0;
                bool flag2 = (meast.flags1 & 2) > 0;
                bool flag3 = (meast.flags1 & 4) > 0;
                bool flag6 = (meast.flags1 & 0x10) > 0;
                bool flag7 = (meast.flags1 & 0x20) > 0;
                bool flag8 = (meast.flags1 & 0x40) > 0;
                bool flag11 = (meast.flags2 & 6) == 0;
                bool flag13 = (meast.flags2 & 0x10) > 0;
                // Bit 0x40 gates the L1 code, Doppler and SNR values. Each is written only if its
                // code string (e.g. C1C) is a key in obsList.
                if (flag8)
                {
                    CobsType type = new CobsType(obsTypeV3.C, obsBandV3.L1, obsAttributeV3.C);
                    if (epoch.obsList.ContainsKey(type.ToString()))
                    {
                        epoch.obsList[type.ToString()].obsPresent = true;
                        epoch.obsList[type.ToString()].LLI = 0;
                        // snr maps the raw L1 count to a digit from 1 to 9.
                        epoch.obsList[type.ToString()].sigStrength = this.snr((double) meast.snCountsL1);
                        epoch.obsList[type.ToString()].type = type;
                        epoch.obsList[type.ToString()].observation = meast.pseudorange;
                        if (base.m_continuousClock)
                        {
                            // With continuous clock, the accumulated millisecond count times
                            // millisecondMeters is taken off the pseudorange, matching the shift
                            // applied to the epoch time.
                            epoch.obsList[type.ToString()].observation -= millisecondMeters * base.m_clockRolloverCount;
                        }
                    }
                    type.type = obsTypeV3.D;
                    if (epoch.obsList.ContainsKey(type.ToString()))
                    {
                        epoch.obsList[type.ToString()].obsPresent = true;
                        epoch.obsList[type.ToString()].LLI = 0;
                        epoch.obsList[type.ToString()].sigStrength = this.snr((double) meast.snCountsL1);
                        epoch.obsList[type.ToString()].type = type;
                        epoch.obsList[type.ToString()].observation = meast.doppler;
                    }
                    type.type = obsTypeV3.S;
                    if (base.m_logSNR && epoch.obsList.ContainsKey(type.ToString()))
                    {
                        epoch.obsList[type.ToString()].obsPresent = true;
                        epoch.obsList[type.ToString()].LLI = 0;
                        epoch.obsList[type.ToString()].sigStrength = 0;
                        epoch.obsList[type.ToString()].type = type;
                        epoch.obsList[type.ToString()].observation = meast.snCountsL1;
                    }
                }
                // L1 phase needs flags1 bit 0x10 with flags2 bit 0x10 clear. Its LLI is 1 when
                // flags1 bit 0x02 is set.
                if (flag6 && !flag13)
                {
                    CobsType type2 = new CobsType(obsTypeV3.L, obsBandV3.L1, obsAttributeV3.C);
                    if (epoch.obsList.ContainsKey(type2.ToString()))
                    {
                        epoch.obsList[type2.ToString()].obsPresent = true;
                        epoch.obsList[type2.ToString()].LLI = Convert.ToUInt16(flag2 ? ((int) 1) : 0);
                        epoch.obsList[type2.ToString()].sigStrength = this.snr((double) meast.snCountsL1);
                        epoch.obsList[type2.ToString()].type = type2;
                        // The stored phase is the record's phase minus its bias, negated. For
                        // example, phase 1000.25 and bias 0.25 give -1000.0.
                        epoch.obsList[type2.ToString()].observation = -(meast.phaseL1 - meast.phaseBiasL1);
                        if (base.m_rolloverProcessing)
                        {
                            // Rollover processing removes millisecondCyclesGpsL1 cycles per
                            // counted step. This path uses m_clockRolloverCount, where record 27
                            // uses m_clockRolloverCountPhase.
                            epoch.obsList[type2.ToString()].observation -= millisecondCyclesGpsL1 * base.m_clockRolloverCount;
                        }
                    }
                }
                // flags1 bit 0x01 gates all L2 values.
                if (flag)
                {
                    CobsType type3 = new CobsType(obsTypeV3.C, obsBandV3.L2, obsAttributeV3.D);
                    // The L2 code needs flags1 bit 0x20. Its attribute is X when flags2 bits 0x02
                    // and 0x04 are both clear, and D otherwise.
                    if (flag7)
                    {
                        if (flag11)
                        {
                            type3.attribute = obsAttributeV3.X;
                        }
                        else
                        {
                            type3.attribute = obsAttributeV3.D;
                        }
                        if (epoch.obsList.ContainsKey(type3.ToString()))
                        {
                            epoch.obsList[type3.ToString()].obsPresent = true;
                            epoch.obsList[type3.ToString()].LLI = 0;
                            epoch.obsList[type3.ToString()].sigStrength = this.snr((double) meast.snCountsL2);
                            epoch.obsList[type3.ToString()].type = type3;
                            // The L2 code range is the L1 pseudorange plus the record's
                            // L2-minus-L1 code difference.
                            epoch.obsList[type3.ToString()].observation = meast.pseudorange + meast.pCodeL2minusCcodeL1;
                            if (base.m_continuousClock)
                            {
                                epoch.obsList[type3.ToString()].observation -= millisecondMeters * base.m_clockRolloverCount;
                            }
                        }
                    }
                    // L2 phase is skipped under the same flags2 bit 0x10 as L1 phase. Its LLI
                    // comes from flags1 bit 0x04.
                    if (!flag13)
                    {
                        type3.type = obsTypeV3.L;
                        if (epoch.obsList.ContainsKey(type3.ToString()))
                        {
                            epoch.obsList[type3.ToString()].obsPresent = true;
                            epoch.obsList[type3.ToString()].LLI = Convert.ToUInt16(flag3 ? ((int) 1) : 0);
                            epoch.obsList[type3.ToString()].sigStrength = this.snr((double) meast.snCountsL2);
                            epoch.obsList[type3.ToString()].type = type3;
                            epoch.obsList[type3.ToString()].observation = -(meast.phaseL2 - meast.phaseBiasL2);
                            if (base.m_rolloverProcessing)
                            {
                                epoch.obsList[type3.ToString()].observation -= millisecondCyclesGpsL2 * base.m_clockRolloverCount;
                            }
                        }
                    }
                    // The L2 SNR uses whichever attribute the code branch chose, or D when flags1
                    // bit 0x20 was clear.
                    type3.type = obsTypeV3.S;
                    if (base.m_logSNR && epoch.obsList.ContainsKey(type3.ToString()))
                    {
                        epoch.obsList[type3.ToString()].obsPresent = true;
                        epoch.obsList[type3.ToString()].LLI = 0;
                        epoch.obsList[type3.ToString()].sigStrength = 0;
                        epoch.obsList[type3.ToString()].type = type3;
                        epoch.obsList[type3.ToString()].observation = meast.snCountsL2;
                    }
                }
                // The satellite is added even when no flag produced an observation, which leaves
                // an empty line in ToString.
                base.m_satList.Add(epoch);
            }
            return true;
        }

        /// <summary>
        /// Decodes a multi-system CdatType27 record. Satellites are filtered by strip options, RAIM
        /// state, version and value range, then each measurement block is mapped to C, L, D and S
        /// observations. Always returns true after the exact type check passes.
        /// </summary>
        public override bool loadData(CdatType27 dat)
        {
            // As in the record 17 path, state is cleared before the type check so a rejected
            // record leaves an unset epoch.
            base.m_satList.Clear();
            base.m_epochFlag = 0x270f;
            base.m_numSat = 0x270f;
            if (!dat.GetType().Equals(typeof(CdatType27)))
            {
                return false;
            }
            if ((base.m_continuousClock || base.m_rolloverProcessing) || base.m_logClockOffest)
            {
                // Rounds the offset to six decimals through an int, with the same rounding and
                // overflow behaviour as the record 17 path.
                double num = Convert.ToDouble(Convert.ToInt32((double) (dat.epochHeader.clockOffset * 1000000.0))) / 1000000.0;
                if (base.m_continuousClock || base.m_rolloverProcessing)
                {
                    if (base.m_rcvrClockOffset < 9999.0)
                    {
                        base.m_clockRolloverCount += CobsEpoch.receiverTimeStepMilliseconds(num, base.m_rcvrClockOffset);
                        base.m_clockRolloverCountPhase += CobsEpoch.receiverTimeStepMilliseconds(num, base.m_rcvrClockOffset);
                    }
                }
                base.m_rcvrClockOffset = num;
            }
            GPSTime newTime = new GPSTime();
            newTime.gpsWeek = dat.epochHeader.week;
            // The epoch time is shifted by the accumulated millisecond count, matching the
            // corrections applied to ranges and phases below.
            newTime.secondsOfWeek = ((double) (dat.epochHeader.tmeasRCVR - base.m_clockRolloverCount)) / 1000.0;
            base.m_epochTime.setTime(newTime);
            base.m_epochFlag = 0;
            base.m_numSat = dat.epochHeader.nSVs;
            // Loops over nSVs. m_numSat is corrected to the kept count after the loop.
            for (int k = 0; k < base.m_numSat; k++)
            {
                bool flag = false;
                // Keeps a satellite only if all of the following hold: its svType is not stripped
                // (GPS 0, Glonass 2, Galileo 3, Beidou 10 or 7, QZSS 4, IRNSS 9); raimInfo equals
                // 0x60 when m_logOnlyRAIMpassData is set; and svType 9 appears only when
                // m_verRINEX is at least 3.03.
                if ((!base.m_stripGPS || (dat.meas[k].header.svType != 0)) && ((!base.m_stripGlonass || (dat.meas[k].header.svType != 2)) && ((!base.m_stripGalileo || (dat.meas[k].header.svType != 3)) && ((!base.m_stripBeidou || ((dat.meas[k].header.svType != 10) && (dat.meas[k].header.svType != 7))) && ((!base.m_stripQZSS || (dat.meas[k].header.svType != 4)) && (((!base.m_stripIRNSS || (dat.meas[k].header.svType != 9)) && (base.m_logOnlyRAIMpassData != true)) || ((dat.epochHeader.raimInfo == 0x60) && (!base.m_stripIRNSS || (dat.meas[k].header.svType != 9)))))))) && (((this.m_verRINEX >= 3.03f) || (dat.meas[k].header.svType != 9)) && ((!base.m_logOnlyRAIMpassData || (dat.epochHeader.raimInfo == 0x60)) && ((!base.m_stripGPS || (dat.meas[k].header.svType != 0)) && (!base.m_stripGlonass || (dat.meas[k].header.svType != 2))))))
                {
                    // Any block whose phase, range or Doppler magnitude exceeds 9.99999999999E+08
                    // drops the whole satellite, not just that block.
                    for (int i = 0; i < dat.meas[k].header.nBlocks; i++)
                    {
                        if (((dat.meas[k].data[i].phase > 9.99999999999E+08) || (dat.meas[k].data[i].phase < -9.99999999999E+08)) || ((((dat.meas[k].data[i].range > 9.99999999999E+08) || (dat.meas[k].data[i].range < -9.99999999999E+08)) || (dat.meas[k].data[i].doppler > 9.99999999999E+08)) || (dat.meas[k].data[i].doppler < -9.99999999999E+08)))
                        {
                            flag = true;
                            break;
                        }
                    }
                    if (!flag)
                    {
                        char ch = 'G';
                        // svType values with no case here fall back to 'G'. Both Beidou types map
                        // to 'C'.
                        switch ((svTypeT) dat.meas[k].header.svType)
                        {
                            case svTypeT.GPS:
                                ch = 'G';
                                break;

                            case svTypeT.SBAS:
                                ch = 'S';
                                break;

                            case svTypeT.GLONASS:
                                ch = 'R';
                                break;

                            case svTypeT.Galileo:
                                ch = 'E';
                                break;

                            case svTypeT.QZSS:
                                ch = 'J';
                                break;

                            case svTypeT.COMPASS:
                                ch = 'C';
                                break;

                            case svTypeT.COMPASS_ICDPRNs:
                                ch = 'C';
                                break;

                            case svTypeT.IRNSS:
                                ch = 'I';
                                break;
                        }
                        // A system whose signals give no observation type has no list, so it is left out.
                        if (!this.m_obsOrder.ContainsKey(ch))
                            continue;
                        // Every obsList key comes from the system's code list. Block values whose
                        // generated code is not a key are dropped.
                        CsatObsAtEpoch epoch = new CsatObsAtEpoch(this.m_obsOrder[ch]);
                        epoch.satNum = dat.meas[k].header.svID;
                        epoch.satCode = ch;
                        for (int j = 0; j < dat.meas[k].header.nBlocks; j++)
                        {
                            ushort num5 = 0;
                            CdatType27.measBlockT measurementBlock = dat.meas[k].data[j];
                            CobsType type = new CobsType();
                            // Block flag bits: 0x01 gates phase together with 0x20, 0x02 gates
                            // code, 0x04 gates Doppler, and 0x08 is passed to the slip tracker.
                            bool flag3 = (measurementBlock.flags & 1) > 0;
                            bool flag4 = (measurementBlock.flags & 2) > 0;
                            bool flag5 = (measurementBlock.flags & 4) > 0;
                            bool flag6 = (measurementBlock.flags & 8) > 0;
                            bool flag8 = (measurementBlock.flags & 0x20) > 0;
                            // QZSS blocks with blockType 5 and trackType 31 are given phase even
                            // when bit 0x20 is clear.
                            if ((ch == 'J') && ((measurementBlock.blockType == 5) && (measurementBlock.trackType == 0x1f)))
                            {
                                flag8 = true;
                            }
                            // obsTypeFactory builds the code from svType, block type and track
                            // type. The continuous-clock correction matches the record 17 path.
                            if (flag4)
                            {
                                type = CobsType.obsTypeFactory(dat.meas[k].header.svType, obsTypeV3.C, measurementBlock.blockType, measurementBlock.trackType);
                                if (epoch.obsList.ContainsKey(type.ToString()))
                                {
                                    epoch.obsList[type.ToString()].obsPresent = true;
                                    epoch.obsList[type.ToString()].LLI = 0;
                                    epoch.obsList[type.ToString()].sigStrength = this.snr_ext(measurementBlock.snr);
                                    epoch.obsList[type.ToString()].type = type;
                                    epoch.obsList[type.ToString()].observation = measurementBlock.range;
                                    if (base.m_continuousClock)
                                    {
                                        epoch.obsList[type.ToString()].observation -= millisecondMeters * base.m_clockRolloverCount;
                                    }
                                }
                            }
                            // Phase LLI comes from the system's slip tracker, indexed by satellite
                            // number. For 'I', which has no tracker, num5 stays 0.
                            if (flag3 && flag8)
                            {
                                type = CobsType.obsTypeFactory(dat.meas[k].header.svType, obsTypeV3.L, measurementBlock.blockType, measurementBlock.trackType);
                                if (epoch.obsList.ContainsKey(type.ToString()))
                                {
                                    if (epoch.satCode == 'R')
                                    {
                                        num5 = base.m_gloSlip[epoch.satNum].lossOfLockV3(type, measurementBlock.cycleSlipCount, flag6);
                                    }
                                    else if (epoch.satCode == 'G')
                                    {
                                        num5 = base.m_gpsSlip[epoch.satNum].lossOfLockV3(type, measurementBlock.cycleSlipCount, flag6);
                                    }
                                    else if (epoch.satCode == 'S')
                                    {
                                        num5 = base.m_geoSlip[epoch.satNum].lossOfLockV3(type, measurementBlock.cycleSlipCount, flag6);
                                    }
                                    else if (epoch.satCode == 'E')
                                    {
                                        num5 = base.m_galSlip[epoch.satNum].lossOfLockV3(type, measurementBlock.cycleSlipCount, flag6);
                                    }
                                    else if (epoch.satCode == 'C')
                                    {
                                        num5 = base.m_bdsSlip[epoch.satNum].lossOfLockV3(type, measurementBlock.cycleSlipCount, flag6);
                                    }
                                    else if (epoch.satCode == 'J')
                                    {
                                        num5 = base.m_qzssSlip[epoch.satNum].lossOfLockV3(type, measurementBlock.cycleSlipCount, flag6);
                                    }
                                    epoch.obsList[type.ToString()].obsPresent = true;
                                    epoch.obsList[type.ToString()].LLI = num5;
                                    epoch.obsList[type.ToString()].sigStrength = this.snr_ext(measurementBlock.snr);
                                    epoch.obsList[type.ToString()].type = type;
                                    // For QZSS blocks of type 1 with track type 3, 4 or 5, 0.25
                                    // cycles are taken off before negating, e.g. 100.0 becomes
                                    // -99.75.
                                    if ((epoch.satCode == 'J') && (measurementBlock.blockType == 1) && ((measurementBlock.trackType == 4) || (measurementBlock.trackType == 3) || (measurementBlock.trackType == 5)))
                                    {
                                        epoch.obsList[type.ToString()].observation = -(measurementBlock.phase - 0.25);
                                    }
                                    else
                                    {
                                        epoch.obsList[type.ToString()].observation = -measurementBlock.phase;
                                    }
                                    // Only Glonass and GPS phases get the rollover correction,
                                    // scaled by m_clockRolloverCountPhase.
                                    if (base.m_rolloverProcessing)
                                    {
                                        if (epoch.satCode == 'R')
                                        {
                                            // Glonass cycles per step add a channel-dependent
                                            // term, svChannel × millisecondDeltaFGloL1, to the
                                            // base value.
                                            epoch.obsList[type.ToString()].observation -= (millisecondCyclesGloL1 + (dat.meas[k].header.svChannel * millisecondDeltaFGloL1)) * base.m_clockRolloverCountPhase;
                                        }
                                        else if (epoch.satCode == 'G')
                                        {
                                            epoch.obsList[type.ToString()].observation -= millisecondCyclesGpsL1 * base.m_clockRolloverCountPhase;
                                        }
                                    }
                                }
                            }
                            // Doppler needs bit 0x04 and a value within ±9.99999999999E+08. The
                            // tracker is queried again for the Doppler LLI.
                            if (flag5 && ((measurementBlock.doppler <= 9.99999999999E+08) && (measurementBlock.doppler >= -9.99999999999E+08)))
                            {
                                type = CobsType.obsTypeFactory(dat.meas[k].header.svType, obsTypeV3.D, measurementBlock.blockType, measurementBlock.trackType);
                                if (epoch.obsList.ContainsKey(type.ToString()))
                                {
                                    if (epoch.satCode == 'R')
                                    {
                                        num5 = base.m_gloSlip[epoch.satNum].lossOfLockV3(type, measurementBlock.cycleSlipCount, flag6);
                                    }
                                    else if (epoch.satCode == 'G')
                                    {
                                        num5 = base.m_gpsSlip[epoch.satNum].lossOfLockV3(type, measurementBlock.cycleSlipCount, flag6);
                                    }
                                    else if (epoch.satCode == 'S')
                                    {
                                        num5 = base.m_geoSlip[epoch.satNum].lossOfLockV3(type, measurementBlock.cycleSlipCount, flag6);
                                    }
                                    else if (epoch.satCode == 'E')
                                    {
                                        num5 = base.m_galSlip[epoch.satNum].lossOfLockV3(type, measurementBlock.cycleSlipCount, flag6);
                                    }
                                    else if (epoch.satCode == 'C')
                                    {
                                        num5 = base.m_bdsSlip[epoch.satNum].lossOfLockV3(type, measurementBlock.cycleSlipCount, flag6);
                                    }
                                    else if (epoch.satCode == 'J')
                                    {
                                        num5 = base.m_qzssSlip[epoch.satNum].lossOfLockV3(type, measurementBlock.cycleSlipCount, flag6);
                                    }
                                    epoch.obsList[type.ToString()].obsPresent = true;
                                    epoch.obsList[type.ToString()].LLI = num5;
                                    epoch.obsList[type.ToString()].sigStrength = this.snr_ext(measurementBlock.snr);
                                    epoch.obsList[type.ToString()].type = type;
                                    epoch.obsList[type.ToString()].observation = measurementBlock.doppler;
                                }
                            }
                            // SNR is logged for any block that carried code, phase or Doppler. The
                            // raw value is divided by 10, so 450 becomes 45.0.
                            if ((flag4 || flag3) || flag5)
                            {
                                type = CobsType.obsTypeFactory(dat.meas[k].header.svType, obsTypeV3.S, measurementBlock.blockType, measurementBlock.trackType);
                                if (base.m_logSNR && epoch.obsList.ContainsKey(type.ToString()))
                                {
                                    epoch.obsList[type.ToString()].obsPresent = true;
                                    epoch.obsList[type.ToString()].LLI = 0;
                                    epoch.obsList[type.ToString()].sigStrength = 0;
                                    epoch.obsList[type.ToString()].type = type;
                                    epoch.obsList[type.ToString()].observation = measurementBlock.snr / 10.0;
                                }
                            }
                        }
                        base.m_satList.Add(epoch);
                    }
                }
            }
            // Satellites dropped by the filters, the range check or a missing code list make the
            // record's count too high, so m_numSat is replaced by the kept count.
            if (base.m_numSat != Convert.ToUInt16(base.m_satList.Count))
            {
                base.m_numSat = Convert.ToUInt16(base.m_satList.Count);
            }
            return true;
        }

        /// <summary>
        /// Divides by 6, rounds half to even, and clamps to 1..9. For example, 45 gives 7.5, which
        /// rounds to 8; 3 clamps up to 1 and 60 clamps down to 9.
        /// </summary>
        private byte snr(double _snr) => 
            Convert.ToByte(Math.Min(Math.Max(Convert.ToInt32((double) (_snr / 6.0)), 1), 9));

        /// <summary>
        /// Integer-divides by 60 and clamps to 1..9. For example, 450 gives 7, and 30 clamps up to
        /// 1.
        /// </summary>
        private byte snr_ext(int _snr) => 
            ((byte) Math.Min(Math.Max((int) (_snr / 60), 1), 9));

        /// <summary>
        /// Returns true as soon as any system's code list holds a code starting with 'S'. An empty
        /// map or empty lists give false.
        /// </summary>
        protected override bool haveSNRobs()
        {
            foreach (KeyValuePair<char, List<string>> pair in this.m_obsOrder)
            {
                foreach (string str in pair.Value)
                {
                    if (str[0] == 'S')
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Replaces the reference only; m_logSNR keeps the value computed at construction.
        /// </summary>
        public Dictionary<char, List<string>> obsOrder
        {
            get => 
                this.m_obsOrder;
            set
            {
                this.m_obsOrder = value;
            }
        }

        /// <summary>
        /// Resets base state, then leaves empty code lists for G, R, S, E, J and C.
        /// </summary>
        public override void initializeData()
        {
            base.initializeData();
            // Clears the dictionary in place, which is the same object any constructor caller
            // passed in. No 'I' entry is added, so IRNSS satellites are skipped by the record 27
            // path until one is.
            this.m_obsOrder.Clear();
            this.m_obsOrder.Add('G', new List<string>());
            this.m_obsOrder.Add('R', new List<string>());
            this.m_obsOrder.Add('S', new List<string>());
            this.m_obsOrder.Add('E', new List<string>());
            this.m_obsOrder.Add('J', new List<string>());
            this.m_obsOrder.Add('C', new List<string>());
        }
    }
}
