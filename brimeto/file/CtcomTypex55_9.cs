/*
 * Decodes the body of a subtype-9 record and can copy most of it into a CdatType28_2. The body
 * holds two week/time pairs, a day number, a run of single-byte status fields, position, velocity
 * and acceleration on three axes, and five more 8-byte floating-point values. decodeData reads the
 * 139-byte body in order from the offset base.decodeData returns. ToDatType28_2 only copies
 * fields, so it returns zeros until decodeData has run, and its satellite ID comes from the
 * inherited prn. encodeData throws.
 */
using System;
using System.Text;

namespace brimeto.file
{
    public class CtcomTypex55_9:CtcomTypex55
    {
        /// <summary>
        /// There are two week/time pairs. The valid pair is decoded and exposed but not converted;
        /// the collect pair becomes week and towCollect in CdatType28_2.
        /// </summary>
        private UInt16 m_weekValid;
        private UInt32 m_towValid;
        private UInt16 m_weekCollect;
        private UInt32 m_towCollect;
        private UInt16 m_dayNumber;
        /// <summary>
        /// A single byte here, holding 0 to 255.
        /// </summary>
        private byte m_toe;
        private byte m_leapSeconds;
        private byte m_flags;
        /// <summary>
        /// Four bytes wide; ToDatType28_2 passes it on as tk.
        /// </summary>
        private UInt32 m_ephemerisStartTime;
        private byte m_aod;
        private byte m_source;
        private SByte m_fdmaChannel;
        private byte m_health;
        private byte m_generation;
        private byte m_ure;

        /// <summary>
        /// Nine doubles: position, velocity and acceleration for each axis, in x, y, z order,
        /// decoded in exactly this sequence.
        /// </summary>
        private double m_xPos;
        private double m_xVel;
        private double m_xAcc;

        private double m_yPos;
        private double m_yVel;
        private double m_yAcc;

        private double m_zPos;
        private double m_zVel;
        private double m_zAcc;

        /// <summary>
        /// m_A0 and m_a0 differ only in case and are separate fields, read from consecutive 8-byte
        /// slots with A0 first. Confusing them in decoding or conversion would swap the two values
        /// without any error.
        /// </summary>
        private double m_A0;
        private double m_a0;
        private double m_a1;
        private double m_dtGPS;
        private double m_deltaTau_n;

        public CtcomTypex55_9()
        {
            subType = 9;
        }

        internal override uint decodeData()
        {
            // Offsets if the body starts at 10: weekValid 10, towValid 12, weekCollect 16,
            // towCollect 18, dayNumber 22, toe 24, leapSeconds 25, flags 26, ephemerisStartTime 27
            // and aod 31. Source, fdmaChannel, health, generation and ure fill 32 to 36, the
            // fourteen doubles run from 37 to 148, and the method returns 149 (10 + 139).
            uint index = base.decodeData();

            // The readers take index by value and never move it, so each read is followed by an
            // advance of its own width: 2, 4 or 8 bytes.
            m_weekValid = u2tounsignedint(data, index);
            index += 2;
            m_towValid = u4tounsignedlong(data, index);
            index += 4;
            m_weekCollect = u2tounsignedint(data, index);
            index += 2;
            m_towCollect = u4tounsignedlong(data, index);
            index += 4;
            m_dayNumber = u2tounsignedint(data, index);
            index += 2;

            m_toe = data[index++];
            m_leapSeconds = data[index++];
            m_flags = data[index++];
            m_ephemerisStartTime = u4tounsignedlong(data, index);
            index += 4;
            m_aod = data[index++];
            m_source = data[index++];
            // In the default unchecked context, the cast turns raw bytes 128 to 255 into -128 to
            // -1.
            m_fdmaChannel = (SByte)data[index++];
            m_health = data[index++];
            m_generation = data[index++];
            m_ure = data[index++];

            m_xPos = fp8toIEEEfp(data, index);
            index += 8;
            m_xVel = fp8toIEEEfp(data, index);
            index += 8;
            m_xAcc = fp8toIEEEfp(data, index);
            index += 8;
            m_yPos = fp8toIEEEfp(data, index);
            index += 8;
            m_yVel = fp8toIEEEfp(data, index);
            index += 8;
            m_yAcc = fp8toIEEEfp(data, index);
            index += 8;
            m_zPos = fp8toIEEEfp(data, index);
            index += 8;
            m_zVel = fp8toIEEEfp(data, index);
            index += 8;
            m_zAcc = fp8toIEEEfp(data, index);
            index += 8;
            // The last five doubles follow the acceleration values directly, in this order: A0,
            // a0, a1, dtGPS, deltaTau_n.
            m_A0 = fp8toIEEEfp(data, index);
            index += 8;
            m_a0 = fp8toIEEEfp(data, index);
            index += 8;
            m_a1 = fp8toIEEEfp(data, index);
            index += 8;
            m_dtGPS = fp8toIEEEfp(data, index);
            index += 8;
            m_deltaTau_n = fp8toIEEEfp(data, index);
            index += 8;

            return index;
        }
        internal override uint encodeData()
        {
            throw new InvalidOperationException(m_LocRM.GetString("strErrorMethodNotImplemented"));
        }

        /// <summary>
        /// Copies the decoded fields into a new CdatType28_2 with subType 2, renaming several:
        /// weekCollect becomes week, ephemerisStartTime becomes tk, source becomes ephemerisSource,
        /// dtGPS becomes tauGPS and deltaTau_n becomes tgd. weekValid and towValid are the only
        /// decoded fields left out. satelliteID takes prn as it stands at the time of the call.
        /// </summary>
        public CdatType28_2 ToDatType28_2()
        {
            return new CdatType28_2{
                subType = 2,
                satelliteID = this.prn,
                week = this.m_weekCollect,
                towCollect = this.m_towCollect,
                dayNumber = this.m_dayNumber,
                toe = this.m_toe,
                leapSeconds = this.m_leapSeconds,
                flags = this.m_flags,
                tk = this.m_ephemerisStartTime,
                aod = this.m_aod,
                ephemerisSource = this.m_source,
                fdmaChannel = this.m_fdmaChannel,
                health = this.m_health,
                generation = this.m_generation,
                ure = this.m_ure,
                xPos = this.m_xPos,
                xVel = this.m_xVel,
                xAcc = this.m_xAcc,
                yPos = this.m_yPos,
                yVel = this.m_yVel,
                yAcc = this.m_yAcc,
                zPos = this.m_zPos,
                zVel = this.m_zVel,
                zAcc = this.m_zAcc,
                A0 = this.m_A0,
                a0 = this.m_a0,
                a1 = this.m_a1,
                tauGPS = this.m_dtGPS,
                tgd = this.m_deltaTau_n
            };
        }

        public UInt16 weekValid
        {
            get
            {
                return m_weekValid;
            }
            set
            {
                m_weekValid = value;
            }
        }

        public UInt32 towValid
        {
            get
            {
                return m_towValid;
            }
            set
            {
                m_towValid = value;
            }
        }

        public UInt16 weekCollect
        {
            get
            {
                return m_weekCollect;
            }
            set
            {
                m_weekCollect = value;
            }
        }

        public UInt32 towCollect
        {
            get
            {
                return m_towCollect;
            }
            set
            {
                m_towCollect = value;
            }
        }

        public UInt16 dayNumber
        {
            get
            {
                return m_dayNumber;
            }
            set
            {
                m_dayNumber = value;
            }
        }

        public byte toe
        {
            get
            {
                return m_toe;
            }
            set
            {
                m_toe = value;
            }
        }

        public byte leapSeconds
        {
            get
            {
                return m_leapSeconds;
            }
            set
            {
                m_leapSeconds = value;
            }
        }

        public byte flags
        {
            get
            {
                return m_flags;
            }
            set
            {
                m_flags = value;
            }
        }

        public UInt32 ephemerisStartTime
        {
            get
            {
                return m_ephemerisStartTime;
            }
            set
            {
                m_ephemerisStartTime = value;
            }
        }

        public byte aod
        {
            get
            {
                return m_aod;
            }
            set
            {
                m_aod = value;
            }
        }

        public byte source
        {
            get
            {
                return m_source;
            }
            set
            {
                m_source = value;
            }
        }

        public SByte fdmaChannel
        {
            get
            {
                return m_fdmaChannel;
            }
            set
            {
                m_fdmaChannel = value;
            }
        }

        public byte health
        {
            get
            {
                return m_health;
            }
            set
            {
                m_health = value;
            }
        }

        public byte generation
        {
            get
            {
                return m_generation;
            }
            set
            {
                m_generation = value;
            }
        }

        public byte ure
        {
            get
            {
                return m_ure;
            }
            set
            {
                m_ure = value;
            }
        }

        public double xPos
        {
            get
            {
                return m_xPos;
            }
            set
            {
                m_xPos = value;
            }
        }

        public double xVel
        {
            get
            {
                return m_xVel;
            }
            set
            {
                m_xVel = value;
            }
        }

        public double xAcc
        {
            get
            {
                return m_xAcc;
            }
            set
            {
                m_xAcc = value;
            }
        }

        public double yPos
        {
            get
            {
                return m_yPos;
            }
            set
            {
                m_yPos = value;
            }
        }

        public double yVel
        {
            get
            {
                return m_yVel;
            }
            set
            {
                m_yVel = value;
            }
        }

        public double yAcc
        {
            get
            {
                return m_yAcc;
            }
            set
            {
                m_yAcc = value;
            }
        }

        public double zPos
        {
            get
            {
                return m_zPos;
            }
            set
            {
                m_zPos = value;
            }
        }

        public double zVel
        {
            get
            {
                return m_zVel;
            }
            set
            {
                m_zVel = value;
            }
        }

        public double zAcc
        {
            get
            {
                return m_zAcc;
            }
            set
            {
                m_zAcc = value;
            }
        }

        public double A0
        {
            get
            {
                return m_A0;
            }
            set
            {
                m_A0 = value;
            }
        }

        public double a0
        {
            get
            {
                return m_a0;
            }
            set
            {
                m_a0 = value;
            }
        }

        public double a1
        {
            get
            {
                return m_a1;
            }
            set
            {
                m_a1 = value;
            }
        }

        public double dtGPS
        {
            get
            {
                return m_dtGPS;
            }
            set
            {
                m_dtGPS = value;
            }
        }

        public double deltaTau_n
        {
            get
            {
                return m_deltaTau_n;
            }
            set
            {
                m_deltaTau_n = value;
            }
        }
    }
}
