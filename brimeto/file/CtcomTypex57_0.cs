/*
 * Parses the subtype-0 payload of a paged type-57 record: a header with receiver time, clock
 * offset and a block count, followed by that many per-satellite measurement blocks. decodeData
 * relies on the base class to gather page bytes into its shared buffer, and parses only once the
 * set is complete, starting at the offset 0 that the base returns. While pages are still pending,
 * the fields keep their previous values. The flags byte of the page header chooses, for all blocks
 * of one record, a concise or an expanded block layout, and whether trailing realtime bytes follow
 * each block. ToDatType17 then copies the decoded header and blocks into a CdatType17.
 */
using System;
using System.Text;

namespace brimeto.file
{
    public class CtcomTypex57_0 : brimeto.file.CtcomTypex57
    {
        #region subtype 0 (and the now deprecated subtype 4)

        private Double m_tmeasRCVR = 0.0;
        private Double m_clockOffset = 0.0;
        private Byte m_nMeasurementSets = 0;
        private Double m_tmeasGPS = 0.0;
        /// <summary>
        /// decodeData never writes this field, so it stays -1 unless assigned through gpsWeek.
        /// </summary>
        private Int32 m_gpsWeek = -1;
        private Int32 m_clockRolloverCount = 0;
        /// <summary>
        /// Starts empty and is resized on each complete decode. Existing entries are reused, so a
        /// block obtained from an earlier record is overwritten by the next one.
        /// </summary>
        private Cx57_0block[] m_blocks = new Cx57_0block[0];

        /// <summary>
        /// Holds one satellite's measurements. The owner must set conciseFormat and
        /// haveRealtimeData before calling decodeData, because those two flags decide how many
        /// bytes the block consumes.
        /// </summary>
        public class Cx57_0block : CbyteBasher
        {
            private Byte m_prn;
            private Byte m_flags1;
            private Byte m_flags2;
            private Byte m_flagStatus;
            private Int16 m_elevationDeg;
            private UInt16 m_azimuthDeg;
            private Double m_snCountsL1;
            private Double m_pseudorange;
            private Double m_phaseL1;
            private Double m_dopplerL1;
            private Double m_lidcpr;
            /// <summary>
            /// Recomputed from bit 0 of flags1 on every decode, so a value assigned through the
            /// property does not survive the next decode.
            /// </summary>
            private Boolean m_haveL2Data;
            private Double m_snCountsL2;
            private Double m_phaseL2;
            private Double m_pCodeL2minusCcodeL1;
            /// <summary>
            /// No byte of the block sets this flag; the owner copies it from bit 1 of the record
            /// flags.
            /// </summary>
            private Boolean m_haveRealtimeData;
            private Byte m_iode = 0;
            private Byte m_slipCounterL1 = 0;
            private Byte m_slipCounterL2 = 0;
            private Byte m_reserved = 0;
            private Double m_dopplerL2 = 0;
            private Boolean m_conciseFormat;

            /// <summary>
            /// Returns the offset just past this block, and the owner uses it as the start of the
            /// next block.
            /// </summary>
            public UInt32 decodeData(Byte[] data, UInt32 offset)
            {
                if (conciseFormat)
                {
                    offset = decodeConcise(data, offset);
                }
                else
                {
                    offset = decodeExpanded(data, offset);
                }
                return offset;
            }

            public UInt32 encodeData(Byte[] data, UInt32 offset)
            {
                // Replaces the static ResourceManager shared by all type-57 records before
                // throwing, so each call creates a new manager and then fails.
                m_LocRM = new System.Resources.ResourceManager("brimeto.convertToRinex.convertToRinexProjectStrings", System.Reflection.Assembly.GetExecutingAssembly());
                throw new System.InvalidOperationException(m_LocRM.GetString("strMethodNotImplemented"));
            }

            /// <summary>
            /// The concise layout always takes 27 bytes, plus 13 when bit 0 of flags1 marks L2 data
            /// and 3 when realtime data is flagged, for at most 43. For example, flags1 0x01
            /// without realtime data gives 27 + 13 = 40 bytes.
            /// </summary>
            private UInt32 decodeConcise(Byte[] data, UInt32 offset)
            {
                m_prn = data[offset++];
                m_flags1 = data[offset++];
                m_flags2 = data[offset++];
                // The concise layout has no status byte, so flagStatus is forced to 0 instead of
                // keeping a value from a reused block.
                m_flagStatus = 0;
                m_haveL2Data = ((m_flags1 & 0x01) != 0) ? true : false;
                // Elevation is a single unsigned byte here, giving 0 to 255, whereas the expanded
                // layout reads a signed 2-byte value.
                m_elevationDeg = Convert.ToInt16(data[offset++]);
                m_azimuthDeg = u2tounsignedint(data, offset);
                offset += 2;
                // The value u1toIEEEfp yields for one byte is divided by 4, so a yield of 180 is
                // stored as 45.0.
                m_snCountsL1 = Convert.ToDouble(u1toIEEEfp(data, offset++)) / 4;
                m_pseudorange = fp8toIEEEfp(data, offset);
                offset += 8;
                m_phaseL1 = fp8toIEEEfp(data, offset);
                offset += 8;
                m_dopplerL1 = fp4toIEEEfp(data, offset);
                offset += 4;

                // The concise layout carries no lidcpr bytes, so the value is zeroed.
                m_lidcpr = 0;

                if (m_haveL2Data)
                {
                    m_snCountsL2 = Convert.ToDouble(u1toIEEEfp(data, offset++)) / 4;
                    m_phaseL2 = fp8toIEEEfp(data, offset);
                    offset += 8;
                    // Bit 0x20 of flags1 only decides whether these 4 bytes are used. They are
                    // skipped either way, which keeps the later offsets aligned.
                    if ((m_flags1 & 0x20) != 0)
                    {
                        m_pCodeL2minusCcodeL1 = fp4toIEEEfp(data, offset);
                    }
                    else
                    {
                        m_pCodeL2minusCcodeL1 = 0;
                    }
                    offset += 4;
                }
                else
                {
                    // Zeroing the L2 fields stops values in a block reused from an earlier record
                    // from leaking into this one.
                    m_snCountsL2 = 0.0;
                    m_phaseL2 = 0.0;
                    m_pCodeL2minusCcodeL1 = 0.0;
                }

                if (m_haveRealtimeData)
                {
                    // Concise realtime data is three bytes. reserved and dopplerL2 have no bytes
                    // in this layout and are zeroed.
                    m_iode = data[offset++];
                    m_slipCounterL1 = data[offset++];
                    m_slipCounterL2 = data[offset++];
                    m_reserved = 0;
                    m_dopplerL2 = 0;
                }
                else
                {
                    m_iode = 0;
                    m_slipCounterL1 = 0;
                    m_slipCounterL2 = 0;
                    m_reserved = 0;
                    m_dopplerL2 = 0;
                }


                return offset;
            }

            /// <summary>
            /// The expanded layout always takes 48 bytes: four single bytes, two 2-byte angles and
            /// five doubles. It adds 24 with L2 data and 12 with realtime data, so a block is 48 to
            /// 84 bytes.
            /// </summary>
            private UInt32 decodeExpanded(Byte[] data, UInt32 offset)
            {
                m_prn = data[offset++];
                m_flags1 = data[offset++];
                m_flags2 = data[offset++];
                m_flagStatus = data[offset++];
                m_haveL2Data = ((m_flags1 & 0x01) != 0) ? true : false;
                m_elevationDeg = u2tosignedint(data, offset);
                offset += 2;
                m_azimuthDeg = u2tounsignedint(data, offset);
                offset += 2;
                m_snCountsL1 = fp8toIEEEfp(data, offset);
                offset += 8;
                m_pseudorange = fp8toIEEEfp(data, offset);
                offset += 8;
                m_phaseL1 = fp8toIEEEfp(data, offset);
                offset += 8;
                m_dopplerL1 = fp8toIEEEfp(data, offset);
                offset += 8;
                m_lidcpr = fp8toIEEEfp(data, offset);
                offset += 8;

                if (m_haveL2Data)
                {
                    m_snCountsL2 = fp8toIEEEfp(data, offset);
                    offset += 8;
                    m_phaseL2 = fp8toIEEEfp(data, offset);
                    offset += 8;
                    // As in the concise form, the 8 bytes are skipped even when bit 0x20 is clear
                    // and the stored value is 0.
                    if ((m_flags1 & 0x20) != 0)
                    {
                        m_pCodeL2minusCcodeL1 = fp8toIEEEfp(data, offset);
                    }
                    else
                    {
                        m_pCodeL2minusCcodeL1 = 0;
                    }
                    offset += 8;
                }
                else
                {
                    m_snCountsL2 = 0.0;
                    m_phaseL2 = 0.0;
                    m_pCodeL2minusCcodeL1 = 0.0;
                }

                if (m_haveRealtimeData)
                {
                    // Expanded realtime data is four single bytes followed by an 8-byte dopplerL2.
                    m_iode = data[offset++];
                    m_slipCounterL1 = data[offset++];
                    m_slipCounterL2 = data[offset++];
                    m_reserved = data[offset++];
                    m_dopplerL2 = fp8toIEEEfp(data, offset);
                    offset += 8;
                }
                else
                {
                    m_iode = 0;
                    m_slipCounterL1 = 0;
                    m_slipCounterL2 = 0;
                    m_reserved = 0;
                    m_dopplerL2 = 0;
                }

                return offset;
            }

            public Byte prn
            {
                get { return m_prn; }
                set { m_prn = value; }
            }
            public Byte flags1
            {
                get { return m_flags1; }
                set { m_flags1 = value; }
            }
            public Byte flags2
            {
                get { return m_flags2; }
                set { m_flags2 = value; }
            }
            public Byte flagStatus
            {
                get { return m_flagStatus; }
                set { m_flagStatus = value; }
            }
            public Int16 elevationDeg
            {
                get { return m_elevationDeg; }
                set { m_elevationDeg = value; }
            }
            public UInt16 azimuthDeg
            {
                get { return m_azimuthDeg; }
                set { m_azimuthDeg = value; }
            }
            public Double snCountsL1
            {
                get { return m_snCountsL1; }
                set { m_snCountsL1 = value; }
            }
            public Double pseudorange
            {
                get { return m_pseudorange; }
                set { m_pseudorange = value; }
            }
            public Double phaseL1
            {
                get { return m_phaseL1; }
                set { m_phaseL1 = value; }
            }
            public Double dopplerL1
            {
                get { return m_dopplerL1; }
                set { m_dopplerL1 = value; }
            }
            public Double lidcpr
            {
                get { return m_lidcpr; }
                set { m_lidcpr = value; }
            }
            public Double snCountsL2
            {
                get { return m_snCountsL2; }
                set { m_snCountsL2 = value; }
            }
            public Double phaseL2
            {
                get { return m_phaseL2; }
                set { m_phaseL2 = value; }
            }
            public Double pCodeL2minusCcodeL1
            {
                get { return m_pCodeL2minusCcodeL1; }
                set { m_pCodeL2minusCcodeL1 = value; }
            }
            public Byte iode
            {
                get { return m_iode; }
                set { m_iode = value; }
            }
            public Byte slipCounterL1
            {
                get { return m_slipCounterL1; }
                set { m_slipCounterL1 = value; }
            }
            public Byte slipCounterL2
            {
                get { return m_slipCounterL2; }
                set { m_slipCounterL2 = value; }
            }
            public Double dopplerL2
            {
                get { return m_dopplerL2; }
                set { m_dopplerL2 = value; }
            }
            public Boolean haveL2Data
            {
                get { return m_haveL2Data; }
                set { m_haveL2Data = value; }
            }
            public Boolean haveRealtimeData
            {
                get { return m_haveRealtimeData; }
                set { m_haveRealtimeData = value; }
            }
            public Boolean conciseFormat
            {
                get { return m_conciseFormat; }
                set { m_conciseFormat = value; }
            }
        }

        public CtcomTypex57_0() : base()
        {
            subType = 0;
        }

        internal override UInt32 decodeData()
        {
            UInt32 i;
            // The base returns 0, and data here is the base buffer into which each page's bytes
            // after its 4-byte header were copied, so parsing starts at the payload's first byte.
            i = base.decodeData();
            // While partialSet is true more pages are expected, so nothing is parsed and 0 is
            // returned.
            if (!partialSet)
            {
                m_tmeasRCVR = fp8toIEEEfp(data, i);
                i += 8;
                m_clockOffset = fp8toIEEEfp(data, i);
                i += 8;
                // The count is one byte, so there are at most 255 blocks, and the header ends
                // after 17 bytes.
                m_nMeasurementSets = data[i++];
                // For example, tmeasRCVR 500000.0 with clockOffset 2.0 gives (500000.0 - 2.0) /
                // 1000 = 499.998.
                m_tmeasGPS = (m_tmeasRCVR - m_clockOffset) / 1000.0;

                // Rounds tmeasRCVR to the nearest multiple of 100. For tmeasRCVR 1234.7,
                // floor(1284.7 / 100) = 12 gives 1200, the difference 34.7 is rounded by
                // Convert.ToInt32 to 35, and results stay between -50 and 50.
                Double clockRollover = Math.Floor((m_tmeasRCVR + 50) / 100) * 100;
                m_clockRolloverCount = Convert.ToInt32(m_tmeasRCVR - clockRollover);

                // The flags come from the header of the most recently decoded page, and they apply
                // to every block in this record.
                Boolean conciseFormat = ((flags & 0x01) == 0) ? false : true;
                Boolean haveRealtimeData = ((flags & 0x02) == 0) ? false : true;
                // Array.Resize keeps the leading existing entries and leaves any new slots null,
                // which the loop fills. A count of 0 empties the array, skips the loop, and
                // returns 17.
                Array.Resize(ref m_blocks, m_nMeasurementSets);
                for (Int32 n = 0; n < m_nMeasurementSets; n++)
                {
                    if (m_blocks[n] == null)
                    {
                        m_blocks[n] = new Cx57_0block();
                    }
                    // Both flags are set before the decode because they fix the block length, and
                    // each block starts where the previous one ended.
                    m_blocks[n].conciseFormat = conciseFormat;
                    m_blocks[n].haveRealtimeData = haveRealtimeData;
                    i = m_blocks[n].decodeData(data, i);
                }
            }
            return i;
        }

        internal override UInt32 encodeData()
        {
            // Always throws; no byte layout is written for this subtype.
            throw new System.InvalidOperationException(m_LocRM.GetString("strMethodNotImplemented"));
        }
        /// <summary>
        /// Expects m_blocks to hold at least nMeasurementSets entries, which decodeData's resize
        /// provides. gpsWeek is copied as stored.
        /// </summary>
        public CdatType17 ToDatType17()
        {
            CdatType17 temp = new CdatType17();
            temp.tmeasRCVR = m_tmeasRCVR;
            temp.clockOffset = m_clockOffset;
            temp.nMeasurementSets = m_nMeasurementSets;
            temp.tmeasGPS = m_tmeasGPS;
            temp.gpsWeek = m_gpsWeek;
            temp.clockRolloverCount = m_clockRolloverCount;
            temp.svMeasResize(temp.nMeasurementSets);
            for (Int32 i = 0; i < temp.nMeasurementSets; i++)
            {
                temp.svMeas[i].prn = m_blocks[i].prn;
                temp.svMeas[i].flags1 = m_blocks[i].flags1;
                temp.svMeas[i].flags2 = m_blocks[i].flags2;
                temp.svMeas[i].flagStatus = m_blocks[i].flagStatus;
                temp.svMeas[i].elevationDeg = m_blocks[i].elevationDeg;
                // Convert.ToInt16 throws OverflowException if the decoded azimuth is above 32767.
                temp.svMeas[i].azimuthDeg = Convert.ToInt16(m_blocks[i].azimuthDeg);
                temp.svMeas[i].snCountsL1 = m_blocks[i].snCountsL1;
                temp.svMeas[i].pseudorange = m_blocks[i].pseudorange;
                temp.svMeas[i].phaseL1 = m_blocks[i].phaseL1;
                // dopplerL1 goes to doppler. The realtime values (iode, the slip counters and
                // dopplerL2) are not carried over.
                temp.svMeas[i].doppler = m_blocks[i].dopplerL1;
                temp.svMeas[i].lidcpr = m_blocks[i].lidcpr;
                // L2 values are copied only when bit 0 of flags1 is set, the same bit the block
                // decoders test to decide whether L2 bytes exist.
                if ((temp.svMeas[i].flags1 & 1) != 0)
                {
                    temp.svMeas[i].snCountsL2 = m_blocks[i].snCountsL2;
                    temp.svMeas[i].phaseL2 = m_blocks[i].phaseL2;
                    temp.svMeas[i].pCodeL2minusCcodeL1 = m_blocks[i].pCodeL2minusCcodeL1;
                }
            }
            return temp;
        }

        /// <summary>
        /// Adds nothing to the base text.
        /// </summary>
        public override string ToString()
        {
            return base.ToString();
        }
        public Double tmeasRCVR
        {
            get { return m_tmeasRCVR; }
            set { m_tmeasRCVR = value; }
        }
        public Double clockOffset
        {
            get { return m_clockOffset; }
            set { m_clockOffset = value; }
        }
        public Byte nMeasurementSets
        {
            get { return m_nMeasurementSets; }
            set { m_nMeasurementSets = value; }
        }
        public Cx57_0block[] blocks
        {
            get { return m_blocks; }
            set { m_blocks = value; }
        }
        public Double tmeasGPS
        {
            get { return m_tmeasGPS; }
            set { m_tmeasGPS = value; }
        }
        public Int32 gpsWeek
        {
            get { return m_gpsWeek; }
            set { m_gpsWeek = value; }
        }
        public Int32 clockRolloverCount
        {
            get { return m_clockRolloverCount; }
            set { m_clockRolloverCount = value; }
        }

        #endregion
    }
}
