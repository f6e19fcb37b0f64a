// CobsEpoch: common base of the RINEX observation epoch writers CobsEpochV2 and CobsEpochV3. It
// holds the epoch state shared by both (time, flag, satellite list, receiver clock bookkeeping,
// cycle slip trackers) and builds the special event epochs for occupation changes (flags 2 and 3)
// and external events (flag 5). The classes the epoch holds follow it in this file: CsatObsAtEpoch
// (one satellite), CobsSet (one observation), CsignalMap (RINEX 2 signal strength digit) and
// CcycleSlip (per satellite loss of lock tracking).
using System;
using System.Collections.Generic;
using System.Globalization;
using brimeto.file;
using brimeto.datetime;
using brimeto.gnss;

namespace brimeto.rinex
{
    public abstract class CobsEpoch
    {
        // Distance and carrier cycles per millisecond of receiver clock, used to take whole
        // millisecond clock steps out of code and phase.
        protected const double millisecondMeters = Cgps.WGSc / 1000.0;
        protected const double millisecondCyclesGpsL1 = Cgps.gpsF1 / 1000.0;
        protected const double millisecondCyclesGpsL2 = Cgps.gpsF2 / 1000.0;
        protected const double millisecondCyclesGpsL5 = Cgps.gpsF5 / 1000.0;
        protected const double millisecondCyclesGloL1 = Cglonass.f01 / 1000.0;
        protected const double millisecondCyclesGloL2 = Cglonass.f02 / 1000.0;
        protected const double millisecondDeltaFGloL1 = Cglonass.df01 / 1000.0;
        protected const double millisecondDeltaFGloL2 = Cglonass.df02 / 1000.0;

        // Slip trackers are indexed by satellite number, which comes from a byte.
        private const int maxSatNum = 256;

        protected static NumberFormatInfo m_provider = new NumberFormatInfo();

        // configuration, set by the constructors
        protected float m_verRINEX;
        protected bool m_stripGPS;
        protected bool m_stripGlonass;
        protected bool m_stripGalileo;
        protected bool m_stripBeidou;
        protected bool m_stripQZSS;
        protected bool m_stripIRNSS;
        protected bool m_continuousClock;
        protected bool m_logClockOffest;
        protected bool m_logOnlyRAIMpassData;
        protected bool m_rolloverProcessing = false;
        protected bool m_logSNR = false;
        protected List<Coccupation> m_occupationList;

        // epoch state, reset by initializeData
        protected List<CsatObsAtEpoch> m_satList = new List<CsatObsAtEpoch>();
        protected ushort m_epochFlag = 9999;
        protected ushort m_numSat = 9999;
        protected CdateTime m_epochTime = CdateTime.invalidTime;
        // receiver clock offset in milliseconds, 9999.0 until the first epoch gives one
        protected double m_rcvrClockOffset = 9999.0;
        // whole milliseconds the receiver clock has stepped since the start of the file
        protected int m_clockRolloverCount = 0;
        protected int m_clockRolloverCountPhase = 0;
        protected CcycleSlip[] m_gpsSlip;
        protected CcycleSlip[] m_gloSlip;
        protected CcycleSlip[] m_geoSlip;
        protected CcycleSlip[] m_galSlip;
        protected CcycleSlip[] m_bdsSlip;
        protected CcycleSlip[] m_qzssSlip;
        // special records written after an event epoch line
        protected CrinexHeader m_epochHeader = new CrinexHeader();
        // 0: the event epoch goes before this epoch's observations, 1: after them, 9999: none
        protected int m_epochHeaderSequence = 9999;
        // index into m_occupationList of the occupation in effect, -1 before the first one
        protected int m_currentOccupation = -1;
        protected bool m_occupationWalkStarted = false;
        // event port and mark ID, kept for the next event epoch
        protected byte m_eventPort = 0;
        protected ushort m_eventMarkID = 0;
        protected bool m_haveEventMark = false;

        protected CobsEpoch()
            : this(false, false, false, new List<Coccupation>(), false, false, false, false, false, false)
        {
        }

        protected CobsEpoch(bool stripGPS, bool continuousClock, bool logClockOffset, bool logOnlyRAIMpassData,
            bool stripGlonass, bool stripGalileo, bool stripBeidou, bool stripQZSS, bool stripIRNSS)
            : this(stripGPS, continuousClock, logClockOffset, new List<Coccupation>(), logOnlyRAIMpassData,
                stripGlonass, stripGalileo, stripBeidou, stripQZSS, stripIRNSS)
        {
        }

        /// <summary>
        /// The occupation list is kept, not copied, so clearing it later (suppressed kinematic
        /// records, single occupation files) also switches the occupation events off.
        /// </summary>
        protected CobsEpoch(bool stripGPS, bool continuousClock, bool logClockOffset, List<Coccupation> occupationList,
            bool logOnlyRAIMpassData, bool stripGlonass, bool stripGalileo, bool stripBeidou, bool stripQZSS, bool stripIRNSS)
        {
            m_stripGPS = stripGPS;
            m_continuousClock = continuousClock;
            m_logClockOffest = logClockOffset;
            m_occupationList = occupationList;
            m_logOnlyRAIMpassData = logOnlyRAIMpassData;
            m_stripGlonass = stripGlonass;
            m_stripGalileo = stripGalileo;
            m_stripBeidou = stripBeidou;
            m_stripQZSS = stripQZSS;
            m_stripIRNSS = stripIRNSS;
            // Derived overrides reset their own tables here. Their field initializers have already
            // run, and the order lists passed to them are assigned only after this call.
            initializeData();
        }

        /// <summary>
        /// Resets the epoch state for a new file. The configuration is left as it is.
        /// </summary>
        public virtual void initializeData()
        {
            m_satList.Clear();
            m_epochFlag = 9999;
            m_numSat = 9999;
            m_epochTime = CdateTime.invalidTime;
            m_rcvrClockOffset = 9999.0;
            m_clockRolloverCount = 0;
            m_clockRolloverCountPhase = 0;
            m_gpsSlip = newSlipTrackers();
            m_gloSlip = newSlipTrackers();
            m_geoSlip = newSlipTrackers();
            m_galSlip = newSlipTrackers();
            m_bdsSlip = newSlipTrackers();
            m_qzssSlip = newSlipTrackers();
            m_epochHeader.clear();
            m_epochHeaderSequence = 9999;
            m_currentOccupation = -1;
            m_occupationWalkStarted = false;
            m_eventPort = 0;
            m_eventMarkID = 0;
            m_haveEventMark = false;
        }

        public abstract bool loadData(CdatType17 dat);

        public abstract bool loadData(CdatType27 dat);

        protected abstract bool haveSNRobs();

        /// <summary>
        /// Whole milliseconds the receiver clock stepped between two epochs, from the two clock
        /// offsets in milliseconds. Normal drift rounds to 0; a clock jump of -1 ms gives -1.
        /// </summary>
        protected static int receiverTimeStepMilliseconds(double newOffsetMs, double previousOffsetMs)
        {
            return (int)Math.Round(newOffsetMs - previousOffsetMs);
        }

        /// <summary>
        /// Follows the occupation list with the time of each observation epoch. Returns true only on
        /// the epoch where a new occupation starts; epochFlag and epochHeader then hold the event
        /// (2 start moving antenna, 3 new site occupation with the site's records), and
        /// epochHeaderSequence tells whether the event goes before (0) or after (1) this epoch's
        /// observations. A static occupation already in effect at the first epoch is the one the
        /// file header describes, so it is not reported; a roving one is.
        /// </summary>
        public bool walkOccupations(CdateTime t)
        {
            bool firstEpoch = !m_occupationWalkStarted;
            m_occupationWalkStarted = true;

            // latest occupation started by t; a missing start time counts as the start of the
            // file, which is the case for the roving entry put in front of the list
            int k = -1;
            for (int i = 0; i < m_occupationList.Count; i++)
            {
                CdateTime start = m_occupationList[i].timeStart;
                if (i == 0 && start == CdateTime.invalidTime)
                {
                    k = 0;
                }
                else if (start <= t)
                {
                    k = i;
                }
                else
                {
                    break;
                }
            }
            if (k <= m_currentOccupation)
            {
                return false;
            }
            m_currentOccupation = k;
            Coccupation occ = m_occupationList[k];

            // An occupation's start time is the last epoch logged before its start record, so that
            // epoch still belongs to the previous occupation and the event follows it. The start
            // is kept in whole seconds, hence the half second tolerance.
            bool eventAfterEpoch = k > 0 && Math.Abs((t - occ.timeStart) * CdateTime.secondsInDay) <= 0.5;

            if (occ.motionState == motionStateT.motionRoving)
            {
                m_epochHeader.clear();
                m_epochFlag = 2;
            }
            else if (occ.motionState == motionStateT.motionStatic && (!firstEpoch || eventAfterEpoch))
            {
                m_epochHeader.clear();
                m_epochFlag = 3;
                m_epochHeader.appendRecord("MARKER NAME",
                    String.Format(m_provider, "{0,-60:G60}", occ.markerName));
                if (occ.markerNumber.Length > 0)
                {
                    m_epochHeader.appendRecord("MARKER NUMBER",
                        String.Format(m_provider, "{0,-20:G20}", occ.markerNumber));
                }
                if (occ.approxX != 0.0 || occ.approxY != 0.0 || occ.approxZ != 0.0)
                {
                    m_epochHeader.appendRecord("APPROX POSITION XYZ",
                        String.Format(m_provider, "{0,14:F4}{1,14:F4}{2,14:F4}", occ.approxX, occ.approxY, occ.approxZ));
                }
                m_epochHeader.appendRecord("ANTENNA: DELTA H/E/N",
                    String.Format(m_provider, "{0,14:F4}{1,14:F4}{2,14:F4}", occ.antennaHt, 0.0, 0.0));
            }
            else
            {
                return false;
            }

            m_epochHeaderSequence = eventAfterEpoch ? 1 : 0;
            return true;
        }

        /// <summary>
        /// Keeps the port and mark ID of an event for the event epoch built by
        /// loadEvent(ref GPSTime). Returns true when an event epoch that has not been written yet
        /// must be written before the new event replaces it.
        /// </summary>
        public bool loadEvent(byte port, ushort markID)
        {
            bool pending = m_epochFlag >= 2 && m_epochFlag <= 5 && m_epochHeader.count > 0;
            m_eventPort = port;
            m_eventMarkID = markID;
            m_haveEventMark = true;
            return pending;
        }

        /// <summary>
        /// Makes this an external event epoch (flag 5) at the given time, with the port and mark ID
        /// of the event as a comment. Returns false, leaving the epoch unchanged, for a time
        /// outside the GPS weeks 1 to 2560 or outside its week.
        /// </summary>
        public bool loadEvent(ref GPSTime eventTime)
        {
            if (eventTime.gpsWeek <= 0 || eventTime.gpsWeek > CdateTime.maxGPSWeek
                || eventTime.secondsOfWeek < 0.0 || eventTime.secondsOfWeek > CdateTime.secondsInWeek)
            {
                return false;
            }
            // a new instance, because loadData sets the epoch time in place
            m_epochTime = new CdateTime(eventTime);
            m_epochFlag = 5;
            m_epochHeader.clear();
            if (m_haveEventMark)
            {
                m_epochHeader.appendComment(String.Format(m_provider,
                    "EVENT PORT {0} MARK ID {1}", m_eventPort, m_eventMarkID));
                m_haveEventMark = false;
            }
            return true;
        }

        private static CcycleSlip[] newSlipTrackers()
        {
            CcycleSlip[] trackers = new CcycleSlip[maxSatNum];
            for (int i = 0; i < trackers.Length; i++)
            {
                trackers[i] = new CcycleSlip();
            }
            return trackers;
        }

        // properties
        public ushort epochFlag
        {
            get { return m_epochFlag; }
            set { m_epochFlag = value; }
        }
        public CdateTime epochTime
        {
            get { return m_epochTime; }
        }
        public CrinexHeader epochHeader
        {
            get { return m_epochHeader; }
        }
        public int epochHeaderSequence
        {
            get { return m_epochHeaderSequence; }
        }
    }

    /// <summary>
    /// The observations of one satellite at one epoch, one CobsSet per observation code of the
    /// RINEX header, in header order.
    /// </summary>
    public class CsatObsAtEpoch
    {
        private char m_satCode = ' ';
        private ushort m_satNum = 9999;
        private Dictionary<string, CobsSet> m_obsList = new Dictionary<string, CobsSet>();

        /// <summary>
        /// The list is enumerated in the order the codes are added, so the writers print the
        /// observations in the order of obsOrder.
        /// </summary>
        public CsatObsAtEpoch(List<string> obsOrder)
        {
            foreach (string code in obsOrder)
            {
                m_obsList.Add(code, new CobsSet());
            }
        }

        /// <summary>
        /// Orders by system letter, then by satellite number.
        /// </summary>
        public static int CompareBySatCodeNum(CsatObsAtEpoch a, CsatObsAtEpoch b)
        {
            int result = a.satCode.CompareTo(b.satCode);
            if (result == 0)
            {
                result = a.satNum.CompareTo(b.satNum);
            }
            return result;
        }

        public char satCode
        {
            get { return m_satCode; }
            set { m_satCode = value; }
        }
        public ushort satNum
        {
            get { return m_satNum; }
            set { m_satNum = value; }
        }
        public Dictionary<string, CobsSet> obsList
        {
            get { return m_obsList; }
        }
    }

    /// <summary>
    /// One observation of a satellite. It is printed only while obsPresent is true; an LLI or
    /// signal strength of 0 or 9999 is printed blank.
    /// </summary>
    public class CobsSet
    {
        private bool m_obsPresent = false;
        private double m_observation = 0.0;
        private ushort m_LLI = 9999;
        private ushort m_sigStrength = 9999;
        private CobsType m_type = null;

        public bool obsPresent
        {
            get { return m_obsPresent; }
            set { m_obsPresent = value; }
        }
        public double observation
        {
            get { return m_observation; }
            set { m_observation = value; }
        }
        public ushort LLI
        {
            get { return m_LLI; }
            set { m_LLI = value; }
        }
        public ushort sigStrength
        {
            get { return m_sigStrength; }
            set { m_sigStrength = value; }
        }
        public CobsType type
        {
            get { return m_type; }
            set { m_type = value; }
        }
    }

    /// <summary>
    /// Maps an SNR to the RINEX signal strength digit: 1 at or below minSNR, 5 at goodSNR (the
    /// threshold for good S/N), 9 at or above maxSNR, linear in between. An inactive map gives 0,
    /// which is printed blank.
    /// </summary>
    public class CsignalMap
    {
        private bool m_active;
        private double m_minSNR;
        private double m_goodSNR;
        private double m_maxSNR;

        public CsignalMap(bool active, double minSNR, double goodSNR, double maxSNR)
        {
            m_active = active;
            m_minSNR = minSNR;
            m_goodSNR = goodSNR;
            m_maxSNR = maxSNR;
        }

        public ushort mapSNR(double snr)
        {
            if (!m_active)
            {
                return 0;
            }
            double strength;
            if (snr <= m_minSNR)
            {
                strength = 1.0;
            }
            else if (snr < m_goodSNR)
            {
                strength = 1.0 + 4.0 * (snr - m_minSNR) / (m_goodSNR - m_minSNR);
            }
            else if (snr < m_maxSNR)
            {
                strength = 5.0 + 4.0 * (snr - m_goodSNR) / (m_maxSNR - m_goodSNR);
            }
            else
            {
                strength = 9.0;
            }
            return (ushort)Math.Min(Math.Max(Math.Round(strength), 1.0), 9.0);
        }
    }

    /// <summary>
    /// Loss of lock tracking for one satellite. The receiver counts cycle slips per signal; a
    /// change of that count since the previous epoch, or a reported loss of lock, sets LLI bit 0.
    /// The first epoch a signal is seen sets nothing.
    /// </summary>
    public class CcycleSlip
    {
        private Dictionary<string, byte> m_lastSlipCount = new Dictionary<string, byte>();

        /// <summary>
        /// LLI for a RINEX 2 observation; o gives the two character code.
        /// </summary>
        public ushort lossOfLockV2(CobsType o, byte cycleSlipCount, bool lostLock)
        {
            return lossOfLock(o.ToString(), cycleSlipCount, lostLock);
        }

        /// <summary>
        /// LLI for a RINEX 3 observation; o gives the three character code.
        /// </summary>
        public ushort lossOfLockV3(CobsType o, byte cycleSlipCount, bool lostLock)
        {
            return lossOfLock(o.ToString(), cycleSlipCount, lostLock);
        }

        private ushort lossOfLock(string code, byte cycleSlipCount, bool lostLock)
        {
            bool slipped = m_lastSlipCount.ContainsKey(code) && m_lastSlipCount[code] != cycleSlipCount;
            m_lastSlipCount[code] = cycleSlipCount;
            return (ushort)((lostLock || slipped) ? 1 : 0);
        }
    }
}
