/*
 * Defines the binary layouts of the reference-station-info record subtypes. Each class is a
 * CdatRecord that passes REFERENCE_STATION_INFO and its subtype number to the base constructor.
 * readFromStream fills fixed-width byte fields from the stream in a set order, and writeToStream
 * emits them in that same order. bufferedSize reports the payload length, which the remarks
 * setters use to rewrite header.len1. String properties map the byte fields to printable ASCII,
 * and the subtype-199 record parses a "key:value" text payload.
 */
using System;
using System.IO;
using System.Text;

namespace brimeto.file
{
    /// <summary>
    /// Subtype 3 payload: 50-byte station name, 8-byte antenna height, 1 height-code byte, 8-byte
    /// station ID, 16-byte cogo code, then remarks filling the rest of the record.
    /// </summary>
    public class CdatType16_3 : CdatRecord
    {
        /// <summary>
        /// The subtype byte 3 passed here is what separates this layout from the other
        /// REFERENCE_STATION_INFO records in this file.
        /// </summary>
        public CdatType16_3()
            : base(datType.REFERENCE_STATION_INFO, (byte)3)
        {
            m_stationName.Initialize();
            m_antennaHeight.Initialize();
            m_stationID.Initialize();
            m_cogoCode.Initialize();
        }

        /// <summary>
        /// Field order here must match writeToStream byte for byte, or a record read and written
        /// back would have its fields swapped. The header has to be read before this call, because
        /// the remarks length comes from header.len1.
        /// </summary>
        public override void readFromStream(BinaryReader inStream)
        {
            m_stationName = inStream.ReadBytes(stnNameLen);
            m_antennaHeight = inStream.ReadBytes(antHtLen);
            m_heightCode = inStream.ReadByte();
            m_stationID = inStream.ReadBytes(stnIDLen);
            m_cogoCode = inStream.ReadBytes(cogoLen);
            // Remarks take whatever len1 leaves after the header and the 83 fixed bytes
            // (50+8+1+8+16). With a header size h and len1 = h + 86, the remarks are 3 bytes; with
            // len1 = h + 83 they are empty.
            m_remarks = inStream.ReadBytes(header.len1 - (header.bufferedSize() + 1 + stnNameLen + antHtLen + stnIDLen + cogoLen));
        }

        /// <summary>
        /// Writes the same fields in the same order as readFromStream, so the fixed arrays must
        /// keep their widths for the output to keep this layout.
        /// </summary>
        public override void writeToStream(BinaryWriter outStream)
        {
            outStream.Write(m_stationName);
            outStream.Write(m_antennaHeight);
            outStream.Write(m_heightCode);
            outStream.Write(m_stationID);
            outStream.Write(m_cogoCode);
            outStream.Write(m_remarks);
        }

        public override int bufferedSize()
        {
            // 82 + 1 equals the 83 fixed bytes. The remarks are counted through the remarks
            // getter, so only printable characters add to the total; remarks "ABC" give 86.
            return 82 + remarks.Length + 1;
        }

        public string stationName
        {
            get
            {
                // Rebuilds the name from bytes 32 to 126 only. Zero padding and control bytes are
                // dropped, so "NORTH" stored in the 50-byte field reads back as "NORTH".
                string returnStringValue = "";
                foreach (byte t in m_stationName)
                {
                    if ((t >= 32) && (t < 127))
                    {
                        returnStringValue += Convert.ToChar(t).ToString();
                    }
                }
                return (returnStringValue);
            }
            set
            {
                // Encoding.ASCII gives one byte per character, so value.Length equals the byte
                // count here. Characters outside ASCII become '?'. Only the first stnNameLen bytes
                // are copied: a 60-character name keeps its first 50.
                byte[] tempBytes = Encoding.ASCII.GetBytes(value);
                int length = (value.Length < stnNameLen) ? value.Length : stnNameLen;
                // Zeroes the whole 50-byte buffer first so that a shorter new name does not leave
                // the tail of the previous one; the getter then skips those zeros.
                Array.Clear(m_stationName, 0, m_stationName.Length);
                for (int i = 0; i < length; i++)
                {
                    m_stationName[i] = tempBytes[i];
                }
            }
        }

        public string antennaHeight
        {
            get
            {
                string returnStringValue = "";
                foreach (byte t in m_antennaHeight)
                {
                    if ((t >= 32) && (t < 127))
                    {
                        returnStringValue += Convert.ToChar(t).ToString();
                    }
                }
                return (returnStringValue);
            }
            set
            {
                // Copies at most 8 bytes into the antenna-height field; for example "1.5000" fills
                // 6 bytes and leaves the last two as they were.
                byte[] tempBytes = Encoding.ASCII.GetBytes(value);
                int length = (value.Length < antHtLen) ? value.Length : antHtLen;
                m_antennaHeight.Initialize();
                for (int i = 0; i < length; i++)
                {
                    m_antennaHeight[i] = tempBytes[i];
                }
            }
        }

        /// <summary>
        /// Exposes the single height-code byte as a char. Convert.ToByte(char) throws
        /// OverflowException for characters above 255, so only one-byte characters can be stored.
        /// </summary>
        public char heightCode
        {
            get
            {
                return (Convert.ToChar(m_heightCode));
            }
            set
            {
                m_heightCode = Convert.ToByte(value);
            }
        }

        public string stationID
        {
            get
            {
                string returnStringValue = "";
                foreach (byte t in m_stationID)
                {
                    if ((t >= 32) && (t < 127))
                    {
                        returnStringValue += Convert.ToChar(t).ToString();
                    }
                }
                return (returnStringValue);
            }
            set
            {
                byte[] tempBytes = Encoding.ASCII.GetBytes(value);
                int length = (value.Length < stnIDLen) ? value.Length : stnIDLen;
                m_stationID.Initialize();
                for (int i = 0; i < length; i++)
                {
                    m_stationID[i] = tempBytes[i];
                }
            }
        }

        public string cogoCode
        {
            get
            {
                string returnStringValue = "";
                foreach (byte t in m_cogoCode)
                {
                    if ((t >= 32) && (t < 127))
                    {
                        returnStringValue += Convert.ToChar(t).ToString();
                    }
                }
                return (returnStringValue);
            }
            set
            {
                byte[] tempBytes = Encoding.ASCII.GetBytes(value);
                int length = (value.Length < cogoLen) ? value.Length : cogoLen;
                m_cogoCode.Initialize();
                for (int i = 0; i < length; i++)
                {
                    m_cogoCode[i] = tempBytes[i];
                }
            }
        }

        public string remarks
        {
            get
            {
                string returnStringValue = "";
                foreach (byte t in m_remarks)
                {
                    if ((t >= 32) && (t < 127))
                    {
                        returnStringValue += Convert.ToChar(t).ToString();
                    }
                }
                return (returnStringValue);
            }
            set
            {
                // Sets the variable-length part, so unlike the fixed fields the array is replaced
                // and the record's size changes with it.
                Encoding ascii = Encoding.ASCII;
                // A string longer than maxRemarksLen (166) is cut to its first 165 characters
                // before encoding.
                if (value.Length > maxRemarksLen)
                {
                    value = value.Remove(165);
                }
                m_remarks = ascii.GetBytes(value);
                // Must run after m_remarks is replaced, because bufferedSize reads the new
                // remarks. len1 is one byte, and Convert.ToByte throws OverflowException if header
                // plus payload passes 255.
                header.len1 = Convert.ToByte(header.bufferedSize() + bufferedSize());
            }
        }

        /// <summary>
        /// Fixed-width buffers sized by the constants below; readFromStream replaces them with
        /// arrays of the same widths.
        /// </summary>
        private byte[] m_stationName = new byte[stnNameLen];
        private byte[] m_antennaHeight = new byte[antHtLen];
        /// <summary>
        /// A new record starts with height code 'V' until a read or the setter changes it.
        /// </summary>
        private byte m_heightCode = Convert.ToByte('V');
        private byte[] m_stationID = new byte[stnIDLen];
        private byte[] m_cogoCode = new byte[cogoLen];
        /// <summary>
        /// Remarks start empty, so a fresh record's bufferedSize is 83 until remarks are set or
        /// read.
        /// </summary>
        private byte[] m_remarks = new byte[0];
        private const int stnNameLen = 50;
        private const int antHtLen = 8;
        private const int stnIDLen = 8;
        private const int cogoLen = 16;
        private const int maxRemarksLen = 166;
    }

    /// <summary>
    /// Subtype 27 payload: 6-byte GPS time-of-week text, 2-byte antenna type, 8-byte antenna
    /// serial, with no variable part.
    /// </summary>
    public class CdatType16_27 : CdatRecord
    {
        public CdatType16_27()
            : base(datType.REFERENCE_STATION_INFO, (byte)27)
        {
            m_gpsTimeOfWeek.Initialize();
            m_antennaType.Initialize();
            m_antennaSerial.Initialize();
        }

        /// <summary>
        /// Reads exactly 16 bytes and does not consult the header, since every field has a fixed
        /// width.
        /// </summary>
        public override void readFromStream(BinaryReader inStream)
        {
            m_gpsTimeOfWeek = inStream.ReadBytes(gpsTimeLen);
            m_antennaType = inStream.ReadBytes(antTypeLen);
            m_antennaSerial = inStream.ReadBytes(antSerialLen);
        }

        public override void writeToStream(BinaryWriter outStream)
        {
            outStream.Write(m_gpsTimeOfWeek);
            outStream.Write(m_antennaType);
            outStream.Write(m_antennaSerial);
        }

        public override int bufferedSize()
        {
            // 6 + 2 + 8 = 16, the sum of the three field widths.
            return 16;
        }

        public string gpsTimeOfWeek
        {
            get
            {
                // Returns only the printable ASCII bytes, so unused zero bytes in the 6-byte field
                // vanish from the text.
                string returnStringValue = "";
                foreach (byte t in m_gpsTimeOfWeek)
                {
                    if ((t >= 32) && (t < 127))
                    {
                        returnStringValue += Convert.ToChar(t).ToString();
                    }
                }
                return (returnStringValue);
            }
            set
            {
                // Copies up to 6 ASCII bytes; a 9-character value keeps its first 6.
                byte[] tempBytes = Encoding.ASCII.GetBytes(value);
                int length = (value.Length < gpsTimeLen) ? value.Length : gpsTimeLen;
                m_gpsTimeOfWeek.Initialize();
                for (int i = 0; i < length; i++)
                {
                    m_gpsTimeOfWeek[i] = tempBytes[i];
                }
            }
        }

        public string antennaType
        {
            get
            {
                string returnStringValue = "";
                foreach (byte t in m_antennaType)
                {
                    if ((t >= 32) && (t < 127))
                    {
                        returnStringValue += Convert.ToChar(t).ToString();
                    }
                }
                return (returnStringValue);
            }
            set
            {
                // The antenna type field is only 2 bytes wide, so any longer string is cut to 2
                // characters.
                byte[] tempBytes = Encoding.ASCII.GetBytes(value);
                int length = (value.Length < antTypeLen) ? value.Length : antTypeLen;
                m_antennaType.Initialize();
                for (int i = 0; i < length; i++)
                {
                    m_antennaType[i] = tempBytes[i];
                }
            }
        }

        public string antennaSerial
        {
            get
            {
                string returnStringValue = "";
                foreach (byte t in m_antennaSerial)
                {
                    if ((t >= 32) && (t < 127))
                    {
                        returnStringValue += Convert.ToChar(t).ToString();
                    }
                }
                return (returnStringValue);
            }
            set
            {
                byte[] tempBytes = Encoding.ASCII.GetBytes(value);
                int length = (value.Length < antSerialLen) ? value.Length : antSerialLen;
                m_antennaSerial.Initialize();
                for (int i = 0; i < length; i++)
                {
                    m_antennaSerial[i] = tempBytes[i];
                }
            }
        }

        /// <summary>
        /// Widths 6, 2 and 8 fix the 16-byte layout that bufferedSize reports.
        /// </summary>
        private byte[] m_gpsTimeOfWeek = new byte[gpsTimeLen];
        private byte[] m_antennaType = new byte[antTypeLen];
        private byte[] m_antennaSerial = new byte[antSerialLen];
        private const int gpsTimeLen = 6;
        private const int antTypeLen = 2;
        private const int antSerialLen = 8;
    }

    /// <summary>
    /// Subtype 29 payload: 50-byte station name, 8-byte ID, then latitude, longitude and height
    /// stored as text in 13, 13 and 8 bytes.
    /// </summary>
    public class CdatType16_29 : CdatRecord
    {
        public CdatType16_29()
            : base(datType.REFERENCE_STATION_INFO, (byte)29)
        {
            m_stationName.Initialize();
            m_stationID.Initialize();
            m_latitude.Initialize();
            m_longitude.Initialize();
            m_height.Initialize();
        }

        /// <summary>
        /// Reads the five fields in the same order writeToStream writes them, 92 bytes in all.
        /// </summary>
        public override void readFromStream(BinaryReader inStream)
        {
            m_stationName = inStream.ReadBytes(stnNameLen);
            m_stationID = inStream.ReadBytes(stnIdLen);
            m_latitude = inStream.ReadBytes(latLen);
            m_longitude = inStream.ReadBytes(lonLen);
            m_height = inStream.ReadBytes(haeLen);
        }

        public override void writeToStream(BinaryWriter outStream)
        {
            outStream.Write(m_stationName);
            outStream.Write(m_stationID);
            outStream.Write(m_latitude);
            outStream.Write(m_longitude);
            outStream.Write(m_height);
        }

        public override int bufferedSize()
        {
            // 50 + 8 + 13 + 13 + 8 = 92.
            return 92;
        }

        public string stationName
        {
            get
            {
                string returnStringValue = "";
                foreach (byte t in m_stationName)
                {
                    if ((t >= 32) && (t < 127))
                    {
                        returnStringValue += Convert.ToChar(t).ToString();
                    }
                }
                return (returnStringValue);
            }
            set
            {
                byte[] tempBytes = Encoding.ASCII.GetBytes(value);
                int length = (value.Length < stnNameLen) ? value.Length : stnNameLen;
                m_stationName.Initialize();
                for (int i = 0; i < length; i++)
                {
                    m_stationName[i] = tempBytes[i];
                }
            }
        }

        public string stationID
        {
            get
            {
                string returnStringValue = "";
                foreach (byte t in m_stationID)
                {
                    if ((t >= 32) && (t < 127))
                    {
                        returnStringValue += Convert.ToChar(t).ToString();
                    }
                }
                return (returnStringValue);
            }
            set
            {
                byte[] tempBytes = Encoding.ASCII.GetBytes(value);
                int length = (value.Length < stnIdLen) ? value.Length : stnIdLen;
                m_stationID.Initialize();
                for (int i = 0; i < length; i++)
                {
                    m_stationID[i] = tempBytes[i];
                }
            }
        }

        /// <summary>
        /// Latitude is held as ASCII text, not as a number; the getter returns its printable
        /// characters unparsed.
        /// </summary>
        public string latitude
        {
            get
            {
                string returnStringValue = "";
                foreach (byte t in m_latitude)
                {
                    if ((t >= 32) && (t < 127))
                    {
                        returnStringValue += Convert.ToChar(t).ToString();
                    }
                }
                return (returnStringValue);
            }
            set
            {
                // A coordinate string longer than 13 characters is cut to its first 13 when
                // stored.
                byte[] tempBytes = Encoding.ASCII.GetBytes(value);
                int length = (value.Length < latLen) ? value.Length : latLen;
                m_latitude.Initialize();
                for (int i = 0; i < length; i++)
                {
                    m_latitude[i] = tempBytes[i];
                }
            }
        }

        public string longitude
        {
            get
            {
                string returnStringValue = "";
                foreach (byte t in m_longitude)
                {
                    if ((t >= 32) && (t < 127))
                    {
                        returnStringValue += Convert.ToChar(t).ToString();
                    }
                }
                return (returnStringValue);
            }
            set
            {
                byte[] tempBytes = Encoding.ASCII.GetBytes(value);
                int length = (value.Length < lonLen) ? value.Length : lonLen;
                m_longitude.Initialize();
                for (int i = 0; i < length; i++)
                {
                    m_longitude[i] = tempBytes[i];
                }
            }
        }

        public string height
        {
            get
            {
                string returnStringValue = "";
                foreach (byte t in m_height)
                {
                    if ((t >= 32) && (t < 127))
                    {
                        returnStringValue += Convert.ToChar(t).ToString();
                    }
                }
                return (returnStringValue);
            }
            set
            {
                // Height text is limited to 8 bytes, so a 10-character value keeps its first 8.
                byte[] tempBytes = Encoding.ASCII.GetBytes(value);
                int length = (value.Length < haeLen) ? value.Length : haeLen;
                m_height.Initialize();
                for (int i = 0; i < length; i++)
                {
                    m_height[i] = tempBytes[i];
                }
            }
        }

        /// <summary>
        /// The five widths below total the 92 bytes that bufferedSize returns.
        /// </summary>
        private byte[] m_stationName = new byte[stnNameLen];
        private byte[] m_stationID = new byte[stnIdLen];
        private byte[] m_latitude = new byte[latLen];
        private byte[] m_longitude = new byte[lonLen];
        private byte[] m_height = new byte[haeLen];
        private const int stnNameLen = 50;
        private const int stnIdLen = 8;
        private const int latLen = 13;
        private const int lonLen = 13;
        private const int haeLen = 8;
    }

    /// <summary>
    /// Subtype 30 follows the subtype-3 layout without the 50-byte station name: antenna height,
    /// height code, station ID, cogo code, then remarks.
    /// </summary>
    public class CdatType16_30 : CdatRecord
    {
        public CdatType16_30()
            : base(datType.REFERENCE_STATION_INFO, (byte)30)
        {
            m_antennaHeight.Initialize();
            m_stationID.Initialize();
            m_cogoCode.Initialize();
            m_remarks.Initialize();
        }

        /// <summary>
        /// The header must already be read, since the remarks length is derived from header.len1.
        /// </summary>
        public override void readFromStream(BinaryReader inStream)
        {
            m_antennaHeight = inStream.ReadBytes(antHtLen);
            m_heightCode = inStream.ReadByte();
            m_stationID = inStream.ReadBytes(stnIDLen);
            m_cogoCode = inStream.ReadBytes(cogoLen);
            // Remarks are len1 minus the header and the 33 fixed bytes (8+1+8+16). With header
            // size h and len1 = h + 40, 7 remark bytes are read.
            m_remarks = inStream.ReadBytes(header.len1 - (header.bufferedSize() + 1 + antHtLen + stnIDLen + cogoLen));
        }

        public override void writeToStream(BinaryWriter outStream)
        {
            outStream.Write(m_antennaHeight);
            outStream.Write(m_heightCode);
            outStream.Write(m_stationID);
            outStream.Write(m_cogoCode);
            outStream.Write(m_remarks);
        }

        public override int bufferedSize()
        {
            // 32 + 1 equals the 33 fixed bytes; printable remark characters are added, so remarks
            // "OK" give 35.
            return 32 + remarks.Length + 1;
        }

        public string antennaHeight
        {
            get
            {
                string returnStringValue = "";
                foreach (byte t in m_antennaHeight)
                {
                    if ((t >= 32) && (t < 127))
                    {
                        returnStringValue += Convert.ToChar(t).ToString();
                    }
                }
                return (returnStringValue);
            }
            set
            {
                // Up to 8 ASCII bytes are copied into the antenna-height buffer.
                byte[] tempBytes = Encoding.ASCII.GetBytes(value);
                int length = (value.Length < antHtLen) ? value.Length : antHtLen;
                m_antennaHeight.Initialize();
                for (int i = 0; i < length; i++)
                {
                    m_antennaHeight[i] = tempBytes[i];
                }
            }
        }

        /// <summary>
        /// Single-byte height code, defaulting to 'V' from the field initializer.
        /// </summary>
        public char heightCode
        {
            get
            {
                return (Convert.ToChar(m_heightCode));
            }
            set
            {
                m_heightCode = Convert.ToByte(value);
            }
        }

        public string stationID
        {
            get
            {
                string returnStringValue = "";
                foreach (byte t in m_stationID)
                {
                    if ((t >= 32) && (t < 127))
                    {
                        returnStringValue += Convert.ToChar(t).ToString();
                    }
                }
                return (returnStringValue);
            }
            set
            {
                byte[] tempBytes = Encoding.ASCII.GetBytes(value);
                int length = (value.Length < stnIDLen) ? value.Length : stnIDLen;
                m_stationID.Initialize();
                for (int i = 0; i < length; i++)
                {
                    m_stationID[i] = tempBytes[i];
                }
            }
        }

        public string cogoCode
        {
            get
            {
                string returnStringValue = "";
                foreach (byte t in m_cogoCode)
                {
                    if ((t >= 32) && (t < 127))
                    {
                        returnStringValue += Convert.ToChar(t).ToString();
                    }
                }
                return (returnStringValue);
            }
            set
            {
                byte[] tempBytes = Encoding.ASCII.GetBytes(value);
                int length = (value.Length < cogoLen) ? value.Length : cogoLen;
                m_cogoCode.Initialize();
                for (int i = 0; i < length; i++)
                {
                    m_cogoCode[i] = tempBytes[i];
                }
            }
        }

        public string remarks
        {
            get
            {
                string returnStringValue = "";
                foreach (byte t in m_remarks)
                {
                    if ((t >= 32) && (t < 127))
                    {
                        returnStringValue += Convert.ToChar(t).ToString();
                    }
                }
                return (returnStringValue);
            }
            // Same limits as the subtype-3 remarks: strings over 166 characters are cut to their
            // first 165, and header.len1 is recomputed afterwards.
            set
            {
                Encoding ascii = Encoding.ASCII;
                if (value.Length > maxRemarksLen)
                {
                    value = value.Remove(165);
                }
                m_remarks = ascii.GetBytes(value);
                // Recomputed after the new remarks are stored so that bufferedSize includes them.
                // The value must fit in a byte or Convert.ToByte throws.
                header.len1 = Convert.ToByte(header.bufferedSize() + bufferedSize());
            }
        }

        /// <summary>
        /// Field widths 8, 1, 8 and 16 give the 33 fixed bytes used in readFromStream and
        /// bufferedSize.
        /// </summary>
        private byte[] m_antennaHeight = new byte[antHtLen];
        private byte m_heightCode = Convert.ToByte('V');
        private byte[] m_stationID = new byte[stnIDLen];
        private byte[] m_cogoCode = new byte[cogoLen];
        private byte[] m_remarks = new byte[0];
        private const int antHtLen = 8;
        private const int stnIDLen = 8;
        private const int cogoLen = 16;
        private const int maxRemarksLen = 166;
    }

    /// <summary>
    /// Subtype 31 payload: 8-byte station ID, 16-byte cogo code, then remarks, with no height
    /// fields.
    /// </summary>
    public class CdatType16_31 : CdatRecord
    {
        public CdatType16_31()
            : base(datType.REFERENCE_STATION_INFO, (byte)31)
        {
            m_stationID.Initialize();
            m_cogoCode.Initialize();
            m_remarks.Initialize();
        }

        /// <summary>
        /// Unlike subtypes 3 and 30, the remarks length here is taken from header.length() instead
        /// of header.len1.
        /// </summary>
        public override void readFromStream(BinaryReader inStream)
        {
            m_stationID = inStream.ReadBytes(stnIDLen);
            m_cogoCode = inStream.ReadBytes(cogoLen);
            // Reads whatever header.length() leaves after the header size and the 24 fixed bytes.
            m_remarks = inStream.ReadBytes(header.length() - (header.bufferedSize() + stnIDLen + cogoLen));
        }

        public override void writeToStream(BinaryWriter outStream)
        {
            outStream.Write(m_stationID);
            outStream.Write(m_cogoCode);
            outStream.Write(m_remarks);
        }

        public override int bufferedSize()
        {
            // 8 + 16 = 24 fixed bytes plus the printable remark characters, with no extra byte
            // because there is no height code.
            return 24 + remarks.Length;
        }

        public string stationID
        {
            get
            {
                string returnStringValue = "";
                foreach (byte t in m_stationID)
                {
                    if ((t >= 32) && (t < 127))
                    {
                        returnStringValue += Convert.ToChar(t).ToString();
                    }
                }
                return (returnStringValue);
            }
            set
            {
                // Station ID keeps at most 8 ASCII bytes.
                byte[] tempBytes = Encoding.ASCII.GetBytes(value);
                int length = (value.Length < stnIDLen) ? value.Length : stnIDLen;
                m_stationID.Initialize();
                for (int i = 0; i < length; i++)
                {
                    m_stationID[i] = tempBytes[i];
                }
            }
        }

        public string cogoCode
        {
            get
            {
                string returnStringValue = "";
                foreach (byte t in m_cogoCode)
                {
                    if ((t >= 32) && (t < 127))
                    {
                        returnStringValue += Convert.ToChar(t).ToString();
                    }
                }
                return (returnStringValue);
            }
            set
            {
                byte[] tempBytes = Encoding.ASCII.GetBytes(value);
                int length = (value.Length < cogoLen) ? value.Length : cogoLen;
                m_cogoCode.Initialize();
                for (int i = 0; i < length; i++)
                {
                    m_cogoCode[i] = tempBytes[i];
                }
            }
        }

        public string remarks
        {
            get
            {
                string returnStringValue = "";
                foreach (byte t in m_remarks)
                {
                    if ((t >= 32) && (t < 127))
                    {
                        returnStringValue += Convert.ToChar(t).ToString();
                    }
                }
                return (returnStringValue);
            }
            set
            {
                Encoding ascii = Encoding.ASCII;
                // maxRemarksLen is 224 here; a longer string is cut to its first 223 characters.
                if (value.Length > maxRemarksLen)
                {
                    value = value.Remove(223);
                }
                m_remarks = ascii.GetBytes(value);
                // Runs after m_remarks is replaced, so the new length is counted; a total over 255
                // makes Convert.ToByte throw.
                header.len1 = Convert.ToByte(header.bufferedSize() + bufferedSize());
            }
        }

        /// <summary>
        /// Widths 8 and 16 are the 24 fixed bytes counted in bufferedSize.
        /// </summary>
        private byte[] m_stationID = new byte[stnIDLen];
        private byte[] m_cogoCode = new byte[cogoLen];
        private byte[] m_remarks = new byte[0];
        private const int stnIDLen = 8;
        private const int cogoLen = 16;
        private const int maxRemarksLen = 224;
    }

    /// <summary>
    /// Subtype 36 has no payload fields: reading and writing touch no bytes and the size is 0.
    /// </summary>
    public class CdatType16_36 : CdatRecord
    {
        public CdatType16_36()
            : base(datType.REFERENCE_STATION_INFO, (byte)36)
        {
        }

        /// <summary>
        /// Consumes nothing, so any payload bytes of this subtype stay in the stream for the caller
        /// to deal with.
        /// </summary>
        public override void readFromStream(BinaryReader inStream)
        {
        }

        public override void writeToStream(BinaryWriter outStream)
        {
        }

        public override int bufferedSize()
        {
            return 0;
        }
    }

    /// <summary>
    /// Subtype 40 carries no fields; it reads and writes nothing and reports size 0.
    /// </summary>
    public class CdatType16_40 : CdatRecord
    {
        public CdatType16_40()
            : base(datType.REFERENCE_STATION_INFO, (byte)40)
        {
        }

        public override void readFromStream(BinaryReader inStream)
        {
        }

        public override void writeToStream(BinaryWriter outStream)
        {
        }

        public override int bufferedSize()
        {
            return 0;
        }
    }

    /// <summary>
    /// Subtype 41 carries no fields; it reads and writes nothing and reports size 0.
    /// </summary>
    public class CdatType16_41 : CdatRecord
    {
        public CdatType16_41()
            : base(datType.REFERENCE_STATION_INFO, (byte)41)
        {
        }

        public override void readFromStream(BinaryReader inStream)
        {
        }

        public override void writeToStream(BinaryWriter outStream)
        {
        }

        public override int bufferedSize()
        {
            return 0;
        }
    }

    /// <summary>
    /// Subtype 42 payload: a 16-byte cogo code followed by variable-length remarks of up to 232
    /// bytes when set through the property.
    /// </summary>
    public class CdatType16_42 : CdatRecord
    {
        public CdatType16_42()
            : base(datType.REFERENCE_STATION_INFO, (byte)42)
        {
        }

        /// <summary>
        /// The cogo code is read first because the remarks length depends on it being a fixed 16
        /// bytes.
        /// </summary>
        public override void readFromStream(BinaryReader inStream)
        {
            m_cogoCode = inStream.ReadBytes(cogoCodeLen);
            // Takes header.length() minus 20 bytes as the remarks.
            m_remarks = inStream.ReadBytes(header.length() - 20);
        }

        public override void writeToStream(BinaryWriter outStream)
        {
            outStream.Write(m_cogoCode);
            outStream.Write(m_remarks);
        }

        public override int bufferedSize()
        {
            // Sums the actual array lengths instead of a constant, so it follows whatever
            // readFromStream or the setters stored.
            return (m_cogoCode.Length + m_remarks.Length);
        }

        public string cogoCode
        {
            get
            {
                // Returns the printable ASCII from the cogo code; zero padding is skipped.
                string returnStringValue = "";
                foreach (byte t in m_cogoCode)
                {
                    if ((t >= 32) && (t < 127))
                    {
                        returnStringValue += Convert.ToChar(t).ToString();
                    }
                }
                return (returnStringValue);
            }
            set
            {
                // Copies up to 16 bytes of the new cogo code.
                byte[] tempBytes = Encoding.ASCII.GetBytes(value);
                int length = (value.Length < cogoCodeLen) ? value.Length : cogoCodeLen;
                m_cogoCode.Initialize();
                for (int i = 0; i < length; i++)
                {
                    m_cogoCode[i] = tempBytes[i];
                }
            }
        }
        public string remarks
        {
            get
            {
                string returnStringValue = "";

                foreach (byte t in m_remarks)
                {
                    if ((t >= 32) && (t < 127))
                    {
                        returnStringValue += Convert.ToChar(t).ToString();
                    }
                }
                return (returnStringValue);
            }
            set
            {
                // Remarks are capped at remarksLen (232) characters; a 300-character string stores
                // its first 232.
                byte[] tempBytes = Encoding.ASCII.GetBytes(value);
                int length = (value.Length < remarksLen) ? value.Length : remarksLen;
                // A new array is sized to the text itself, with no padding, so the stored length
                // equals the copied length.
                m_remarks = new byte[length];
                for (int i = 0; i < length; i++)
                {
                    m_remarks[i] = tempBytes[i];
                }
                // Recomputed after the remarks change; with 16 cogo bytes and 232 remark bytes the
                // header must add no more than 7 bytes for Convert.ToByte to succeed.
                header.len1 = Convert.ToByte(header.bufferedSize() + bufferedSize());
            }
        }

        private byte[] m_cogoCode = new byte[cogoCodeLen];
        private byte[] m_remarks = new byte[0];
        private const int cogoCodeLen = 16;
        private const int remarksLen = 232;
    }

    /// <summary>
    /// Subtype 43 payload: only the 8-byte antenna height and the single height-code byte.
    /// </summary>
    public class CdatType16_43 : CdatRecord
    {
        public CdatType16_43()
            : base(datType.REFERENCE_STATION_INFO, (byte)43)
        {
        }

        /// <summary>
        /// Reads the same 9 bytes that writeToStream writes.
        /// </summary>
        public override void readFromStream(BinaryReader inStream)
        {
            m_antennaHeight = inStream.ReadBytes(antHtLen);
            m_heightCode = inStream.ReadByte();
        }

        public override void writeToStream(BinaryWriter outStream)
        {
            outStream.Write(m_antennaHeight);
            outStream.Write(m_heightCode);
        }

        public override int bufferedSize()
        {
            // 8 antenna-height bytes + 1 height-code byte = 9.
            return 9;
        }

        public string antennaHeight
        {
            get
            {
                string returnStringValue = "";
                foreach (byte t in m_antennaHeight)
                {
                    if ((t >= 32) && (t < 127))
                    {
                        returnStringValue += Convert.ToChar(t).ToString();
                    }
                }
                return (returnStringValue);
            }
            set
            {
                // Keeps at most 8 ASCII bytes of the new height text.
                byte[] tempBytes = Encoding.ASCII.GetBytes(value);
                int length = (value.Length < antHtLen) ? value.Length : antHtLen;
                m_antennaHeight.Initialize();
                for (int i = 0; i < length; i++)
                {
                    m_antennaHeight[i] = tempBytes[i];
                }
            }
        }

        /// <summary>
        /// Height code defaults to 'V'; characters above 255 make Convert.ToByte throw.
        /// </summary>
        public char heightCode
        {
            get
            {
                return (Convert.ToChar(m_heightCode));
            }
            set
            {
                m_heightCode = Convert.ToByte(value);
            }
        }

        private byte[] m_antennaHeight = new byte[antHtLen];
        private byte m_heightCode = Convert.ToByte('V');
        private const int antHtLen = 8;
    }

    /// <summary>
    /// Subtype 48 carries no fields; it reads and writes nothing and reports size 0.
    /// </summary>
    public class CdatType16_48 : CdatRecord
    {
        public CdatType16_48()
            : base(datType.REFERENCE_STATION_INFO, (byte)48)
        {
        }

        public override void readFromStream(BinaryReader inStream)
        {
        }

        public override void writeToStream(BinaryWriter outStream)
        {
        }

        public override int bufferedSize()
        {
            return 0;
        }
    }

    /// <summary>
    /// Subtype 49 payload: two single bytes followed by ten raw byte arrays of widths 3, 2, 2, 2
    /// and six of 5, exposed without any text conversion.
    /// </summary>
    public class CdatType16_49 : CdatRecord
    {
        public CdatType16_49()
            : base(datType.REFERENCE_STATION_INFO, (byte)49)
        {
        }

        /// <summary>
        /// Reads 41 bytes in a fixed order; writeToStream writes them back in the same order.
        /// </summary>
        public override void readFromStream(BinaryReader inStream)
        {
            m_reserved = inStream.ReadByte();
            m_moveAbortCode = inStream.ReadByte();
            m_rcvrMeasCycle = inStream.ReadBytes(3);
            m_minContTrackTime4svs = inStream.ReadBytes(2);
            m_minContTrackTime5svs = inStream.ReadBytes(2);
            m_minContTrackTime6svs = inStream.ReadBytes(2);
            m_curContTrackTime4svs = inStream.ReadBytes(5);
            m_curContTrackTime5svs = inStream.ReadBytes(5);
            m_curContTrackTime6svs = inStream.ReadBytes(5);
            m_maxContTrackTime4svs = inStream.ReadBytes(5);
            m_maxContTrackTime5svs = inStream.ReadBytes(5);
            m_maxContTrackTime6svs = inStream.ReadBytes(5);
        }

        public override void writeToStream(BinaryWriter outStream)
        {
            outStream.Write(m_reserved);
            outStream.Write(m_moveAbortCode);
            outStream.Write(m_rcvrMeasCycle);
            outStream.Write(m_minContTrackTime4svs);
            outStream.Write(m_minContTrackTime5svs);
            outStream.Write(m_minContTrackTime6svs);
            outStream.Write(m_curContTrackTime4svs);
            outStream.Write(m_curContTrackTime5svs);
            outStream.Write(m_curContTrackTime6svs);
            outStream.Write(m_maxContTrackTime4svs);
            outStream.Write(m_maxContTrackTime5svs);
            outStream.Write(m_maxContTrackTime6svs);
        }

        public override int bufferedSize()
        {
            // 1 + 1 + 3 + 3×2 + 6×5 = 41.
            return 41;
        }

        public byte reserved
        {
            get
            {
                return (m_reserved);
            }
            set
            {
                m_reserved = value;
            }
        }

        public byte moveAbortCode
        {
            get
            {
                return (m_moveAbortCode);
            }
            set
            {
                m_moveAbortCode = value;
            }
        }

        /// <summary>
        /// The getter hands out the stored array itself, so changes to it through the caller alter
        /// what writeToStream emits.
        /// </summary>
        public byte[] rcvrMeasCycle
        {
            get
            {
                return (m_rcvrMeasCycle);
            }
            // No width check is made here; bufferedSize stays 41 whatever is assigned, so callers
            // keep it accurate only by assigning arrays of the widths readFromStream uses.
            set
            {
                m_rcvrMeasCycle = value;
            }
        }

        public byte[] minContTrackTime4svs
        {
            get
            {
                return (m_minContTrackTime4svs);
            }
            set
            {
                m_minContTrackTime4svs = value;
            }
        }

        public byte[] minContTrackTime5svs
        {
            get
            {
                return (m_minContTrackTime5svs);
            }
            set
            {
                m_minContTrackTime5svs = value;
            }
        }

        public byte[] minContTrackTime6svs
        {
            get
            {
                return (m_minContTrackTime6svs);
            }
            set
            {
                m_minContTrackTime6svs = value;
            }
        }

        public byte[] curContTrackTime4svs
        {
            get
            {
                return (m_curContTrackTime4svs);
            }
            set
            {
                m_curContTrackTime4svs = value;
            }
        }

        public byte[] curContTrackTime5svs
        {
            get
            {
                return (m_curContTrackTime5svs);
            }
            set
            {
                m_curContTrackTime5svs = value;
            }
        }

        public byte[] curContTrackTime6svs
        {
            get
            {
                return (m_curContTrackTime6svs);
            }
            set
            {
                m_curContTrackTime6svs = value;
            }
        }

        public byte[] maxContTrackTime4svs
        {
            get
            {
                return (m_maxContTrackTime4svs);
            }
            set
            {
                m_maxContTrackTime4svs = value;
            }
        }

        public byte[] maxContTrackTime5svs
        {
            get
            {
                return (m_maxContTrackTime5svs);
            }
            set
            {
                m_maxContTrackTime5svs = value;
            }
        }

        public byte[] maxContTrackTime6svs
        {
            get
            {
                return (m_maxContTrackTime6svs);
            }
            set
            {
                m_maxContTrackTime6svs = value;
            }
        }

        /// <summary>
        /// The array widths here set the 41-byte layout that bufferedSize reports.
        /// </summary>
        private byte m_reserved;
        private byte m_moveAbortCode;
        private byte[] m_rcvrMeasCycle = new byte[3];
        private byte[] m_minContTrackTime4svs = new byte[2];
        private byte[] m_minContTrackTime5svs = new byte[2];
        private byte[] m_minContTrackTime6svs = new byte[2];
        private byte[] m_curContTrackTime4svs = new byte[5];
        private byte[] m_curContTrackTime5svs = new byte[5];
        private byte[] m_curContTrackTime6svs = new byte[5];
        private byte[] m_maxContTrackTime4svs = new byte[5];
        private byte[] m_maxContTrackTime5svs = new byte[5];
        private byte[] m_maxContTrackTime6svs = new byte[5];
    }

    /// <summary>
    /// Subtype 199 payload: free text of the form "key:value". It is kept as raw bytes for writing
    /// back, and a few keys are also parsed into properties.
    /// </summary>
    public class CdatType16_199 : CdatRecord
    {
        public CdatType16_199()
            : base(datType.REFERENCE_STATION_INFO, (byte)199)
        {
        }

        /// <summary>
        /// Reports the length of the key text that writeToStream emits.
        /// </summary>
        public override int bufferedSize()
        {
            // Zero until readFromStream has stored a payload.
            return m_keyRecord.Length;
        }

        public override void readFromStream(BinaryReader inStream)
        {
            // The payload is everything len1 counts beyond the header, so the header must already
            // be read.
            m_keyRecord = inStream.ReadBytes(header.len1 - header.bufferedSize());
            string tempKey = "";
            // Keeps printable ASCII only, so trailing zeros or control bytes do not end up in the
            // key or value.
            foreach (byte t in m_keyRecord)
            {
                if ((t >= 32) && (t < 127))
                {
                    tempKey += Convert.ToChar(t).ToString();
                }
            }
            // Only text with exactly one ':' is parsed. "A:B:C" splits into three parts and is
            // skipped, leaving keyName and the other fields unchanged.
            string[] words = tempKey.Split(':');
            if (words.Length == 2)
            {
                m_keyName = words[0];
                // Any key not listed below matches no case and is ignored; keyName is still
                // recorded.
                switch (words[0])
                {
                    case "SessionMeasIntervalMsecs":
                        {
                            m_measureInterval = Convert.ToDouble(words[1]) / (double)1000.0;
                        }
                        break;
                    // These keys are recognized but their values are not stored anywhere.
                    case "observerName":
                    case "agencyName":
                    case "AntennaApcHeight":
                    case "AntennaType":
                        break;
                    case "AntennaSerialNumber":
                        {
                            // The serial is kept as the text after the colon, unparsed.
                            m_antennaSN = words[1];
                            break;
                        }
                    // Station name, code and position keys are recognized but their values are not
                    // stored.
                    case "RefStationName":
                    case "RefStationCode":
                    case "RefStationLLH":
                        break;
                }
            }
        }

        /// <summary>
        /// Writes the key text exactly as it was read.
        /// </summary>
        public override void writeToStream(BinaryWriter outStream)
        {
            outStream.Write(m_keyRecord);
        }

        /// <summary>
        /// Holds the interval in seconds as parsed from the key text; setting it does not change
        /// m_keyRecord, so writeToStream still emits the text that was read.
        /// </summary>
        public double measureInterval
        {
            get
            {
                return (m_measureInterval);
            }
            set
            {
                m_measureInterval = value;
            }
        }

        /// <summary>
        /// Name of the last key parsed, or "" if the text had no single colon.
        /// </summary>
        public string keyName
        {
            get
            {
                return (m_keyName);
            }
            set
            {
                m_keyName = value;
            }
        }

        public string antennaSN
        {
            get
            {
                return (m_antennaSN);
            }
            set
            {
                m_antennaSN = value;
            }
        }

        /// <summary>
        /// m_keyRecord is the payload that writeToStream emits; the parsed fields are taken from it
        /// during readFromStream and are not written back.
        /// </summary>
        private double m_measureInterval;
        private byte[] m_keyRecord = new byte[0];
        private string m_antennaType = "";
        private string m_antennaSN = "";
        private string m_keyName = "";
    }
}
