/*
 * Turns BeiDou ephemeris data records into RINEX navigation text. A caller first passes a data
 * record to loadRecord, which recognises two record layouts, converts their time tags and angles,
 * unpacks bit-packed flags and sets the message type. ToString then reads those fields and chooses
 * the header and body layout from the format version and that message type. So ToString gives
 * meaningful output only after a successful loadRecord or after the public setters have filled the
 * fields. Unlike loadRecord, the setters check their ranges.
 */
using System;
using System.IO;

using brimeto.file;
using brimeto.datetime;

namespace brimeto.rinex
{
	/// <summary>
	/// One epoch of one satellite. Legacy (D1/D2) fields and newer CNV fields live side by side,
	/// and m_EPH_msgType decides which set ToString prints.
	/// </summary>
	public class CcompassEphemerisEpoch : CrinexEphemeris
	{
		/// <summary>
		/// loadRecord writes this directly from the record, so the prnID setter's limit of 32 does
		/// not apply on that path.
		/// </summary>
		private ushort m_prnID;
		private double m_iodc;
		private ushort m_tocHour;
		private ushort m_tocMin;
		private ushort m_tocSec;
		private double m_clockBias;
		private double m_clockDrift;
		private double m_clockDriftRate;
		private double m_tgd;
		private double m_iode;
		private double m_crs;
		private double m_deltan;
		private double m_m0;
		private double m_cuc;
		private double m_ecc;
		private double m_cus;
		private double m_sqrtA;
		private double m_toe;
		private double m_toeWeek;
		private double m_cic;
		private double m_bigOmega;
		private double m_cis;
		private double m_i0;
		private double m_crc;
		private double m_lilOmega;
		private double m_bigOmegaDot;
		private double m_idot;
		private double m_gpsWeek;
		private double m_tgd2Loadbit;
		private double m_spare1;
		private double m_svHealth;
		private double m_spare2;
		private double m_urai;
		private double m_spare3;
		private double m_tgd2;
		private double m_spare4;
		private double m_transmitTime;
		private double m_formatVersion;

		/// <summary>
		/// Constellation letter that ToString puts before the two-digit PRN, for example "C07".
		/// </summary>
		private string m_prnSV = "C";

		/// <summary>
		/// 9999 is the same sentinel the tocYear setter stores for an out-of-range year, so an
		/// epoch that was never loaded prints year 9999.
		/// </summary>
		private ushort m_tocYear = 9999;
		private ushort m_tocMonth = 1;
		private ushort m_tocDay = 1;

		/// <summary>
		/// ToString overwrites this with three or four spaces, depending on the format version,
		/// before any body line is written.
		/// </summary>
		private string emptySpaces = " ";

		//control variable for rinex 304 and compass.
		private string m_EPH_msgType = "";
		/// <summary>
		/// Set only from the newer record layout. A value of 3 selects the smaller reference
		/// semi-major axis when sqrtA is rebuilt.
		/// </summary>
		private ushort m_orbitType;
		private double m_delta_A;
		private double m_a_dot;
		private double m_delta_n0;
		private double m_delta_ndot;
		private double m_omega;
		private double m_omega0;
		private double m_omega_dot;

		private double m_TGD_B1CP;
		private double m_TGD_B2AP;
		private double m_TGD_B2BI;
		private double m_ISC_B1CD;
		private double m_ISC_B2AD;
		private double m_top;
		private double m_SISMAI;
		private double m_SISAI_oe;
		private double m_SISAI_ocb;
		private double m_SISAI_oc1;
		private double m_SISAI_oc2;
		private double m_flags;
		private double m_Health;
		private double m_B1C_integrity;
		private double m_B2aB1C_integrity;
		private double m_B2b_integrity;

		/// <summary>
		/// The version is kept as given. Later comparisons against 3.02F and 4 choose both which
		/// records are accepted and how lines are laid out.
		/// </summary>
		public CcompassEphemerisEpoch(float formatVersion)
		{
			m_formatVersion = formatVersion;
		}

		/// <summary>
		/// Returns true after filling the fields from a recognised record, or false with nothing
		/// changed apart from m_prnSV. The first layout is always accepted, and the second only
		/// when the format version is 4 or higher.
		/// </summary>
		public override bool loadRecord(CdatRecord datRecord)
		{
			// For COMPASS, DAT record identifiers are different from ephemeris message indentifiers.
			m_prnSV = "C";
			// The match is on the exact runtime type, so a subclass of this record type would not
			// be accepted.
			if (datRecord.GetType().Equals(typeof(CdatType28_11)))
			{
				CdatType28_11 SVD = (CdatType28_11)datRecord;

				m_prnID = SVD.satelliteID;

				// For time conversion from GPS to UTC
				GPSTime gpsTime; gpsTime = new GPSTime();
				// Shifts toc back 14 seconds and borrows a week when that would go negative. For
				// example, toc = 10 gives 604786 + 10 = 604796 seconds in week - 1, and toc = 100
				// gives 86 seconds in the same week.
				if (SVD.toc < 14)
				{
					gpsTime.secondsOfWeek = SVD.toc + 604786;
					gpsTime.gpsWeek = SVD.week - 1;
				}
				else
				{
					gpsTime.secondsOfWeek = SVD.toc - 14;
					gpsTime.gpsWeek = SVD.week;
				}

				double transmitTime = gpsTime.secondsOfWeek;
				GPSTime fitGpsTime; fitGpsTime = new GPSTime();
				// AdjustWeekNumberTOW fills fitGpsTime using the record's tow together with the
				// shifted week and seconds. The transmit time is taken from its result, minus
				// another 14 seconds.
				AdjustWeekNumberTOW(SVD.tow, gpsTime.gpsWeek, gpsTime.secondsOfWeek, ref fitGpsTime);
				transmitTime = fitGpsTime.secondsOfWeek - 14;

				// Overwrites the seconds only after transmitTime has been read from them, and
				// keeps the fitted week. The calendar date and time of toc come from this pair.
				fitGpsTime.secondsOfWeek = SVD.toc - 14;
				CdateTime cdt = new CdateTime(fitGpsTime, false);
				YMDHMS ymdhms = cdt.getYMDHMS();

				m_tocYear = Convert.ToUInt16(ymdhms.year);
				m_tocMonth = Convert.ToUInt16(ymdhms.month);
				m_tocDay = Convert.ToUInt16(ymdhms.day);
				m_tocHour = Convert.ToUInt16(ymdhms.hour);
				m_tocMin = Convert.ToUInt16(ymdhms.min);
				m_tocSec = Convert.ToUInt16(ymdhms.sec);

				// Both week fields are the fitted week minus 1356. For example, a fitted week of
				// 2200 is stored as 844.
				m_gpsWeek = fitGpsTime.gpsWeek - 1356;
				m_toeWeek = fitGpsTime.gpsWeek - 1356;
				m_toe = SVD.toe - 14;

				// Semi-circles
				m_clockBias = SVD.af0;
				m_clockDrift = SVD.af1;
				m_clockDriftRate = SVD.af2;

				m_iode = SVD.iode;
				m_crs = SVD.crs;
				// Angles and angular rates arrive in semicircles and are multiplied by π to give
				// radians. Clock terms, eccentricity, sqrtA and the radial corrections crs and crc
				// are copied unchanged.
				m_deltan = SVD.deltan * Math.PI;
				m_m0 = SVD.msub0 * Math.PI;
				m_cuc = SVD.cuc * Math.PI;
				m_ecc = SVD.eccent;
				m_cus = SVD.cus * Math.PI;
				m_sqrtA = SVD.sqrta;
				m_cic = SVD.cic * Math.PI;
				m_bigOmega = SVD.omegasub0 * Math.PI;
				m_cis = SVD.cis * Math.PI;
				m_i0 = SVD.isub0 * Math.PI;
				m_crc = SVD.crc;
				m_lilOmega = SVD.omega * Math.PI;
				m_bigOmegaDot = SVD.omegadot * Math.PI;
				m_idot = SVD.idot * Math.PI;
				// Layout of flags as unpacked here: bit 0 enables tgd2, bit 2 chooses D1 or D2,
				// bits 1-3 go to spare1, bit 4 is health, bits 5-10 go to spare2, bits 11-14 are
				// the URA index, bit 15 goes to spare3, bits 16-25 are tgd2 and bits 26-31 go to
				// spare4.
				m_spare1 = Convert.ToDouble((SVD.flags >> 1) & 0x7);
				m_svHealth = Convert.ToDouble((SVD.flags >> 4) & 0x1);
				m_spare2 = Convert.ToDouble((SVD.flags >> 5) & 0x3F);
				m_urai = Convert.ToDouble((SVD.flags >> 11) & 0xF);
				m_spare3 = Convert.ToDouble((SVD.flags >> 15) & 0x1);
				// When bit 0 is clear, tgd2 is written as zero whatever bits 16-25 hold.
				if ((SVD.flags & 0x1) != 0)
				{
					Int16 tgd2;
					tgd2 = Convert.ToInt16((SVD.flags >> 16) & 0x3FF);
					// Sign-extends the 10-bit field to 16 bits. For example, raw 0x3FF becomes -1,
					// giving -1e-10, and raw 0x200 becomes -512, giving -5.12e-8.
					if ((tgd2 & 0x200) != 0)
					{
						tgd2 = unchecked((Int16)(tgd2 | 0xFC00));
					}
					// The product is computed in float precision and then rounded to 12 decimals,
					// which removes float noise from values of order 1e-10.
					m_tgd2 = Math.Round(Convert.ToDouble(tgd2 * 1e-10f), 12);
				}
				else
				{
					m_tgd2 = 0;
				}
				m_spare4 = Convert.ToDouble((SVD.flags >> 26) & 0x3F);
				m_tgd = SVD.tgd1;
				m_iodc = SVD.iodc;
				m_transmitTime = transmitTime;

				// For sources 0-2, bit 2 of flags chooses D1 (bit clear) or D2 (bit set). For any
				// other unlisted source, the message type keeps its previous value, which is empty
				// on a fresh object.
				if ((SVD.source == 0) || (SVD.source == 1) || (SVD.source == 2))
				{
					if (((SVD.flags >> 2) & 0x1) == 0)
					{
						m_EPH_msgType = "D1";
					}
					else
					{
						m_EPH_msgType = "D2";
					}

				}
				
				// Sources 3-5 map to the CNV names. ToString sends any type other than D1/D2 to
				// the CNV body.
				if (SVD.source == 3) 
				{
					m_EPH_msgType = "CNV1";
				}
				if (SVD.source == 4) 
				{
					m_EPH_msgType = "CNV2";
				}
				if (SVD.source == 5) 
				{
					m_EPH_msgType = "CNV3";
				}

				return true;
			}
			// This second layout has no legacy spare, URA or tgd2 bits, so those fields keep
			// whatever values they held before.
			if (m_formatVersion >= 4 && datRecord.GetType().Equals(typeof(CdatType28_15)))
			{
				CdatType28_15 SVD = (CdatType28_15)datRecord;

				m_prnID = SVD.satelliteID;

				// For time conversion from GPS to UTC
				GPSTime gpsTime; gpsTime = new GPSTime();
				// The time handling repeats the first branch step by step, so the two branches
				// must be changed together.
				if (SVD.toc < 14)
				{
					gpsTime.secondsOfWeek = SVD.toc + 604786;
					gpsTime.gpsWeek = SVD.week - 1;
				}
				else
				{
					gpsTime.secondsOfWeek = SVD.toc - 14;
					gpsTime.gpsWeek = SVD.week;
				}

				double transmitTime = gpsTime.secondsOfWeek;
				GPSTime fitGpsTime; fitGpsTime = new GPSTime();
				AdjustWeekNumberTOW(SVD.tow, gpsTime.gpsWeek, gpsTime.secondsOfWeek, ref fitGpsTime);
				transmitTime = fitGpsTime.secondsOfWeek - 14;

				fitGpsTime.secondsOfWeek = SVD.toc - 14;
				CdateTime cdt = new CdateTime(fitGpsTime, false);
				YMDHMS ymdhms = cdt.getYMDHMS();

				m_tocYear = Convert.ToUInt16(ymdhms.year);
				m_tocMonth = Convert.ToUInt16(ymdhms.month);
				m_tocDay = Convert.ToUInt16(ymdhms.day);
				m_tocHour = Convert.ToUInt16(ymdhms.hour);
				m_tocMin = Convert.ToUInt16(ymdhms.min);
				m_tocSec = Convert.ToUInt16(ymdhms.sec);

				m_gpsWeek = fitGpsTime.gpsWeek - 1356;
				m_toeWeek = fitGpsTime.gpsWeek - 1356;
				m_transmitTime = transmitTime;
				m_toe = SVD.toe - 14;


				//rinex 304
				m_orbitType = SVD.orbitType;
				m_iode = SVD.iode;
				// delta_A is kept only to rebuild sqrtA at the end of this branch, and a_dot is
				// printed in place of IODE on the first body line.
				m_delta_A = SVD.delta_A;
				m_a_dot = SVD.a_dot;

				m_delta_n0    = SVD.deltan0        * Math.PI; //[semicircles/s] -> [ rad / s]
				m_delta_ndot  = SVD.deltan0_dot    * Math.PI; //[semicircles/s/s] -> [rad/s/s]
				m_m0          = SVD.m0             * Math.PI; //[semicircles] -> [rad]
				m_ecc         = SVD.eccent;                  //[unitless] -> [unitless]
				m_omega       = SVD.omega          * Math.PI; //[semicircles] -> [radians]
				m_omega0      = SVD.omegasub0      * Math.PI; //[semcircles] -> [radians]
				m_i0          = SVD.isub0          * Math.PI; //[semicircles] -> [radians]
				m_omega_dot   = SVD.omegadot       * Math.PI; //[semicircles/s] -> [radians/s]
				m_idot        = SVD.idot           * Math.PI; //[semicircles/s] -> [radians/s]
				m_cis         = SVD.cis            * Math.PI; //[semicircles] -> [radians]
				m_cic         = SVD.cic            * Math.PI; //[semicircles] -> [radians]
				m_crs         = SVD.crs;                     //[meters] -> [meters]
				m_crc         = SVD.crc;                     //[meters] -> [meters]
				m_cuc         = SVD.cuc            * Math.PI; //[semicircles] -> [radians]
				m_cus         = SVD.cus            * Math.PI; //[semicircles] -> [radians]
				m_iodc        = SVD.iodc;                    //[unitless] -> [unitless]
				m_clockBias   = SVD.a0;                      //[seconds] -> [seconds]
				m_clockDrift  = SVD.a1;                      //[seconds/second] -> [second/second]
				m_clockDriftRate = SVD.a2;                   //[second/second/second] -> [second/second/scond]

				//CNV1
				m_TGD_B1CP    = SVD.TGD_B1CP;                //[seconds] -> [seconds]
				m_TGD_B2AP    = SVD.TGD_B2AP;                //[seconds] -> [seconds]
				m_TGD_B2BI    = SVD.TGD_B2BI;                //[seconds] -> [seconds]
				m_ISC_B1CD    = SVD.ISC_B1CD;                //[seconds] -> [seconds]
				m_ISC_B2AD    = SVD.ISC_B2AD;                //[seconds] -> [seconds]
				m_top         = SVD.top;                     //[seconds] -> [seconds]
				m_SISMAI      = SVD.SISMAI;                  //[meters] -> [meters]
				m_SISAI_oe    = SVD.SISAI_oe;                //[unitless] ->[unitless]
				m_SISAI_ocb   = SVD.SISAI_ocb;               //[unitless] ->[unitless]
				m_SISAI_oc1   = SVD.SISAI_oc1;               //[unitless] ->[unitless]
				m_SISAI_oc2   = SVD.SISAI_oc2;               //[unitless] ->[unitless]

				// The raw flags word is also stored. The health and integrity values below are
				// taken from single bits of it.
				m_flags       = SVD.flags;                   //[bits]->[bits] b_5~0:flags 
				//health
				if (getBit(SVD.flags, 5) == 1)
				{
					m_Health = Convert.ToDouble(0);
				}
				else
				{
					m_Health = Convert.ToDouble(1);
				}

				//D708 Frame B1C integrity coding LSB first
				uint bits_012 = getBit(SVD.flags, 8);
				// Bits 8, 9 and 10 are packed most significant first. For example, bits 8-10 = 1,
				// 0, 1 give B1C integrity 5.
				uint bits_345 = getBit(SVD.flags, 9);
				uint bits_67 = getBit(SVD.flags, 10);
				uint[] my_012 = new uint[] { bits_012, bits_345, bits_67 };

				m_B1C_integrity = Convert.ToDouble(toFinalData(my_012));

				//D706 Frame B2a/B1C Integrity coding LSB first
				uint bits_01 = getBit(SVD.flags, 12);
				// B2a/B1C integrity puts bits 12-14 ahead of bits 8-10 to form a 6-bit value. For
				// example, 1, 0, 0 followed by 0, 1, 1 gives binary 100011 = 35.
				uint bits_45 = getBit(SVD.flags, 13);
				uint bits_76 = getBit(SVD.flags, 14);
				uint[] my_01 = new uint[] { bits_01, bits_45, bits_76, bits_012, bits_345, bits_67 };
				m_B2aB1C_integrity = Convert.ToDouble(toFinalData(my_01));

				//D710 Frame B2b coding LSB first
				uint bits_034 = getBit(SVD.flags, 16);
				// B2b integrity packs bits 16, 17 and 18 in the same way, giving a value from 0 to
				// 7.
				uint bits_156 = getBit(SVD.flags, 17);
				uint bits_27 = getBit(SVD.flags, 18);
				uint[] my_034 = new uint[] { bits_034, bits_156, bits_27 };
				m_B2b_integrity = Convert.ToDouble(toFinalData(my_034));

				// Other source values leave the message type as it was. If it is not D1 or D2,
				// ToString prints the shared CNV lines but none of the type-specific tails.
				if ((SVD.source == 3) || (SVD.source == 4) || (SVD.source == 5)) {
					if (SVD.source == 3)  {
						m_EPH_msgType = "CNV1";
					}
					if (SVD.source == 4){
						m_EPH_msgType = "CNV2";
					}
					if (SVD.source == 5){
						m_EPH_msgType = "CNV3";
					}
				}

				double aRef = 0.0;
				// Orbit type 3 uses 27906100 m and every other orbit type uses 42162200 m.
				if (m_orbitType == 3)
				{
					//a_ref=27906100 !SVConfig_ConstA_GPS_L1CA
					aRef = 27906100;
				}
				else
				{
					//a_ref=42162200 !SVConfig_ConstA_BDS_D1D2
					aRef = 42162200;
				}

				// sqrtA is rebuilt from the offset. For example, delta_A = 0 gives about 5282.62
				// with orbit type 3 and about 6493.24 otherwise. A sum below zero would give NaN.
				m_sqrtA = Math.Sqrt(m_delta_A + aRef);

				return true;
			}
			// Any other record type, or this layout while the version is below 4, is rejected
			// without changing the fields.
			return false;
		}
        
		//get bit value
		private uint getBit(uint data, int position){
			// Returns 0 or 1. A position of 32 or more wraps, because C# masks the shift count of
			// a uint to 5 bits.
			data >>= position;
			return data & 1;
		}

		//combine bit array
		private uint toFinalData(uint[] bits) {		
			// The first element becomes the most significant bit. The array must not be empty, or
			// bits[0] throws.
			uint intdata = bits[0];
			//no info for why 3 bits are combined as follows, just follow it
			for (int i = 1; i < bits.Length; i++) {
				// Each pass shifts the value left by one and appends the next bit, so {1, 0, 1}
				// gives 5.
				intdata = (intdata << 1) | bits[i];			
			}
			return intdata;
		}

        public override string ToString()
        {
            // m_provider is passed to the writer, so numbers are formatted with that culture
            // instead of the thread's culture.
            StringWriter stringWriter = new StringWriter(m_provider);

			// Versions below 3.02 print a two-digit year, a PRN with no letter and seconds with
			// one decimal, and indent the body lines by three spaces. Later versions indent by
			// four.
			if (m_formatVersion < 3.02F)
			{
				emptySpaces = "   ";
				stringWriter.Write("{0,2:G}", m_prnID);
				stringWriter.Write("{0,3:D2}", m_tocYear % 100);
				stringWriter.Write("{0,3:D2}", m_tocMonth);
				stringWriter.Write("{0,3:D2}", m_tocDay);
				stringWriter.Write("{0,3:D2}", m_tocHour);
				stringWriter.Write("{0,3:D2}", m_tocMin);
				stringWriter.Write("{0,5:F1}", m_tocSec);
			}
			else
			{
				emptySpaces = "    "; 
				// From version 4 on, a header line comes first, for example ">" then " EPH" then "
				// C07" then " D1".
				if (m_formatVersion >= 4) {
					stringWriter.Write("{0,1:G}", ">");
					stringWriter.Write("{0,4:G}", "EPH");
					stringWriter.Write("{0,2:G}", m_prnSV);
					// PRNs below 10 get a leading zero by hand, so 7 prints as "07".
					if (m_prnID < 10) {
						stringWriter.Write("{0,1:G}", "0");
						stringWriter.Write("{0,1:G}", m_prnID);
					} else {
						stringWriter.Write("{0,2:G}", m_prnID);
					}
					stringWriter.Write("{0,1:G}", " ");
					stringWriter.Write("{0,-4:G}", m_EPH_msgType);
					stringWriter.WriteLine();
				}
				stringWriter.Write("{0,1:G}", m_prnSV);
				if (m_prnID < 10)  {
					stringWriter.Write("{0,1:G}", "0");
					stringWriter.Write("{0,1:G}", m_prnID);
				} else {
					stringWriter.Write("{0,2:G2}", m_prnID);
				}
				stringWriter.Write("{0,5:D4}", m_tocYear);
				stringWriter.Write("{0,3:D2}", m_tocMonth);
				stringWriter.Write("{0,3:D2}", m_tocDay);       
				stringWriter.Write("{0,3:D2}", m_tocHour);
				stringWriter.Write("{0,3:D2}", m_tocMin);
				stringWriter.Write("{0,3:D2}", m_tocSec);
			}

			// The three clock terms finish the epoch line in every layout.
			stringWriter.Write(fortranDFormat(m_clockBias, 19, 12));
			stringWriter.Write(fortranDFormat(m_clockDrift, 19, 12));
			stringWriter.Write(fortranDFormat(m_clockDriftRate, 19, 12));
			stringWriter.WriteLine();

			//line2-line7 are for rinex 302 and 303, rinex 304 uses other definitions. To simplify the code structure, just use same member for rinex 304 
			if (m_EPH_msgType == "D1" || m_EPH_msgType == "D2")
			{
				// The D1/D2 body has seven lines of four columns. The first column of the first
				// line is IODE, and bigOmega and lilOmega fill the orbital-angle slots.
				stringWriter.Write(emptySpaces);
				stringWriter.Write(fortranDFormat(m_iode, 19, 12));
				stringWriter.Write(fortranDFormat(m_crs, 19, 12));
				stringWriter.Write(fortranDFormat(m_deltan, 19, 12));
				stringWriter.Write(fortranDFormat(m_m0, 19, 12));
				stringWriter.WriteLine();

				stringWriter.Write(emptySpaces);
				stringWriter.Write(fortranDFormat(m_cuc, 19, 12));
				stringWriter.Write(fortranDFormat(m_ecc, 19, 12));
				stringWriter.Write(fortranDFormat(m_cus, 19, 12));
				stringWriter.Write(fortranDFormat(m_sqrtA, 19, 12));
				stringWriter.WriteLine();

				stringWriter.Write(emptySpaces);
				stringWriter.Write(fortranDFormat(m_toe, 19, 12));
				stringWriter.Write(fortranDFormat(m_cic, 19, 12));
				stringWriter.Write(fortranDFormat(m_bigOmega, 19, 12));
				stringWriter.Write(fortranDFormat(m_cis, 19, 12));
				stringWriter.WriteLine();

				stringWriter.Write(emptySpaces);
				stringWriter.Write(fortranDFormat(m_i0, 19, 12));
				stringWriter.Write(fortranDFormat(m_crc, 19, 12));
				stringWriter.Write(fortranDFormat(m_lilOmega, 19, 12));
				stringWriter.Write(fortranDFormat(m_bigOmegaDot, 19, 12));
				stringWriter.WriteLine();

				stringWriter.Write(emptySpaces);
				stringWriter.Write(fortranDFormat(m_idot, 19, 12));
				// A blank 19-character field keeps the next value in its column. Here the week
				// number lands in the third column.
				stringWriter.Write("{0,19:G}", "");	// skip fortran "2x"   should be blank for UNKNOWN for compass
				stringWriter.Write(fortranDFormat(m_gpsWeek, 19, 12));
				stringWriter.Write("{0,19:G}", "");  // skip fortran... "2x" should contain 604800.0 for COMPASS.  Change to blank for unknown.
				stringWriter.WriteLine();

				stringWriter.Write(emptySpaces);
				// svAccuracyMeters converts the stored URA index into metres with the inherited
				// URAInMeters.
				stringWriter.Write(fortranDFormat(svAccuracyMeters, 19, 12));
				stringWriter.Write(fortranDFormat(m_svHealth, 19, 12));
				stringWriter.Write(fortranDFormat(m_tgd, 19, 12));
				stringWriter.Write(fortranDFormat(m_tgd2, 19, 12));
				stringWriter.WriteLine();

				stringWriter.Write(emptySpaces);
				stringWriter.Write(fortranDFormat(m_transmitTime, 19, 12));
				stringWriter.Write(fortranDFormat(m_iodc, 19, 12));
				stringWriter.Write("{0,19:G}", "");  // skip fortran... "2x" should be blank. UNKNOWN.
				stringWriter.Write("{0,19:G}", ""); // Fortran outputs ((GPS Week (mod 1024) + 1356) * 604800)  - should be blank for unknown.
				stringWriter.WriteLine();
			}
			else
			{
				// When the version is below 4 and the type is neither D1 nor D2, only the epoch
				// line is written.
				if (m_formatVersion >= 4)
				{
					stringWriter.Write(emptySpaces);
					stringWriter.Write(fortranDFormat(m_a_dot, 19, 12));
					stringWriter.Write(fortranDFormat(m_crs, 19, 12));
					stringWriter.Write(fortranDFormat(m_delta_n0, 19, 12));
					stringWriter.Write(fortranDFormat(m_m0, 19, 12));
					stringWriter.WriteLine();

					stringWriter.Write(emptySpaces);
					stringWriter.Write(fortranDFormat(m_cuc, 19, 12));
					stringWriter.Write(fortranDFormat(m_ecc, 19, 12));
					stringWriter.Write(fortranDFormat(m_cus, 19, 12));
					stringWriter.Write(fortranDFormat(m_sqrtA, 19, 12));
					stringWriter.WriteLine();

					stringWriter.Write(emptySpaces);
					stringWriter.Write(fortranDFormat(m_toe, 19, 12));
					stringWriter.Write(fortranDFormat(m_cic, 19, 12));
					stringWriter.Write(fortranDFormat(m_omega0, 19, 12));
					stringWriter.Write(fortranDFormat(m_cis, 19, 12));
					stringWriter.WriteLine();


					stringWriter.Write(emptySpaces);
					stringWriter.Write(fortranDFormat(m_i0, 19, 12));
					stringWriter.Write(fortranDFormat(m_crc, 19, 12));
					stringWriter.Write(fortranDFormat(m_omega, 19, 12));
					stringWriter.Write(fortranDFormat(m_omega_dot, 19, 12));
					stringWriter.WriteLine();


					stringWriter.Write(emptySpaces);
					stringWriter.Write(fortranDFormat(m_idot, 19, 12));
					stringWriter.Write(fortranDFormat(m_delta_ndot, 19, 12));
					// The orbit type is printed through the same numeric formatter as the other
					// fields.
					stringWriter.Write(fortranDFormat(m_orbitType, 19, 12));
					stringWriter.Write(fortranDFormat(m_top, 19, 12));
					stringWriter.WriteLine();
					

					stringWriter.Write(emptySpaces);
					stringWriter.Write(fortranDFormat(m_SISAI_oe, 19, 12));
					stringWriter.Write(fortranDFormat(m_SISAI_ocb, 19, 12));
					stringWriter.Write(fortranDFormat(m_SISAI_oc1, 19, 12));
					stringWriter.Write(fortranDFormat(m_SISAI_oc2, 19, 12));
					stringWriter.WriteLine();
					// The three CNV tails are mutually exclusive because the message type holds
					// exactly one value. CNV1 and CNV2 add three lines each and CNV3 adds two.
					if (m_EPH_msgType == "CNV1")
					{
						stringWriter.Write(emptySpaces);
						stringWriter.Write(fortranDFormat(m_ISC_B1CD, 19, 12));
						stringWriter.Write("{0,19:G}", "");
						stringWriter.Write(fortranDFormat(m_TGD_B1CP, 19, 12));
						stringWriter.Write(fortranDFormat(m_TGD_B2AP, 19, 12));
						stringWriter.WriteLine();
						
						stringWriter.Write(emptySpaces);
						stringWriter.Write(fortranDFormat(m_SISMAI, 19, 12));
						stringWriter.Write(fortranDFormat(m_Health, 19, 12));
						stringWriter.Write(fortranDFormat(m_B1C_integrity, 19, 12));
						stringWriter.Write(fortranDFormat(m_iodc, 19, 12));
						stringWriter.WriteLine();
						

						stringWriter.Write(emptySpaces);
						stringWriter.Write(fortranDFormat(m_transmitTime, 19, 12));
						stringWriter.Write("{0,19:G}", "");
						stringWriter.Write("{0,19:G}", "");
						stringWriter.Write(fortranDFormat(m_iode, 19, 12));
						stringWriter.WriteLine();
						
					}
					// CNV2 mirrors CNV1 except that the blank moves to the first column, which
					// takes ISC_B1CD in CNV1, and B2a/B1C integrity replaces B1C integrity.
					if (m_EPH_msgType == "CNV2")
					{
						stringWriter.Write(emptySpaces);
						stringWriter.Write("{0,19:G}", "");
						stringWriter.Write(fortranDFormat(m_ISC_B2AD, 19, 12));
						stringWriter.Write(fortranDFormat(m_TGD_B1CP, 19, 12));
						stringWriter.Write(fortranDFormat(m_TGD_B2AP, 19, 12));
						stringWriter.WriteLine();
						
						stringWriter.Write(emptySpaces);
						stringWriter.Write(fortranDFormat(m_SISMAI, 19, 12));
						stringWriter.Write(fortranDFormat(m_Health, 19, 12));
						stringWriter.Write(fortranDFormat(m_B2aB1C_integrity, 19, 12));
						stringWriter.Write(fortranDFormat(m_iodc, 19, 12));
						stringWriter.WriteLine();
						

						stringWriter.Write(emptySpaces);
						stringWriter.Write(fortranDFormat(m_transmitTime, 19, 12));
						stringWriter.Write("{0,19:G}", "");
						stringWriter.Write("{0,19:G}", "");
						stringWriter.Write(fortranDFormat(m_iode, 19, 12));
						stringWriter.WriteLine();
						
					}
					// CNV3 has no transmit-time padding or IODE column, so its last line holds
					// only the transmit time.
					if (m_EPH_msgType == "CNV3")
					{
						stringWriter.Write(emptySpaces);
						stringWriter.Write(fortranDFormat(m_SISMAI, 19, 12));
						stringWriter.Write(fortranDFormat(m_Health, 19, 12));
						stringWriter.Write(fortranDFormat(m_B2b_integrity, 19, 12));
						stringWriter.Write(fortranDFormat(m_TGD_B2BI, 19, 12));
						stringWriter.WriteLine();
						

						stringWriter.Write(emptySpaces);
						stringWriter.Write(fortranDFormat(m_transmitTime, 19, 12));
						stringWriter.WriteLine();
						
					}
				}
			}
			
			return stringWriter.ToString();
        }

		public ushort prnID
		{
			get { return m_prnID; }
			set
			{
				// PRNs above 32 are stored as 0 instead of being rejected.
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
				// Years outside 1980-2079 fall back to the 9999 sentinel. Out-of-range month and
				// day fall back to 1, and hour, minute and second fall back to 0.
				if (value >= 1980 && value <= 2079)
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
				if (value >= 1 && value <= 12)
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
				if (value >= 1 && value <= 31)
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
				if(value < 60)
				{
					m_tocMin = value;
				}
				else
				{
					m_tocMin = 0;
				}
			}
		}
		public ushort tocSec
		{
			get { return m_tocSec; }
			set
			{
				// The ushort is compared with 60.0 by widening to double, which is the same as
				// value < 60.
				if(value < 60.0)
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
			set { m_iode = value; }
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
			get { return m_m0; }
			set { m_m0 = value; }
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
		public double gpsWeek
		{
			get { return m_gpsWeek; }
			set { m_gpsWeek = value; }
		}
		public double svAccuracyMeters
		{
			// Reading converts the stored index into metres, but writing stores the given number
			// as the index itself. A value read here and written back is therefore converted
			// twice.
			get { return URAInMeters(m_urai); }
			set { m_urai = value; }
		}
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

		public double urai
		{
			get { return m_urai; }
			set { m_urai = value; }
		}
		public double tgd2Loadbit
		{
			get { return m_tgd2Loadbit; }
			set { m_tgd2Loadbit = value; }
		}
		public double tgd2
		{
			get { return m_tgd2; }
			set { m_tgd2 = value; }
		}
		public double transmitTime
		{
			get { return m_transmitTime; }
			set { m_transmitTime = value; }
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
		public double spare3
		{
			get { return m_spare3; }
			set { m_spare3 = value; }
		}
		public double spare4
		{
			get { return m_spare4; }
			set { m_spare4 = value; }
		}

		//D1/D2 computeFitInterval5
		private static double computeFitInterval(int iodc)
		{
			// Every branch overwrites the 4.0. Values of iodc that match no range give 6.
			double fitInterval = 4.0;
			// The ranges are tested from the top down, and some branches also accept single
			// values. For example, iodc 1015 gives 146, 765 gives 122, 511 gives 74, 496 gives 12
			// and 100 gives 6.
			if (iodc >= 1011 && iodc <= 1020)
			{
				fitInterval = 146;
			}
			else if (iodc >= 1008 && iodc <= 1010 || iodc >= 764 && iodc <= 767)
			{
				fitInterval = 122;
			}
			else if (iodc >= 757 && iodc <= 763)
			{
				fitInterval = 98;
			}
			else if (iodc >= 752 && iodc <= 756 || iodc == 511)
			{
				fitInterval = 74;
			}
			else if (iodc >= 504 && iodc <= 510)
			{
				fitInterval = 50;
			}
			else if (iodc >= 497 && iodc <= 503)
			{
				fitInterval = 26;
			}
			else if (iodc >= 248 && iodc <= 255 || iodc == 496)
			{
				fitInterval = 12;
			}
			else if (iodc >= 240 && iodc <= 247)
			{
				fitInterval = 8;
			}
			else
			{
				fitInterval = 6;
			}

			return fitInterval;
		}
		//End computeFitInterval

		//ICD-GPS-711(w)    PP.20-e, 
		private static double[] uraMeters = new double[]{
           2.4, 3.4, 4.85, 6.85, 9.65, 13.65, 24.0, 
           48.0, 96.0,   192.0,    384.0,    768.0, 
          1536.0, 3072.0, 6144.0, 9999.0};
	}
}
