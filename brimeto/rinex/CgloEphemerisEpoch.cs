/*
 * Holds one GLONASS ephemeris record and renders it as a RINEX navigation block. loadRecord takes
 * a CdatType28_2 of subtype 2. It builds the epoch from the GLONASS day number and 15-minute toe
 * index together with the GPS week and collection time, derives the frame-time field by format
 * version, and packs generation and health bits into two flag values. ToString writes an epoch
 * line and three orbit lines, plus a fourth line with those flags above version 3.04. The version
 * given to the constructor steers both methods.
 */
using System;
using System.IO;
using brimeto;
using brimeto.file;
using brimeto.datetime;
namespace brimeto.rinex
{
	public class CgloEphemerisEpoch : CrinexEphemeris
	{
		/// <summary>
		/// Printed as is, with no offset, and its setter applies no range check.
		/// </summary>
		private ushort m_satelliteAlmanacNumber;
		private ushort m_epochHour;
		private ushort m_epochMin;
		private ushort m_epochSec;
		private double m_svClockBias;
		private double m_svRelFreqBias;
		/// <summary>
		/// Frame-time value that ToString prints on the epoch line; loadRecord derives it one of
		/// two ways depending on the version.
		/// </summary>
		private double m_tk;
		/// <summary>
		/// Holds the raw collection time of week; ToString prints m_tk instead, so this is read
		/// only through its property.
		/// </summary>
		private double m_messageFrameTime;
		private double m_posX;
		private double m_velX;
		private double m_accX;
		private double m_svHealth;
		private double m_posY;
		private double m_velY;
		private double m_accY;
		private double m_freqNumber;
		private double m_posZ;
		private double m_velZ;
		private double m_accZ;
		private double m_ageOfOperation;
		private string m_prnSV = "R";
		private double m_formatVersion;
		private ushort m_epochYear = 9999;
		private string emptySpaces = " ";
		private ushort m_epochMonth = 1;
		private ushort m_epochDay = 1;
		/// <summary>
		/// The low seven bits come from the record's flags, and bit 7 (value 128) marks generation
		/// 1.
		/// </summary>
		private int m_flags;
		/// <summary>
		/// Built from bit values 4, 2 and 1 in loadRecord and printed only above version 3.04.
		/// </summary>
		private byte m_healthFlags;
		private double m_tgd;
		private byte m_urai;
		public CgloEphemerisEpoch(float formatVersion)
		{
			m_formatVersion = formatVersion;
		}
		/// <summary>
		/// Same acceptance rule as the SBAS class: the runtime type must be exactly CdatType28_2
		/// with subType 2, otherwise it returns false before any field changes.
		/// </summary>
		public override bool loadRecord(CdatRecord datRecord)
		{
			if( datRecord.GetType().Equals( typeof(CdatType28_2) ) )
			{
				CdatType28_2 ephRecord = (CdatType28_2) datRecord;
				if( ephRecord.subType != 2 )
					return false;
				m_satelliteAlmanacNumber = ephRecord.satelliteID;
				if( m_formatVersion < 3.02f)
				{
					// Shifts tk back three hours and wraps into the previous day when the result
					// is negative: tk 3600 gives -7200, then 79200.
					m_tk = (double)ephRecord.tk - 3*60*60;
					if(m_tk < 0) 
						m_tk += 24*60*60;
				}
				else
				{
					// From 3.02 on, it uses the collection time of week minus the leap seconds
					// instead.
					m_tk = ephRecord.towCollect - ephRecord.leapSeconds;
				}

				GPSTime gpsTime;
				gpsTime.gpsWeek = ephRecord.week;
				gpsTime.secondsOfWeek = ephRecord.towCollect;
				GLONASSTime glonassTime;
				glonassTime.dayNumber = ephRecord.dayNumber;
				// toe counts 15-minute steps, so toe 4 gives 3600 seconds of day.
				glonassTime.secondsOfDay = ephRecord.toe * 15*60;
				CdateTime dateTime = new CdateTime( glonassTime, gpsTime );

				YMDHMS ymdhms = dateTime.getYMDHMS();
				m_epochYear = Convert.ToUInt16(ymdhms.year);
				m_epochMonth= Convert.ToUInt16(ymdhms.month);
				m_epochDay  = Convert.ToUInt16(ymdhms.day);
				m_epochHour = Convert.ToUInt16(ymdhms.hour);
				m_epochMin  = Convert.ToUInt16(ymdhms.min);
				m_epochSec  = Convert.ToUInt16(ymdhms.sec);

				m_svClockBias =		ephRecord.a0;
				m_svRelFreqBias =	ephRecord.a1;
				m_messageFrameTime = ephRecord.towCollect;

				m_posX =			ephRecord.xPos / 1000.0f;
				m_velX =			ephRecord.xVel / 1000.0f;
				m_accX =			ephRecord.xAcc / 1000.0f;
				// Any nonzero health value collapses to 1.
				m_svHealth =		ephRecord.health == 0 ? 0.0f : 1.0f;

				m_posY =			ephRecord.yPos / 1000.0f;
				m_velY =			ephRecord.yVel / 1000.0f;
				m_accY =			ephRecord.yAcc / 1000.0f;
				m_freqNumber =		ephRecord.fdmaChannel;

				m_posZ =			ephRecord.zPos / 1000.0f;
				m_velZ =			ephRecord.zVel / 1000.0f;
				m_accZ =			ephRecord.zAcc / 1000.0f;
				m_ageOfOperation =	ephRecord.aod;

				// Example: record flags 0xFF give 255 with generation 1 and 127 otherwise.
				m_flags =	ephRecord.flags & 0x7F;

				if( ephRecord.generation == 1) 
				{ 
					m_flags |= 128;
				}
				// When bit 0 of health is clear, the byte is reset to 4; when it is set, the byte
				// keeps its previous value (0 on a new object). Bit 2 clear then adds 1, and 2 is
				// always added. On a new object, health 0 gives 7 and health 5 gives 2.
				if (((ephRecord.health) & 0x01)  == 0)
				{
					m_healthFlags = (byte)(4);
				}
				if (((ephRecord.health) & 0x04)  == 0)
				{
					m_healthFlags |= 1;
				}
				m_healthFlags |= 2;
				m_tgd =				ephRecord.tgd;
				m_urai =			ephRecord.ure;
				return true;
			}
			return false;
		}
		/// <summary>
		/// Follows the SBAS layout, except that the number has no offset, the first value is the
		/// negated clock bias, and a fourth orbit line is added above 3.04.
		/// </summary>
		public override string ToString()
		{
			StringWriter str = new StringWriter( m_provider);

			if( m_formatVersion < 3.02f)
			{
				emptySpaces = "   ";
				// Below 3.02 the almanac number is printed directly, right-aligned in two columns.
				str.Write("{0,2:G}", m_satelliteAlmanacNumber);
				str.Write("{0,3:D2}", m_epochYear%100);
				str.Write("{0,3:D2}", m_epochMonth);
				str.Write("{0,3:D2}", m_epochDay);
				str.Write("{0,3:D2}", m_epochHour);
				str.Write("{0,3:D2}", m_epochMin);
				str.Write("{0,5:F1}", m_epochSec);

			}
			else
			{
				if(m_formatVersion >= 4 /*the additional line: TYPE / VERSION /SATSYS line (required for versions >= 4)*/  )
				{
					str.Write("{0,1:G}", ">" );	
					str.Write("{0,4:G}", "EPH");	
					str.Write("{0,2:G}", m_prnSV);//sat no
					// Zero-padded to two digits: number 5 gives "> EPH R05 FDMA".
					if(m_satelliteAlmanacNumber < 10)  	
					{	
						str.Write("{0,1:G}","0");
						str.Write("{0,1:G}",m_satelliteAlmanacNumber);
					}
					else  	str.Write("{0,2:G}",m_satelliteAlmanacNumber);

					str.Write("{0,5:G}", "FDMA");	
					str.WriteLine();
				}	
				// The orbit lines from 3.02 on are indented by four spaces; this is set after the
				// optional header line, which does not use it.
				emptySpaces = "    ";
				str.Write("{0,1:G}", m_prnSV);
				if(m_satelliteAlmanacNumber < 10)  
				{
					str.Write("{0,1:G}","0");
					str.Write("{0,1:G}",m_satelliteAlmanacNumber);
				}
				else
					str.Write("{0,2:G}",m_satelliteAlmanacNumber);

				str.Write("{0,5:D4}", m_epochYear);
				str.Write("{0,3:D2}", m_epochMonth);
				str.Write("{0,3:D2}", m_epochDay);
				str.Write("{0,3:D2}", m_epochHour);
				str.Write("{0,3:D2}", m_epochMin);
				str.Write("{0,3:D2}", m_epochSec);

			}
			// The clock bias is written with its sign flipped, the relative frequency bias as
			// loaded, and m_tk fills the third field.
			str.Write( fortranDFormat(-m_svClockBias, 19, 12));
			str.Write( fortranDFormat(m_svRelFreqBias, 19, 12));
			str.Write( fortranDFormat(m_tk, 19, 12));
			str.WriteLine();

			str.Write(emptySpaces);
			str.Write( fortranDFormat(m_posX, 19, 12));
			str.Write( fortranDFormat(m_velX, 19, 12));
			str.Write( fortranDFormat(m_accX, 19, 12));
			str.Write( fortranDFormat(m_svHealth, 19, 12));
			str.WriteLine();

			str.Write(emptySpaces);
			str.Write( fortranDFormat(m_posY, 19, 12));
			str.Write( fortranDFormat(m_velY, 19, 12));
			str.Write( fortranDFormat(m_accY, 19, 12));
			str.Write( fortranDFormat(m_freqNumber, 19, 12));
			str.WriteLine();

			str.Write(emptySpaces);
			str.Write( fortranDFormat(m_posZ, 19, 12 ));
			str.Write( fortranDFormat(m_velZ, 19, 12));
			str.Write( fortranDFormat(m_accZ, 19, 12));
			str.Write( fortranDFormat(m_ageOfOperation, 19, 12));
			str.WriteLine();

			// The test is strictly above 3.04, so a 3.04 block has only three orbit lines. This
			// line adds flags, tgd, the accuracy index and the health flags, each widened to
			// double.
			if(m_formatVersion > 3.04f)
			{
				str.Write(emptySpaces);
				str.Write( fortranDFormat(Convert.ToDouble( m_flags ), 19, 12 ));//according to RINEX 3.04 specification: FLAGS
				str.Write( fortranDFormat(m_tgd, 19, 12));
				str.Write( fortranDFormat(Convert.ToDouble(m_urai ), 19, 12));
				str.Write( fortranDFormat(Convert.ToDouble( m_healthFlags), 19, 12));
				str.WriteLine();
			}
			return str.ToString();
		}

		/// <summary>
		/// Unlike CgeoEphemerisEpoch.satelliteNumber, this setter stores any value.
		/// </summary>
		public ushort satelliteAlmanacNumber
		{
			get
			{
				return m_satelliteAlmanacNumber;
			}
			set
			{
				m_satelliteAlmanacNumber = value;
			}
		}
		public ushort epochYear 
		{
			get
			{
				return m_epochYear;
			}
			set
			{
				// Out-of-range years fall back to the 9999 sentinel. Month and day fall back to 1,
				// and hour, minute and second fall back to 0.
				if( (value  >= 1980) && (value <= 2079))
					m_epochYear = value;
				else
					m_epochYear = 9999;

			}
		}
		public ushort epochMonth
		{
			get
			{
				return m_epochMonth;
			}
			set
			{
				if( (value >= 1) && (value <= 12) )
					m_epochMonth = value;
				else
					m_epochMonth = 1;
			}

		}
		public ushort epochDay 
		{
			get
			{
				return m_epochDay;
			}
			set
			{
				if( (value >= 1) && (value <= 31))
					m_epochDay = value;
				else
					m_epochDay = 1;

			}

		}
		public ushort epochHour 
		{
			get
			{
				return m_epochHour;
			}
			set
			{
				if( value < 24)
					m_epochHour = value;
				else
					m_epochHour = 0;
			}

		}
		public ushort epochMin 
		{
			get
			{
				return m_epochMin;
			}
			set
			{
				if( value < 60)
					m_epochMin = value;
				else
					m_epochMin = 0;
			}

		}
		public ushort epochSec 
		{
			get
			{
				return m_epochSec;
			}
			set
			{
				if( value < 60)
					m_epochSec = value;
				else
					m_epochSec = 0;
			}

		}
		public double svClockBias
		{
			get
			{
				return m_svClockBias;
			}
			set
			{
				m_svClockBias = value;
			}
		}
		public double svRelFreqBias
		{
			get
			{
				return m_svRelFreqBias;
			}
			set
			{
				m_svRelFreqBias = value;
			}
		}
		public double messageFrameTime
		{
			get
			{
				return m_messageFrameTime;
			}
			set
			{
				m_messageFrameTime = value;
			}
		}
		public double posX
		{
			get
			{
				return m_posX;
			}
			set
			{
				m_posX = value;
			}
		}
		public double velX
		{
			get
			{
				return m_velX;
			}
			set
			{
				m_velX = value;
			}
		}
		public double accX
		{
			get
			{
				return m_accX;
			}
			set
			{
				m_accX = value;
			}
		}
		public double svHealth
		{
			get
			{
				return m_svHealth;
			}
			set
			{
				m_svHealth = value;
			}
		}
		public double posY
		{
			get
			{
				return m_posY;
			}
			set
			{
				m_posY = value;
			}
		}
		public double velY
		{
			get
			{
				return m_velY;
			}
			set
			{
				m_velY = value;
			}
		}
		public double accY
		{
			get
			{
				return m_accY;
			}
			set
			{
				m_accY = value;
			}
		}
		public double freqNumber
		{
			get
			{
				return m_freqNumber;
			}
			set
			{
				m_freqNumber = value;
			}
		}
		public double posZ
		{
			get
			{
				return m_posZ;
			}
			set
			{
				m_posZ = value;
			}
		}
		public double velZ
		{
			get
			{
				return m_velZ;
			}
			set
			{
				m_velZ = value;
			}
		}
		public double accZ
		{
			get
			{
				return m_accZ;
			}
			set
			{
				m_accZ = value;
			}
		}
		public double ageOfOperation
		{
			get
			{
				return m_ageOfOperation;
			}
			set
			{
				m_ageOfOperation = value;
			}
		}
	}
}
