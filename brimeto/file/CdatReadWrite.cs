/*
 * Defines the payload layouts of several record kinds that share the CdatRecord base: a MET text
 * record (type 16, subtype 254), event-mark, time and comment records (type 19) and
 * weather-reading and comment records (type 20). Each class reports its payload byte count through
 * bufferedSize, fills its fields from a BinaryReader in readFromStream and writes the same fields
 * back in writeToStream. Variable-length records work out how many bytes to read from the header's
 * length field minus the header's own size. Text payloads are kept as raw bytes and handed out as
 * printable ASCII, and most text setters cut the input and store the new total length in the
 * one-byte header.len1. The MET record parses its text into scaled readings and tilt values each
 * time it is read or assigned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace brimeto.file {

    /// <summary>
    /// Holds one MET text message as raw bytes and, after each read or assignment, decodes it into
    /// met readings (haveMet) or tilt readings (haveTilt) according to the sentence tag in its
    /// third '|' field.
    /// </summary>
    public class CdatType16_254 : CdatRecord {
        private const int maxMessageLen = 251;
        /// <summary>
        /// Stays false until a decode sets it, and is cleared only by a decode whose sentence tag
        /// is not recognised.
        /// </summary>
        private bool m_haveMet;
        /// <summary>
        /// Not part of the payload: the caller sets it, and the tilt branches copy it into
        /// m_tiltGPSWeek while decoding.
        /// </summary>
        private int m_gpsWeek;
        private double m_timeOfWeek;
        /// <summary>
        /// The four readings hold scaled integers, not raw values; the scaling is described in the
        /// $WIXDR branch below.
        /// </summary>
        private short m_pressure;
        private short m_tempDryBulb;
        private short m_tempWetBulb;
        private short m_humidity;
        private uint m_weatherCode;
        private bool m_haveTilt;
        private int m_tiltGPSWeek;
        private double m_tiltTimeOfWeek;
        private double m_tiltNorth;
        private double m_tiltEast;
        private double m_tiltTemp;
        /// <summary>
        /// Starts empty, so a new record reports a payload size of 0 until a message is read or
        /// assigned.
        /// </summary>
        private byte[] m_met3Message = new byte[0];

        public CdatType16_254() : base(datType.typeMETData, 254) {
        }
        public override int bufferedSize() {
            return m_met3Message.Length;
        }
        public override void readFromStream(BinaryReader inStream) {
            // The payload is the whole rest of the record, so its byte count is len1 minus the
            // header size; for example, a len1 of 60 with an 8-byte header reads 52 bytes.
            m_met3Message = inStream.ReadBytes(header.len1 - header.bufferedSize());
            // Decoding runs inside the read, so a badly formed message makes readFromStream throw
            // after its bytes are consumed.
            decodeMetMessage();
        }
        public override void writeToStream(BinaryWriter outStream) {
            // Writes only the bytes; len1 is refreshed by the met3Message setter, not here.
            outStream.Write(m_met3Message);
        }
        private void decodeMetMessage() {
            // Goes through the getter, so control characters such as a trailing CR/LF are dropped
            // before splitting.
            string message = met3Message;
            string[] messageParameters = message.Split('|');
            // With fewer than three '|' fields nothing is changed, and both flags keep their
            // previous values. Field 1 is never read.
            if (messageParameters.Length >= 3) {
                // Parsed before the tag is checked and outside any try, so a bad number here
                // throws FormatException directly.
                m_timeOfWeek = Convert.ToDouble(messageParameters[0], m_provider);
                string[] sentenceParams = messageParameters[2].Split(',');
                // Tags are compared after ToUpper, so "$wixdr" matches as well.
                if (sentenceParams[0].ToUpper() == "$WIXDR") {
                    try {
                        if (sentenceParams[3].ToUpper() == "C") {    // $WIXDR,C,x.x,C,DryAir,G,x.x,P,DewPt,H,x.x,P,ID,G,x.x,C,SensHeat,A,x.x,b,ID,P,x.x,P
                            // In the layout shown in the line above, the temperature is field 2,
                            // the humidity field 10 and the pressure field 22. Scaled integers:
                            // temperature in hundredths of a degree (21.35 becomes 2135), humidity
                            // in tenths (45.6 becomes 456) and pressure in tenths (1013.2 becomes
                            // 10132). Convert.ToInt16 rounds and throws OverflowException beyond
                            // 32767, so pressure above 3276.7 cannot be stored.
                            m_tempDryBulb = Convert.ToInt16(Convert.ToDouble(sentenceParams[2], m_provider) * 100);
                            m_humidity = Convert.ToInt16(Convert.ToDouble(sentenceParams[10], m_provider) * 10);
                            m_pressure = Convert.ToInt16(Convert.ToDouble(sentenceParams[22], m_provider) * 10);
                        }
                        // Set even when field 3 is not "C", in which case the readings keep
                        // whatever the last decode left in them.
                        m_haveMet = true;
                    } catch (Exception ex) {
                        // Any index or parse failure is rethrown as a plain Exception that carries
                        // only the message, so callers cannot catch FormatException or
                        // IndexOutOfRangeException by type.
                        throw new Exception(ex.Message);
                    }
                } else if (sentenceParams[0].ToUpper() == "0R0") {
                    // The pre-increment in the loop starts at index 1, so the tag in field 0 is
                    // never searched for keys.
                    int i = 0;
                    string tempString;
                    // Trailing unit letters that are stripped before parsing, so "21.3C" parses as
                    // 21.3.
                    char[] charParams = new char[] { 'B', 'C', 'F', 'H', 'I', 'M', 'P' };
                    try {
                        while (++i < sentenceParams.Length) {
                            if (sentenceParams[i].Contains("Ta=")) {
                                // Substring(3) assumes the key starts the field: "Ta=21.3C" gives
                                // "21.3", stored as 2130.
                                tempString = sentenceParams[i].Substring(3).TrimEnd(charParams);
                                m_tempDryBulb = Convert.ToInt16(Convert.ToDouble(tempString, m_provider) * 100);
                                m_haveMet = true;
                            } else if (sentenceParams[i].Contains("Ua=")) {
                                tempString = sentenceParams[i].Substring(3).TrimEnd(charParams);
                                m_humidity = Convert.ToInt16(Convert.ToDouble(tempString, m_provider) * 10);
                                m_haveMet = true;
                            } else if (sentenceParams[i].Contains("Pa=")) {
                                string parameter = sentenceParams[i].Substring(3);
                                tempString = parameter.TrimEnd(charParams);
                                // The check looks at the untrimmed text, so "Pa=1.0132B" is scaled
                                // by 10000 and stored as 10132, the same number that "Pa=1013.2H"
                                // gives through the factor of 10.
                                if (parameter.Contains("B")) {
                                    m_pressure = Convert.ToInt16(Convert.ToDouble(tempString, m_provider) * 10000);
                                } else {
                                    m_pressure = Convert.ToInt16(Convert.ToDouble(tempString, m_provider) * 10);
                                }
                                m_haveMet = true;
                            }
                        }
                    } catch (Exception ex) {
                        throw new Exception(ex.Message);
                    }
                } else if (sentenceParams[0].ToUpper() == "$PASHS") {
                    // Field 2 selects the sentence: "P" carries met readings and "A" carries tilt
                    // readings. Any other value changes nothing and leaves both flags as they
                    // were.
                    if (sentenceParams[2] == "P") {
                        try {
                            // Field 4 is the pressure unit: "B" scales by 10000 and anything else
                            // by 10, as in the 0R0 branch.
                            if (sentenceParams[4].ToUpper() == "B") {
                                m_pressure = Convert.ToInt16(Convert.ToDouble(sentenceParams[3], m_provider) * 10000);
                            } else {
                                m_pressure = Convert.ToInt16(Convert.ToDouble(sentenceParams[3], m_provider) * 10);
                            }
                            m_tempDryBulb = Convert.ToInt16(Convert.ToDouble(sentenceParams[7], m_provider) * 100);
                            // This sentence gives no wet-bulb value, so it is zeroed instead of
                            // keeping an older one.
                            m_tempWetBulb = 0;
                            m_humidity = Convert.ToInt16(Convert.ToDouble(sentenceParams[11], m_provider) * 10);
                            m_haveMet = true;
                        } catch (Exception ex) {
                            throw new Exception(ex.Message);
                        }
                    } else if(sentenceParams[2] == "A") {
                        // The tilt timestamp is taken from the current gpsWeek and the time just
                        // parsed from field 0, so gpsWeek must be set before the message is read
                        // or assigned. This branch has no try, so failures propagate unchanged.
                        m_tiltGPSWeek = m_gpsWeek;
                        m_tiltTimeOfWeek = m_timeOfWeek;
                        m_tiltNorth = Convert.ToDouble(sentenceParams[3], m_provider);
                        m_tiltEast = Convert.ToDouble(sentenceParams[7], m_provider);
                        // The tilt temperature in field 11 is optional and falls back to 0 when
                        // the sentence is shorter.
                        if (sentenceParams.Length > 11) {
                            m_tiltTemp = Convert.ToDouble(sentenceParams[11], m_provider);
                        } else {
                            m_tiltTemp = 0;
                        }
                        m_haveTilt = true;
                    }
                } else if (sentenceParams[0].ToUpper() == "$YXXDR") {
                    // Failures here are swallowed. Fields already assigned before the failing one
                    // keep their new values, while haveTilt keeps its old value.
                    try {
                        m_tiltGPSWeek = m_gpsWeek;
                        m_tiltTimeOfWeek = m_timeOfWeek;
                        m_tiltNorth = Convert.ToDouble(sentenceParams[2], m_provider);
                        m_tiltEast = Convert.ToDouble(sentenceParams[6], m_provider);
                        // The temperature comes from field 10 but only when there are more than 11
                        // fields; with exactly 11 it is 0.
                        if (sentenceParams.Length > 11) {
                            m_tiltTemp = Convert.ToDouble(sentenceParams[10], m_provider);
                        } else {
                            m_tiltTemp = 0;
                        }
                        m_haveTilt = true;
                    } catch {
                        //ignore
                    }

                } else {
                    // An unrecognised tag clears both flags, but the stored readings themselves
                    // are left in place.
                    m_haveMet = false;
                    m_haveTilt = false;
                }
            }
        }
        public string met3Message {
            get {
                // Keeps only printable ASCII bytes 0x20 to 0x7E, so bytes above 0x7E and control
                // bytes are dropped, not replaced.
                string rule7 = "";
                foreach (byte b in m_met3Message) {
                    if ((b >= 0x20) && (b < 0x7F)) {
                        rule7 += Convert.ToChar(b).ToString();
                    }
                }
                return rule7;
            }
            set { 
                Encoding encoding = Encoding.ASCII;
                // Input longer than 251 characters is cut to its first 250. Encoding.ASCII then
                // turns any non-ASCII character into '?'.
                if (value.Length > maxMessageLen) {
                    value = value.Remove(250);
                }
                m_met3Message = encoding.GetBytes(value);
                // len1 is one byte, so Convert.ToByte throws OverflowException if the header size
                // plus the message length is over 255.
                header.len1 = Convert.ToByte(header.bufferedSize() + bufferedSize());
                // Assigning a message decodes it at once, with the same exceptions as a read.
                decodeMetMessage();
            }
        }
        public bool haveMet {
            get { return m_haveMet; }
        }
        /// <summary>
        /// Only the setter feeds the tilt timestamp; set it before readFromStream or met3Message so
        /// tiltGPSWeek is right.
        /// </summary>
        public int gpsWeek {
            get { return m_gpsWeek; }
            set { m_gpsWeek = value; }
        }
        public double timeOfWeek {
            get { return m_timeOfWeek; }
        }
        public short pressure {
            get { return m_pressure; }
        }
        public short tempDryBulb {
            get { return m_tempDryBulb; }
        }
        public short tempWetBulb {
            get { return m_tempWetBulb; }
        }
        public short humidity {
            get { return m_humidity; }
        }
        public uint weatherCode {
            get { return m_weatherCode; }
        }
        public bool haveTilt {
            get { return m_haveTilt; }
        }
        /// <summary>
        /// Settable so a caller can correct the tilt week afterwards if gpsWeek was not known when
        /// decoding ran.
        /// </summary>
        public int tiltGPSWeek {
            get { return m_tiltGPSWeek; }
            set { m_tiltGPSWeek = value; }
        }
        public double tiltTimeOfWeek {
            get { return m_tiltTimeOfWeek; }
        }
        public double tiltNorth {
            get { return m_tiltNorth; }
        }
        public double tiltEast {
            get { return m_tiltEast; }
        }
        public double tiltTemp {
            get { return m_tiltTemp; }
        }
    }

    /// <summary>
    /// Type 19 subtype 0: a 16-bit mark ID followed by a time stored as a double.
    /// </summary>
    public class CdatType19_0 : CdatRecord {
        private ushort m_markID;
        private double m_gpsTime;
        private ushort m_gpsWeek;

        public CdatType19_0() : base((datType)19, 0) {
        }
        public override int bufferedSize() {
            return 2 + 8;
        }
        public override void readFromStream(BinaryReader inStream) {
            m_markID = inStream.ReadUInt16();
            // The stream holds the time multiplied by 1000: a stored 345600500.0 is read as
            // 345600.5.
            m_gpsTime = inStream.ReadDouble()/1000;
        }
        public override void writeToStream(BinaryWriter outStream) {
            outStream.Write(m_markID);
            // Multiplies back by 1000, so a read followed by a write gives back the stored double,
            // up to floating-point rounding.
            outStream.Write(m_gpsTime * 1000);
        }
        public ushort markID {
            get { return m_markID; }
            set { m_markID = value; }
        }
        public double gpsTime {
            get { return m_gpsTime; }
            set { m_gpsTime = value; }
        }
        /// <summary>
        /// Not in the 10-byte payload; it stays 0 unless the caller sets it.
        /// </summary>
        public ushort gpsWeek {
            get { return m_gpsWeek; }
            set { m_gpsWeek = value; }
        }
    }

    /// <summary>
    /// Type 19 subtype 3: a mark ID followed by free text filling the rest of the record.
    /// </summary>
    public class CdatType19_3 : CdatRecord {
        private const int maxCommentLen = 249;
        private ushort m_markID;
        private byte[] m_comment = new byte[0];

        public CdatType19_3() : base((datType)19, 3) {
        }
        public override int bufferedSize() {
            return 2 + m_comment.Length;
        }
        public override void readFromStream(BinaryReader inStream) {
            m_markID = inStream.ReadUInt16();
            // The 2 bytes of the mark ID are subtracted, so the comment takes all remaining
            // payload bytes.
            m_comment = inStream.ReadBytes(header.len1 - header.bufferedSize() - 2);
        }
        public override void writeToStream(BinaryWriter outStream) {
            // len1 is refreshed here because the comment setter does not do it; Convert.ToByte
            // throws if the total is over 255.
            header.len1 = Convert.ToByte(header.bufferedSize() + bufferedSize());
            outStream.Write(m_markID);
            outStream.Write(m_comment);
        }
        public ushort markID {
            get { return m_markID; }
            set { m_markID = value; }
        }
        public string comment {
            get {
                string rule7 = "";
                foreach (byte b in m_comment) {
                    if ((b >= 0x20) && (b < 0x7F)) {
                        rule7 += Convert.ToChar(b).ToString();
                    }
                }
                return rule7;
            }
            set {
                Encoding encoding = Encoding.ASCII;
                // Comments longer than 249 characters are cut to their first 248; non-ASCII
                // characters become '?' when encoded.
                if (value.Length > maxCommentLen) {
                    value = value.Remove(248);
                }
                m_comment = encoding.GetBytes(value);
            }
        }
    }

    /// <summary>
    /// Type 19 subtype 5: a GPS week and a time of week, with the time stored multiplied by 1000 as
    /// in subtype 0.
    /// </summary>
    public class CdatType19_5 : CdatRecord {
        private ushort m_gpsWeek;
        private double m_gpsTimeOfWeek;

        public CdatType19_5() : base((datType)19, 5) {
        }
        public override int bufferedSize() {
            return 2 + 8;
        }
        public override void readFromStream(BinaryReader inStream) {
            m_gpsWeek = inStream.ReadUInt16();
            m_gpsTimeOfWeek = inStream.ReadDouble()/1000;
        }
        public override void writeToStream(BinaryWriter outStream) {
            outStream.Write(m_gpsWeek);
            outStream.Write(m_gpsTimeOfWeek*1000);
        }
        public ushort gpsWeek {
            get { return m_gpsWeek; }
            set { m_gpsWeek = value; }
        }
        public double gpsTimeOfWeek {
            get { return m_gpsTimeOfWeek; }
            set { m_gpsTimeOfWeek = value; }
        }
    }

    /// <summary>
    /// Type 19 subtype 6 has the same 10-byte layout as subtype 0, but also exposes a port that is
    /// not stored in the payload.
    /// </summary>
    public class CdatType19_6 : CdatRecord {
        private byte m_port;
        private ushort m_markID;
        private double m_gpsTime;
        private ushort m_gpsWeek;

        public CdatType19_6() : base((datType)19, 6) {
        }
        public override int bufferedSize() {
            return 2 + 8;
        }
        public override void readFromStream(BinaryReader inStream) {
            // The payload holds no port, so reading fixes it at 2. A port set by the caller is
            // lost on write.
            m_port = 2;
            m_markID = inStream.ReadUInt16();
            m_gpsTime = inStream.ReadDouble()/1000;
        }
        public override void writeToStream(BinaryWriter outStream) {
            outStream.Write(m_markID);
            outStream.Write(m_gpsTime*1000);
        }
        public byte port {
            get { return m_port; }
            set { m_port = value; }
        }
        public ushort markID {
            get { return m_markID; }
            set { m_markID = value; }
        }
        public double gpsTime {
            get { return m_gpsTime; }
            set { m_gpsTime = value; }
        }
        public ushort gpsWeek {
            get { return m_gpsWeek; }
            set { m_gpsWeek = value; }
        }
    }

    /// <summary>
    /// Type 19 subtype 7 stores its port as a leading byte, which makes the payload 11 bytes.
    /// </summary>
    public class CdatType19_7 : CdatRecord {
        private byte m_port;
        private ushort m_markID;
        private double m_gpsTime;
        private ushort m_gpsWeek;

        public CdatType19_7() : base((datType)19, 7) {
        }
        public override int bufferedSize() {
            return 1 + 2 + 8;
        }
        public override void readFromStream(BinaryReader inStream) {
            m_port = inStream.ReadByte();
            m_markID = inStream.ReadUInt16();
            m_gpsTime = inStream.ReadDouble()/1000;
        }
        public override void writeToStream(BinaryWriter outStream) {
            outStream.Write(m_port);
            outStream.Write(m_markID);
            outStream.Write(m_gpsTime * 1000);
        }
        public byte port {
            get { return m_port; }
            set { m_port = value; }
        }
        public ushort markID {
            get { return m_markID; }
            set { m_markID = value; }
        }
        public double gpsTime {
            get { return m_gpsTime; }
            set { m_gpsTime = value; }
        }
        public ushort gpsWeek {
            get { return m_gpsWeek; }
            set { m_gpsWeek = value; }
        }
    }

    /// <summary>
    /// Type 19 subtype 8: port byte, mark ID, then comment text.
    /// </summary>
    public class CdatType19_8 : CdatRecord {
        private const int maxCommentLen = 248;
        private byte m_port;
        private ushort m_markID;
        private byte[] m_comment = new byte[0];

        public CdatType19_8() : base((datType)19, 8) {
        }
        public override int bufferedSize() {
            return 1 + 2 + m_comment.Length;
        }
        public override void readFromStream(BinaryReader inStream) {
            m_port = inStream.ReadByte();
            m_markID = inStream.ReadUInt16();
            // Subtracts the mark ID (2) and the port (1): a len1 of 40 with an 8-byte header reads
            // 29 comment bytes.
            m_comment = inStream.ReadBytes(header.len1 - header.bufferedSize() - 2 - 1);
        }
        public override void writeToStream(BinaryWriter outStream) {
            outStream.Write(m_port);
            outStream.Write(m_markID);
            outStream.Write(m_comment);
        }
        public byte port {
            get { return m_port; }
            set { m_port = value; }
        }
        public ushort markID {
            get { return m_markID; }
            set { m_markID = value; }
        }
        public string comment {
            get {
                string rule7 = "";
                foreach (byte b in m_comment) {
                    if ((b >= 0x20) && (b < 0x7F)) {
                        rule7 += Convert.ToChar(b).ToString();
                    }
                }
                return rule7;
            }
            set {
                Encoding encoding = Encoding.ASCII;
                // Comments longer than 248 characters are cut to their first 247, and len1 is then
                // recomputed, which throws if the total is over 255.
                if (value.Length > maxCommentLen) {
                    value = value.Remove(247);
                }
                m_comment = encoding.GetBytes(value);
                header.len1 = Convert.ToByte(header.bufferedSize() + bufferedSize());
            }
        }
    }

    /// <summary>
    /// Type 20 subtype 0: a time of week and fixed-size weather readings, with no week number in
    /// the payload.
    /// </summary>
    public class CdatType20_0 : CdatRecord {
        private int m_gpsWeek;
        private double m_timeOfWeek;
        private short m_pressure;
        private short m_tempDryBulb;
        private short m_tempWetBulb;
        private short m_humidity;
        private uint m_weatherCode;

        public CdatType20_0() : base((datType)20, 0) {
        }
        public override int bufferedSize() {
            // 20 bytes: an 8-byte double, four 2-byte shorts and a 4-byte uint, in the order read
            // below.
            return 2 + 2 + 2 + 2 + 4 + 8;
        }
        public override void readFromStream(BinaryReader inStream) {
            // Unlike the type 19 records, this time is stored unscaled.
            m_timeOfWeek = inStream.ReadDouble();
            m_pressure = inStream.ReadInt16();
            m_tempDryBulb = inStream.ReadInt16();
            m_tempWetBulb = inStream.ReadInt16();
            m_humidity = inStream.ReadInt16();
            m_weatherCode = inStream.ReadUInt32();
        }
        public override void writeToStream(BinaryWriter outStream) {
            outStream.Write(m_timeOfWeek);
            outStream.Write(m_pressure);
            outStream.Write(m_tempDryBulb);
            outStream.Write(m_tempWetBulb);
            outStream.Write(m_humidity);
            outStream.Write(m_weatherCode);
        }
        public int gpsWeek {
            get { return m_gpsWeek; }
            set { m_gpsWeek = value; }
        }
        public double timeOfWeek {
            get { return m_timeOfWeek; }
            set { m_timeOfWeek = value; }
        }
        public short pressure {
            get { return m_pressure; }
            set { m_pressure = value; }
        }
        public short tempDryBulb {
            get { return m_tempDryBulb; }
            set { m_tempDryBulb = value; }
        }
        public short tempWetBulb {
            get { return m_tempWetBulb; }
            set { m_tempWetBulb = value; }
        }
        public short humidity {
            get { return m_humidity; }
            set { m_humidity = value; }
        }
        public uint weatherCode {
            get { return m_weatherCode; }
            set { m_weatherCode = value; }
        }
    }

    /// <summary>
    /// Type 20 subtype 1: a time of week followed by comment text.
    /// </summary>
    public class CdatType20_1 : CdatRecord {
        private const int maxCommentLen = 243;
        private double m_timeOfWeek;
        private byte[] m_comment = new byte[0];

        public CdatType20_1() : base((datType)20, 1) {
        }
        public override int bufferedSize() {
            return 8 + m_comment.Length;
        }
        public override void readFromStream(BinaryReader inStream) {
            m_timeOfWeek = inStream.ReadDouble();
            // Uses header.length() rather than len1 and subtracts the 8-byte time of week (4 * 2)
            // to get the comment's byte count.
            m_comment = inStream.ReadBytes(header.length() - header.bufferedSize() - 4 * 2);
        }
        public override void writeToStream(BinaryWriter outStream) {
            outStream.Write(m_timeOfWeek);
            outStream.Write(m_comment);
        }
        public double timeOfWeek {
            get { return m_timeOfWeek; }
            set { m_timeOfWeek = value; }
        }
        public string comment {
            get {
                string rule7 = "";
                foreach (byte b in m_comment) {
                    if ((b >= 0x20) && (b < 0x7F)) {
                        rule7 += Convert.ToChar(b).ToString();
                    }
                }
                return rule7;
            }
            set {
                Encoding encoding = Encoding.ASCII;
                // Comments longer than 243 characters are cut to their first 242, and len1 is
                // recomputed from the new size.
                if (value.Length > maxCommentLen) {
                    value = value.Remove(242);
                }
                m_comment = encoding.GetBytes(value);
                header.len1 = Convert.ToByte(header.bufferedSize() + bufferedSize());
            }
        }
    }
}
