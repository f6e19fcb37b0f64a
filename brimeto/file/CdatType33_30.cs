/*
 * Holds a station-status record of subtype 30. It contains a nine-character station name framed by
 * brackets, followed by three unsigned 32-bit values: first measure time, duration and measure
 * interval. readFromStream consumes the frame and fields in order, writeToStream emits them in the
 * same order, and properties expose each value.
 */
using System.IO;

namespace brimeto.file
{
	public class CdatType33_30 : CdatRecord
	{
		private uint m_first_measure_time;
		private uint m_duration;
		private uint m_measure_interval;
		private char[] m_IGS_station = new char[9];

		public CdatType33_30()
			:base(datType.STATION_STATUS, 30)
		{
		}

		public override int bufferedSize()
		{
            return 28;  // bytes
		}

		public override void readFromStream(BinaryReader inStream)
		{
            // The bracket characters are read and discarded without any check that they really are
            // '[' and ']'.
            inStream.ReadChar(); // '['

            // Always reads exactly nine characters. writeToStream writes however many the array
            // holds, so a name of any other length set through IGS_station would not read back in
            // step.
            for (int i = 0; i < 9; i++ ) // IGS station name
            {
                m_IGS_station[i] = inStream.ReadChar();
            }

            inStream.ReadChar(); // ']'

            m_first_measure_time = inStream.ReadUInt32();
            // The mask clears the top bit, so a stored duration is at most 2147483647. For
            // example, a raw 0x80000010 becomes 16.
            m_duration = (inStream.ReadUInt32() & (uint)(0x7fffffff));
            m_measure_interval = inStream.ReadUInt32();
		}

		public override void writeToStream(BinaryWriter outStream)
		{
            outStream.Write('[');
            outStream.Write(this.m_IGS_station);
            outStream.Write(']');
            outStream.Write(this.m_first_measure_time);
            outStream.Write(this.m_duration);
            outStream.Write(this.m_measure_interval);
		}



        public char[] IGS_station
        {
            set { this.m_IGS_station = value; }
            get { return this.m_IGS_station; }
        }
        public uint first_measure_time
        {
            set { this.m_first_measure_time = value; }
            get { return this.m_first_measure_time; }
        }
        public uint duration
        {
            set { this.m_duration = value; }
            get { return this.m_duration; }
        }
        public uint measure_interval
        {
            set { this.m_measure_interval = value; }
            get { return this.m_measure_interval; }
        }
	}
}
