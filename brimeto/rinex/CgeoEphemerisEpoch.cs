/*
 * Holds one SBAS ephemeris record and renders it as a RINEX navigation block. loadRecord fills the
 * fields from a CdatType28_1 record of subtype 1. It turns the GPS week and toe into a calendar
 * epoch and divides position, velocity and acceleration by 1000. ToString then writes an epoch
 * line and three orbit lines, and their layout depends on the format version given to the
 * constructor. The public properties set the same fields, and several of them range-check values
 * that loadRecord writes unchecked.
 */
using System;
using System.IO;
using brimeto;
using brimeto.file;
using brimeto.datetime;
namespace brimeto.rinex
{
	/// <summary>
	/// m_provider and fortranDFormat, used by ToString, are inherited members.
	/// </summary>
	public class CgeoEphemerisEpoch : CrinexEphemeris
	{
		/// <summary>
		/// Kept with an offset of 100, because output prints m_satelliteNumber-100: a stored 120
		/// prints as 20.
		/// </summary>
		private ushort m_satelliteNumber;
		private ushort m_epochHour;
		private ushort m_epochMin;
		private ushort m_epochSec;
		private double m_svClockBias;
		private double m_svRelFreqBias;
		/// <summary>
		/// Nothing in this class assigns it and it has no property, so the health column prints the
		/// default zero.
		/// </summary>
		private double m_svHealth;
		private double m_accuracyCode;
		/// <summary>
		/// loadRecord leaves this alone; only the IODN property sets it, and ToString prints it
		/// last on the Z line.
		/// </summary>
		private double m_IODN;
		private double m_messageFrameTime;
		private double m_posX;
		private double m_velX;
		private double m_accX;
		private double m_posY;
		private double m_velY;
		private double m_accY;
		private double m_posZ;
		private double m_velZ;
		private double m_accZ;
		/// <summary>
		/// System letter written before the two-digit satellite number in 3.02-and-later output.
		/// </summary>
		private string m_prnSV = "S";
		/// <summary>
		/// Kept as a double widened from a float, and the comparisons use float literals that widen
		/// the same way, so passing 3.02f selects the 3.02-and-later branch.
		/// </summary>
		private double m_formatVersion;
		/// <summary>
		/// 9999 marks an unset or rejected year; the epochYear setter falls back to it.
		/// </summary>
		private ushort m_epochYear = 9999;
		/// <summary>
		/// ToString overwrites this before any orbit line uses it: three spaces below 3.02, four
		/// otherwise.
		/// </summary>
		private string emptySpaces = " ";
		private ushort m_epochMonth = 1;
		private ushort m_epochDay = 1;
		public CgeoEphemerisEpoch(float formatVersion)
		{
			m_formatVersion = formatVersion;
		}
		/// <summary>
		/// Accepts only an object whose runtime type is exactly CdatType28_1 (a derived type fails
		/// the Equals test) and whose subType is 1. Anything else returns false with no field
		/// changed. Values go straight into the fields and skip the property range checks.
		/// </summary>
		public override bool loadRecord(CdatRecord datRecord)
		{
			if( datRecord.GetType().Equals( typeof(CdatType28_1) ) )
			{
				CdatType28_1 ephRecord = (CdatType28_1) datRecord;
				if( ephRecord.subType != 1 )
					return false;
				m_satelliteNumber = ephRecord.satelliteID; 
				GPSTime gpsTime;
				gpsTime.gpsWeek = ephRecord.week;
				gpsTime.secondsOfWeek = ephRecord.toe;
				// Convert.ToUInt16 throws if a calendar part is negative or above 65535.
				CdateTime dateTime = new CdateTime( gpsTime );
				YMDHMS ymdhms = dateTime.getYMDHMS();
				m_epochYear = Convert.ToUInt16(ymdhms.year);
				m_epochMonth= Convert.ToUInt16(ymdhms.month);
				m_epochDay  = Convert.ToUInt16(ymdhms.day);
				m_epochHour = Convert.ToUInt16(ymdhms.hour);
				m_epochMin  = Convert.ToUInt16(ymdhms.min);
				m_epochSec  = Convert.ToUInt16(ymdhms.sec);

				m_svClockBias =		ephRecord.af0;
				m_svRelFreqBias =	ephRecord.af1;
				// toe also fills the third field of the epoch line.
				m_messageFrameTime =			ephRecord.toe;

				// Each triple is scaled down by 1000, so a stored 1500 becomes 1.5.
				m_posX =			ephRecord.xPos/1000.0f;
				m_velX =			ephRecord.xVel/1000.0f;
				m_accX =			ephRecord.xAcc/1000.0f;

				m_posY =			ephRecord.yPos/1000.0f;
				m_velY =			ephRecord.yVel/1000.0f;
				m_accY =			ephRecord.yAcc/1000.0f;

				m_accuracyCode =	ephRecord.ura;

				m_posZ =			ephRecord.zPos/1000.0f;
				m_velZ =			ephRecord.zVel/1000.0f;
				m_accZ =			ephRecord.zAcc/1000.0f;

				return true;
			}
			return false;
		}
		/// <summary>
		/// Below 3.02 the epoch line opens with a two-column satellite number and a two-digit year.
		/// From 3.02 on it opens with the system letter, a zero-padded number and a four-digit
		/// year, and from 4 on a header line comes first. Every value field is written by
		/// fortranDFormat with width 19 and 12 digits.
		/// </summary>
		public override string ToString()
		{
			StringWriter str = new StringWriter(m_provider);
			if( m_formatVersion < 3.02f)
			{
				emptySpaces = "   ";
				// Right-aligned with no system letter: stored 105 prints as " 5".
				str.Write("{0,2:G}",m_satelliteNumber-100);

				// Only the last two year digits, zero-padded; the sentinel 9999 prints as " 99".
				str.Write("{0,3:D2}", m_epochYear%100);
				str.Write("{0,3:D2}", m_epochMonth);
				str.Write("{0,3:D2}", m_epochDay);
				str.Write("{0,3:D2}", m_epochHour);
				str.Write("{0,3:D2}", m_epochMin);
				// F1 on an integer appends ".0", so 7 seconds prints as "  7.0".
				str.Write("{0,5:F1}", m_epochSec);

			}
			else
			{
				emptySpaces = "    ";
				if(m_formatVersion >= 4 /*the additional line: TYPE / VERSION /SATSYS line (required for versions >= 4)*/  )
				{
					str.Write("{0,1:G}", ">" );	
					str.Write("{0,4:G}", "EPH");	
					str.Write("{0,2:G}", m_prnSV);//sat no
					// Numbers below 10 get a leading "0" so the number fills two columns: stored
					// 107 gives "> EPH S07 SBAS".
					if(m_satelliteNumber-100 < 10)  
					{	
						str.Write("{0,1:G}","0");
						str.Write("{0,1:G}",m_satelliteNumber-100);
					}
					else  
						str.Write("{0,2:G}",m_satelliteNumber-100);

					str.Write("{0,5:G}", "SBAS");	
					str.WriteLine();
				}	
				str.Write("{0,1:G}", m_prnSV);
				if(m_satelliteNumber-100 < 10)  
				{
					str.Write("{0,1:G}","0");
					str.Write("{0,1:G}",m_satelliteNumber-100);
				}
				else
					str.Write("{0,2:G}",m_satelliteNumber-100);
				// From 3.02 on the year keeps four digits and the seconds print as a plain
				// two-digit integer.
				str.Write("{0,5:D4}", m_epochYear);
				str.Write("{0,3:D2}", m_epochMonth);
				str.Write("{0,3:D2}", m_epochDay);
				str.Write("{0,3:D2}", m_epochHour);
				str.Write("{0,3:D2}", m_epochMin);
				str.Write("{0,3:D2}", m_epochSec);

			}
			str.Write( fortranDFormat(m_svClockBias, 19, 12));
			str.Write( fortranDFormat(m_svRelFreqBias, 19, 12));
			str.Write( fortranDFormat(m_messageFrameTime, 19, 12));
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
			str.Write( fortranDFormat(m_accuracyCode, 19, 12));
			str.WriteLine();

			str.Write(emptySpaces);
			str.Write( fortranDFormat(m_posZ, 19, 12 ));
			str.Write( fortranDFormat(m_velZ, 19, 12));
			str.Write( fortranDFormat(m_accZ, 19, 12));
			str.Write( fortranDFormat(m_IODN, 19, 12));
			str.WriteLine();

			return str.ToString();
		}
		public ushort satelliteNumber 
		{
			get
			{
				return m_satelliteNumber;
			}
			set
			{
				// The setter accepts 0..32 and numbers above 100, and turns every other value
				// into 0. loadRecord writes the field directly.
				if( value <= 32 || value > 100)
					m_satelliteNumber = value;
				else
					m_satelliteNumber = 0;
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
				// Years outside 1980..2079 become the 9999 sentinel instead of throwing.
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
				// Checks only 1..31, not the length of the month; any other value becomes 1.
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
				// The hour, minute and second setters map any out-of-range value to 0.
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
		public double IODN 
		{
			get
			{
				return m_IODN;
			}
			set
			{
				m_IODN = value;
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
		public double accuracyCode
		{
			get
			{
				return m_accuracyCode;
			}
			set
			{
				m_accuracyCode = value;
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
	}
}
