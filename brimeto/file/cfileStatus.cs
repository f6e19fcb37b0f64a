/*
 * Collects what a receiver data file reveals while it is read, and holds it for later output: time
 * spans, occupations, receiver and antenna details, per-satellite observation counts, and
 * ionosphere and clock message lists. The reader calls updateTime for every dated record and
 * updateMeasTime for measurement epochs; updateOccupation then stamps the current occupation with
 * the measurement time that updateMeasTime stored, so the measurement time must be updated first
 * for each epoch. The occupation methods share m_currentOccupation and m_occupationList:
 * initialOccupationIsRoving and updateOccupation build the list, and finalOccupation and
 * checkSingleOccupationOnly read it after the file ends. Nested CsvStatus keeps the time span and
 * observation-type counts of one satellite.
 */
using System;
using System.Collections.Generic;

namespace brimeto.file {
  // class contains status information that may have been determined from reading the file.

  public class CfileStatus {
    #region Clear file status info

    /// <summary>
    /// Widens the file time span with one record time. A week is valid only from 1 to 2559; valid
    /// weeks below 768 get 1024 added before any use. Start and stop are set on the first valid
    /// call and only the stop moves later, so records out of order cannot shrink the span. With an
    /// invalid week only the time of week is kept, and the stop time of week is overwritten by each
    /// such call.
    /// </summary>
    public void updateTime(int gpsTimeOfWeek, int gpsWeek) {
      if (gpsWeek > 0 && gpsWeek < 2560) {
        // For example, week 200 becomes 1224, while weeks 768 to 2559 are kept as they are.
        if (gpsWeek < 768) // was 1024, changed due to new firmware in NetRS fixing the week issue.
        {
          gpsWeek += 1024; // add 1024 to any week that is less than 768, old receivers use this for year 2019-2038
        }
        // The start week is set once. If a time of week was already stored by an invalid-week call
        // and it lies more than half a week (302400 s) after the new one, the week has rolled over
        // since then: a stored 604000 with a new time 100 in week 2100 gives start week 2099.
        if (m_startWeek == int.MaxValue) {
          if (m_startTimeOfWeek == int.MaxValue) {
            m_startTimeOfWeek = gpsTimeOfWeek;
            m_startWeek = gpsWeek;
          } else if (m_startTimeOfWeek - gpsTimeOfWeek > 604800/2) {
            m_startWeek = gpsWeek - 1;
          } else {
            m_startWeek = gpsWeek;
          }
        }
        // A stop time of week of -1 means no stop has been stored yet, so the first valid record
        // becomes the stop before the comparison below.
        if (m_stopTimeOfWeek == -1) {
          m_stopWeek = gpsWeek;
          m_stopTimeOfWeek = gpsTimeOfWeek;
        }

        // Times are compared as total seconds, week times 604800 plus time of week, held in double
        // so the product cannot overflow an int; week 2100 at 10 s is 1270080010 s and is later
        // than week 2099 at 604790 s.
        if (((long)gpsTimeOfWeek + gpsWeek*604800.0) > ((long)m_stopTimeOfWeek + m_stopWeek*604800.0)) {
          m_stopWeek = gpsWeek;
          m_stopTimeOfWeek = gpsTimeOfWeek;
        }
      } else {
        // Without a valid week, only the first time of week becomes the start and each call
        // becomes the stop, whatever its order.
        if (m_startTimeOfWeek == int.MaxValue) {
          m_startTimeOfWeek = gpsTimeOfWeek;
        }
        m_stopTimeOfWeek = gpsTimeOfWeek;
      }

      // keep current date/week
      if (m_currentWeek != -1 && gpsWeek != -1) {
        // Once a current week is known, the current time only moves forward in total seconds. An
        // out-of-range week other than -1 still takes part in this comparison, since only -1 is
        // tested here.
        if (((long)gpsTimeOfWeek + gpsWeek*604800.0) > ((long)m_currentTimeOfWeek + m_currentWeek*604800.0)) {
          m_currentWeek = gpsWeek;
          m_currentTimeOfWeek = gpsTimeOfWeek;
        }
      } else {
        // Before any week is known, a week of -1 leaves the current week unset while the time of
        // week is still taken.
        if (gpsWeek != -1) {
          m_currentWeek = gpsWeek;
        }
        m_currentTimeOfWeek = gpsTimeOfWeek;
      }
    }
    /// <summary>
    /// Returns the week number for a new time of week given the previous time and week, judging
    /// rollover from the size of the jump. A jump back of more than half a week means the new time
    /// is in the next week; a jump forward of more than half a week means it is in the previous
    /// week. Smaller changes keep the week.
    /// </summary>
    public int processWeek(int curTimeOfWeek, int curWeek, int newTimeOfWeek) {
      int newWeek = curWeek;
      // The same valid week range as updateTime; any week outside it returns -1. No 1024
      // correction is applied here.
      if (curWeek > 0 && curWeek < 2560) {
        // For example, current 604790 and new 5 differ by 604785, more than 302400, so week 2100
        // becomes 2101; current 5 and new 604790 make week 2100 become 2099.
        if (curTimeOfWeek - newTimeOfWeek > 604800/2.0)
        {
          newWeek = newWeek + 1; // rollover to new week
        } else if (newTimeOfWeek - curTimeOfWeek > 604800.0/2) { // went back by more than 1/2 week
          newWeek = newWeek-1; // rollback to old week
        }
      } else {
        // -1 is the same marker for an unknown week that the week fields use.
        newWeek = -1;
      }
      return newWeek;
    }
    /// <summary>
    /// Tracks the span of measurement epochs in the meas fields in the same way updateTime tracks
    /// all records, with the same week range and 1024 correction. The current measurement time is
    /// taken unconditionally on every call, not only when later, because updateOccupation stamps
    /// occupations with it.
    /// </summary>
    public void updateMeasTime(int measTimeOfWeek, int measWeek) {
      if (measWeek > 0 && measWeek < 2560) {
        if (measWeek < 768) // was 1024, changed due to new firmware in NetRS fixing the week issue.
        {
          measWeek += 1024; // add 1024 to any week that is less than 768, old receivers use this for year 2019-2038
        }
        // First valid epoch sets the start; a start time of week stored earlier without a week is
        // dated back one week if it is more than half a week after the new time.
        if (measStartWeek == int.MaxValue) {
          if (measStartTimeOfWeek == int.MaxValue) {
            measStartTimeOfWeek = measTimeOfWeek;
            measStartWeek = measWeek;
          } else if ((measStartTimeOfWeek != int.MaxValue) && (measStartTimeOfWeek - measTimeOfWeek > 604800/2)) {
            measStartWeek = measWeek - 1;
          } else {
            measStartWeek = measWeek;
          }
        }
        // -1 marks that no stop epoch is stored yet, so the first valid epoch seeds it.
        if (measStopTimeOfWeek == -1) {
          measStopWeek = measWeek;
          measStopTimeOfWeek = measTimeOfWeek;
        }

        // The stop moves only to an epoch later in total seconds (week times 604800 plus time of
        // week).
        if (((long)measTimeOfWeek + measWeek*604800.0) > ((long)measStopTimeOfWeek + measStopWeek*604800.0)) {
          measStopWeek = measWeek;
          measStopTimeOfWeek = measTimeOfWeek;
        }
      } else {
        // Without a valid week only time of week is kept: the first becomes the start and each
        // call replaces the stop.
        if (measStartTimeOfWeek == int.MaxValue) {
          measStartTimeOfWeek = measTimeOfWeek;
        }
        measStopTimeOfWeek = measTimeOfWeek;
      }
      // The current time of week follows the latest call even if it goes backwards.
      measCurrentTimeOfWeek = measTimeOfWeek;
      // The current week only changes for a valid week, already corrected by 1024 above, so an
      // invalid week leaves the previous week in place.
      if (measWeek > 0 && measWeek < 2560) {
        measCurrentWeek = measWeek;
      }
    }

    /// <summary>
    /// Makes the occupation sequence begin with a roving occupation. With a list, an empty roving
    /// entry is inserted in front unless the first entry is already roving. With no list and a
    /// valid static current occupation, an empty roving entry and then the current occupation are
    /// added and a fresh current occupation is started. Otherwise the current occupation is just
    /// marked roving.
    /// </summary>
    public void initialOccupationIsRoving() {
      // Only the first entry is checked; later entries are left alone.
      if (m_occupationList.Count > 0) {
        if (m_occupationList[0].motionState != motionStateT.motionRoving) {
          Coccupation occ = new Coccupation();
          occ.motionState = motionStateT.motionRoving;
          m_occupationList.Insert(0, occ);
        }
      } else if (m_currentOccupation.valid) {
        // A valid current occupation that is already roving, or has another motion state, is left
        // unchanged.
        if (m_currentOccupation.motionState == motionStateT.motionStatic) {
          Coccupation occ = new Coccupation();
          occ.motionState = motionStateT.motionRoving;
          m_occupationList.Add(occ);
          m_occupationList.Add(m_currentOccupation);
          m_currentOccupation = new Coccupation();
        }
      } else {
        // No valid current occupation yet: marking it roving lets the next updateOccupation with
        // roving continue it instead of closing it.
        m_currentOccupation.motionState = motionStateT.motionRoving;
      }
    }

    /// <summary>
    /// Called with the motion state of each epoch. When the state changes on a valid current
    /// occupation, that occupation is moved to the list and a new one is started; in all cases the
    /// current one then gets the new state and is stretched to the current measurement time.
    /// </summary>
    public void updateOccupation(motionStateT motion) {
      // A matching motion state or an invalid current occupation skips the list handling, so
      // repeated epochs of the same state only extend the current occupation.
      if (m_currentOccupation.valid && (m_currentOccupation.motionState != motion)) {

        if (m_currentOccupation.valid && (m_currentOccupation.motionState != motion)) {
          if (m_occupationList.Count > 0) {
            // The comparison uses Equals of Coccupation against the last list entry, so an
            // occupation matching the last entry is kept as the current one instead of being added
            // twice.
            if (!m_occupationList[m_occupationList.Count - 1].Equals(m_currentOccupation)) // compare if we just added one, see issue with a roving - static - roving
            {
              m_occupationList.Add(m_currentOccupation);
              m_currentOccupation = new Coccupation();
            }
          } else {
            m_occupationList.Add(m_currentOccupation);
            m_currentOccupation = new Coccupation();
          }
        }
      }
      // The motion state is set after any hand-over, so a newly started occupation takes the new
      // state.
      m_currentOccupation.motionState = motion;
      // Uses measCurrentTimeOfWeek and measCurrentWeek, which updateMeasTime must have set for
      // this epoch.
      m_currentOccupation.updateTime(measCurrentTimeOfWeek, measCurrentWeek);
    }

    /// <summary>
    /// Closes the occupation list after the file is read and copies station details from the first
    /// static occupation. Nothing happens when the list is empty, so a file whose occupations never
    /// reached the list leaves the station fields as they were.
    /// </summary>
    public void finalOccupation() {
      if (m_occupationList.Count > 0) {
        // add in any current occupation
        if (m_currentOccupation.valid) {
          // A valid current occupation still open at the end of the file is appended so it counts
          // in the search below.
          m_occupationList.Add(m_currentOccupation);
          m_currentOccupation = new Coccupation();
        }

        // look for static occupation
        foreach (Coccupation occup in m_occupationList) {
          // Only the first static occupation is used; the loop stops there, so later static sites
          // do not overwrite the station name, ID, antenna height, height code and coordinates.
          if (occup.motionState == motionStateT.motionStatic) {
            m_stnName = occup.markerName;
            m_stnID = occup.markerNumber;
            m_antHeight = occup.antennaHt;
            m_heightCode = occup.antennaHtCode;
            m_stnX = occup.approxX;
            m_stnY = occup.approxY;
            m_stnZ = occup.approxZ;
            break;
          }
        }
      }
    }

    // look for file with a single static site at the end of the file
    public void checkSingleOccupationOnly() {
      // Works only on lists of one or two entries, and clears the list when the measurement span
      // lies inside the occupation times so the file is treated as one site. Longer lists are left
      // alone.
      if (m_occupationList.Count > 0 && m_occupationList.Count < 3) {
        brimeto.datetime.CdateTime measStartTime;
        if (m_occupationList[0].motionState == motionStateT.motionStatic) {
          // Measurement start is turned into a date only when week and time of week are in range
          // (week 1 to 2559, time 0 to 604799); otherwise invalidTime of CdateTime is compared.
          if (measStartWeek > 0 && measStartWeek < 2560 && measStartTimeOfWeek >= 0 && measStartTimeOfWeek < 604800) {
            brimeto.datetime.GPSTime gpsStart;
            gpsStart.gpsWeek = measStartWeek;
            gpsStart.secondsOfWeek = measStartTimeOfWeek;
            measStartTime = new brimeto.datetime.CdateTime(gpsStart);
          } else {
            measStartTime = brimeto.datetime.CdateTime.invalidTime;
          }
        } else {
          return; // a leading roving occupation is no single static site
        }

        // Static then roving: the start must be at or after the static occupation start and the
        // stop at or before the roving occupation stop.
        if (m_occupationList.Count > 1 && m_occupationList[1].motionState == motionStateT.motionRoving) {
          brimeto.datetime.CdateTime measStopTime;
          if (measStopWeek > 0 && measStopWeek < 2560 && measStopTimeOfWeek >= 0 && measStopTimeOfWeek < 604800) {
            brimeto.datetime.GPSTime gpsStop;
            gpsStop.gpsWeek = measStopWeek;
            gpsStop.secondsOfWeek = measStopTimeOfWeek;
            measStopTime = new brimeto.datetime.CdateTime(gpsStop);
          } else {
            measStopTime = brimeto.datetime.CdateTime.invalidTime;
          }

          // Comparisons use the operators of CdateTime against timeStart and timeStop of the
          // occupations.
          if (measStartTime >= m_occupationList[0].timeStart && measStopTime <= m_occupationList[1].timeStop) {
            m_occupationList.Clear();
          }
        } else {
          // A single static entry, or two static entries, is checked against the start of the
          // first entry only.
          if (measStartTime >= m_occupationList[0].timeStart) {
            m_occupationList.Clear();
          }
        }
      }
    }
    #endregion

    #region class CfileStatus.CsvStatus 
    /// <summary>
    /// Per-satellite summary, kept in svSummary under a string key: the span of record times of
    /// that satellite and a count per observation type seen in its measurement records.
    /// </summary>
    public class CsvStatus {
      public int id;
      public svTypeT type;

      /// <summary>
      /// Start fields use int.MaxValue and stop fields -1 as markers for nothing seen yet, tested
      /// in updateTime.
      /// </summary>
      public int startTime = int.MaxValue;
      public int startWeek = int.MaxValue;
      public int stopTime = -1;
      public int stopWeek = -1;

      /// <summary>
      /// Counts per observation type; a type is added with count 1 the first time it is seen.
      /// </summary>
      public Dictionary<brimeto.rinex.CobsType, ulong> obsCount = new Dictionary<brimeto.rinex.CobsType, ulong>();

      /// <summary>
      /// Widens this satellite's time span with the same week range (1 to 2559) and 1024 correction
      /// as the file-level updateTime.
      /// </summary>
      public void updateTime(int gpsTimeOfWeek, int gpsWeek) {
        if (gpsWeek > 0 && gpsWeek < 2560) {
          if (gpsWeek < 768) // original number 1024 until February 2019, see above
          {
            gpsWeek += 1024; // add 1024 to any week that is less than 768, old receivers use this for year 2019-2038
          }
          // The start is set on the first valid call; a start time stored earlier without a week
          // is dated one week back when it lies more than half a week after the new time.
          if (startWeek == int.MaxValue) {
            if (startTime == int.MaxValue) {
              startTime = gpsTimeOfWeek;
              startWeek = gpsWeek;
            } else if (startTime - gpsTimeOfWeek > 604800/2) {
              startWeek = gpsWeek - 1;
            }
          }
          // -1 marks no stop yet, so the first valid call seeds the stop before the comparison.
          if (stopWeek == -1) {
            stopTime = gpsTimeOfWeek;
            stopWeek = gpsWeek;
          }

          // Compared in total seconds (week times 604800 plus time of week) in double, so only a
          // later record moves the stop.
          if (((long)gpsTimeOfWeek + gpsWeek*604800.0) > ((long)stopTime + stopWeek*604800.0)) {
            stopWeek = gpsWeek;
            stopTime = gpsTimeOfWeek;
          }
        } else {
          // Invalid week: the first time of week becomes the start and every call replaces the
          // stop time, leaving the weeks as they are.
          if (startTime == int.MaxValue) {
            startTime = gpsTimeOfWeek;
          }
          stopTime = gpsTimeOfWeek;
        }
      }

      /// <summary>
      /// Counts the observation types one measurement block of a type 27 record provides. Each flag
      /// bit that is set adds one to the count of the matching code, phase, Doppler or signal type,
      /// built by CobsType.obsTypeFactory from satellite type, block type and track type. Types
      /// that come back invalid are not counted.
      /// </summary>
      public void updateObsCount(byte svType, CdatType27.measBlockT meas) {
        // Flag bits: 1 phase, 2 code, 4 Doppler, 32 half-cycle phase. For example flags 35
        // (32+2+1) count code, phase and signal, but no Doppler.
        bool haveL = (meas.flags & 1) > 0;
        bool haveC = (meas.flags & 2) > 0;
        bool haveD = (meas.flags & 4) > 0;
        bool havePhaseHalfCyc = (meas.flags & 32) > 0;

        brimeto.rinex.CobsType cObs = new brimeto.rinex.CobsType();
        // Satellite type 4 with block 5 and track 31 always counts its phase, as if the half-cycle
        // bit were set.
        if (svType == 4 && (meas.blockType == 5 && meas.trackType == 31)) {// Galileo
          havePhaseHalfCyc = true;
        }

        // cObs is replaced for each type, so every count uses the key built just before it.
        if (haveC) {
          cObs = brimeto.rinex.CobsType.obsTypeFactory(svType, brimeto.rinex.obsTypeV3.C, meas.blockType, meas.trackType);
          if (cObs.IsValid()) {
            if (obsCount.ContainsKey(cObs)) {
              obsCount[cObs]++;
            } else {
              obsCount[cObs] = 1;
            }
          }
        }
        // Phase is counted only with both the phase bit and the half-cycle bit set.
        if (haveL && havePhaseHalfCyc) {
          cObs = brimeto.rinex.CobsType.obsTypeFactory(svType, brimeto.rinex.obsTypeV3.L, meas.blockType, meas.trackType);
          if (cObs.IsValid()) {
            if (obsCount.ContainsKey(cObs)) {
              obsCount[cObs]++;
            } else {
              obsCount[cObs] = 1;
            }
          }
        }
        if (haveD) {
          cObs = brimeto.rinex.CobsType.obsTypeFactory(svType, brimeto.rinex.obsTypeV3.D, meas.blockType, meas.trackType);
          if (cObs.IsValid()) {
            if (obsCount.ContainsKey(cObs)) {
              obsCount[cObs]++;
            } else {
              obsCount[cObs] = 1;
            }
          }
        }
        // A signal type is counted once whenever any of code, phase or Doppler is present,
        // including a phase that was not counted above.
        if ((haveC || haveL || haveD)) {
          cObs = brimeto.rinex.CobsType.obsTypeFactory(svType, brimeto.rinex.obsTypeV3.S, meas.blockType, meas.trackType);
          if (cObs.IsValid()) {
            if (obsCount.ContainsKey(cObs)) {
              obsCount[cObs]++;
            } else {
              obsCount[cObs] = 1;
            }
          }
        }
      }

      /// <summary>
      /// Counts observation types from one type 17 measurement, using fixed L1 and L2 types instead
      /// of the factory.
      /// </summary>
      public void updateObsCount(CdatType17.measT meas) {
        // flags1 bits: 1 and 16 for the first two, 32 and 64 for the code flags, named as the
        // variables show.
        bool haveL1 = (meas.flags1 & 1) > 0;
        bool haveL2 = (meas.flags1 & 16) > 0;
        bool haveC = (meas.flags1 & 32) > 0;
        bool haveCA = (meas.flags1 & 64) > 0;
        // codelessL2 is true when neither bit 2 nor bit 4 of flags2 is set; it picks attribute X
        // for the L2 types below, else D.
        bool codelessL2 = (meas.flags2 & 6) == 0;
        bool ptype = (meas.flags2 & 16) > 0;

        brimeto.rinex.CobsType cObs;
        // With C/A, code, Doppler and signal on L1 with attribute C are counted together.
        if (haveCA) {
          cObs = new brimeto.rinex.CobsType(brimeto.rinex.obsTypeV3.C, brimeto.rinex.obsBandV3.L1, brimeto.rinex.obsAttributeV3.C);
          if (obsCount.ContainsKey(cObs)) {
            obsCount[cObs]++;
          } else {
            obsCount[cObs] = 1;
          }
          cObs = new brimeto.rinex.CobsType(brimeto.rinex.obsTypeV3.D, brimeto.rinex.obsBandV3.L1, brimeto.rinex.obsAttributeV3.C);
          if (obsCount.ContainsKey(cObs)) {
            obsCount[cObs]++;
          } else {
            obsCount[cObs] = 1;
          }
          cObs = new brimeto.rinex.CobsType(brimeto.rinex.obsTypeV3.S, brimeto.rinex.obsBandV3.L1, brimeto.rinex.obsAttributeV3.C);
          if (obsCount.ContainsKey(cObs)) {
            obsCount[cObs]++;
          } else {
            obsCount[cObs] = 1;
          }
        }

        if (haveL2 && !ptype) {
          cObs = new brimeto.rinex.CobsType(brimeto.rinex.obsTypeV3.L, brimeto.rinex.obsBandV3.L1, brimeto.rinex.obsAttributeV3.C);
          if (obsCount.ContainsKey(cObs)) {
            obsCount[cObs]++;
          } else {
            obsCount[cObs] = 1;
          }
        }

        // L2 code and signal are counted only when haveL1 and haveC are both set.
        if (haveL1 && haveC) {
          if (codelessL2) {
            cObs = new brimeto.rinex.CobsType(brimeto.rinex.obsTypeV3.C, brimeto.rinex.obsBandV3.L2, brimeto.rinex.obsAttributeV3.X);
          } else {
            cObs = new brimeto.rinex.CobsType(brimeto.rinex.obsTypeV3.C, brimeto.rinex.obsBandV3.L2, brimeto.rinex.obsAttributeV3.D);
          }
          if (obsCount.ContainsKey(cObs)) {
            obsCount[cObs]++;
          } else {
            obsCount[cObs] = 1;
          }

          if (codelessL2) {
            cObs = new brimeto.rinex.CobsType(brimeto.rinex.obsTypeV3.S, brimeto.rinex.obsBandV3.L2, brimeto.rinex.obsAttributeV3.X);
          } else {
            cObs = new brimeto.rinex.CobsType(brimeto.rinex.obsTypeV3.S, brimeto.rinex.obsBandV3.L2, brimeto.rinex.obsAttributeV3.D);
          }
          if (obsCount.ContainsKey(cObs)) {
            obsCount[cObs]++;
          } else {
            obsCount[cObs] = 1;
          }

          // With ptype set, L2 phase is not counted though L2 code and signal are.
          if (!ptype) {
            if (codelessL2) {
              cObs = new brimeto.rinex.CobsType(brimeto.rinex.obsTypeV3.L, brimeto.rinex.obsBandV3.L2, brimeto.rinex.obsAttributeV3.X);
            } else {
              cObs = new brimeto.rinex.CobsType(brimeto.rinex.obsTypeV3.L, brimeto.rinex.obsBandV3.L2, brimeto.rinex.obsAttributeV3.D);
            }
            if (obsCount.ContainsKey(cObs)) {
              obsCount[cObs]++;
            } else {
              obsCount[cObs] = 1;
            }
          }
        }
      }

      /// <summary>
      /// Maps a block type and track type to a band and attribute and returns a CobsType of the
      /// given observation type. Track types not listed for a block give attribute none; an unknown
      /// block gives band X and attribute none.
      /// </summary>
      internal static brimeto.rinex.CobsType obsTypeFactory(byte svType, brimeto.rinex.obsTypeV3 obsType, byte blockType, byte trackType) {
        brimeto.rinex.obsBandV3 obsBand = brimeto.rinex.obsBandV3.X;
        brimeto.rinex.obsAttributeV3 attr = brimeto.rinex.obsAttributeV3.none;

        // Attribute starts as none, so blocks without their own track switch (6, 7 and 8) and
        // unlisted tracks of block 9 keep none.
        switch (blockType) {
          case 0: // block L1 - GPS, GLONASS and Galileo
            obsBand = brimeto.rinex.obsBandV3.L1;
            // For example block 0 with track 0 gives L1 with attribute C, or X when satellite type
            // is 3; block 0 with track 99 gives L1 with none.
            switch (trackType) {
              case 0: // Legacy C/A track
                if (svType == 3) {
                  attr = brimeto.rinex.obsAttributeV3.X; // GLONASS
                } else {
                  attr = brimeto.rinex.obsAttributeV3.C;
                }
                break;
              case 1:
                attr = brimeto.rinex.obsAttributeV3.P;
                break;
              case 9:
                attr = brimeto.rinex.obsAttributeV3.Y; // no indication that encrypted on this freq, wo ddo on L2, this is a Q2 track?
                break;
              case 10:
                attr = brimeto.rinex.obsAttributeV3.M; // dion't know if this encripted or not
                break;
              case 19:
                attr = brimeto.rinex.obsAttributeV3.W; // dion't know if this encripted or not
                break;
              case 21:
                attr = brimeto.rinex.obsAttributeV3.C;
                break;
              case 22:
                attr = brimeto.rinex.obsAttributeV3.B; // galileo B
                break;
              case 42:
                attr = brimeto.rinex.obsAttributeV3.E; // GLONASS CDMA not encrypted
                break;
              default:
                attr = brimeto.rinex.obsAttributeV3.none;
                break;
            }
            break;

          case 1: // Block 2 - GPS, QZSS, GLONASS 
            obsBand = brimeto.rinex.obsBandV3.L2;
            switch (trackType) {
              case 0:
                attr = brimeto.rinex.obsAttributeV3.C;
                break;
              case 1:
                attr = brimeto.rinex.obsAttributeV3.P;
                break;
              case 2:
                attr = brimeto.rinex.obsAttributeV3.D;
                break;
              case 3:
                attr = brimeto.rinex.obsAttributeV3.S;
                break;
              case 4:
                attr = brimeto.rinex.obsAttributeV3.L;
                break;
              case 5:
                attr = brimeto.rinex.obsAttributeV3.X;
                break;
              case 9:
                attr = brimeto.rinex.obsAttributeV3.Y;
                break;
              case 10:
                attr = brimeto.rinex.obsAttributeV3.M;
                break;
              case 18:
                attr = brimeto.rinex.obsAttributeV3.W;
                break;
              default:
                attr = brimeto.rinex.obsAttributeV3.none;
                break;
            }
            break;

          case 2: // block L5 GPS, QZSS, IRNSS
            obsBand = brimeto.rinex.obsBandV3.L5;
            switch (trackType) {
              case 6:
                attr = brimeto.rinex.obsAttributeV3.I;
                break;
              case 7:
                attr = brimeto.rinex.obsAttributeV3.Q;
                break;
              case 8:
                attr = brimeto.rinex.obsAttributeV3.X;
                break;
              case 11: // IRNSS
                attr = brimeto.rinex.obsAttributeV3.X;
                break;
              case 12:
                attr = brimeto.rinex.obsAttributeV3.Q;
                break;
              case 13:
                attr = brimeto.rinex.obsAttributeV3.I;
                break;
              default:
                attr = brimeto.rinex.obsAttributeV3.none;
                break;
            }
            break;
          case 3: // Galileo E5b
            obsBand = brimeto.rinex.obsBandV3.E5b;
            switch (trackType) {
              case 11:
                attr = brimeto.rinex.obsAttributeV3.X;
                break;
              case 12:
                attr = brimeto.rinex.obsAttributeV3.Q;
                break;
              case 13:
                attr = brimeto.rinex.obsAttributeV3.I;
                break;
              default:
                attr = brimeto.rinex.obsAttributeV3.none;
                break;
            }
            break;
          case 4: // galileo E5ab
            obsBand = brimeto.rinex.obsBandV3.E5ab;
            switch (trackType) {
              case 14:
                attr = brimeto.rinex.obsAttributeV3.X;
                break;
              case 15:
                attr = brimeto.rinex.obsAttributeV3.Q;
                break;
              case 16:
                attr = brimeto.rinex.obsAttributeV3.I;
                break;
              default:
                attr = brimeto.rinex.obsAttributeV3.none;
                break;
            }
            break;
          case 5: // Galileo E6 = L6
            obsBand = brimeto.rinex.obsBandV3.E6;
            switch (trackType) {
              case 31: // QZSS L6 (C6S/L6S), counted with phase even without the half-cycle flag
                attr = brimeto.rinex.obsAttributeV3.S;
                break;
              case 36: // galileo
                attr = brimeto.rinex.obsAttributeV3.X;
                break;
              case 37: // galileo
                attr = brimeto.rinex.obsAttributeV3.C;
                break;
              case 38: // galileo
                attr = brimeto.rinex.obsAttributeV3.B;
                break;
              default:
                attr = brimeto.rinex.obsAttributeV3.none;
                break;
            }
            break;
          // Blocks 6, 7 and 8 set only the band and leave attribute none.
          case 6: // IRNSS
            obsBand = brimeto.rinex.obsBandV3.L1;
            break;
          case 7: // beidou B3 => E6
            obsBand = brimeto.rinex.obsBandV3.B3;
            break;
          case 8: // beidou B1 => E2
            obsBand = brimeto.rinex.obsBandV3.E1;
            break;
          case 9: // beidou CDMA 3B (or 3) Q, I, or X only track type not dependant
            obsBand = brimeto.rinex.obsBandV3.G3;
            // Tracks 32, 33 and 34 give X, Q and I; any other track keeps the initial none.
            switch (trackType) {
              case 32:
                attr = brimeto.rinex.obsAttributeV3.X;
                break;
              case 33:
                attr = brimeto.rinex.obsAttributeV3.Q;
                break;
              case 34:
                attr = brimeto.rinex.obsAttributeV3.I;
                break;
            }

            break;
          // Band and attribute are set again here, matching their starting values.
          default:
            obsBand = brimeto.rinex.obsBandV3.X;
            attr = brimeto.rinex.obsAttributeV3.none;
            break;
        }
        // The CobsType is built from the three values whether or not the band or attribute was
        // recognized.
        return new brimeto.rinex.CobsType(obsType, obsBand, attr);
      }
    }
    #endregion

    #region Clear file status

    #region Clear file status private members
    /// <summary>
    /// File-span time fields, driven by updateTime. int.MaxValue for start and -1 for stop and
    /// current mean not seen yet; the methods test these exact values.
    /// </summary>
    private int m_startTimeOfWeek = int.MaxValue; // start of measurements in file
    private int m_startWeek = int.MaxValue;
    private int m_stopTimeOfWeek = -1; // end of measurements in file
    private int m_stopWeek = -1;
    private int m_currentTimeOfWeek = -1; // the current measurement 
    private int m_currentWeek = -1;     // the current GPS Week

    /// <summary>
    /// Measurement-span fields, driven by updateMeasTime; same markers as above. The current values
    /// are what updateOccupation stamps on occupations.
    /// </summary>
    private int m_measStartTimeOfWeek = int.MaxValue; // start of measurements in file
    private int m_measStartWeek = int.MaxValue;
    private int m_measStopTimeOfWeek = -1; // end of measurements in file
    private int m_measStopWeek = -1;
    private int m_measCurrentTimeOfWeek = -1; // the current measurement 
    private int m_measCurrentWeek = -1;     // the current GPS Week
    
    private int m_rcvrType;
    /// <summary>
    /// Placeholder text stays until the reader sets real receiver and antenna values.
    /// </summary>
    private string m_rcvrSerialnumber = "##########";
    private string m_rcvrVersion = "x.xx";
    private string m_antSerialnumber = "##########";
    private string m_antType = "";
    private double m_antHeight;
    private char m_heightCode = 'V';
    private string m_stnID = "";
    private string m_stnName = "";
    private double m_stnX;
    private double m_stnY;
    private double m_stnZ;
    /// <summary>
    /// Occupation being built; updateOccupation moves it into m_occupationList when the motion
    /// state changes and then starts a new one.
    /// </summary>
    private Coccupation m_currentOccupation = new Coccupation();
    private int m_glnRefWeek = -1; // the number of weeks from 1996 til the reference time in the start of a GLONASS day
    private int m_glnRefTime = -1; // the reference time in the start of a GLONASS day
    private double m_glnTauC;
    /// <summary>
    /// Closed occupations in file order; initialOccupationIsRoving can put a roving entry in front,
    /// and finalOccupation appends the last open occupation.
    /// </summary>
    private List<Coccupation> m_occupationList = new List<Coccupation>();
    private Dictionary<byte, int> m_glnFreqNumber = new Dictionary<byte, int>(); // frequency number from type 89 record, number of records for a given frequency number (-7, -6, ..., 5, 6)

    /// <summary>
    /// Keyed by byte, with an int value per key.
    /// </summary>
    private Dictionary<byte, int> m_recordSummary = new Dictionary<byte, int>();
    /// <summary>
    /// Per-satellite summaries keyed by a string.
    /// </summary>
    private Dictionary<string, CsvStatus> m_svSummary = new Dictionary<string, CsvStatus>();

    // clock and ion
    private List<CeopMSG> m_eopMsgList = new List<CeopMSG>();
    /// <summary>
    /// Ionosphere and time-offset messages are kept in separate lists per system and per source, as
    /// the suffixes of the names show, so the same kind of message from different records is not
    /// mixed.
    /// </summary>
    private List<CgpsIonMSG> m_gpsIonMsgList15 = new List<CgpsIonMSG>();
    private List<CgpsIonMSG> m_gpsIonMsgList32_11 = new List<CgpsIonMSG>();
    private List<CgalIonMSG> m_galIonMsgList = new List<CgalIonMSG>();
    private List<CbeidouIonMSG> m_beidouIonKMsgList32_6 = new List<CbeidouIonMSG>();
    private List<CbeidouIonMSG> m_beidouIonKMsgList32_13 = new List<CbeidouIonMSG>();
    private List<CbeidouIonMSG> m_beidouIonBMsgList32_9 = new List<CbeidouIonMSG>();
    private List<CqzssIonMSG> m_qzssIonMsgList32_5 = new List<CqzssIonMSG>();
    private List<CqzssIonMSG> m_qzssIonMsgList32_12 = new List<CqzssIonMSG>();
    private List<CirnssIonMSG> m_irnssIonMsgList = new List<CirnssIonMSG>();
    private List<CgpsStoMSG> m_gpsStoMsgList15 = new List<CgpsStoMSG>();
    private List<CgpsStoMSG> m_gpsStoMsgList32_11 = new List<CgpsStoMSG>();
    private List<CgalStoMSG> m_galStoMsgList = new List<CgalStoMSG>();
    private List<CgloStoMSG> m_gloStoMsgList = new List<CgloStoMSG>();
    private List<CbeidouStoMSG> m_beidouStoKMsgList32_6 = new List<CbeidouStoMSG>();
    private List<CbeidouStoMSG> m_beidouStoKMsgList32_13 = new List<CbeidouStoMSG>();
    private List<CbeidouStoMSG> m_beidouStoBMsgList32_9 = new List<CbeidouStoMSG>();
    private List<CqzssStoMSG> m_qzssStoMsgList32_5 = new List<CqzssStoMSG>();
    private List<CqzssStoMSG> m_qzssStoMsgList32_12 = new List<CqzssStoMSG>();
    private List<CirnssStoMSG> m_irnssStoMsgList = new List<CirnssStoMSG>();

    /// <summary>
    /// Scalar ionosphere, UTC and leap-second parameters; all start at zero until set through their
    /// properties.
    /// </summary>
    private double m_ai0;
    private double m_ai1;
    private double m_ai2;
    private double m_alpha0;
    private double m_alpha1;
    private double m_alpha2;
    private double m_alpha3;
    private double m_beta0;
    private double m_beta1;
    private double m_beta2;
    private double m_beta3;
    private double m_a0;
    private double m_a1;
    private double m_gala0;
    private double m_gala1;
    private int m_t0UTC;
    private int m_weekUTC;
    private int m_tot;
    private int m_wnot;
    private ushort m_gal_sf;
    private ushort m_wnlsf;
    private ushort m_dn;
    private short m_deltaTlsf;
    private double m_a0g;
    private double m_a1g;
    private uint m_t0g;
    private ushort m_wn0g;
    private int m_deltaTLeapSeconds;
    private int m_deltaTLeapSecondsF;
    private int m_weeknsubLSF;
    private int m_daysn;
    private double m_ionoReportTime;
    private double m_qzssAlpha0;
    private double m_qzssAlpha1;
    private double m_qzssAlpha2;
    private double m_qzssAlpha3;
    private double m_qzssBeta0;
    private double m_qzssBeta1;
    private double m_qzssBeta2;
    private double m_qzssBeta3;
    private double m_qzssA1;
    private double m_qzssA0;
    private int m_qzssTot;
    private int m_qzssWN_t;
    private double m_irnssAlpha0;
    private double m_irnssAlpha1;
    private double m_irnssAlpha2;
    private double m_irnssAlpha3;
    private double m_irnssBeta0;
    private double m_irnssBeta1;
    private double m_irnssBeta2;
    private double m_irnssBeta3;
    private double m_irnssA1;
    private double m_irnssA0;
    private uint m_irnssTot;
    private int m_irnssWN_t;
    private double m_bdAlpha0;
    private double m_bdAlpha1;
    private double m_bdAlpha2;
    private double m_bdAlpha3;
    private double m_bdBeta0;
    private double m_bdBeta1;
    private double m_bdBeta2;
    private double m_bdBeta3;
    private double m_bdA1;
    private double m_bdA0;
    private int m_bdWN_t;
    private int m_bdTot;
    private int m_bdSysData_tx_svPRN;
    private int m_bdSysData_tx_wn;
    private uint m_bdSysData_tx_tow;

    // observables
    private double m_measInterval;

    // satellite info
    private bool m_haveGPS = false;
    private bool m_haveGLONASS = false;
    private bool m_haveGALILEO = false;
    private bool m_haveGeo = false;
    private bool m_haveGalileo = false;
    private bool m_haveQZSS = false;
    private bool m_haveIRNSS = false;
    private bool m_haveCOMPASS = false;
    private bool m_haveIonoUTC = false;

    // sensors
    private bool m_haveMetData = false;
    private bool m_haveTiltData = false;
    private bool m_haveGeoRawData = false;
    #endregion

    #region Clear file status Properties

    /// <summary>
    /// Setters write the fields directly, so a caller can bypass the sentinels and rules of the
    /// update methods.
    /// </summary>
    public int startTimeOfWeek { get { return m_startTimeOfWeek; } set { m_startTimeOfWeek = value; } }
    public int startWeek { get { return m_startWeek; } set { m_startWeek = value; } }
    public int stopTimeOfWeek { get { return m_stopTimeOfWeek; } set { m_stopTimeOfWeek = value; } }
    public int stopWeek { get { return m_stopWeek; } set { m_stopWeek = value; } }
    public int currentTimeOfWeek { get { return m_currentTimeOfWeek; } set { m_currentTimeOfWeek = value; } }
    public int currentWeek { get { return m_currentWeek; } set { m_currentWeek = value; } }

    public int measStartTimeOfWeek { get { return m_measStartTimeOfWeek; } set { m_measStartTimeOfWeek = value; } }
    public int measStartWeek { get { return m_measStartWeek; } set { m_measStartWeek = value; } }
    public int measStopTimeOfWeek { get { return m_measStopTimeOfWeek; } set { m_measStopTimeOfWeek = value; } }
    public int measStopWeek { get { return m_measStopWeek; } set { m_measStopWeek = value; } }
    public int measCurrentTimeOfWeek { get { return m_measCurrentTimeOfWeek; } set { m_measCurrentTimeOfWeek = value; } }
    public int measCurrentWeek { get { return m_measCurrentWeek; } set { m_measCurrentWeek = value; } }

    public double measInterval { get { return m_measInterval; } set { m_measInterval = value; } }

    public bool haveGPS { get { return m_haveGPS; } set { m_haveGPS = value; } }
    public bool haveGLONASS { get { return m_haveGLONASS; } set { m_haveGLONASS = value; } }
    public bool haveGALILEO { get { return m_haveGALILEO; } set { m_haveGALILEO = value; } }
    public bool haveGeo { get { return m_haveGeo; } set { m_haveGeo = value; } }
    public bool haveGalileo { get { return m_haveGalileo; } set { m_haveGalileo = value; } }
    public bool haveQZSS { get { return m_haveQZSS; } set { m_haveQZSS = value; } }
    public bool haveIRNSS { get { return m_haveIRNSS; } set { m_haveIRNSS = value; } }
    public bool haveCOMPASS { get { return m_haveCOMPASS; } set { m_haveCOMPASS = value; } }
    public bool haveIonoUTC { get { return m_haveIonoUTC; } set { m_haveIonoUTC = value; } }
    public bool haveMetData { get { return m_haveMetData; } set { m_haveMetData = value; } }
    public bool haveTiltData { get { return m_haveTiltData; } set { m_haveTiltData = value; } }
    public bool haveGeoRawData { get { return m_haveGeoRawData; } set { m_haveGeoRawData = value; } }


    public string rcvrSerialnumber { get { return m_rcvrSerialnumber; } set { m_rcvrSerialnumber = value; } }
    public int rcvrType { get { return m_rcvrType; } set { m_rcvrType = value; } }
    public string rcvrVersion { get { return m_rcvrVersion; } set { m_rcvrVersion = value; } }
    public string antSerialnumber { get { return m_antSerialnumber; } set { m_antSerialnumber = value; } }
    public string antType { get { return m_antType; } set { m_antType = value; } }
    public double antHeight { get { return m_antHeight; } set { m_antHeight = value; } }
    public char heightCode { get { return m_heightCode; } set { m_heightCode = value; } }
    public string stnID { get { return m_stnID; } set { m_stnID = value; } }
    public string stnName { get { return m_stnName; } set { m_stnName = value; } }
    public double stnX { get { return m_stnX; } set { m_stnX = value; } }
    public double stnY { get { return m_stnY; } set { m_stnY = value; } }
    public double stnZ { get { return m_stnZ; } set { m_stnZ = value; } }
    public Coccupation currentOccupation { get { return m_currentOccupation; } set { m_currentOccupation = value; } }
    /// <summary>
    /// Getter only, but it returns the live list, so changes made by callers affect the occupation
    /// methods.
    /// </summary>
    public List<Coccupation> occupationList { get { return m_occupationList; } }
    /// <summary>
    /// These dictionaries can be replaced as a whole through their setters.
    /// </summary>
    public Dictionary<byte, int> recordSummary { get { return m_recordSummary; } set { m_recordSummary = value; } }
    public Dictionary<string, CfileStatus.CsvStatus> svSummary { get { return m_svSummary; } set { m_svSummary = value; } }
    public Dictionary<byte, int> glnFreqNumber { get { return m_glnFreqNumber; } set { m_glnFreqNumber = value; } }
    /// <summary>
    /// The message lists have getters only; callers add to the returned lists.
    /// </summary>
    public List<CgpsIonMSG> gpsIonMsgList15 {
      get {
        return m_gpsIonMsgList15;
      }
    }
    public List<CgpsIonMSG> gpsIonMsgList32_11 {
      get {
        return m_gpsIonMsgList32_11;
      }
    }
    public List<CgalIonMSG> galIonMsgList {
      get {
        return m_galIonMsgList;
      }
    }
    public List<CbeidouIonMSG> beidouIonKMsgList32_6 {
      get {
        return m_beidouIonKMsgList32_6;
      }
    }
    public List<CbeidouIonMSG> beidouIonKMsgList32_13 {
      get {
        return m_beidouIonKMsgList32_13;
      }
    }
    public List<CbeidouIonMSG> beidouIonBMsgList32_9 {
      get {
        return m_beidouIonBMsgList32_9;
      }
    }
    public List<CqzssIonMSG> qzssIonMsgList32_12 {
      get {
        return m_qzssIonMsgList32_12;
      }
    }
    public List<CqzssIonMSG> qzssIonMsgList32_5 {
      get {
        return m_qzssIonMsgList32_5;
      }
    }
    public List<CirnssIonMSG> irnssIonMsgList {
      get {
        return m_irnssIonMsgList;
      }
    }
    public List<CeopMSG> eopMsgList {
      get {
        return m_eopMsgList;
      }
    }
    public List<CgpsStoMSG> gpsStoMsgList15 {
      get {
        return m_gpsStoMsgList15;
      }
    }
    public List<CgpsStoMSG> gpsStoMsgList32_11 {
      get {
        return m_gpsStoMsgList32_11;
      }
    }
    public List<CgalStoMSG> galStoMsgList {
      get {
        return m_galStoMsgList;
      }
    }
    public List<CgloStoMSG> gloStoMsgList {
      get {
        return m_gloStoMsgList;
      }
    }
    public List<CbeidouStoMSG> beidouStoKMsgList32_6 {
      get {
        return m_beidouStoKMsgList32_6;
      }
    }
    public List<CbeidouStoMSG> beidouStoKMsgList32_13 {
      get {
        return m_beidouStoKMsgList32_13;
      }
    }
    public List<CbeidouStoMSG> beidouStoBMsgList32_9 {
      get {
        return m_beidouStoBMsgList32_9;
      }
    }
    public List<CqzssStoMSG> qzssStoMsgList32_5 {
      get {
        return m_qzssStoMsgList32_5;
      }
    }
    public List<CqzssStoMSG> qzssStoMsgList32_12 {
      get {
        return m_qzssStoMsgList32_12;
      }
    }
    public List<CirnssStoMSG> irnssStoMsgList {
      get {
        return m_irnssStoMsgList;
      }
    }

    public int glnRefWeek { get { return m_glnRefWeek; } set { m_glnRefWeek = value; } }
    public int glnRefTime { get { return m_glnRefTime; } set { m_glnRefTime = value; } }
    public double glnTauC { get { return m_glnTauC; } set { m_glnTauC = value; } }
    public double ai0 { get { return m_ai0; } set { m_ai0 = value; } }
    public double ai1 { get { return m_ai1; } set { m_ai1 = value; } }
    public double ai2 { get { return m_ai2; } set { m_ai2 = value; } }
    public double alpha0 { get { return m_alpha0; } set { m_alpha0 = value; } }
    public double alpha1 { get { return m_alpha1; } set { m_alpha1 = value; } }
    public double alpha2 { get { return m_alpha2; } set { m_alpha2 = value; } }
    public double alpha3 { get { return m_alpha3; } set { m_alpha3 = value; } }
    public double beta0 { get { return m_beta0; } set { m_beta0 = value; } }
    public double beta1 { get { return m_beta1; } set { m_beta1 = value; } }
    public double beta2 { get { return m_beta2; } set { m_beta2 = value; } }
    public double beta3 { get { return m_beta3; } set { m_beta3 = value; } }
    public double a0 { get { return m_a0; } set { m_a0 = value; } }
    public double a1 { get { return m_a1; } set { m_a1 = value; } }
    public double gala0 { get { return m_gala0; } set { m_gala0 = value; } }
    public double gala1 { get { return m_gala1; } set { m_gala1 = value; } }
    public int t0UTC { get { return m_t0UTC; } set { m_t0UTC = value; } }
    public int weekUTC { get { return m_weekUTC; } set { m_weekUTC = value; } }
    public int tot { get { return m_tot; } set { m_tot = value; } }
    public int wnot { get { return m_wnot; } set { m_wnot = value; } }
    public ushort gal_sf { get { return m_gal_sf; } set { m_gal_sf = value; } }
    public ushort wnlsf { get { return m_wnlsf; } set { m_wnlsf = value; } }
    public ushort dn { get { return m_dn; } set { m_dn = value; } }
    public short deltaTlsf { get { return m_deltaTlsf; } set { m_deltaTlsf = value; } }
    public double a0g { get { return m_a0g; } set { m_a0g = value; } }
    public double a1g { get { return m_a1g; } set { m_a1g = value; } }
    public uint t0g { get { return m_t0g; } set { m_t0g = value; } }
    public ushort wn0g { get { return m_wn0g; } set { m_wn0g = value; } }
    public int deltaTLeapSeconds { get { return m_deltaTLeapSeconds; } set { m_deltaTLeapSeconds = value; } }
    public int deltaTLeapSecondsF { get { return m_deltaTLeapSecondsF; } set { m_deltaTLeapSecondsF = value; } }
    public int weeknsubLSF { get { return m_weeknsubLSF; } set { m_weeknsubLSF = value; } }
    public int daysn { get { return m_daysn; } set { m_daysn = value; } }
    public double ionoReportTime { get { return m_ionoReportTime; } set { m_ionoReportTime = value; } }
    public double qzssAlpha0 { get { return m_qzssAlpha0; } set { m_qzssAlpha0 = value; } }
    public double qzssAlpha1 { get { return m_qzssAlpha1; } set { m_qzssAlpha1 = value; } }
    public double qzssAlpha2 { get { return m_qzssAlpha2; } set { m_qzssAlpha2 = value; } }
    public double qzssAlpha3 { get { return m_qzssAlpha3; } set { m_qzssAlpha3 = value; } }
    public double qzssBeta0 { get { return m_qzssBeta0; } set { m_qzssBeta0 = value; } }
    public double qzssBeta1 { get { return m_qzssBeta1; } set { m_qzssBeta1 = value; } }
    public double qzssBeta2 { get { return m_qzssBeta2; } set { m_qzssBeta2 = value; } }
    public double qzssBeta3 { get { return m_qzssBeta3; } set { m_qzssBeta3 = value; } }
    public double qzssA1 { get { return m_qzssA1; } set { m_qzssA1 = value; } }
    public double qzssA0 { get { return m_qzssA0; } set { m_qzssA0 = value; } }
    public int qzssTot { get { return m_qzssTot; } set { m_qzssTot = value; } }
    public int qzssWN_t { get { return m_qzssWN_t; } set { m_qzssWN_t = value; } }
    public double irnssAlpha0 { get { return m_irnssAlpha0; } set { m_irnssAlpha0 = value; } }
    public double irnssAlpha1 { get { return m_irnssAlpha1; } set { m_irnssAlpha1 = value; } }
    public double irnssAlpha2 { get { return m_irnssAlpha2; } set { m_irnssAlpha2 = value; } }
    public double irnssAlpha3 { get { return m_irnssAlpha3; } set { m_irnssAlpha3 = value; } }
    public double irnssBeta0 { get { return m_irnssBeta0; } set { m_irnssBeta0 = value; } }
    public double irnssBeta1 { get { return m_irnssBeta1; } set { m_irnssBeta1 = value; } }
    public double irnssBeta2 { get { return m_irnssBeta2; } set { m_irnssBeta2 = value; } }
    public double irnssBeta3 { get { return m_irnssBeta3; } set { m_irnssBeta3 = value; } }
    public double irnssA1 { get { return m_irnssA1; } set { m_irnssA1 = value; } }
    public double irnssA0 { get { return m_irnssA0; } set { m_irnssA0 = value; } }
    public uint irnssTot { get { return m_irnssTot; } set { m_irnssTot = value; } }
    public int irnssWN_t { get { return m_irnssWN_t; } set { m_irnssWN_t = value; } }
    public double bdAlpha0 { get { return m_bdAlpha0; } set { m_bdAlpha0 = value; } }
    public double bdAlpha1 { get { return m_bdAlpha1; } set { m_bdAlpha1 = value; } }
    public double bdAlpha2 { get { return m_bdAlpha2; } set { m_bdAlpha2 = value; } }
    public double bdAlpha3 { get { return m_bdAlpha3; } set { m_bdAlpha3 = value; } }
    public double bdBeta0 { get { return m_bdBeta0; } set { m_bdBeta0 = value; } }
    public double bdBeta1 { get { return m_bdBeta1; } set { m_bdBeta1 = value; } }
    public double bdBeta2 { get { return m_bdBeta2; } set { m_bdBeta2 = value; } }
    public double bdBeta3 { get { return m_bdBeta3; } set { m_bdBeta3 = value; } }
    public double bdA1 { get { return m_bdA1; } set { m_bdA1 = value; } }
    public double bdA0 { get { return m_bdA0; } set { m_bdA0 = value; } }
    public int bdTot { get { return m_bdTot; } set { m_bdTot = value; } }
    public int bdWn_t { get { return m_bdWN_t; } set { m_bdWN_t = value; } }
    public int bdSysData_tx_svPRN { get { return m_bdSysData_tx_svPRN; } set { m_bdSysData_tx_svPRN = value; } }
    public int bdSysData_tx_wn { get { return m_bdSysData_tx_wn; } set { m_bdSysData_tx_wn = value; } }
    public uint bdSysData_tx_tow { get { return m_bdSysData_tx_tow; } set { m_bdSysData_tx_tow = value; } }

    /// <summary>
    /// These flags and the station string are backed by fields declared after the properties; all
    /// flags start false.
    /// </summary>
    public bool GPS_have_CNAV_extended { get { return m_GPS_have_CNAV_extended; } set { m_GPS_have_CNAV_extended = value; } }
    public bool GPS_have_SYS_extended { get { return m_GPS_have_SYS_extended; } set { m_GPS_have_SYS_extended = value; } }
    public bool QZSS_have_SYS_extended { get { return m_QZSS_have_SYS_extended; } set { m_QZSS_have_SYS_extended = value; } }
    public bool Beidou_kModel_have_new { get { return m_beidou_Kmodel_have_new; } set { m_beidou_Kmodel_have_new = value; } }
    public string IGS_station { get { return m_IGS_station; } set { m_IGS_station = value; } }

    /// <summary>
    /// Backing fields start at zero.
    /// </summary>
    public uint loggingDuration { get { return m_loggingDuration; } set { m_loggingDuration = value; } }
    public uint measureInterval { get { return m_measureInterval; } set { m_measureInterval = value; } }
    public uint first_measureTime { get { return m_first_measureTime; } set { m_first_measureTime = value; } }
    /// <summary>
    /// Empty until a station name is set.
    /// </summary>
    private string m_IGS_station = "";

    private bool m_GPS_have_CNAV_extended = false;
    private bool m_GPS_have_SYS_extended = false;
    private bool m_QZSS_have_SYS_extended = false;
    private bool m_beidou_Kmodel_have_new = false;

    private uint m_loggingDuration = 0;
    private uint m_first_measureTime = 0;
    private uint m_measureInterval = 0;


    #endregion Clear file status Properties
  }
  #endregion Clear file status
}
