/*
 * Rebuilds an SBAS broadcast frame from a receiver record and prints it. Both loadData overloads
 * set the epoch, PRN and signal type, then put a preamble byte in front of the 28 raw message
 * bytes. They run calc24bitCRC bit by bit over the frame and OR the 24-bit result into the bits
 * that follow the first 226. ToString prints a header line and then the frame bytes in hex,
 * bounded by msgLength, which loadData raises from 28 to 32.
 */
using System.IO;
using System.Globalization;
using brimeto.datetime;
using brimeto.file;

namespace brimeto.rinex
{
    public class CgeoBroadcastEpoch
    {
        private uint m_msgLength = 0;
        private uint m_receiverIndex = 0;
        /// <summary>
        /// 999 lies outside the 120 to 158 SBAS range in constants until a loadData call sets a
        /// PRN.
        /// </summary>
        private int m_prn = 999;
        private CdateTime m_epochTime = CdateTime.invalidTime;
        private obsSigTypeT m_obsSigType = obsSigTypeT.L1;
        private string m_txSystemId = "000";
        /// <summary>
        /// Room for 36 bytes: loadData fills bytes 0 to 31, and ToString reads at most 36, limited
        /// by msgLength.
        /// </summary>
        private byte[] m_message = new byte[36];

        public CgeoBroadcastEpoch()
        {
            m_message.Initialize();
        }

        public bool loadData(CdatType25_0 dat)
        {
            GPSTime gps;
            gps.gpsWeek = dat.gpsWeek;
            gps.secondsOfWeek = dat.gpsTimeOfWeek;
            m_epochTime.setTime(gps);
            m_prn = dat.waasSVprn;
            m_obsSigType = obsSigTypeT.L1;
            m_receiverIndex = 0;
            m_txSystemId = "SBA";
            // number of bytes in Brimeto WAAS message
            m_msgLength = 28;
            // Clearing matters because the CRC bits are ORed in and the CRC loop reads bytes 29 to
            // 31, so leftover bytes from an earlier load would change both the CRC and the written
            // bits.
            System.Array.Clear(m_message, 0, m_message.Length);
            for (int i = 0; i < (int)m_msgLength; i++)
            {
                // Raw bytes move up by one to leave byte 0 for the preamble; the record must
                // supply at least 28 bytes.
                m_message[i + 1] = dat.rawWAASMessage[i];
            }
            // put in correct preamble based on data CRC computation
            int k = (int)dat.gpsTimeOfWeek % 3;
            m_message[0] = preambleWAAS[k];
            // calculate CRC check and write into last three bytes
            ulong crc = 0;
            // Bits are fed most significant first. Bits 0 to 225 come from the frame, bits 226 to
            // 249 are 24 zero bits that flush the remainder through the register, and bits 250 to
            // 255 are skipped.
            for (int b = 0; b < 32; b++) // 32 byte message read so far
            {
                byte cv = 128;
                for (int p = 0; p < 8; p++)
                {
                    if ((b * 8 + p) < 226)
                    {
                        crc = calc24bitCRC(crc, (byte)(m_message[b] & cv));
                    }
                    else if ((b * 8 + p) < 250)
                    {
                        crc = calc24bitCRC(crc, 0);
                    }
                    cv = (byte)((int)cv >> (int)1);
                }
            }
            // shift 226 bits of data out to make room for optional 24 bit CRC
            crc <<= 6;
            m_message[(int)m_msgLength + 0] |= (byte)((crc & 0x3F000000) >> 24);
            m_message[(int)m_msgLength + 1] |= (byte)((crc & 0x00FF0000) >> 16);
            m_message[(int)m_msgLength + 2] |= (byte)((crc & 0x0000FF00) >> 8);
            m_message[(int)m_msgLength + 3] |= (byte)(crc & 0x000000C0);
            // recalculate the new message length after appending new CRC bytes
            m_msgLength += 4;
            return true;
        }
        public bool loadData(CdatType25_2 dat)
        {
            GPSTime gps;
            gps.gpsWeek = dat.gpsWeek;
            gps.secondsOfWeek = dat.gpsTimeOfWeek;
            // Unlike the other overload, this one checks the week and the time of week first, and
            // returns false with every field unchanged when either is out of range.
            if (gps.gpsWeek < 0 || gps.gpsWeek > 2560 || gps.secondsOfWeek < 0.0 || gps.secondsOfWeek > 604800)
            {
                return false;
            }
            m_epochTime.setTime(gps);
            m_prn = dat.waasSVprn;
            // Only bit 0 selects L5: flags 3 give L5, while flags 2 or 0 give L1.
            if ((dat.waasFlags & 3) == 0)
                m_obsSigType = obsSigTypeT.L1;
            else if ((dat.waasFlags & 1) == 1)
                m_obsSigType = obsSigTypeT.L5;
            else if ((dat.waasFlags & 2) == 2)
                m_obsSigType = obsSigTypeT.L1;
            else
                m_obsSigType = obsSigTypeT.L1;
            m_receiverIndex = 0;
            m_txSystemId = "SBA";
            // number of bytes in Brimeto WAAS message
            m_msgLength = 28;
            System.Array.Clear(m_message, 0, m_message.Length);
            for (int i = 0; i < (int)m_msgLength; i++)
            {
                m_message[i + 1] = dat.rawWAASMessage[i];
            }
            // put in correct preamble based on data CRC computation
            int k = (int)dat.gpsTimeOfWeek % 3;
            m_message[0] = preambleWAAS[k];
            // calculate CRC check and write into last three bytes
            ulong crc = 0;
            for (int b = 0; b < 32; b++) // 32 byte message read so far
            {
                byte cv = 128;
                for (int p = 0; p < 8; p++)
                {
                    if ((b * 8 + p) < 226)
                    {
                        crc = calc24bitCRC(crc, (byte)(m_message[b] & cv));
                    }
                    else if ((b * 8 + p) < 250)
                    {
                        crc = calc24bitCRC(crc, 0);
                    }
                    cv = (byte)((int)cv >> (int)1);
                }
            }
            // shift 226 bits of data out to make room for optional 24 bit CRC
            crc <<= 6;
            m_message[(int)m_msgLength + 0] |= (byte)((crc & 0x3F000000) >> 24);
            m_message[(int)m_msgLength + 1] |= (byte)((crc & 0x00FF0000) >> 16);
            m_message[(int)m_msgLength + 2] |= (byte)((crc & 0x0000FF00) >> 8);
            m_message[(int)m_msgLength + 3] |= (byte)(crc & 0x000000C0);
            // recalculate the new message length after appending new CRC bytes
            m_msgLength += 4;
            return true;
        }

        /// <summary>
        /// Shifts one bit into a 24-bit register and reduces it by the polynomial whenever bit 24
        /// becomes set. Any nonzero byte counts as a 1 bit, which is why callers can pass the
        /// masked byte directly. Feeding all message bits followed by 24 zero bits leaves the CRC
        /// in the register.
        /// </summary>
        public static ulong calc24bitCRC(ulong crc, byte bit)
        {
            crc <<= 1;
            if (bit != 0)
            {
                crc |= 0x00000001;
            }
            if ((crc & 0x01000000) != 0)
            {
                crc ^= 0x00864CFB;	// CRC-24Q
            }
            crc &= 0x00FFFFFF;
            return crc;
        }

        public override string ToString()
        {
            System.IO.StringWriter strw = new System.IO.StringWriter(m_provider);
            YMDHMS local = m_epochTime.getYMDHMS();
            // print the epoch
            strw.Write("{0,3:G}", m_prn);
            // The year is printed as year minus 2000, and the seconds keep one decimal.
            strw.Write(" {0,2:D2}", local.year - 2000);
            strw.Write(" {0,2:D2}", local.month);
            strw.Write(" {0,2:D2}", local.day);
            strw.Write(" {0,2:D2}", local.hour);
            strw.Write(" {0,2:D2}", local.min);
            strw.Write(" {0,5:F1}", local.sec);
            // The signal type prints by its enum name.
            strw.Write("  {0,2:G}", m_obsSigType);
            strw.Write("   {0,2:G}", m_msgLength);
            strw.Write("   {0,2:G}", m_receiverIndex);
            strw.Write("   {0,2:G}", m_txSystemId);
            strw.WriteLine();
            // The second line starts with the top six bits of byte 1 as a decimal, that is, the
            // first six message bits after the preamble; a byte of 0xFC there gives 63.
            strw.Write(" {0,2:D}   ", (m_message[1] & 0xFC) >> 2);
            // Bytes 0 to 17 go on this line and bytes 18 to 35 on the next, each loop stopping at
            // msgLength, so after loadData the third line holds 14 bytes.
            for (int k = 0; k < 18 && k < (int)m_msgLength; k++)
            {
                strw.Write(" {0,2:X2}", m_message[k]);
            }
            strw.WriteLine();
            strw.Write("      ");
            for (int k = 18; k < 36 && k < (int)m_msgLength; k++)
            {
                strw.Write(" {0,2:X2}", m_message[k]);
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
        public obsSigTypeT obsSigType
        {
            get { return m_obsSigType; }
            set { m_obsSigType = value; }
        }
        public uint msgLength
        {
            get { return m_msgLength; }
            set { m_msgLength = value; }
        }
        public uint receiverIndex
        {
            get { return m_receiverIndex; }
            set { m_receiverIndex = value; }
        }
        public string txSystemId
        {
            get { return m_txSystemId; }
            set { m_txSystemId = value; }
        }
        public byte[] message
        {
            get { return m_message; }
            // A replacement array shorter than 32 bytes makes loadData throw an index error, and
            // ToString reads the array up to msgLength.
            set { m_message = value; }
        }

        /// <summary>
        /// Indexed by the truncated time of week modulo 3 in both loadData overloads.
        /// </summary>
        private static byte[] preambleWAAS = { 0x53, 0x9A, 0xC6 };
    }	// end of CgeoBroadcastEpoch class

}	// end of namespace brimeto.rinex
