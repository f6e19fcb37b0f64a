/*
 * Turns binary receiver measurement records into one RINEX version 2 observation epoch and renders
 * it as text. A loadData overload fills m_satList from either a CdatType17 or a CdatType27 record.
 * Along the way it maps flag bits to observation slots, applies clock-rollover corrections kept in
 * inherited counters, and scores signal strength through m_sigMap. ToString then sorts that list
 * and writes the epoch line, the satellite list and the observation lines in fixed-width columns.
 * m_sigMap needs the entries that initializeData adds before any loadData call that stores an
 * observation, and the rollover counters accumulate across calls, each step measured against the
 * previous call's clock offset.
 */
using brimeto.file;

namespace brimeto.rinex {
    /// <summary>
    /// Holds one epoch at a time: each loadData call clears m_satList and refills it, while the
    /// clock offset and rollover counters inherited from CobsEpoch persist from one call to the
    /// next.
    /// </summary>
    internal class CobsEpochV2 : CobsEpoch {
        /// <summary>
        /// Observation type codes in output order; haveSNRobs tests their first character, and the
        /// list is handed to each new CsatObsAtEpoch, after which loadData fills only obsList keys
        /// that already exist.
        /// </summary>
        protected System.Collections.Generic.List<string> m_obsOrder = new System.Collections.Generic.List<string>();
        /// <summary>
        /// Per signal kind, the CsignalMap whose mapSNR turns a raw signal value into the strength
        /// digit written after each observation; loadData indexes it directly, so a kind with no
        /// entry throws KeyNotFoundException.
        /// </summary>
        protected System.Collections.Generic.Dictionary<obsSigTypeT, CsignalMap> m_sigMap = new System.Collections.Generic.Dictionary<obsSigTypeT, CsignalMap>();

        /// <summary>
        /// Leaves m_obsOrder and m_sigMap as the empty collections from their initialisers and does
        /// not compute m_logSNR.
        /// </summary>
        public CobsEpochV2() { }

        /// <summary>
        /// Stores a reference to the caller's list rather than a copy, so later changes to it,
        /// including the Clear in initializeData, show on both sides.
        /// </summary>
        public CobsEpochV2(System.Collections.Generic.List<string> obsOrder) {
            m_obsOrder = obsOrder;
            // Computed once here; assigning obsOrder through the property later leaves m_logSNR at
            // this value.
            m_logSNR = haveSNRobs();
        }

        /// <summary>
        /// Passes every strip and logging switch to CobsEpoch and keeps the RINEX version, which
        /// loadData(CdatType27) compares against 2.11 to skip some GPS L2 blocks.
        /// </summary>
        public CobsEpochV2(
            float verRINEX,
            System.Collections.Generic.List<string> obsOrder,
            bool _stripGPS,
            bool _continuousClock,
            bool _logClockOffset,
            bool _logOnlyRAIMpassData,
            bool _stripGlonass,
            bool _stripGalileo,
            bool _stripBeidou,
            bool _stripQZSS,
            bool _stripIRNSS)
            : base(_stripGPS, _continuousClock, _logClockOffset, _logOnlyRAIMpassData, _stripGlonass, _stripGalileo, _stripBeidou, _stripQZSS, _stripIRNSS) {
            // In this class m_verRINEX is read only by loadData(CdatType27).
            m_verRINEX = verRINEX;
            m_obsOrder = obsOrder;
            m_logSNR = haveSNRobs();
        }

        /// <summary>
        /// Same as the previous overload plus an occupation list handed to the base constructor;
        /// nothing in this class reads that list directly.
        /// </summary>
        public CobsEpochV2(
            float verRINEX,
            System.Collections.Generic.List<string> obsOrder,
            bool _stripGPS,
            bool _continuousClock,
            bool _logClockOffset,
            System.Collections.Generic.List<Coccupation> _occupationList,
            bool _logOnlyRAIMpassData,
            bool _stripGlonass,
            bool _stripGalileo,
            bool _stripBeidou,
            bool _stripQZSS,
            bool _stripIRNSS)
            : base(_stripGPS, _continuousClock, _logClockOffset, _occupationList, _logOnlyRAIMpassData, _stripGlonass, _stripGalileo, _stripBeidou, _stripQZSS, _stripIRNSS) {
            m_verRINEX = verRINEX;
            m_obsOrder = obsOrder;
            m_logSNR = haveSNRobs();
        }

        /// <summary>
        /// Resets base state, then rebuilds the signal maps; the Clear before the Add calls matters
        /// because Dictionary.Add throws ArgumentException on a key already present, so a second
        /// call would otherwise fail.
        /// </summary>
        public override void initializeData() {
            base.initializeData();
            // Empties the shared obsOrder list; m_logSNR keeps the value computed before this
            // clear until the object is rebuilt.
            m_obsOrder.Clear();
            m_sigMap.Clear();
            // def is only the start value of sigType in loadData(CdatType27); every observation
            // stored there uses L1, L1glo, L2, L2glo or L5, all of which are added here.
            m_sigMap.Add(obsSigTypeT.def, new CsignalMap(true, 1.0, 5.0, 50.0));
            m_sigMap.Add(obsSigTypeT.L1, new CsignalMap(true, 33.0, 40.0, 60.0));
            m_sigMap.Add(obsSigTypeT.L2, new CsignalMap(true, 3.0, 15.0, 45.0));
            // L2, L2sqr, L2enc and L2glo share identical parameters, as do def and L5, while L1glo
            // differs from L1 only in its last argument.
            m_sigMap.Add(obsSigTypeT.L2sqr, new CsignalMap(true, 3.0, 15.0, 45.0));
            m_sigMap.Add(obsSigTypeT.L2enc, new CsignalMap(true, 3.0, 15.0, 45.0));
            m_sigMap.Add(obsSigTypeT.L5, new CsignalMap(true, 1.0, 5.0, 50.0));
            m_sigMap.Add(obsSigTypeT.L1glo, new CsignalMap(true, 33.0, 40.0, 55.0));
            m_sigMap.Add(obsSigTypeT.L2glo, new CsignalMap(true, 3.0, 15.0, 45.0));
        }

        /// <summary>
        /// Fills the epoch from a CdatType17 record, where each measurement set has one L1 and one
        /// L2 slot and satellites are coded as GPS or SBAS only.
        /// </summary>
        public override bool loadData(CdatType17 dat) {
            // Reset first, so a rejected record leaves an empty list with the 9999 markers, which
            // ToString prints as blanks.
            m_satList.Clear();
            m_epochFlag = 9999;
            m_numSat = 9999;
            // Exact type match: a subclass of CdatType17 is rejected as well, and a null dat
            // throws NullReferenceException on GetType.
            if (!dat.GetType().Equals(typeof(CdatType17))) return false;

            // set receiver clock offset
            if (m_logClockOffest
                || m_continuousClock
                || m_rolloverProcessing) {
                // Rounds the offset to six decimals; Convert.ToInt32 rounds to nearest with ties
                // to even, so 0.12345678 becomes 123456.78, then 123457, then 0.123457. A product
                // beyond the Int32 range throws OverflowException.
                double newReceiverClockOffset =
                        (double)System.Convert.ToInt32(dat.clockOffset * 1.0e+06) / 1.0e+06;
                if (m_continuousClock
                || m_rolloverProcessing) {
                    // The 9999 marker means no earlier offset exists, so the first epoch only
                    // records its offset; later epochs add the step receiverTimeStepMilliseconds
                    // reports between new and previous offset to both counters.
                    if (m_rcvrClockOffset < 9999.0) {
                        m_clockRolloverCount += receiverTimeStepMilliseconds(
                            newReceiverClockOffset, m_rcvrClockOffset);
                        m_clockRolloverCountPhase += receiverTimeStepMilliseconds(
                            newReceiverClockOffset, m_rcvrClockOffset);
                    }
                }
                // Stored even when only logging is on, so ToString can print it; with none of the
                // three switches set the old value stays.
                m_rcvrClockOffset = newReceiverClockOffset;
            }

            brimeto.datetime.GPSTime t;
            t.gpsWeek = dat.gpsWeek;
            // Removes the accumulated rollover from the receiver time and divides by 1000, so
            // tmeasRCVR 345600000 with a count of 2 gives 345599.998 seconds of week.
            t.secondsOfWeek = (dat.tmeasRCVR - m_clockRolloverCount) / 1000.0;
            m_epochTime.setTime(t);
            m_epochFlag = 0;
            // Taken from the record and never reduced, unlike the CdatType27 path, because every
            // measurement set below is added to m_satList.
            m_numSat = dat.nMeasurementSets;
            for (int i = 0; i < dat.nMeasurementSets; i++) {
                CsatObsAtEpoch newSat;
                CdatType17.measT m = dat.svMeas[i];                
                newSat = new CsatObsAtEpoch(m_obsOrder);
                newSat.satNum = m.prn;
                // PRNs above 32 are coded as SBAS and all others as GPS; no other system code
                // arises on this path.
                if (newSat.satNum > 32) {
                    newSat.satCode = 'S';
                } else {
                    newSat.satCode = 'G';
                }

                // Decodes flags1 and flags2 bits; each observation below is written only when its
                // bit is set and its key exists in obsList.
                bool haveL2 = (m.flags1 & 1) > 0;
                bool lostLockL1 = (m.flags1 & 2) > 0;
                bool lostLockL2 = (m.flags1 & 4) > 0;
                bool havePhL1 = (m.flags1 & 16) > 0;
                bool usePc = (m.flags1 & 32) > 0;
                bool haveL1 = (m.flags1 & 64) > 0;
                // True only when bits 1 and 2 of flags2 are both clear, so flags2 of 8 gives true
                // and 2 gives false; it picks C rather than P for the L2 code observation.
                bool halfCycleL2method =
                    (m.flags2 & 6) == 0;

                // When set, both L1 and L2 carrier phase are left out of the epoch.
                bool L2doneAsL1 = (m.flags2 & 16) > 0;
                // One CobsType is reused for each band, with its type field switched between C, D,
                // L, P and S to build each key.
                CobsType o;

                // C1/P1
                if (haveL1) {
                    // Keys are the CobsType's string form; types missing from obsList are dropped
                    // silently, so the obsOrder list given at construction controls what gets
                    // written.
                    o = new CobsType(obsTypeV3.C, obsBandV3.L1);
                    if (newSat.obsList.ContainsKey(o.ToString())) {
                        newSat.obsList[o.ToString()].obsPresent = true;
                        // LLI is 1 after a loss of lock and 0 otherwise, and ToString prints 0 as
                        // a blank.
                        newSat.obsList[o.ToString()].LLI = System.Convert.ToUInt16(
                            lostLockL1 ? 1 : 0);
                        newSat.obsList[o.ToString()].sigStrength = m_sigMap[obsSigTypeT.L1].mapSNR(m.snCountsL1);
                        newSat.obsList[o.ToString()].type = o;
                        newSat.obsList[o.ToString()].observation = m.pseudorange;
                        // With continuous clock, removes millisecondMeters for each counted step,
                        // matching the shift already applied to the epoch time.
                        if (m_continuousClock) {
                            newSat.obsList[o.ToString()].observation -=
                                millisecondMeters * m_clockRolloverCount;
                        }
                    }
                    // Doppler reuses the L1 lock flag and the L1 strength digit.
                    o.type = obsTypeV3.D;
                    if (newSat.obsList.ContainsKey(o.ToString())) {
                        newSat.obsList[o.ToString()].obsPresent = true;
                        newSat.obsList[o.ToString()].LLI = System.Convert.ToUInt16(
                            lostLockL1 ? 1 : 0);
                        newSat.obsList[o.ToString()].sigStrength = m_sigMap[obsSigTypeT.L1].mapSNR(m.snCountsL1);
                        newSat.obsList[o.ToString()].type = o;
                        newSat.obsList[o.ToString()].observation = m.doppler;
                    }
                    o.type = obsTypeV3.S;
                    // The S slot stores the raw snCountsL1 value itself with no LLI or strength
                    // digit, and only when obsOrder holds some S type.
                    if (m_logSNR && newSat.obsList.ContainsKey(o.ToString())) {
                        newSat.obsList[o.ToString()].obsPresent = true;
                        newSat.obsList[o.ToString()].LLI = 0;
                        newSat.obsList[o.ToString()].sigStrength = 0;
                        newSat.obsList[o.ToString()].type = o;
                        newSat.obsList[o.ToString()].observation = m.snCountsL1;
                    }
                }

                // L1C
                if (havePhL1 && !L2doneAsL1) {
                    o = new CobsType(obsTypeV3.L, obsBandV3.L1);
                    if (newSat.obsList.ContainsKey(o.ToString())) {
                        newSat.obsList[o.ToString()].obsPresent = true;
                        newSat.obsList[o.ToString()].LLI = System.Convert.ToUInt16(
                            lostLockL1 ? 1 : 0);
                        newSat.obsList[o.ToString()].sigStrength = m_sigMap[obsSigTypeT.L1].mapSNR(m.snCountsL1);
                        newSat.obsList[o.ToString()].type = o;
                        // Phase is negated after its bias is removed, so phaseL1 1000.25 with bias
                        // 0.25 stores -1000.0.
                        newSat.obsList[o.ToString()].observation =
                            -(m.phaseL1 - m.phaseBiasL1);
                        // Corrected with m_clockRolloverCount here, while loadData(CdatType27)
                        // uses m_clockRolloverCountPhase; in this class both counters grow by the
                        // same steps.
                        if (m_rolloverProcessing) {
                            newSat.obsList[o.ToString()].observation -=
                            millisecondCyclesGpsL1 * m_clockRolloverCount;
                        }
                    }
                }

                // C2/P2/L2/S2
                if (haveL2) {
                    // Starts as C so the key is built for band L2; with usePc false no L2 code
                    // observation is written at all.
                    o = new CobsType(obsTypeV3.C, obsBandV3.L2);
                    if (usePc) {
                        if (halfCycleL2method) {
                            o.type = obsTypeV3.C;
                        } else {
                            o.type = obsTypeV3.P;
                        }
                        if (newSat.obsList.ContainsKey(o.ToString())) {
                            newSat.obsList[o.ToString()].obsPresent = true;
                            // The 4 bit is always set on L2 code and phase, so LLI is 4, or 5
                            // after loss of lock.
                            newSat.obsList[o.ToString()].LLI = System.Convert.ToUInt16((
                                lostLockL2 ? 1 : 0) | 4);
                            newSat.obsList[o.ToString()].sigStrength = m_sigMap[obsSigTypeT.L2].mapSNR(m.snCountsL2);
                            newSat.obsList[o.ToString()].type = o;
                            // L2 code is the L1 pseudorange plus pCodeL2minusCcodeL1, so
                            // 20000000.0 plus 1.5 stores 20000001.5 before any rollover
                            // correction.
                            newSat.obsList[o.ToString()].observation =
                                m.pseudorange + m.pCodeL2minusCcodeL1;
                            if (m_continuousClock) {
                                newSat.obsList[o.ToString()].observation -=
                                    millisecondMeters * m_clockRolloverCount;
                            }
                        }
                    }
                    if (!L2doneAsL1) {
                        o.type = obsTypeV3.L;
                        if (newSat.obsList.ContainsKey(o.ToString())) {
                            newSat.obsList[o.ToString()].obsPresent = true;
                            newSat.obsList[o.ToString()].LLI = System.Convert.ToUInt16((
                                lostLockL2 ? 1 : 0) | 4);
                            newSat.obsList[o.ToString()].sigStrength = m_sigMap[obsSigTypeT.L2].mapSNR(m.snCountsL2);
                            newSat.obsList[o.ToString()].type = o;
                            // As for L1: negated after the bias is removed, then corrected by
                            // millisecondCyclesGpsL2 per counted step.
                            newSat.obsList[o.ToString()].observation =
                                -(m.phaseL2 - m.phaseBiasL2);
                            if (m_rolloverProcessing) {
                                newSat.obsList[o.ToString()].observation -=
                                millisecondCyclesGpsL2 * m_clockRolloverCount;
                            }
                        }
                    }
                    o.type = obsTypeV3.S;
                    // Raw snCountsL2 goes into the L2 S slot with blank LLI and strength, like the
                    // L1 S slot.
                    if (m_logSNR && newSat.obsList.ContainsKey(o.ToString())) {
                        newSat.obsList[o.ToString()].obsPresent = true;
                        newSat.obsList[o.ToString()].LLI = 0;
                        newSat.obsList[o.ToString()].sigStrength = 0;
                        newSat.obsList[o.ToString()].type = o;
                        newSat.obsList[o.ToString()].observation = m.snCountsL2;
                    }
                }
                // Every measurement set is added, even one with none of the observation bits set,
                // which leaves its slots untouched.
                m_satList.Add(newSat);
            }
            return true;
        }

        /// <summary>
        /// Fills the epoch from a CdatType27 record, which may hold several constellations and
        /// several signal blocks per satellite; satellites can be stripped or dropped, so m_numSat
        /// is recounted at the end.
        /// </summary>
        public override bool loadData(CdatType27 dat) {
            m_satList.Clear();
            m_epochFlag = 9999;
            m_numSat = 9999;
            // Same exact-type check and early reset as the CdatType17 overload.
            if (!dat.GetType().Equals(typeof(CdatType27))) return false;

            // set receiver clock offset
            if (m_continuousClock
                || m_rolloverProcessing
                || m_logClockOffest) {
                // Same six-decimal rounding and Int32 range limit as the CdatType17 path.
                double newReceiverClockOffset =
                        System.Convert.ToDouble(System.Convert.ToInt32(
                            dat.epochHeader.clockOffset * 1.0e+06)) / 1.0e+06;
                if (m_continuousClock
                || m_rolloverProcessing) {
                    if (m_rcvrClockOffset < 9999.0) {
                        m_clockRolloverCount += receiverTimeStepMilliseconds(
                            newReceiverClockOffset, m_rcvrClockOffset);
                        m_clockRolloverCountPhase += receiverTimeStepMilliseconds(
                            newReceiverClockOffset, m_rcvrClockOffset);
                    }
                }
                m_rcvrClockOffset = newReceiverClockOffset;
            }

            brimeto.datetime.GPSTime t;
            t.gpsWeek = dat.epochHeader.week;
            t.secondsOfWeek = (dat.epochHeader.tmeasRCVR - m_clockRolloverCount) / 1000.0;
            m_epochTime.setTime(t);
            m_epochFlag = 0;
            // Provisional count from the record; it bounds the loop, so dat.meas needs at least
            // nSVs entries, and it is replaced by the kept count at the end.
            m_numSat = dat.epochHeader.nSVs;
            for (int i = 0; i < m_numSat; i++) {
                // check for bad number to skip
                bool insufficientPhaseDcomp = false;
                // Stripping tests raw svType numbers: 0 for the GPS switch, 2 Glonass, 3 Galileo,
                // 7 or 10 Beidou, 4 QZSS and 9 IRNSS; with m_logOnlyRAIMpassData set, a raimInfo
                // other than 96 drops every satellite of the epoch.
                if (   (m_stripGPS && dat.meas[i].header.svType == 0)
                    || (m_stripGlonass && dat.meas[i].header.svType == 2)
                    || (m_stripGalileo && dat.meas[i].header.svType == 3)
                    || (m_stripBeidou && (dat.meas[i].header.svType == 10 || dat.meas[i].header.svType == 7))
                    || (m_stripQZSS && dat.meas[i].header.svType == 4)
                    || (m_stripIRNSS && dat.meas[i].header.svType == 9)
                    || (m_logOnlyRAIMpassData && dat.epochHeader.raimInfo != 96)) {

                    // do not include this satellite
                    continue;
                }

                // Only svType 0, 1, 2 and 3 go on to be graded; any other type is left out of
                // m_satList even when no strip switch matches it.
                if (dat.meas[i].header.svType == 0
                    || dat.meas[i].header.svType == 2
                    || dat.meas[i].header.svType == 3
                    || dat.meas[i].header.svType == 1) {

                    for (int jj = 0; jj < dat.meas[i].header.nBlocks; jj++) {
                        // ±999999999.999 is the widest value the 14-character F3 field in ToString
                        // holds, 13 characters plus a sign; one out-of-range phase, range or
                        // Doppler in any block drops the whole satellite.
                        if (dat.meas[i].data[jj].phase > 999999999.999 ||
                            dat.meas[i].data[jj].phase < -999999999.999 ||
                            dat.meas[i].data[jj].range > 999999999.999 ||
                            dat.meas[i].data[jj].range < -999999999.999 ||
                            dat.meas[i].data[jj].doppler > 999999999.999 ||
                            dat.meas[i].data[jj].doppler < -999999999.999) {
                            insufficientPhaseDcomp = true;
                            break;
                        }
                    }
                    if (insufficientPhaseDcomp) continue;

                    CsatObsAtEpoch sat;
                    sat = new CsatObsAtEpoch(m_obsOrder);
                    sat.satNum = dat.meas[i].header.svID;
                    // svType is cast to svTypeT; a value with no case leaves satCode as the new
                    // CsatObsAtEpoch holds it.
                    svTypeT svType = (svTypeT)dat.meas[i].header.svType;
                    switch (svType) {
                        case svTypeT.GPS:
                            sat.satCode = 'G';
                            break;
                        case svTypeT.SBAS:
                            sat.satCode = 'S';
                            break;
                        case svTypeT.GLONASS:
                            sat.satCode = 'R';
                            break;
                        case svTypeT.Galileo:
                            sat.satCode = 'E';
                            break;
                        case svTypeT.QZSS:
                            sat.satCode = 'J';
                            break;
                        case svTypeT.COMPASS:
                            sat.satCode = 'C';
                            break;
                        case svTypeT.COMPASS_ICDPRNs:
                            sat.satCode = 'C';
                            break;
                    }

                    for (int nn = 0; nn < dat.meas[i].header.nBlocks; nn++) {
                        CdatType27.measBlockT block = dat.meas[i].data[nn];
                        trackTypeT track = (trackTypeT)block.trackType;
                        // Below RINEX 2.11, GPS L2 blocks (blockType 1) with trackType 3, 4 or 5
                        // are skipped before any observation is written.
                        if (m_verRINEX < 2.11f
                            && sat.satCode == 'G'
                            && dat.meas[i].data[nn].blockType == 1
                            && (dat.meas[i].data[nn].trackType == 3
                            || dat.meas[i].data[nn].trackType == 4
                            || dat.meas[i].data[nn].trackType == 5)) continue;
                        CobsType o = new CobsType();
                        // Per-block flag bits for phase, range, Doppler, lost lock and phase lock;
                        // phase is written only when the phase-lock bit is set too.
                        bool havePh = (block.flags & 1) > 0;
                        bool havePr = (block.flags & 2) > 0;
                        bool haveDoppler = (block.flags & 4) > 0;
                        bool lostLock = (block.flags & 8) > 0;
                        bool phaseLock = (block.flags & 32) > 0;

                        // set band (obsTypeT)
                        obsSigTypeT sigType = obsSigTypeT.def;
                        // Reset for each block; each stored observation sets it again from the
                        // slip tracker of its constellation.
                        ushort LLI = 0;
                        switch (block.blockType) {
                            case 0: // L1
                                sigType = obsSigTypeT.L1;
                                if (sat.satCode == 'R') sigType = obsSigTypeT.L1glo;

                                if (havePr) {
                                    // obsTypeFactory builds the key from svType, observation kind,
                                    // blockType and trackType, and version2 is set on every key
                                    // built here before it is looked up.
                                    o = CobsType.obsTypeFactory(
                                        dat.meas[i].header.svType, obsTypeV3.C,
                                        block.blockType, block.trackType);
                                    o.version2 = true;
                                    if (sat.obsList.ContainsKey(o.ToString())) {
                                        // compute LLI flags for cycle slips not caused by intentional loss of lock
                                        if (sat.satCode == 'R') {
                                            // The per-constellation tracker indexed by satNum
                                            // turns the block's cycleSlipCount and lost-lock bit
                                            // into the LLI for this observation type.
                                            LLI = m_gloSlip[sat.satNum].lossOfLockV2(o, block.cycleSlipCount, lostLock);
                                        } else if (sat.satCode == 'G') {
                                            LLI = m_gpsSlip[sat.satNum].lossOfLockV2(o, block.cycleSlipCount, lostLock);
                                        } else if (sat.satCode == 'S') {
                                            LLI = m_geoSlip[sat.satNum].lossOfLockV2(o, block.cycleSlipCount, lostLock);
                                        } else if (sat.satCode == 'E') {
                                            LLI = m_galSlip[sat.satNum].lossOfLockV2(o, block.cycleSlipCount, lostLock);
                                        } else if (sat.satCode == 'C') {
                                            LLI = m_bdsSlip[sat.satNum].lossOfLockV2(o, block.cycleSlipCount, lostLock);
                                        } else if (sat.satCode == 'J') {
                                            LLI = m_qzssSlip[sat.satNum].lossOfLockV2(o, block.cycleSlipCount, lostLock);
                                        }
                                        sat.obsList[o.ToString()].obsPresent = true;
                                        sat.obsList[o.ToString()].LLI = LLI;
                                        // block.snr is divided by 10 before mapping, so 455
                                        // becomes 45.5.
                                        sat.obsList[o.ToString()].sigStrength = m_sigMap[sigType].mapSNR(block.snr/10.0);
                                        sat.obsList[o.ToString()].type = o;
                                        sat.obsList[o.ToString()].observation = block.range;
                                        if (m_continuousClock) {
                                            sat.obsList[o.ToString()].observation -=
                                                millisecondMeters * m_clockRolloverCount;
                                        }
                                    }
                                } // havePr

                                // phase/doppler/slip
                                if (havePh && phaseLock) {
                                    o = CobsType.obsTypeFactory(dat.meas[i].header.svType, obsTypeV3.L,
                                            block.blockType, block.trackType); o.version2 = true;
                                    // L1 phase, Doppler and S are not written for tracking type P,
                                    // while the L1 code observation above is.
                                    if (sat.obsList.ContainsKey(o.ToString())
                                            && track != trackTypeT.P) {
                                        // compute LLI flags for cycle slips not caused by intentional loss of lock
                                        if (sat.satCode == 'R') {
                                            LLI = m_gloSlip[sat.satNum].lossOfLockV2(o, block.cycleSlipCount, lostLock);
                                        } else if (sat.satCode == 'G') {
                                            LLI = m_gpsSlip[sat.satNum].lossOfLockV2(o, block.cycleSlipCount, lostLock);
                                        } else if (sat.satCode == 'S') {
                                            LLI = m_geoSlip[sat.satNum].lossOfLockV2(o, block.cycleSlipCount, lostLock);
                                        } else if (sat.satCode == 'E') {
                                            LLI = m_galSlip[sat.satNum].lossOfLockV2(o, block.cycleSlipCount, lostLock);
                                        } else if (sat.satCode == 'C') {
                                            LLI = m_bdsSlip[sat.satNum].lossOfLockV2(o, block.cycleSlipCount, lostLock);
                                        } else if (sat.satCode == 'J') {
                                            LLI = m_qzssSlip[sat.satNum].lossOfLockV2(o, block.cycleSlipCount, lostLock);
                                        }
                                        sat.obsList[o.ToString()].obsPresent = true;
                                        sat.obsList[o.ToString()].LLI = LLI;
                                        sat.obsList[o.ToString()].sigStrength = m_sigMap[sigType].mapSNR(block.snr/10.0);
                                        sat.obsList[o.ToString()].type = o;
                                        // L1 phase is negated after removing phaseBias; the L2 and
                                        // L5 cases below negate block.phase with no bias removed.
                                        sat.obsList[o.ToString()].observation = -(block.phase - block.phaseBias);
                                        if (m_rolloverProcessing) {
                                            // GLONASS uses a per-satellite cycle count,
                                            // millisecondCyclesGloL1 plus svChannel times
                                            // millisecondDeltaFGloL1, GPS uses
                                            // millisecondCyclesGpsL1, and other systems get no
                                            // phase correction.
                                            if (sat.satCode == 'R') {
                                                sat.obsList[o.ToString()].observation -=
                                                    (millisecondCyclesGloL1
                                                        + dat.meas[i].header.svChannel * millisecondDeltaFGloL1)
                                                        * m_clockRolloverCountPhase;
                                            } else if (sat.satCode == 'G') {
                                                sat.obsList[o.ToString()].observation -=
                                                    millisecondCyclesGpsL1 * m_clockRolloverCountPhase;
                                            }
                                        }
                                    }
                                }

                                // doppler
                                if (haveDoppler) {
                                    o = CobsType.obsTypeFactory(dat.meas[i].header.svType, obsTypeV3.D,
                                            block.blockType, block.trackType); o.version2 = true;
                                    if (sat.obsList.ContainsKey(o.ToString())
                                            && track != trackTypeT.P) {
                                        // compute LLI flags for cycle slips not caused by intentional loss of lock
                                        if (sat.satCode == 'R') {
                                            LLI = m_gloSlip[sat.satNum].lossOfLockV2(o, block.cycleSlipCount, lostLock);
                                        } else if (sat.satCode == 'G') {
                                            LLI = m_gpsSlip[sat.satNum].lossOfLockV2(o, block.cycleSlipCount, lostLock);
                                        } else if (sat.satCode == 'S') {
                                            LLI = m_geoSlip[sat.satNum].lossOfLockV2(o, block.cycleSlipCount, lostLock);
                                        } else if (sat.satCode == 'E') {
                                            LLI = m_galSlip[sat.satNum].lossOfLockV2(o, block.cycleSlipCount, lostLock);
                                        } else if (sat.satCode == 'C') {
                                            LLI = m_bdsSlip[sat.satNum].lossOfLockV2(o, block.cycleSlipCount, lostLock);
                                        } else if (sat.satCode == 'J') {
                                            LLI = m_qzssSlip[sat.satNum].lossOfLockV2(o, block.cycleSlipCount, lostLock);
                                        }
                                        sat.obsList[o.ToString()].obsPresent = true;
                                        sat.obsList[o.ToString()].LLI = LLI;
                                        sat.obsList[o.ToString()].sigStrength = m_sigMap[sigType].mapSNR(block.snr/10.0);
                                        sat.obsList[o.ToString()].type = o;
                                        sat.obsList[o.ToString()].observation = block.doppler;
                                    }
                                } // phase not needed for doppler

                                // L1 snc
                                if (!(haveDoppler || havePh || havePr)) continue;
                                // A block with none of the three observations leaves its S slot
                                // unset; the continue above moves straight to the next block,
                                // which here has the same effect as break.
                                o = CobsType.obsTypeFactory(dat.meas[i].header.svType, obsTypeV3.S,
                                        block.blockType, block.trackType);
                                o.version2 = true;
                                if (m_logSNR && sat.obsList.ContainsKey(o.ToString())
                                        && track != trackTypeT.P) {
                                    sat.obsList[o.ToString()].obsPresent = true;
                                    sat.obsList[o.ToString()].LLI = 0;
                                    sat.obsList[o.ToString()].sigStrength = 0;
                                    sat.obsList[o.ToString()].type = o;
                                    // Stores snr/10 itself, so 455 gives 45.5, with blank LLI and
                                    // strength.
                                    sat.obsList[o.ToString()].observation = block.snr / 10.0;
                                } // L1 SNR

                                // done L1
                                break;

                            // L2 sends every non-GLONASS system to m_gpsSlip, unlike the L1 and L5
                            // cases, which choose a tracker per constellation.
                            case 1: // L2
                                sigType = obsSigTypeT.L2;
                                if (sat.satCode == 'R') sigType = obsSigTypeT.L2glo;

                                if (havePr) {
                                    o = CobsType.obsTypeFactory(
                                        dat.meas[i].header.svType, obsTypeV3.C,
                                        block.blockType, block.trackType);
                                    o.version2 = true;
                                    if (sat.obsList.ContainsKey(o.ToString())) {
                                        // compute LLI flags for cycle slips not caused by intentional loss of lock
                                        if (sat.satCode == 'R') {
                                            LLI = m_gloSlip[sat.satNum].lossOfLockV2(o, block.cycleSlipCount, lostLock);
                                        } else {
                                            LLI = m_gpsSlip[sat.satNum].lossOfLockV2(o, block.cycleSlipCount, lostLock);
                                        }
                                        sat.obsList[o.ToString()].obsPresent = true;
                                        sat.obsList[o.ToString()].LLI = LLI;
                                        sat.obsList[o.ToString()].sigStrength = m_sigMap[sigType].mapSNR(block.snr/10.0);
                                        sat.obsList[o.ToString()].type = o;
                                        sat.obsList[o.ToString()].observation = block.range;
                                        if (m_continuousClock) {
                                            sat.obsList[o.ToString()].observation -=
                                                millisecondMeters * m_clockRolloverCount;
                                        }
                                    }
                                } // havePr

                                // phase/doppler/slip
                                if (havePh && phaseLock) {
                                    o = CobsType.obsTypeFactory(dat.meas[i].header.svType, obsTypeV3.L,
                                            block.blockType, block.trackType);
                                    o.version2 = true;
                                    // Unlike L1, L2 phase, Doppler and S are also written for
                                    // tracking type P.
                                    if (sat.obsList.ContainsKey(o.ToString())) {
                                        // compute LLI flags for cycle slips not caused by intentional loss of lock
                                        if (sat.satCode == 'R') {
                                            LLI = m_gloSlip[sat.satNum].lossOfLockV2(o, block.cycleSlipCount, lostLock);
                                        } else {
                                            LLI = m_gpsSlip[sat.satNum].lossOfLockV2(o, block.cycleSlipCount, lostLock);
                                        }
                                        sat.obsList[o.ToString()].obsPresent = true;
                                        sat.obsList[o.ToString()].LLI = LLI;
                                        sat.obsList[o.ToString()].sigStrength = m_sigMap[sigType].mapSNR(block.snr/10.0);
                                        sat.obsList[o.ToString()].type = o;
                                        // No phaseBias is removed for L2 phase.
                                        sat.obsList[o.ToString()].observation = -block.phase;
                                        if (m_rolloverProcessing) {
                                            if (sat.satCode == 'R') {
                                                sat.obsList[o.ToString()].observation -=
                                                  (millisecondCyclesGloL2
                                                    + dat.meas[i].header.svChannel * millisecondDeltaFGloL2)
                                                        * m_clockRolloverCountPhase;
                                            } else if (sat.satCode == 'G') {
                                                sat.obsList[o.ToString()].observation -=
                                                    millisecondCyclesGpsL2 * m_clockRolloverCountPhase;
                                            }
                                        }
                                    }
                                }

                                // doppler
                                if (haveDoppler) {
                                    o = CobsType.obsTypeFactory(dat.meas[i].header.svType, obsTypeV3.D,
                                            block.blockType, block.trackType);
                                    o.version2 = true;
                                    if (sat.obsList.ContainsKey(o.ToString())) {
                                        // compute LLI flags for cycle slips not caused by intentional loss of lock
                                        if (sat.satCode == 'R') {
                                            LLI = m_gloSlip[sat.satNum].lossOfLockV2(o, block.cycleSlipCount, lostLock);
                                        } else {
                                            LLI = m_gpsSlip[sat.satNum].lossOfLockV2(o, block.cycleSlipCount, lostLock);
                                        }
                                        sat.obsList[o.ToString()].obsPresent = true;
                                        sat.obsList[o.ToString()].LLI = LLI;
                                        sat.obsList[o.ToString()].sigStrength = m_sigMap[sigType].mapSNR(block.snr/10.0);
                                        sat.obsList[o.ToString()].type = o;
                                        sat.obsList[o.ToString()].observation = block.doppler;
                                    }
                                } // phase not needed for doppler

                                // L2 snc
                                if (!(haveDoppler || havePh || havePr)) continue;
                                // Same rule as the L1 S slot: reached only when the block had
                                // code, phase or Doppler.
                                o = CobsType.obsTypeFactory(dat.meas[i].header.svType, obsTypeV3.S,
                                        block.blockType, block.trackType);
                                o.version2 = true;
                                if (m_logSNR && sat.obsList.ContainsKey(o.ToString())) {
                                    sat.obsList[o.ToString()].obsPresent = true;
                                    sat.obsList[o.ToString()].LLI = 0;
                                    sat.obsList[o.ToString()].sigStrength = 0;
                                    sat.obsList[o.ToString()].type = o;
                                    sat.obsList[o.ToString()].observation = block.snr / 10.0;
                                } // L2 SNR
                                // done L2
                                break;

                            // Blocks 2 to 5 share the L5 signal map and the same handling, so they
                            // differ only in the key obsTypeFactory builds.
                            case 2: // L5
                            case 3: // Galileo E5b, E5a+b and E6, counted and listed as bands 7, 8 and 6
                            case 4:
                            case 5:
                                sigType = obsSigTypeT.L5;
                                if (havePr) {
                                    o = CobsType.obsTypeFactory(
                                        dat.meas[i].header.svType, obsTypeV3.C,
                                        block.blockType, block.trackType);
                                    o.version2 = true;
                                    if (sat.obsList.ContainsKey(o.ToString())) {
                                        // compute LLI flags for cycle slips not caused by intentional loss of lock
                                        if (sat.satCode == 'R') {
                                            LLI = m_gloSlip[sat.satNum].lossOfLockV2(o, block.cycleSlipCount, lostLock);
                                        } else if (sat.satCode == 'G') {
                                            LLI = m_gpsSlip[sat.satNum].lossOfLockV2(o, block.cycleSlipCount, lostLock);
                                        } else if (sat.satCode == 'S') {
                                            LLI = m_geoSlip[sat.satNum].lossOfLockV2(o, block.cycleSlipCount, lostLock);
                                        } else if (sat.satCode == 'E') {
                                            LLI = m_galSlip[sat.satNum].lossOfLockV2(o, block.cycleSlipCount, lostLock);
                                        } else if (sat.satCode == 'C') {
                                            LLI = m_bdsSlip[sat.satNum].lossOfLockV2(o, block.cycleSlipCount, lostLock);
                                        } else if (sat.satCode == 'J') {
                                            LLI = m_qzssSlip[sat.satNum].lossOfLockV2(o, block.cycleSlipCount, lostLock);
                                        }
                                        sat.obsList[o.ToString()].obsPresent = true;
                                        sat.obsList[o.ToString()].LLI = LLI;
                                        sat.obsList[o.ToString()].sigStrength = m_sigMap[sigType].mapSNR(block.snr/10.0);
                                        sat.obsList[o.ToString()].type = o;
                                        sat.obsList[o.ToString()].observation = block.range;
                                        if (m_continuousClock) {
                                            sat.obsList[o.ToString()].observation -=
                                                millisecondMeters * m_clockRolloverCount;
                                        }
                                    }
                                } // havePr

                                // phase/doppler/slip
                                if (havePh && phaseLock) {
                                    o = CobsType.obsTypeFactory(dat.meas[i].header.svType, obsTypeV3.L,
                                            block.blockType, block.trackType);
                                    o.version2 = true;
                                    if (sat.obsList.ContainsKey(o.ToString())) {
                                        // compute LLI flags for cycle slips not caused by intentional loss of lock
                                        if (sat.satCode == 'R') {
                                            LLI = m_gloSlip[sat.satNum].lossOfLockV2(o, block.cycleSlipCount, lostLock);
                                        } else if (sat.satCode == 'G') {
                                            LLI = m_gpsSlip[sat.satNum].lossOfLockV2(o, block.cycleSlipCount, lostLock);
                                        } else if (sat.satCode == 'S') {
                                            LLI = m_geoSlip[sat.satNum].lossOfLockV2(o, block.cycleSlipCount, lostLock);
                                        } else if (sat.satCode == 'E') {
                                            LLI = m_galSlip[sat.satNum].lossOfLockV2(o, block.cycleSlipCount, lostLock);
                                        } else if (sat.satCode == 'C') {
                                            LLI = m_bdsSlip[sat.satNum].lossOfLockV2(o, block.cycleSlipCount, lostLock);
                                        } else if (sat.satCode == 'J') {
                                            LLI = m_qzssSlip[sat.satNum].lossOfLockV2(o, block.cycleSlipCount, lostLock);
                                        }
                                        sat.obsList[o.ToString()].obsPresent = true;
                                        sat.obsList[o.ToString()].LLI = LLI;
                                        sat.obsList[o.ToString()].sigStrength = m_sigMap[sigType].mapSNR(block.snr/10.0);
                                        sat.obsList[o.ToString()].type = o;
                                        sat.obsList[o.ToString()].observation = -block.phase;
                                        // Only blockType 2 gets a phase rollover correction, using
                                        // the GPS L5 cycle count whatever the constellation.
                                        if (m_rolloverProcessing && block.blockType == 2) {
                                            sat.obsList[o.ToString()].observation -=
                                                millisecondCyclesGpsL5 * m_clockRolloverCountPhase;
                                        }
                                    }
                                }

                                // doppler
                                if (haveDoppler) {
                                    o = CobsType.obsTypeFactory(dat.meas[i].header.svType, obsTypeV3.D,
                                            block.blockType, block.trackType); o.version2 = true;
                                    if (sat.obsList.ContainsKey(o.ToString())) {
                                        // compute LLI flags for cycle slips not caused by intentional loss of lock
                                        if (sat.satCode == 'R') {
                                            LLI = m_gloSlip[sat.satNum].lossOfLockV2(o, block.cycleSlipCount, lostLock);
                                        } else if (sat.satCode == 'G') {
                                            LLI = m_gpsSlip[sat.satNum].lossOfLockV2(o, block.cycleSlipCount, lostLock);
                                        } else if (sat.satCode == 'S') {
                                            LLI = m_geoSlip[sat.satNum].lossOfLockV2(o, block.cycleSlipCount, lostLock);
                                        } else if (sat.satCode == 'E') {
                                            LLI = m_galSlip[sat.satNum].lossOfLockV2(o, block.cycleSlipCount, lostLock);
                                        } else if (sat.satCode == 'C') {
                                            LLI = m_bdsSlip[sat.satNum].lossOfLockV2(o, block.cycleSlipCount, lostLock);
                                        } else if (sat.satCode == 'J') {
                                            LLI = m_qzssSlip[sat.satNum].lossOfLockV2(o, block.cycleSlipCount, lostLock);
                                        }
                                        sat.obsList[o.ToString()].obsPresent = true;
                                        sat.obsList[o.ToString()].LLI = LLI;
                                        sat.obsList[o.ToString()].sigStrength = m_sigMap[sigType].mapSNR(block.snr/10.0);
                                        sat.obsList[o.ToString()].type = o;
                                        sat.obsList[o.ToString()].observation = block.doppler;
                                    }
                                } // phase not needed for doppler

                                // L5 snc
                                if (haveDoppler || havePh || havePr) {
                                    o = CobsType.obsTypeFactory(dat.meas[i].header.svType, obsTypeV3.S,
                                            block.blockType, block.trackType); o.version2 = true;
                                    if (m_logSNR && sat.obsList.ContainsKey(o.ToString())) {
                                        sat.obsList[o.ToString()].obsPresent = true;
                                        sat.obsList[o.ToString()].LLI = 0;
                                        sat.obsList[o.ToString()].sigStrength = 0;
                                        sat.obsList[o.ToString()].type = o;
                                        sat.obsList[o.ToString()].observation = block.snr / 10.0;
                                    } // L5 SNR
                                }
                                // done L5
                                break;

                            // Unknown block types write nothing, and continue moves to the next
                            // block.
                            default: // unknown block type
                                continue;

                        } // switch (blockType)
                    } // for blocks
                    // The satellite is kept even when every block was skipped, so it may appear
                    // with no observations present.
                    m_satList.Add(sat);
                } // graded observations

            } // for number satellites

            // Replaces the provisional nSVs count with the number kept, so the loops over m_numSat
            // in ToString stay within m_satList.
            if (m_numSat != System.Convert.ToUInt16(m_satList.Count)) {
                m_numSat = System.Convert.ToUInt16(m_satList.Count);
            }
            return true;
        }

        /// <summary>
        /// Sorts m_satList in place by satellite code and number, then writes the epoch line,
        /// continuation satellite lines and observation lines in RINEX 2 columns, rewriting QZSS
        /// numbers along the way.
        /// </summary>
        public override string ToString() {
            System.IO.StringWriter sout = new System.IO.StringWriter(m_provider);
            brimeto.datetime.YMDHMS ymdhms = m_epochTime.getYMDHMS();

            // ymdhms and flag
            m_satList.Sort(CsatObsAtEpoch.CompareBySatCodeNum);
            // Flags 2 to 4 and the 9999 year marker leave the date blank; the 26 spaces match the
            // 3 + 4 × 3 + 11 characters of the date fields.
            if (ymdhms.year != 9999
                && !(m_epochFlag >= 2 && m_epochFlag <= 4)) {
                // Two-digit year, so 2023 prints as " 23".
                sout.Write("{0,3:D2}", (ymdhms.year % 100));
                sout.Write(" {0,2:D}", ymdhms.month);
                sout.Write(" {0,2:D}", ymdhms.day);
                sout.Write(" {0,2:D}", ymdhms.hour);
                sout.Write(" {0,2:D}", ymdhms.min);
                // Seconds take 11 columns with 7 decimals, so 30.5 prints as " 30.5000000".
                sout.Write("{0,11:F7}", ymdhms.sec);

            } else {
                sout.Write("                          ");
            }
            // 9999 marks an unset flag and prints as three blanks, the same width as two spaces
            // and a digit.
            if (m_epochFlag != 9999) {
                sout.Write("  {0,1:D}", m_epochFlag);
            } else {
                sout.Write("   ");
            }

            // normal record
            // satellite list
            if (m_epochFlag == 0 || m_epochFlag == 1
                    || m_epochFlag == 6) { // normal obs record
                // The count is the kept satellite count after loadData(CdatType27), not the count
                // in the record.
                if (m_numSat != 9999) {
                    sout.Write("{0,3:D}", m_numSat);
                } else {
                    sout.Write("   ");
                }

                // first satellite sv list to fill 12 SVs
                for (int c = 0; c < 12; c++) {
                    // The first line always carries 12 three-character slots, padded with blanks
                    // when fewer satellites exist.
                    if (c < m_satList.Count
                        && m_satList[c].satNum != 9999) {
                        // QZSS numbers above 192 are reduced by 192, so 193 becomes 1 and prints
                        // as J01; satNum is changed in place, and a repeat call does not reduce
                        // 193 to 202 again.
                        if (m_satList[c].satCode == 'J') {
                            // remove offset from given PRNs (193-202) to QZS PRNs (1-10)
                            m_satList[c].satNum = System.Convert.ToUInt16(
                                    m_satList[c].satNum > 192 ?
                                    m_satList[c].satNum - 192 :
                                    m_satList[c].satNum);
                        }
                        sout.Write("{0,1:G1}", m_satList[c].satCode);
                        // Only the last two digits print, so 120 would show as 20.
                        sout.Write("{0,2:D2}", m_satList[c].satNum % 100);
                    } else {
                        sout.Write("   ");
                    }
                }
                // The offset divided by 1000 is appended in 12 columns with 9 decimals only when
                // logging is on, an offset has been set and its magnitude exceeds 9e-10.
                if (m_logClockOffest
                    && m_rcvrClockOffset != 9999.0
                    && System.Math.Abs(m_rcvrClockOffset / 1000.0) > 9.0e-10) {
                    sout.Write("{0,12:F9}", m_rcvrClockOffset / 1000.0);
                }

                // additional satellite list lines with 32 character blank leader
                for (int c = 12; c < m_numSat && m_numSat < 116; c++) {
                    // Continuation lines start with 32 blanks, the 26-character date plus the
                    // 3-character flag and 3-character count, so 15 satellites give 12 on the
                    // first line and 3 on the next; at 116 or more no continuation line is
                    // written.
                    if (c % 12 == 0) {
                        sout.WriteLine();
                        sout.Write("                                ");
                    }
                    // Unlike the first line, a missing entry here writes nothing rather than
                    // blanks.
                    if (c < m_satList.Count
                        && m_satList[c].satNum != 9999) {
                        if (m_satList[c].satCode == 'J') {
                            // remove offset from given PRNs (193-202) to QZS PRNs (1-10)
                            m_satList[c].satNum = System.Convert.ToUInt16(
                                    m_satList[c].satNum > 192 ?
                                    m_satList[c].satNum - 192 :
                                    m_satList[c].satNum);
                        }
                        sout.Write("{0,1:G1}", m_satList[c].satCode);
                        sout.Write("{0,2:D2}", m_satList[c].satNum % 100);
                    }
                }
                sout.WriteLine();

                // satellite observation records
                for (int i = 0; i < m_numSat; i++) {
                    // The loop runs to m_numSat rather than m_satList.Count, which relies on the
                    // two matching as loadData leaves them.
                    int oo = 0;
                    // Slots follow obsList's enumeration order, five per line and 16 characters
                    // each: a 14-wide F3 value, then an LLI digit and a strength digit or blanks.
                    foreach (System.Collections.Generic.KeyValuePair<string, CobsSet> kvp in m_satList[i].obsList) {

                        // add line breaks if there are more observations
                        if (oo != 0 && oo % 5 == 0) {
                            sout.WriteLine();
                        }
                        if (kvp.Value.obsPresent) {
                            sout.Write("{0,14:F3}", kvp.Value.observation);
                            // An LLI of 0 or 9999 prints as a blank, so only set flags appear.
                            if (kvp.Value.LLI == 9999 || kvp.Value.LLI == 0) {
                                sout.Write(" ");
                            } else {
                                sout.Write("{0,1:D1}", kvp.Value.LLI);
                            }
                            // A strength of 0 or 9999 prints as a blank, which is why the S slots
                            // set it to 0.
                            if (kvp.Value.sigStrength == 9999 || kvp.Value.sigStrength == 0) {
                                sout.Write(" ");
                            } else {
                                sout.Write("{0,1:D1}", kvp.Value.sigStrength);
                            }
                        } else if (oo != m_satList[i].obsList.Count - 1 && (oo + 1) % 5 != 0) {
                            // An absent observation writes 16 blanks unless it is the last in the
                            // list or the fifth on its line, so no line ends in spaces; with seven
                            // slots, missing fifth and seventh slots write nothing.
                            sout.Write("                ");
                        }
                        oo++;
                    }
                    // Ends each satellite's last observation line.
                    sout.WriteLine();
                }

            } else if (m_epochFlag >= 2 && m_epochFlag <= 5) {
                // Event flags 2 to 5 write the count of header lines held in epochHeader, then
                // those lines, then call clear on it; any other flag stops after the epoch fields
                // with no line break.
                sout.WriteLine("{0,3:D}", epochHeader.count);
                if (epochHeader.count > 0) {
                    sout.Write(epochHeader.ToString());
                    epochHeader.clear();
                }
            }
            return sout.ToString();
        }

        /// <summary>
        /// True when any obsOrder entry starts with S; an empty list gives false, and an empty
        /// string entry throws IndexOutOfRangeException on obsType[0].
        /// </summary>
        protected override bool haveSNRobs() {
            // true if there is any signal strength observation
            foreach (string obsType in m_obsOrder) {
                if (obsType[0] == 'S') return true;
            }
            return false;
        }

        // properties
        public System.Collections.Generic.List<string> obsOrder { get { return m_obsOrder; } set { m_obsOrder = value; } }
        /// <summary>
        /// Setting sigMap replaces the map behind every mapSNR lookup in loadData, so the new map
        /// must hold each signal kind those lookups use.
        /// </summary>
        public System.Collections.Generic.Dictionary<obsSigTypeT, CsignalMap> sigMap { get { return m_sigMap; } set { m_sigMap = value; } }
    }
}
