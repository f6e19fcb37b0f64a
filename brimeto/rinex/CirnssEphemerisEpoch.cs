/*
 * Holds one satellite's broadcast ephemeris for the system tagged "I" and turns it into a RINEX
 * navigation record. loadRecord copies a CdatType28_13 record into the private fields. Along the
 * way it derives the time-of-clock calendar fields and week numbers through AdjustWeekNumberTOW
 * and CdateTime, scales several values by pi, and unpacks status bits from the flags word.
 * ToString writes those fields back out, choosing the first-line layout from the format version
 * given to the constructor. The public properties expose each field, and a few of them range-check
 * what they store, but loadRecord writes the fields directly and bypasses those checks.
 */
using System;
using System.IO;
using brimeto.file;
using brimeto.datetime;

/*****************************************************************

	This is a top-level class used to hold RINEX Ephemeris.

*****************************************************************/

namespace brimeto.rinex
{
	public class CirnssEphemerisEpoch : CrinexEphemeris
	{	

		/// <summary>
		/// The version stays fixed for the object's life; ToString compares it against 3.02 and 4.0
		/// to choose among three record layouts.
		/// </summary>
		public CirnssEphemerisEpoch (float formatVersion)
		{
			this.m_formatVersion = formatVersion;
		}

		public override bool loadRecord (CdatRecord datRecord)
		{
			// Only an exact CdatType28_13 match is accepted, because the runtime type is compared
			// rather than tested with is. Any other record, including a subclass, returns false
			// and leaves every field as it was.
			if(datRecord.GetType ().Equals(typeof(CdatType28_13)))
			{
				CdatType28_13 type28_13RecI = (CdatType28_13)datRecord;
				m_prnSV		= "I";
				m_prnID		= type28_13RecI.satelliteID; // spec ID =1-7
				//
				// incorporate the week number into the time
				//
				double ephTransmitTimeOfWeek = type28_13RecI.tow;
				// AdjustWeekNumberTOW fills this struct by reference from the record's tow, week
				// and toc. Its week later becomes both m_toeWeek and m_gpsWeek.
				GPSTime tow = default(GPSTime);
				this.AdjustWeekNumberTOW (type28_13RecI.tow, type28_13RecI.week, 
					  type28_13RecI.toc, ref tow);
				// The adjusted seconds of week must be read before the next line overwrites them
				// with toc; swapping these two lines would make the transmit time equal the clock
				// time.
				ephTransmitTimeOfWeek = tow.secondsOfWeek; // not adjusted.
				tow.secondsOfWeek = type28_13RecI.toc;
				// Converting the week plus toc to calendar time gives the six toc fields; a toc of
				// 7200 s, for example, yields hour 2, minute 0, second 0 of the week's first day.
				// Convert.ToUInt16 throws OverflowException if a component falls outside 0..65535.
				CdateTime tdt = new CdateTime (tow, false);
				YMDHMS tocTime = tdt.getYMDHMS ();
				m_tocYear = Convert.ToUInt16 (tocTime.year);
				m_tocMonth = Convert.ToUInt16 (tocTime.month);
				m_tocDay = Convert.ToUInt16 (tocTime.day);
				m_tocHour = Convert.ToUInt16 (tocTime.hour);
				m_tocMin = Convert.ToUInt16 (tocTime.min);
				m_tocSec = Convert.ToUInt16 (tocTime.sec);
				// The clock terms, and every value below that is not multiplied by pi, are copied
				// as they arrive.
				m_clockBias = type28_13RecI.af0;
				m_clockDrift = type28_13RecI.af1;
				m_clockDriftRate = type28_13RecI.af2;
				m_iode = type28_13RecI.iode;
				m_crs = type28_13RecI.crs;
				// These terms are multiplied by pi on the way in, so a raw 0.5 is stored as about
				// 1.5708; crs, crc, ecc, sqrtA and toe keep their raw values.
				m_deltan = type28_13RecI.deltan * Math.PI;
				m_m0 = type28_13RecI.msub0 * Math.PI;
				m_cuc = type28_13RecI.cuc * Math.PI;
				m_ecc = type28_13RecI.eccent;
				m_cus = type28_13RecI.cus * Math.PI;
				m_sqrtA = type28_13RecI.sqrta;
				m_toe = type28_13RecI.toe;
				m_toeWeek = tow.gpsWeek;
				m_cic = type28_13RecI.cic * Math.PI;
				m_bigOmega = type28_13RecI.omegasub0 * Math.PI;;
				m_cis = type28_13RecI.cis * Math.PI;
				m_i0 = type28_13RecI.isub0 * Math.PI;;
				m_crc = type28_13RecI.crc;
				m_lilOmega = type28_13RecI.omega * Math.PI;
				m_bigOmegaDot = type28_13RecI.omegadot * Math.PI;
				m_idot = type28_13RecI.idot * Math.PI;
				// The flags word is unpacked by shift and mask. For flags 0x1853, bit 0 gives
				// pDataFlagL2 1, bits 1–2 give codeOnL2 1, bits 4–9 give health 5 and bits 11–14
				// give URA index 3.
				m_codeOnL2 = Convert.ToDouble ((type28_13RecI.flags >> 1) & 0x3);
				//
				// Need the time of transmit in GPS Week, seconds of week.
				// Use Open Source steps from tow to week & secOfWeek
				m_gpsWeek = tow.gpsWeek;
				m_pDataFlagL2 = Convert.ToDouble (type28_13RecI.flags & 0x1);
				// val=2^(1+n/2); if n odd, or 1.41*2^((n-1)/2) if even
				m_svAccuracy = Convert.ToDouble ((type28_13RecI.flags >> 11) & 0xf); //decode ura to accuracy
				m_svHealth = Convert.ToDouble ((type28_13RecI.flags >> 4) & 0x3f); 
				m_tgd = type28_13RecI.tgd1;
				m_iodc = type28_13RecI.iodc;
				// This is the adjusted seconds of week captured before toc replaced it.
				m_transmitTime = ephTransmitTimeOfWeek; // secondsOfWeek 
				m_fitInterval = 4.0;
				m_spare1 = 0.0;
				m_spare2 = 0.0;
				m_iodc = 0.0;
				this.fitInterval = 0.0;
				return true;
			}
			return false;
		}

		public override string ToString ()
		{
			// All pieces go into one StringWriter that formats numbers with m_provider. Each
			// version branch sets emptySpaces, which then indents every continuation line, so
			// every branch has to set it.
			System.IO.StringWriter ewr = new System.IO.StringWriter (m_provider); // storage place for ePrefix, etc
			// Below 3.02 the prefix uses the id number, a two-digit year and seconds with
			// one decimal, and three spaces of indent. From 3.02 it uses the system letter, a
			// two-digit id, a four-digit year and four spaces of indent. Version 4 adds a record
			// header line first.
			if (m_formatVersion < 3.02f)
			{
				emptySpaces = "   ";
				// For id 5 and second 0 this writes " 5", then the last two digits of the year,
				// month, day, hour and minute, each as a space plus two digits, then "  0.0".
				ewr.Write ("{0,2:G}", m_prnID);
				ewr.Write ("{0,3:D2}", (m_tocYear % 100));
				ewr.Write ("{0,3:D2}", m_tocMonth);
				ewr.Write ("{0,3:D2}", m_tocDay);
				ewr.Write ("{0,3:D2}", m_tocHour);
				ewr.Write ("{0,3:D2}", m_tocMin);
				ewr.Write ("{0,5:F1}", m_tocSec);
			}
			else if (m_formatVersion < 4.0f)
			{
				emptySpaces = "    ";
				ewr.Write ("{0,1:G}", m_prnSV);
				// The id is zero-padded by hand, so id 7 prints as I07 and id 12 as I12. The year
				// prints as a space plus four digits, and seconds print as whole numbers.
				if (m_prnID < 10)
				{
					ewr.Write ("{0,1:G}", "0");
					ewr.Write ("{0,1:G}", m_prnID);
				}
				else 
				{
					ewr.Write ("{0,2:G2}", m_prnID);
				}
				ewr.Write ("{0,5:D4}", m_tocYear);
				ewr.Write ("{0,3:D2}", m_tocMonth);
				ewr.Write ("{0,3:D2}", m_tocDay);
				ewr.Write ("{0,3:D2}", m_tocHour);
				ewr.Write ("{0,3:D2}", m_tocMin);
				ewr.Write ("{0,3:D2}", m_tocSec);
			}
			else 
			{
				// Version 4 first writes a header line. Each field's width adds one leading space,
				// so for id 7 the writes give "> EPH I07 LNAV".
				ewr.Write ("{0,1:G}", ">");
				ewr.Write ("{0,4:G}", "EPH");
				ewr.Write ("{0,2:G}", m_prnSV);
				if (m_prnID < 10)
				{
					ewr.Write ("{0,1:G}", "0");
					ewr.Write ("{0,1:G}", m_prnID);
				}
				else 
				{
					ewr.Write ("{0,2:G}", m_prnID);
				}
				ewr.Write ("{0,5:G}", "LNAV");
				// Jan 21, 2014 Issue as reported by Rinex Verify software, missing a NewLine;
				ewr.WriteLine ();
				// After the header, the prefix repeats the 3.02 layout exactly.
				emptySpaces = "    ";
				ewr.Write ("{0,1:G}", m_prnSV);
				if (m_prnID < 10)
				{
					ewr.Write ("{0,1:G}", "0");
					ewr.Write ("{0,1:G}", m_prnID);
				}
				else 
				{
					ewr.Write ("{0,2:G2}", m_prnID);
				}
				ewr.Write ("{0,5:D4}", m_tocYear);
				ewr.Write ("{0,3:D2}", m_tocMonth);
				ewr.Write ("{0,3:D2}", m_tocDay);
				ewr.Write ("{0,3:D2}", m_tocHour);
				ewr.Write ("{0,3:D2}", m_tocMin);
				ewr.Write ("{0,3:D2}", m_tocSec);
			}

			// The three clock terms finish the first line. Every later line starts with the indent
			// and holds four values, each passed to fortranDFormat with 19 and 12.
			ewr.Write (fortranDFormat (m_clockBias, 19, 12));
			ewr.Write (fortranDFormat (m_clockDrift, 19, 12));
			ewr.Write (fortranDFormat (m_clockDriftRate, 19, 12));
			ewr.WriteLine ();
			ewr.Write (emptySpaces);

			ewr.Write (fortranDFormat (m_iode, 19, 12));
			ewr.Write (fortranDFormat (m_crs, 19, 12));
			ewr.Write (fortranDFormat (m_deltan, 19, 12));
			ewr.Write (fortranDFormat (m_m0, 19, 12));
			ewr.WriteLine ();
			ewr.Write (emptySpaces);

			ewr.Write (fortranDFormat (m_cuc, 19, 12));
			ewr.Write (fortranDFormat (m_ecc, 19, 12));
			ewr.Write (fortranDFormat (m_cus, 19, 12));
			ewr.Write (fortranDFormat (m_sqrtA, 19, 12));
			ewr.WriteLine ();
			ewr.Write (emptySpaces);

			ewr.Write (fortranDFormat (m_toe, 19, 12));
			ewr.Write (fortranDFormat (m_cic, 19, 12));
			ewr.Write (fortranDFormat (m_bigOmega, 19, 12));
			ewr.Write (fortranDFormat (m_cis, 19, 12));
			ewr.WriteLine ();
			ewr.Write (emptySpaces);

			ewr.Write (fortranDFormat (m_i0, 19, 12));
			ewr.Write (fortranDFormat (m_crc, 19, 12));
			ewr.Write (fortranDFormat (m_lilOmega, 19, 12));
			ewr.Write (fortranDFormat (m_bigOmegaDot, 19, 12));
			ewr.WriteLine ();
			ewr.Write (emptySpaces);

			ewr.Write (fortranDFormat (m_idot, 19, 12));
			ewr.Write (fortranDFormat (m_codeOnL2, 19, 12)); // should not be a spare in RINEX 2 .10
			// toeWeek is a double, so the week number is printed in the same numeric form as the
			// orbit values.
			ewr.Write (fortranDFormat (m_toeWeek, 19, 12));
			ewr.Write (fortranDFormat (m_pDataFlagL2, 19, 12));
			ewr.WriteLine ();
			ewr.Write (emptySpaces);

			ewr.Write (fortranDFormat (svAccuracyMeters, 19, 12)); // column label is URA
			ewr.Write (fortranDFormat (m_svHealth, 19, 12));
			ewr.Write (fortranDFormat (m_tgd, 19, 12));
			ewr.Write (fortranDFormat (m_iodc, 19, 12));
			ewr.WriteLine ();
			ewr.Write (emptySpaces);

			// The last line carries the transmit time and fit interval, followed by the two spares
			// that loadRecord zeroes.
			ewr.Write (fortranDFormat (m_transmitTime, 19, 12));
			ewr.Write (fortranDFormat (m_fitInterval, 19, 12)); 
			ewr.Write (fortranDFormat (m_spare1, 19, 12));
			ewr.Write (fortranDFormat (m_spare2, 19, 12));
			ewr.WriteLine ();
			return ewr.ToString ();
		}

		public ushort prnID
		{
			get { return m_prnID; }
			set 
			{ 
				// Values above 32 are replaced by 0, so 33 becomes 0; loadRecord writes m_prnID
				// directly and skips this check.
				if(value <= 32)
				{
					m_prnID = value; 
				}
				else 
				{
					m_prnID = 0;
				}
			}
		}

		public ushort tocYear
		{
			get { return m_tocYear; }
			set 
			{ 
				// Years outside 1980–2079 become 9999, the same value the field starts with.
				if(value>=1980 && value <=2079)
				{
					m_tocYear = value;
				}
				else
				{
					m_tocYear = 9999;
				}
			}
		}

		public ushort tocMonth
		{
			get { return m_tocMonth; }
			set 
			{ 
				// Out-of-range months fall back to 1, which matches the field's default.
				if(value >= 1 && value <=12)
				{
					m_tocMonth = value;
				}
				else
				{
					m_tocMonth = 1;
				}
			}
		}


		public ushort tocDay
		{
			get { return m_tocDay; }
			set 
			{ 
				// Only 1–31 is checked, not month length, so 31 is accepted for any month.
				if(value >= 1 && value <=31)
				{
					m_tocDay = value; 
				}
				else
				{
					m_tocDay = 1;
				}
			}
		}

		public ushort tocHour
		{
			get { return m_tocHour; }
			set 
			{ 
				// An hour of 24 or more becomes 0.
				if(value < 24)
				{
					m_tocHour = value;
				}
				else
				{
					m_tocHour = 0;
				}
			}
		}

		public ushort tocMin
		{
			get { return m_tocMin; }
			set 
			{ 
				// A minute of 60 or more becomes 0.
				if(value<60)
				{
					m_tocMin = value; 
				}
				else
				{
					m_tocMin =0;
				}
			}
		}

		public ushort tocSec
		{
			get { return m_tocSec; }
			set 
			{ 
				// The ushort is compared against 60.0 as a double, so 59 passes and 60 becomes 0.
				if(value <60.0)
				{
					m_tocSec = value; 
				}
				else
				{
					m_tocSec = 0;
				}
			}
		}

		public double clockBias
		{
			get { return m_clockBias; }
			set { m_clockBias = value; }
		}


		public double clockDrift
		{
			get { return m_clockDrift; }
			set { m_clockDrift = value; }
		}

		public double clockDriftRate
		{
			get { return m_clockDriftRate; }
			set { m_clockDriftRate = value; }
		}

		public double iode
		{
			get { return m_iode; }
			set {m_iode = value;}
		}
		public double crs
		{
			get { return m_crs; }
			set { m_crs = value; }
		}

		public double deltan 
		{
			get { return m_deltan; }
			set { m_deltan = value; }
		}
		public double m0
		{
			get {return m_m0;}
			set {m_m0 = value;}
		}
		public double cuc 
		{
			get { return m_cuc; }
			set { m_cuc = value; }
		}
		public double ecc 
		{
			get { return m_ecc; }
			set { m_ecc = value; }
		}
		public double cus 
		{
			get { return m_cus; }
			set { m_cus = value; }
		}
		public double sqrtA 
		{
			get { return m_sqrtA; }
			set { m_sqrtA = value; }
		}
		public double toe 
		{
			get { return m_toe; }
			set { m_toe = value; }
		}
		public double toeWeek
		{
			get { return m_toeWeek; }
			set { m_toeWeek = value; }
		}
		public double cic 
		{
			get { return m_cic; }
			set { m_cic = value; }
		}
		public double bigOmega
		{
			get { return m_bigOmega; }
			set { m_bigOmega = value; }
		}
		public double cis 
		{
			get { return m_cis; }
			set { m_cis = value; }
		}

		public double i0
		{
			get { return m_i0; }
			set { m_i0 = value; }
		}

		public double crc
		{
			get { return m_crc; }
			set { m_crc = value; }
		}

		public double lilOmega
		{
			get { return m_lilOmega; }
			set { m_lilOmega = value; }
		}

		public double bigOmegaDot
		{
			get { return m_bigOmegaDot; }
			set { m_bigOmegaDot = value; }
		}

		public double idot
		{
			get { return m_idot; }
			set { m_idot = value; }
		}

		public double codeOnL2
		{
			get { return m_codeOnL2; }
			set { m_codeOnL2 = value; }
		}

		public double gpsWeek
		{
			get { return m_gpsWeek; }
			set { m_gpsWeek = value; }
		}

		public double pDataFlagL2
		{
			get { return m_pDataFlagL2; }
			set { m_pDataFlagL2 = value; }
		}

		public double svAccuracy
		{
			get // accuracy is stored as an index within this class
			{ return m_svAccuracy; }
			set 
			{ 
				m_svAccuracy = value;
			}
		}
		public double svAccuracyMeters
		{
			get // accuracy is stored as an index within this class
			{ return URAInMeters (m_svAccuracy); }
			set 
			{ 
				m_svAccuracy = value;
			}
		}

		/// <summary>
		/// The table has sixteen entries, so indices 0–15 match the 4-bit field that loadRecord
		/// extracts from the flags.
		/// </summary>
		static double[] uraMeters = new double[] 
		{  2.4,  3.4,  4.85,   6.85,  9.65,  13.65, 24.0, 48.0, 
		  96.0, 192.0, 384.0, 768.0, 1536.0, 3072.0, 6144.0, 9999.0 }; 
		/* URA values (in meters) per URA index */

		public double svHealth 
		{
			get { return m_svHealth; }
			set { m_svHealth = value; }
		}

		public double tgd 
		{
			get { return m_tgd; }
			set { m_tgd = value; }
		}

		public double iodc
		{
			get { return m_iodc; }
			set { m_iodc = value; }
		}

		public double transmitTime
		{
			get { return m_transmitTime; }
			set { m_transmitTime = value; }
		}

		public double fitInterval
		{
			get { return m_fitInterval; }
			set { m_fitInterval = value; }
		}

		public double spare1
		{
			get { return m_spare1; }
			set { m_spare1 = value; }
		}

		public double spare2
		{
			get { return m_spare2; }
			set { m_spare2 = value; }
		}

		static double computeFitInterval (int iodc)
		{
			// only works for GPS.
			double fitInt = 4;
			if (iodc >= 1011 && iodc <= 1020) {
				fitInt = 146;
			} else if ((iodc >= 1008 && iodc <= 1010) || (iodc >= 764 && iodc <= 767)) {
				fitInt = 122;
			} else if (iodc >= 757 && iodc <= 763) {
				fitInt = 98;
			} else if ((iodc >= 752 && iodc <= 756) || (iodc == 511)) {
				fitInt = 74;
			} else if (iodc >= 504 && iodc <= 510) {
				fitInt = 50;
			} else if (iodc >= 497 && iodc <= 503) {
				fitInt = 26;
			} else if ((iodc >= 248 && iodc <= 255) || (iodc == 496)) {
				fitInt = 12;
			} else if (iodc >= 240 && iodc <= 247) {
				fitInt = 8;
			} else {
				fitInt = 6;
			}
			return fitInt;
		}

		/// <summary>
		/// Starts at 0, the same value the prnID setter uses for out-of-range ids.
		/// </summary>
		ushort m_prnID;
		string m_prnSV					="I";
		/// <summary>
		/// The defaults 9999, 1 and 1 equal the setters' fallback values, so an object that was
		/// never loaded reads the same as one given an invalid time.
		/// </summary>
		ushort m_tocYear				= 9999;
		ushort m_tocMonth				=    1;
		ushort m_tocDay					=    1;
		ushort m_tocHour				;
		ushort m_tocMin					;
		ushort m_tocSec					;
		double m_clockBias				;
		double m_clockDrift				;
		double m_clockDriftRate			;
		double m_iode					;
		double m_crs					;
		double m_deltan					;
		double m_m0						;
		double m_cuc					;
		double m_ecc					;
		double m_cus					;
		double m_sqrtA					;
		double m_toe					;
		double m_toeWeek				;
		double m_cic					;
		double m_bigOmega				;
		double m_cis					;
		double m_i0						;
		double m_crc					;
		double m_lilOmega				;
		double m_bigOmegaDot			;
		double m_idot					;
		double m_codeOnL2				;
		double m_gpsWeek				;
		double m_pDataFlagL2			; // L2 P Data Code Indicator.
		double m_svAccuracy				;
		double m_svHealth				;
		double m_tgd					;
		double m_iodc					;
		double m_transmitTime			;
		double m_fitInterval			;
		double m_spare1					; // comply with 2.10
		double m_spare2					; // comply with 2.10
		/// <summary>
		/// Set only by the constructor and read only by ToString for layout selection.
		/// </summary>
		double m_formatVersion;
		string emptySpaces				= " ";
	}
}
