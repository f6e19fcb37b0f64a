/*
 * Turns one decoded Galileo ephemeris record into the text of a RINEX navigation-message entry.
 * loadRecord accepts only a CdatType28_4 record and copies its clock and orbit terms into the
 * fields. On the way it converts the epoch to calendar fields and picks a data-source code, health
 * bits and group delays from the record's source value. ToString then writes those same fields in
 * a layout chosen by the format version given to the constructor. The fields are the only link
 * between the two, so loadRecord or the property setters must run first; otherwise ToString writes
 * the field defaults.
 */
using System.IO;
using System;
using brimeto.datetime;
using brimeto.file;


namespace  brimeto.rinex
{
	public class CgalEphemerisEpoch: CrinexEphemeris
	{
		/// <summary>
		/// Satellite-system letter written in front of the zero-padded satellite ID in version 3.02
		/// and later output.
		/// </summary>
		string   m_prnSV          = "E"    ;  
		ushort	 m_satelliteID    = 0      ;
		ushort   m_epochYear      = 1      ;
		ushort   m_epochMonth     = 1      ;
		ushort   m_epochDay       = 1      ;
		ushort   m_epochHour      = 0      ;
		ushort   m_epochMin       = 0      ;
		ushort   m_epochSec       = 0      ;
		double   m_svClockBias    = 0.0    ;
		double   m_svClockDrift1  = 0.0    ;
		double   m_svClockDrift2  = 0.0    ;
		double   m_iodnav         = 0.0    ;
		double   m_crs            = 0.0    ;
		double   m_deltan         = 0.0    ;
		double   m_m0             = 0.0    ;
		double   m_cuc            = 0.0    ;
		double   m_ecc			  = 0.0    ;
		double   m_cus            = 0.0    ;
		double   m_sqrt			  = 0.0    ;
		double   m_toe            = 0.0    ;
		double   m_toeWeek		  = 0.0    ;
		double   m_cic            = 0.0    ;
		double   m_omega0         = 0.0    ;
		double   m_cis            = 0.0    ;
		double   m_i0             = 0.0    ;
		double   m_crc            = 0.0    ;
		double   m_omega          = 0.0    ;
		double   m_omegaDot       = 0.0    ;
		double   m_idot           = 0.0    ;
		/// <summary>
		/// Holds the mapped code from loadRecord (513, 258 or 516), not the record's raw source
		/// value.
		/// </summary>
		ushort	 m_dataSources    = 0      ;
		double   m_galWeek        = 0.0    ;
		/// <summary>
		/// Never set by loadRecord; it fills the unused slots of the broadcast-orbit lines, once in
		/// the fifth line and three times in the last.
		/// </summary>
		double   m_spare          = 0.0    ;
		/// <summary>
		/// Raw SISA index; ToString maps it through computeSisaValue at write time, so the stored
		/// value stays an index.
		/// </summary>
		double   m_sisa           = 0.0    ;
		int	 	 m_svHealth       = 0      ;
		double   m_bgd1           = 0.0    ;
		double   m_bgd2           = 0.0    ;
		double   m_transmitTime   = 0.0    ;
		/// <summary>
		/// Chooses the output layout in ToString: below 3.02, from 3.02, and from 4.0 with an extra
		/// leading line.
		/// </summary>
		double	 m_formatVersion  = 0.0    ;
		/// <summary>
		/// Indentation before each continuation line, reassigned on every ToString call: three
		/// spaces below version 3.02, four otherwise.
		/// </summary>
		string 	 emptySpaces 	  = " "    ;
		/// <summary>
		/// Written only in the version 4 "&gt; EPH" line; loadRecord sets it to INAV or FNAV.
		/// </summary>
		string   m_EPH_msgType    = ""	   ;
		
		
		
		public CgalEphemerisEpoch(float formatVersion)
			                                 				{m_formatVersion = formatVersion                              ;	}
		/// <summary>
		/// The exact runtime type must be CdatType28_4, so a subclass of it also falls through to
		/// false with no field changed.
		/// </summary>
		public override bool loadRecord(CdatRecord datRecord ){

			if(datRecord.GetType().Equals(typeof(CdatType28_4)))	{
				m_prnSV = "E";
				CdatType28_4 glsEph      = (CdatType28_4)datRecord	    ;
				m_satelliteID            = glsEph.satelliteID		    ;
				double transmitTime      = glsEph.tow			        ;
				GPSTime gpsTime          = new GPSTime()				;
				// gpsTime is filled through ref; its secondsOfWeek and gpsWeek are read afterwards
				// for the transmit time and both week fields.
				AdjustWeekNumberTOW(glsEph.tow, glsEph.week, glsEph.toe, ref gpsTime);
				// The transmit time must be captured here, because the next line overwrites
				// secondsOfWeek with the clock epoch toc before the date conversion.
				transmitTime             = gpsTime.secondsOfWeek        ;
				gpsTime.secondsOfWeek    = (double)glsEph.toc		    ;
				CdateTime cTime          = new CdateTime(gpsTime, false);
				YMDHMS myYMDHMS          = cTime.getYMDHMS()            ;
				m_epochYear              = Convert.ToUInt16(myYMDHMS.year);
				m_epochMonth             = Convert.ToUInt16(myYMDHMS.month);
				m_epochDay               = Convert.ToUInt16(myYMDHMS.day);
				m_epochHour              = Convert.ToUInt16(myYMDHMS.hour); 
				m_epochMin               = Convert.ToUInt16(myYMDHMS.min);
				m_epochSec               = Convert.ToUInt16(myYMDHMS.sec);									 
				m_svClockBias            = glsEph.af0                  	;
				m_svClockDrift1          = glsEph.af1                  	;
				m_svClockDrift2          = glsEph.af2                  	;
				m_iodnav                 = glsEph.iodnav               	;
				m_crs                    = glsEph.crs                  	;
				// deltan, M0, cuc, cus, cic, Omega0, cis, i0, omega, OmegaDot and IDOT are
				// multiplied by π here; crs, crc, eccentricity, sqrtA, toe and the clock terms are
				// copied unscaled.
				m_deltan                 = glsEph.deltan * (Math.PI)   	;	
				m_m0                     = (glsEph.msub0 * (Math.PI))    	;
				m_cuc                    = glsEph.cuc * (Math.PI)      	;
				m_ecc                    = glsEph.eccent               	;
				m_cus                    = glsEph.cus * (Math.PI)      	;
				m_sqrt                   = glsEph.sqrta	              	;
				m_toe                    = glsEph.toe                  	;
				m_toeWeek                = gpsTime.gpsWeek             	;
				m_cic                    = glsEph.cic * Math.PI        	;
				m_omega0                 = glsEph.omegasub0 * (Math.PI) 	;
				m_cis                    = glsEph.cis * (Math.PI)      	;
				m_i0                     = (glsEph.isub0 * (Math.PI))    	;
				m_crc                    = glsEph.crc 	               	;
				m_omega                  = glsEph.omega * (Math.PI)    	;
				m_omegaDot               = glsEph.omegadot * (Math.PI) 	;
				m_idot                   = glsEph.idot * (Math.PI)    	;
				m_svHealth               = glsEph.hsdvs 			    ;
				m_dataSources            = glsEph.source                ;
				// Source 0 maps to 513, source 2 to 258, and any other value to 516; each branch
				// rebuilds svHealth, so the raw value from the line above never survives.
				if (m_dataSources == 0) {
					m_dataSources = 513; // For INAV E1
					// Moves hsdvs bits 6-8 down to bits 0-2 and bits 3-5 up to bits 6-8. For
					// example, hsdvs 0x0048 gives (0x0040 >> 6) = 1 plus (0x0008 << 3) = 64, so
					// health is 65.
					m_svHealth    = (glsEph.hsdvs       & 0x01C0) >> 6;
					m_svHealth   |= (glsEph.hsdvs       & 0x0038) << 3;
					// For I/NAV the two group delays are written crosswise: the record's bgd2 goes
					// to the first slot and its bgd1 to the second.
					m_bgd2        = glsEph.bgd1;
					m_bgd1        = glsEph.bgd2;
					m_EPH_msgType = "INAV"       ;
				} else if (m_dataSources == 2) {
					m_dataSources = 258; // For FNAV E5a
					// Only bits 0-2 are kept and shifted to bits 3-5, leaving bits 0-2 clear. For
					// example, hsdvs 5 gives health 40.
					m_svHealth    = (glsEph.hsdvs       & 0x0007) << 3; // rinex 4 add 3 bits infront of the 3 source bits, source SV only running I/NAV data -> 000 
					m_bgd1        = glsEph.bgd1                       ;
					m_bgd2        = 0                                 ;
					m_EPH_msgType						  = "FNAV"  ;
				} else {
					m_dataSources = 516; // For INAV E1 and E5b
					m_svHealth    = (glsEph.hsdvs       & 0x01C0) >> 6;
					m_svHealth   |= (glsEph.hsdvs       & 0x0038) << 3;
					m_bgd2        = glsEph.bgd1;
					m_bgd1        = glsEph.bgd2;
					m_EPH_msgType = "INAV";
				}
				// Takes the same adjusted week from gpsTime that was stored in m_toeWeek.
				m_galWeek                = gpsTime.gpsWeek           	;
				m_sisa                   = glsEph.sisa		    		;
				m_transmitTime           = transmitTime                	;
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Writes an epoch and clock line and then seven lines of four values each. Every value
		/// goes through fortranDFormat with width 19 and 12 decimals, and every line ends in
		/// WriteLine.
		/// </summary>
		public override string ToString()                           {  StringWriter buffer     = new StringWriter(m_provider) 				;
	
			// Old layout: satellite ID with no system letter, a two-digit year, and seconds as a
			// fixed-point number. For example, second 30 prints as " 30.0".
			if (m_formatVersion < (float)3.02)	{
			  emptySpaces = "   ";
			  buffer.Write("{0,2:G}",  m_satelliteID             )                     								   ;
			  buffer.Write("{0,3:D2}", m_epochYear % 100         )														   ;
			  buffer.Write("{0,3:D2}", m_epochMonth              )														   ;
			  buffer.Write("{0,3:D2}", m_epochDay                )														   ;
			  buffer.Write("{0,3:D2}", m_epochHour               ) 														   ;
			  buffer.Write("{0,3:D2}", m_epochMin                )														   ;
			  buffer.Write("{0,5:F1}", m_epochSec                )														   ;
			} else {
			  emptySpaces = "    ";
			  // Version 4 adds a leading line. For satellite 7 with I/NAV it reads "> EPH E07
			  // INAV".
			  if (m_formatVersion >= 4.0) {
				buffer.Write("{0,1:G}" , ">"                                               );
				buffer.Write("{0,4:G}" , "EPH"                                             );
				buffer.Write("{0,2:G}" , m_prnSV                                           );
				if (m_satelliteID < 10) {
				  buffer.Write("{0,1:G}", "0")											   ;
				  buffer.Write("{0,1:G}", m_satelliteID)								   ; 
				} else {
				  buffer.Write("{0,2:G}", m_satelliteID)								   ;
				}
				buffer.Write("{0,5:G}", m_EPH_msgType)										;
				buffer.WriteLine();
			  }
			  buffer.Write("{0,1:G}" , m_prnSV                                             );
			  // The ID is zero-padded by hand, so 7 becomes "E07" and 12 becomes "E12"; the
			  // width-2 format is only a minimum.
			  if (m_satelliteID < 10) {
				buffer.Write("{0,1:G}", "0")											   ;
				buffer.Write("{0,1:G}", m_satelliteID)								   	   ; 
			  } else {
				  buffer.Write("{0,2:G}", m_satelliteID)								       ;
			  }
			  // From version 3.02 the year is written in full and the seconds as a two-digit
			  // integer, since m_epochSec holds whole seconds only.
			  buffer.Write("{0,5:D4}", m_epochYear                   );
			  buffer.Write("{0,3:D2}", m_epochMonth                  ) 						   ;
			  buffer.Write("{0,3:D2}", m_epochDay                    )					   ;
			  buffer.Write("{0,3:D2}", m_epochHour                   ) 					   ;
			  buffer.Write("{0,3:D2}", m_epochMin                    )					   ;
			  buffer.Write("{0,3:D2}", m_epochSec                    )					   ;
			}
			buffer.Write(fortranDFormat(m_svClockBias          , 19, 12)                )         ;
			buffer.Write(fortranDFormat(m_svClockDrift1        , 19, 12)                )         ;
			buffer.Write(fortranDFormat(m_svClockDrift2        , 19, 12)                )         ;
			buffer.WriteLine();

			buffer.Write(emptySpaces)                                                    ;
			buffer.Write(fortranDFormat(m_iodnav               , 19, 12)                )         ;
			buffer.Write(fortranDFormat(m_crs                  , 19, 12)                )         ;
			buffer.Write(fortranDFormat(m_deltan               , 19, 12)                )         ;
			buffer.Write(fortranDFormat(m_m0                   , 19, 12)                )         ;
			buffer.WriteLine();

			buffer.Write(emptySpaces)                                                    ;
			buffer.Write(fortranDFormat(m_cuc                  , 19, 12)                )         ;
			buffer.Write(fortranDFormat(m_ecc                  , 19, 12)                )         ;
			buffer.Write(fortranDFormat(m_cus                  , 19, 12)                )         ;
			buffer.Write(fortranDFormat(m_sqrt                 , 19, 12)                )         ;
			buffer.WriteLine();

			buffer.Write(emptySpaces)                                                    ;
			buffer.Write(fortranDFormat(m_toe                  , 19, 12)                )         ;
			buffer.Write(fortranDFormat(m_cic                  , 19, 12)                )         ;
			buffer.Write(fortranDFormat(m_omega0               , 19, 12)                )         ;
			buffer.Write(fortranDFormat(m_cis                  , 19, 12)                )         ;
			buffer.WriteLine();

			buffer.Write(emptySpaces)                                                    ;
			buffer.Write(fortranDFormat(m_i0                   , 19, 12)                )         ;
			buffer.Write(fortranDFormat(m_crc                  , 19, 12)                )         ;
			buffer.Write(fortranDFormat(m_omega                , 19, 12)                )         ;
			buffer.Write(fortranDFormat(m_omegaDot             , 19, 12)                )         ;
			buffer.WriteLine();

			buffer.Write(emptySpaces)                                                    ;
			buffer.Write(fortranDFormat(m_idot                 , 19, 12)                )         ;
		    buffer.Write(fortranDFormat(m_dataSources          , 19, 12)                )         ;
			buffer.Write(fortranDFormat(m_galWeek              , 19, 12)                )         ;
			buffer.Write(fortranDFormat(m_spare                , 19, 12)                )         ;
			buffer.WriteLine();

			buffer.Write(emptySpaces)                                                    ;
			// The raw index is cast to int before mapping, so any fractional part set through the
			// sisa property is dropped.
			buffer.Write(fortranDFormat(computeSisaValue((int)m_sisa), 19, 12))         ;
			buffer.Write(fortranDFormat(m_svHealth             	, 19, 12)                )         ;
			buffer.Write(fortranDFormat(m_bgd1                   	   , 19, 12)                )         ;
			buffer.Write(fortranDFormat(m_bgd2                   	   , 19, 12)                )         ;
			buffer.WriteLine();

			buffer.Write(emptySpaces)                                                    ;
			// Transmission time taken from the adjusted secondsOfWeek in loadRecord, written with
			// three spare fillers.
			buffer.Write(fortranDFormat(m_transmitTime         , 19, 12)                )         ;
			buffer.Write(fortranDFormat(m_spare                , 19, 12)                )         ;
			buffer.Write(fortranDFormat(m_spare                , 19, 12)                )         ;
			buffer.Write(fortranDFormat(m_spare                , 19, 12)                )         ;
			buffer.WriteLine();	


			return buffer.ToString()                                                     ;     }
				
		/// <summary>
		/// No range check here, unlike the epoch setters below.
		/// </summary>
		public ushort satelliteNumber   {
			get { return m_satelliteID   ;}
			set { m_satelliteID = value  ;}                         				}
		/// <summary>
		/// Out-of-range years are stored as 9999 rather than rejected. The layout below 3.02 writes
		/// such a year as 99 (9999 % 100).
		/// </summary>
		public ushort epochYear  {
			get { return m_epochYear     ;}
			set { if( value >= 1980 && value  <= 2079)
				  {m_epochYear = value   ;}
				  else
				  {m_epochYear = (ushort) 9999;}}}
		/// <summary>
		/// Invalid months fall back to 1 silently.
		/// </summary>
		public ushort epochMonth {
			get { return m_epochMonth    ;}
			set { if( value >= 1 && value <= 12)
				  {m_epochMonth = value  ;}
				  else
				  {m_epochMonth = (ushort) 1;}}}
		/// <summary>
		/// The check does not depend on the month, so 31 is accepted for any month.
		/// </summary>
		public ushort epochDay   {
			get { return m_epochDay      ;}
			set { if( value >= 1 && value <= 31 )
				  {m_epochDay = value    ;}
				  else
				  {m_epochDay = (ushort) 1;}}}
		/// <summary>
		/// Hours of 24 or more are replaced by 0 silently, and the same holds for minutes and
		/// seconds of 60 or more below.
		/// </summary>
		public ushort epochHour  {
			get { return m_epochHour     ;}
			set { if( value < 24         )
				  {m_epochHour = value   ;}
				  else
				  {m_epochHour = (ushort) 0;}}}
		public ushort epochMin   {
			get { return m_epochMin       ;}
			set { if( value < 60          )
				  {m_epochMin = value     ;}
				  else
				  {m_epochMin = (ushort) 0;}}}
		public ushort epochSec   {
			get { return m_epochSec        ;}
			set { if(value < 60.0            )
				  {m_epochSec = value          ;}
				  else
				  {m_epochSec = (ushort) 0.0   ;}}}
		/// <summary>
		/// These setters store values as given; no π scaling or source mapping is applied, unlike
		/// in loadRecord.
		/// </summary>
		public double svClockBias {
			get { return m_svClockBias   ;}
			set { m_svClockBias = value  ;}                                         }
		public double svClockDrift1 {
			get { return m_svClockDrift1;}
			set { m_svClockDrift1 = value;}                                         } 
		public double svClockDrift2 {
			get { return m_svClockDrift2;}
			set { m_svClockDrift2 = value;}                                         }
		public double iodnav {
			get { return m_iodnav        ;}
			set { m_iodnav = value       ;}                                         }
		public double crs {
			get { return m_crs           ;}
			set { m_crs = value          ;}                                         }
		public double deltan {
			get { return m_deltan        ;}
			set { m_deltan = value       ;}                                         }
		public double m0 {
			get { return m_m0            ;}
			set { m_m0 = value           ;}                                         }
		public double cuc {
			get { return m_cuc           ;}
			set { m_cuc = value          ;}                                         }
		public double ecc {
			get { return m_ecc           ;}
			set { m_ecc = value          ;}                                         }
		public double cus {
			get { return m_cus           ;}
			set { m_cus = value          ;}                                         }
		public double sqrt {
			get { return m_sqrt          ;}
			set { m_sqrt = value         ;}                                         }
		public double toe {
			get { return m_toe           ;}
			set { m_toe = value          ;}                                         }
		public double cic {
			get { return m_cic           ;}
			set { m_cic = value          ;}                                         }
		public double omega0 {
			get { return m_omega0        ;}
			set { m_omega0 = value      ;}                                          }
		public double _cis {
			get { return m_cis          ;}
			set { m_cis= value          ;}                                          }
		public double i0 {
			get { return m_i0          ;}
			set { m_i0 = value          ;}                                          }
		public double crc {
			get { return m_crc          ;}
			set { m_crc = value          ;}                                          }
		public double omega {
			get { return m_omega          ;}
			set { m_omega = value          ;}                                          }
		public double omegaDot {
			get { return m_omegaDot          ;}
			set { m_omegaDot = value          ;}                                          }
		public double idot {
			get { return m_idot          ;}
			set { m_idot = value          ;}                                          }
		/// <summary>
		/// A value set here is written as is, so callers must supply the mapped code rather than a
		/// raw source value.
		/// </summary>
		public ushort dataSources {
			get { return m_dataSources   ;}
			set { m_dataSources = value  ;}                                          }
		public double galWeek {
			get { return m_galWeek       ;}
			set { m_galWeek = value      ;}                                          }
		public double spare {
			get { return m_spare          ;}
			set { m_spare = value          ;}                                          }
		public double sisa {
			get { return m_sisa          ;}
			set { m_sisa = value          ;}                                          }
		public int svHealth {
			get { return m_svHealth         ;}
			set { m_svHealth = value         ;}                                          }
		
		/// <summary>
		/// Maps an index to a nominal accuracy in four linear bands: 0-49 gives index/100, 50-74
		/// gives 0.50 plus 0.02 per step, 75-99 gives 1.00 plus 0.04 per step, and 100-125 gives
		/// 2.00 plus 0.16 per step. Any other index, negative included, returns -1. For example, 80
		/// gives 1.00 + 5 × 0.04 = 1.20, and 125 gives 2.00 + 25 × 0.16 = 6.00.
		/// </summary>
		private static double computeSisaValue(int sisa) {
			double nominalAccuracy = -1;
			if      (sisa >=   0 && sisa <=  49) {
				// Dividing by 100.0 rather than 100 keeps the fraction, so index 37 gives 0.37 and
				// not 0.
				nominalAccuracy =         Convert.ToDouble(sisa / 100.0); 
			}
			else if (sisa >=  50 && sisa <=  74) {
				nominalAccuracy = 0.50 + (sisa -  50) *  .02;
			}
			else if (sisa >=  75 && sisa <=  99) {
				nominalAccuracy = 1.00 + (sisa -  75) *  .04;
			}
			else if (sisa >= 100 && sisa <= 125) {
				nominalAccuracy = 2.00 + (sisa - 100) *  .16;
			}
			return nominalAccuracy;
		}
	}
}
