// Per-satellite data of the RINEX observation header: CobsCountForPRN holds the observation counts
// of one satellite ('PRN / # OF OBS'), ConeWaveLenRec one RINEX 2 'WAVELENGTH FACT L1/2' record for
// a list of satellites.
using System;
using System.Collections.Generic;

namespace brimeto.rinex
{
    /// <summary>
    /// Satellite system letter, satellite number and the number of observations of each type,
    /// keyed by the RINEX observation code.
    /// </summary>
    public class CobsCountForPRN
    {
        private char m_satCode = ' ';
        private ushort m_satNum = 9999;
        private Dictionary<string, ulong> m_prnObsCount = new Dictionary<string, ulong>();

        public CobsCountForPRN()
        {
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
        public Dictionary<string, ulong> prnObsCount
        {
            get { return m_prnObsCount; }
        }

        /// <summary>
        /// Replaces the counts with those of the given observation types, keyed by their RINEX
        /// code (two characters for types set to version2). Types that share one code, such as the
        /// V2 "L1" of L1C and L1P, keep the larger count.
        /// </summary>
        public Dictionary<CobsType, ulong> setPrnObsCount
        {
            set
            {
                m_prnObsCount.Clear();
                foreach (KeyValuePair<CobsType, ulong> kvp in value)
                {
                    string code = kvp.Key.ToString();
                    if (m_prnObsCount.ContainsKey(code))
                    {
                        m_prnObsCount[code] = Math.Max(m_prnObsCount[code], kvp.Value);
                    }
                    else
                    {
                        m_prnObsCount.Add(code, kvp.Value);
                    }
                }
            }
        }
    }

    /// <summary>
    /// One RINEX 2 'WAVELENGTH FACT L1/2' record: the wavelength factor and the satellites
    /// (3 character ids such as "G14") it applies to. A record with no satellites is not written.
    /// </summary>
    public class ConeWaveLenRec
    {
        private ushort m_L1Factor = 1;
        private ushort m_numSatInRecord = 0;
        private string[] m_satsInRecord = new string[0];

        public ushort L1Factor
        {
            get { return m_L1Factor; }
            set { m_L1Factor = value; }
        }
        public ushort numSatInRecord
        {
            get { return m_numSatInRecord; }
            set { m_numSatInRecord = value; }
        }
        public string[] satsInRecord
        {
            get { return m_satsInRecord; }
            set { m_satsInRecord = value; }
        }
    }
}
