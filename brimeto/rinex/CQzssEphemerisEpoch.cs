/*
 * Turns a QZSS navigation record into one RINEX navigation entry and prints it. loadRecord accepts
 * a legacy LNAV record of exact type CdatType28_5, or a CdatType28_17 CNAV record when the format
 * version is 4.0 or later. It copies the record's clock, orbit and health values into private
 * fields, derives the calendar epoch of the clock reference time, and sets a message type of LNAV,
 * CNAV or CNV2. ToString reads those fields back and chooses its layout from the constructor's
 * format version and that message type. ToString depends on loadRecord having run first; otherwise
 * the message type is empty and the epoch fields keep their defaults.
 */
using System;
using System.IO;
using brimeto.datetime;
using brimeto.file;

namespace brimeto.rinex
{
    	/// <summary>
    	/// Holds one QZSS ephemeris entry. loadRecord writes the private fields directly, so the
    	/// range checks in the public setters below never apply to loaded values.
    	/// </summary>
    	public class CqzssEphemerisEpoch : CrinexEphemeris
		{
			/// <summary>
			/// Number printed after the J. loadRecord stores the raw satellite ID minus 192, so ID
			/// 193 gives 1.
			/// </summary>
			private int m_prnID;
			/// <summary>
			/// Source value from the CNAV record. A value of 1 selects the CNV2 layout, and any
			/// other value selects CNAV.
			/// </summary>
			private ushort m_datasource;	   	
			private ushort m_tocHour;
			private ushort m_tocMin;
			private ushort m_tocSec;
			private double m_clockBias;
			private double m_clockDrift;
			private double m_clockDriftRate;
			private double m_iode;
			private double m_crs;
			private double m_deltan;
			private double m_m0;
			private double m_cuc;
			private double m_ecc;
			private double m_cus;
			private double m_sqrtA;
			private double m_toe;
			/// <summary>
			/// The LNAV branch sets m_toeWeek and m_gpsWeek to the same adjusted week. Only
			/// m_toeWeek is printed.
			/// </summary>
			private double m_toeWeek;
			private double m_cic;
			private double m_bigOmega;
			private double m_cis;
			private double m_i0;
			private double m_crc;
			private double m_lilOmega;
			private double m_bigOmegaDot;
			private double m_idot;
			private double m_codeOnL2;
			private double m_gpsWeek;
			private double m_pDataFlagL2;
			/// <summary>
			/// Holds a 4-bit index from 0 to 15 taken from the LNAV flags. It becomes meters only
			/// when read through svAccuracyMeters.
			/// </summary>
			private double m_svAccuracy;
			private double m_svHealth;
			private double m_svHealth_L1C;
			private double m_tgd;
			private double m_iodc;
			private double m_transmitTime;
			/// <summary>
			/// Holds a 0 or 1 flag after loading, not a number of hours.
			/// </summary>
			private double m_fitInterval;
			private double m_spare1;
			private double m_spare2;
			/// <summary>
			/// Kept as the widened float value. A float 3.02 therefore compares equal to 3.02f in
			/// ToString, not below it.
			/// </summary>
			private double m_formatVersion;
            /// <summary>
            /// Filled only from CNAV records. ToString prints it where the LNAV layout prints toe.
            /// </summary>
            private uint m_top;
            private double m_aDot;
            private double m_deltan0;
            private double m_deltan0Dot;
            private double m_omega;
            private double m_omega0;
            private double m_omegaDot;

            /// <summary>
            /// Set only by the CNAV branch. Convert.ToInt16 throws OverflowException if the
            /// record's index falls outside the short range.
            /// </summary>
            private short m_URA_ED; 
            /// <summary>
            /// Raw seconds-of-week toc from a CNAV record. Printing uses the calendar fields
            /// derived from it instead.
            /// </summary>
            private uint m_toc;
            private short m_URAI_NED0;
            private ushort m_URAI_NED1;
            private ushort m_URAI_NED2;
            private double m_ISC_L1CA;
            private double m_ISC_L2C;
            private double m_ISC_L5I5;
            private double m_ISC_L5Q5;
            private ushort m_wn_op;
            private double m_ISC_L1CD;
            private double m_ISC_L1CP;

            /// <summary>
            /// Both branches set this to "J", but ToString writes a literal "J" rather than reading
            /// this field.
            /// </summary>
            private string m_prnSV = "J";
			/// <summary>
			/// Defaults to the same 9999 the setter uses for rejected years. Below format 3.02 it
			/// prints as 99, because of the % 100.
			/// </summary>
			private ushort m_tocYear = 9999;
			private ushort m_tocMonth = 1;
			private ushort m_tocDay = 1;
            /// <summary>
            /// ToString overwrites this on every call: three spaces below format 3.02, four
            /// otherwise. Every continuation line starts with it.
            /// </summary>
            private string emptySpaces = " ";
            /// <summary>
            /// Stays empty until a load succeeds. ToString treats any value other than "LNAV",
            /// including empty, as the CNAV-style layout.
            /// </summary>
            private string m_EPH_msgType = "";
            /// <summary>
            /// Sixteen entries, matching the 0 to 15 range of the 4-bit accuracy index.
            /// </summary>
            private static double[] uraMeters = {2.40, 3.40, 4.85, 6.85, 9.65, 13.65, 24.00, 48.00,96.00,
                                                    192.00,384.00,768.00,1536.00,3072.00,6144.00, 9999.00};

            /// <summary>
            /// The version chosen here fixes both which record types loadRecord accepts and the
            /// layout ToString writes.
            /// </summary>
            public CqzssEphemerisEpoch(float formatVersion)
            {
                m_formatVersion = formatVersion;
            }
			/// <summary>
			/// Returns true when one branch copied the record. It returns false, leaving every
			/// field as it was, for other record types, and for CNAV records below format 4.0.
			/// </summary>
			public override bool loadRecord(CdatRecord datRecord)
			{
				const double PI = 3.141592653589793;
				// type 28 sub record 5
				if(datRecord.GetType().Equals(typeof(CdatType28_5)))	
				{
					CdatType28_5 gpsNavBits = (CdatType28_5) datRecord;
					m_prnSV = "J";
					// A satellite ID of 0 leaves m_prnID unchanged: 0 on a fresh object, which
					// prints as blanks in format 3.02 and later.
					if (gpsNavBits.satelliteID != 0)  
					{
						m_prnID = gpsNavBits.satelliteID - 192;
					}
                    m_EPH_msgType = "LNAV";
					
					GPSTime savGPSTot = new GPSTime();
					// Keeps whatever week the call leaves in savGPSTot but replaces its seconds
					// with toc. The calendar fields therefore describe toc, not tow.
					AdjustWeekNumberTOW(gpsNavBits.tow, gpsNavBits.week, gpsNavBits.toc, ref savGPSTot);
					savGPSTot.secondsOfWeek = gpsNavBits.toc;
					CdateTime gpsTot = new CdateTime(savGPSTot, false);
					YMDHMS calGPSTOT = gpsTot.getYMDHMS();
					// These conversions throw OverflowException on negative values. They bypass
					// the setters, so a year outside 1980 to 2079 is kept as is.
					m_tocYear = Convert.ToUInt16(calGPSTOT.year);
					m_tocMonth = Convert.ToUInt16(calGPSTOT.month);
					m_tocDay = Convert.ToUInt16(calGPSTOT.day);
					m_tocHour = Convert.ToUInt16(calGPSTOT.hour);
					m_tocMin = Convert.ToUInt16(calGPSTOT.min);
					m_tocSec = Convert.ToUInt16(calGPSTOT.sec);
					m_clockBias = gpsNavBits.af0;
					m_clockDrift = gpsNavBits.af1;
					m_clockDriftRate = gpsNavBits.af2;
					m_iode = gpsNavBits.iode;
					m_crs = gpsNavBits.crs;
					// Only the terms in this branch that are multiplied by PI change scale. crs,
					// crc, ecc, sqrtA, toe and the clock terms are copied unchanged.
					m_deltan = gpsNavBits.deltan * PI;
					m_m0 = gpsNavBits.msub0 * PI;
					m_cuc = gpsNavBits.cuc * PI;
					m_ecc =  gpsNavBits.eccent;
					m_cus = gpsNavBits.cus * PI;
					m_sqrtA = gpsNavBits.sqrta;
					m_toe = (double) gpsNavBits.toe;
					m_toeWeek = (double) savGPSTot.gpsWeek;
					m_cic = gpsNavBits.cic * PI;
					m_bigOmega = gpsNavBits.omegasub0 * PI;
					m_cis = gpsNavBits.cis * PI;
					m_i0 = gpsNavBits.isub0 * PI;
					m_crc = gpsNavBits.crc;
					m_lilOmega = gpsNavBits.omega * PI;
					m_bigOmegaDot = gpsNavBits.omegadot * PI;
					m_idot = gpsNavBits.idot * PI;
					// The flags word packs several fields. For flags 0x0415: bit 0 gives a P-data
					// flag of 1, bits 1-2 give an L2 code of 2, bits 4-9 give health 1, bit 10
					// (the fit flag) is set, and bits 11-14 give accuracy index 0.
					m_codeOnL2 = Convert.ToDouble((gpsNavBits.flags >> 1) & 3);
					m_gpsWeek = savGPSTot.gpsWeek;
					m_pDataFlagL2 = Convert.ToDouble(gpsNavBits.flags & 1); 
					m_svAccuracy = Convert.ToDouble((gpsNavBits.flags >> 11) & 0x0F);
					m_svHealth = Convert.ToDouble((gpsNavBits.flags >> 4) & 0x3F);
					m_tgd = gpsNavBits.tgd1;
					m_iodc = gpsNavBits.iodc;
					m_transmitTime = gpsNavBits.tow;					
					m_fitInterval = 0.0;
					m_spare1 = 0.0;
					m_spare2 = 0.0;
										
					// With the fit flag clear the interval stays 2 hours, which is written as 0.
					// With the flag set, the IODC table decides, and any value above 2 is written as 1.
					double fitInterval = 2;
					// Bit 10 of flags is the fit-interval flag.
					if (((gpsNavBits.flags >> 10) & 0x1) > 0)
					{
						fitInterval = computeFitInterval(Convert.ToInt32(gpsNavBits.iodc));
					}
					// computeFitInterval returns 6 or more on every branch, so a set fit flag
					// always yields 1 here.
					m_fitInterval = (fitInterval > 2) ? 1 : 0;					
					
					return true;
				}

                // CNAV records have a layout only in format 4 and later, as for GPS and BeiDou.
                if (datRecord.GetType().Equals(typeof(CdatType28_17)) && m_formatVersion >= 4.0)
                {
                    CdatType28_17 cqzssNavBits = (CdatType28_17)datRecord;

                    m_prnSV = "J";
                    if (cqzssNavBits.satelliteID != 0)
                    {
                        m_prnID = cqzssNavBits.satelliteID - 192;
                    }

                    // Read before the message type is chosen further down, because that choice
                    // depends on this value.
                    m_datasource = cqzssNavBits.source;
                    GPSTime savGPSTot = new GPSTime();
                    // Uses the message-10 time of week both to adjust the week and as the transmit
                    // time printed later.
                    AdjustWeekNumberTOW(cqzssNavBits.tow_msg10, cqzssNavBits.week, cqzssNavBits.toc, ref savGPSTot);
                    savGPSTot.secondsOfWeek = cqzssNavBits.toc;
                    CdateTime gpsTot = new CdateTime(savGPSTot, false);
                    YMDHMS calGPSTOT = gpsTot.getYMDHMS();
                    m_tocYear = Convert.ToUInt16(calGPSTOT.year);
                    m_tocMonth = Convert.ToUInt16(calGPSTOT.month);
                    m_tocDay = Convert.ToUInt16(calGPSTOT.day);
                    m_tocHour = Convert.ToUInt16(calGPSTOT.hour);
                    m_tocMin = Convert.ToUInt16(calGPSTOT.min);
                    m_tocSec = Convert.ToUInt16(calGPSTOT.sec);

                    m_top = cqzssNavBits.top;
                    m_toe = cqzssNavBits.toe;
                    // The record supplies the semi-major axis itself, while the output line
                    // expects its square root. A value of 4.0 becomes 2.0.
                    m_sqrtA = Math.Sqrt(cqzssNavBits.a0);
                    m_aDot = cqzssNavBits.a_dot;
                    m_deltan0 = cqzssNavBits.deltan0;
                    m_deltan0Dot = cqzssNavBits.deltan0_dot;
                    m_m0 = cqzssNavBits.m0;
                    m_ecc = cqzssNavBits.eccent;
                    // Unlike the LNAV branch, no angle here is multiplied by PI. Every value is
                    // copied as received.
                    m_omega = cqzssNavBits.omega;
                    m_omega0 = cqzssNavBits.omegasub0;
                    m_omegaDot = cqzssNavBits.omegadot;
                    m_i0 = cqzssNavBits.isub0;
                    m_idot = cqzssNavBits.idot;
                    m_cis = cqzssNavBits.cis;
                    m_cic = cqzssNavBits.cic;
                    m_crs = cqzssNavBits.crs;
                    m_crc = cqzssNavBits.crc;
                    m_cus = cqzssNavBits.cus;
                    m_cuc = cqzssNavBits.cuc;
                    m_URA_ED =Convert.ToInt16(cqzssNavBits.ura_ed_Index);
                    // Only the low three bits of flag1 are kept as health. For example, flag1 0x0D
                    // gives 5.
                    m_svHealth = Convert.ToDouble(cqzssNavBits.flag1 & 7);
                    m_transmitTime = cqzssNavBits.tow_msg10 ;

                    // This choice decides whether ToString writes the two CNAV lines or the three
                    // CNV2 lines.
                    if (m_datasource == 1)
                    {
                        m_EPH_msgType = "CNV2";
                        
                    }
                    else
                    {
                        m_EPH_msgType = "CNAV";
                        
                    }

                    m_toc = cqzssNavBits.toc;
                    m_clockBias = cqzssNavBits.a_f0;
                    m_clockDrift = cqzssNavBits.a_f1;
                    m_clockDriftRate = cqzssNavBits.a_f2;
                    m_URAI_NED0 = cqzssNavBits.URAI_NED0;
                    m_URAI_NED1 = cqzssNavBits.URAI_NED1;
                    m_URAI_NED2 = cqzssNavBits.URAI_NED2;
                    m_tgd = cqzssNavBits.T_GD;
                    m_ISC_L1CA = cqzssNavBits.ISC_L1CA;
                    m_ISC_L2C = cqzssNavBits.ISC_L2C;
                    m_ISC_L5I5 = cqzssNavBits.ISC_L5I5;
                    m_ISC_L5Q5 = cqzssNavBits.ISC_L5Q5;
                    m_wn_op = cqzssNavBits.WN_OP;
                    m_ISC_L1CD = cqzssNavBits.ISC_L1CD;
                    m_ISC_L1CP = cqzssNavBits.ISC_L1CP;

                    return true;
                }
                // Reached for any other record type, and for CdatType28_17 when the format version
                // is below 4.0.
                return false;
			}


			/// <summary>
			/// Builds the whole entry as one string: an epoch and clock line, then parameter lines
			/// of four values each. In format 4.0 and later, an EPH header line comes first.
			/// m_provider sets the culture used for number formatting.
			/// </summary>
			public override String ToString()
			{
				System.IO.StringWriter outputString = new System.IO.StringWriter(CrinexEphemeris.m_provider);
				// Below 3.02 the line starts with a bare two-wide PRN and a two-digit year, and no
				// J letter is written.
				if (m_formatVersion < 3.02f)  
				{
					emptySpaces = "   ";
					outputString.Write("{0,2:G}",m_prnID);
					// A loaded year keeps its last two digits. The default 9999 prints as 99.
					outputString.Write("{0,3:D2}", m_tocYear % 100);
					outputString.Write("{0,3:D2}", m_tocMonth);	
					outputString.Write("{0,3:D2}", m_tocDay);
					outputString.Write("{0,3:D2}", m_tocHour);
					outputString.Write("{0,3:D2}", m_tocMin);
					// The seconds field is a whole ushort, so F1 always prints .0. For example, 30
					// prints as " 30.0".
					outputString.Write("{0,5:F1}", m_tocSec);
				}
				else 
				{
					emptySpaces = "    ";
					// Two blanks stand in for an unset PRN. A single-digit PRN is zero-padded, so
					// 1 prints as "01".
					string prnString = "  ";
					if (m_prnID != 0)
					{	
						prnString = m_prnID.ToString();
						if(prnString.Length == 1)
							prnString = "0" + prnString;
					}

                    // For PRN 1 with an LNAV message, this line reads "> EPH J01 LNAV".
                    if (m_formatVersion >= 4.0)
                    {
                        outputString.Write("{0,1:G}", ">");
                        outputString.Write("{0,4:G}", "EPH");
                        outputString.Write("{0,2:G}", "J");
                        outputString.Write("{0,2:G}", prnString);
                        outputString.Write("{0,5:G}", m_EPH_msgType);
						outputString.WriteLine();
                    }

                    // The J is written literally, with a four-digit year and two-digit time
                    // fields.
                    outputString.Write("{0,1:G}", "J");
                    outputString.Write("{0,2:G}",prnString);
					outputString.Write("{0,5:D4}", m_tocYear);
					outputString.Write("{0,3:D2}", m_tocMonth);
					outputString.Write("{0,3:D2}", m_tocDay);
					outputString.Write("{0,3:D2}", m_tocHour);
					outputString.Write("{0,3:D2}", m_tocMin);
					outputString.Write("{0,3:D2}", m_tocSec);
				}

				// The three clock terms finish the epoch line. Every value in the entry goes
				// through fortranDFormat with the same 19 and 12 arguments.
				outputString.Write(fortranDFormat(m_clockBias, 19, 12));
				outputString.Write(fortranDFormat(m_clockDrift, 19, 12));
				outputString.Write(fortranDFormat(m_clockDriftRate, 19, 12));


                // Only "LNAV" takes this seven-line layout. CNAV, CNV2 and an unloaded entry all
                // take the else branch.
                if (this.m_EPH_msgType == "LNAV")
                {
                    outputString.WriteLine();
                    outputString.Write(this.emptySpaces);
                    outputString.Write(fortranDFormat(this.m_iode, 19, 12));
                    outputString.Write(fortranDFormat(this.m_crs, 19, 12));
                    outputString.Write(fortranDFormat(this.m_deltan, 19, 12));
                    outputString.Write(fortranDFormat(this.m_m0, 19, 12));

                    outputString.WriteLine();
                    outputString.Write(this.emptySpaces);
                    outputString.Write(fortranDFormat(this.m_cuc, 19, 12));
                    outputString.Write(fortranDFormat(this.m_ecc, 19, 12));
                    outputString.Write(fortranDFormat(this.m_cus, 19, 12));
                    outputString.Write(fortranDFormat(this.m_sqrtA, 19, 12));

                    outputString.WriteLine();
                    outputString.Write(this.emptySpaces);
                    outputString.Write(fortranDFormat(this.m_toe, 19, 12));
                    outputString.Write(fortranDFormat(this.m_cic, 19, 12));
                    outputString.Write(fortranDFormat(this.m_bigOmega, 19, 12));
                    outputString.Write(fortranDFormat(this.m_cis, 19, 12));

                    outputString.WriteLine();
                    outputString.Write(this.emptySpaces);
                    outputString.Write(fortranDFormat(this.m_i0, 19, 12));
                    outputString.Write(fortranDFormat(this.m_crc, 19, 12));
                    outputString.Write(fortranDFormat(this.m_lilOmega, 19, 12));
                    outputString.Write(fortranDFormat(this.m_bigOmegaDot, 19, 12));

                    outputString.WriteLine();
                    outputString.Write(this.emptySpaces);
                    outputString.Write(fortranDFormat(this.m_idot, 19, 12));
                    outputString.Write(fortranDFormat(this.m_codeOnL2, 19, 12));
                    outputString.Write(fortranDFormat(this.m_toeWeek, 19, 12));
                    outputString.Write(fortranDFormat(this.m_pDataFlagL2, 19, 12));

                    outputString.WriteLine();
                    outputString.Write(this.emptySpaces);
                    // Prints the accuracy in meters through svAccuracyMeters, not the raw index
                    // held in m_svAccuracy.
                    outputString.Write(fortranDFormat(this.svAccuracyMeters, 19, 12));
                    outputString.Write(fortranDFormat(this.m_svHealth, 19, 12));
                    outputString.Write(fortranDFormat(this.m_tgd, 19, 12));
                    outputString.Write(fortranDFormat(this.m_iodc, 19, 12));
                    outputString.WriteLine();
                    outputString.Write(this.emptySpaces);
                    outputString.Write(fortranDFormat(this.m_transmitTime, 19, 12));
                    // Prints the 0 or 1 flag set in loadRecord.
                    outputString.Write(fortranDFormat(this.m_fitInterval, 19, 12));
                    outputString.Write(fortranDFormat(this.m_spare1, 19, 12));
                    outputString.Write(fortranDFormat(this.m_spare2, 19, 12));
                    outputString.WriteLine();

                }

                else
                  
                {
                    // These five lines are shared by CNAV, CNV2 and an unloaded entry. Where LNAV
                    // prints iode, deltan and toe, these lines print aDot, deltan0 and top.
                    outputString.WriteLine();
                    outputString.Write(this.emptySpaces);
                    outputString.Write(fortranDFormat(this.m_aDot, 19, 12));
                    outputString.Write(fortranDFormat(this.m_crs, 19, 12));
                    outputString.Write(fortranDFormat(this.m_deltan0, 19, 12));
                    outputString.Write(fortranDFormat(this.m_m0, 19, 12));

                    outputString.WriteLine();
                    outputString.Write(this.emptySpaces);
                    outputString.Write(fortranDFormat(this.m_cuc, 19, 12));
                    outputString.Write(fortranDFormat(this.m_ecc, 19, 12));
                    outputString.Write(fortranDFormat(this.m_cus, 19, 12));
                    outputString.Write(fortranDFormat(this.m_sqrtA, 19, 12));

                    outputString.WriteLine();
                    outputString.Write(this.emptySpaces);
                    outputString.Write(fortranDFormat(this.m_top, 19, 12));
                    outputString.Write(fortranDFormat(this.m_cic, 19, 12));
                    outputString.Write(fortranDFormat(this.m_omega0, 19, 12));
                    outputString.Write(fortranDFormat(this.m_cis, 19, 12));

                    outputString.WriteLine();
                    outputString.Write(this.emptySpaces);
                    outputString.Write(fortranDFormat(this.m_i0, 19, 12));
                    outputString.Write(fortranDFormat(this.m_crc, 19, 12));
                    outputString.Write(fortranDFormat(this.m_omega, 19, 12));
                    outputString.Write(fortranDFormat(this.m_omegaDot, 19, 12));

                    outputString.WriteLine();
                    outputString.Write(this.emptySpaces);
                    outputString.Write(fortranDFormat(this.m_idot, 19, 12));
                    outputString.Write(fortranDFormat(this.m_deltan0Dot, 19, 12));
                    // The integer URAI values are widened to double for fortranDFormat.
                    outputString.Write(fortranDFormat(this.m_URAI_NED0, 19, 12));
                    outputString.Write(fortranDFormat(this.m_URAI_NED1, 19, 12));
                    // This WriteLine ends the fifth line, so each block below starts directly with
                    // the indent.
                    outputString.WriteLine();


                    // CNAV adds two lines: accuracy, health, group delay and URAI_NED2, then four
                    // inter-signal corrections.
                    if (m_EPH_msgType == "CNAV")
                    {
                        outputString.Write(this.emptySpaces);
                        outputString.Write(fortranDFormat(this.m_URA_ED, 19, 12));
                        outputString.Write(fortranDFormat(this.m_svHealth, 19, 12));
                        outputString.Write(fortranDFormat(this.m_tgd, 19, 12));
                        outputString.Write(fortranDFormat(this.m_URAI_NED2, 19, 12));
                        outputString.WriteLine();
                        outputString.Write(this.emptySpaces);
                        outputString.Write(fortranDFormat(this.m_ISC_L1CA, 19, 12));
                        outputString.Write(fortranDFormat(this.m_ISC_L2C, 19, 12));
                        outputString.Write(fortranDFormat(this.m_ISC_L5I5, 19, 12));
                        outputString.Write(fortranDFormat(this.m_ISC_L5Q5, 19, 12));
                        outputString.WriteLine();

                    }


                    // CNV2 repeats the two CNAV lines and adds a third line that holds only two
                    // values.
                    if (m_EPH_msgType == "CNV2")
                    {
                        outputString.Write(this.emptySpaces);
                        outputString.Write(fortranDFormat(this.m_URA_ED, 19, 12));
                        // The CNV2 line puts the loaded health where CNAV puts it.
                        outputString.Write(fortranDFormat(this.m_svHealth, 19, 12));
                        outputString.Write(fortranDFormat(this.m_tgd, 19, 12));
                        outputString.Write(fortranDFormat(this.m_URAI_NED2, 19, 12));
                        outputString.WriteLine();
                        outputString.Write(this.emptySpaces);
                        outputString.Write(fortranDFormat(this.m_ISC_L1CA, 19, 12));
                        outputString.Write(fortranDFormat(this.m_ISC_L2C, 19, 12));
                        outputString.Write(fortranDFormat(this.m_ISC_L5I5, 19, 12));
                        outputString.Write(fortranDFormat(this.m_ISC_L5Q5, 19, 12));
                        outputString.WriteLine();
                        outputString.Write(this.emptySpaces);
                        outputString.Write(fortranDFormat(this.m_ISC_L1CD, 19, 12));
                        outputString.Write(fortranDFormat(this.m_ISC_L1CP, 19, 12));
                        outputString.WriteLine();

                    }


                    // Every non-LNAV entry ends with this two-value line. An unloaded entry prints
                    // zeros here.
                    outputString.Write(this.emptySpaces);
                    outputString.Write(fortranDFormat(this.m_transmitTime, 19, 12));
                    outputString.Write(fortranDFormat(this.m_wn_op, 19, 12));
                    outputString.WriteLine();

                }

                // The result ends with a line break in every layout.
                return outputString.ToString();
			}


			/// <summary>
			/// The setter turns values above 32 into 0 and keeps any value up to 32, including
			/// negatives. loadRecord sets the field directly and skips this check.
			/// </summary>
			public int prnID
			{
				get { return m_prnID; }
				set 
				{ 
					if (value <= 32)
						m_prnID = value;
					else
						m_prnID = 0;
				}
			}
			
			/// <summary>
			/// Years from 1980 to 2079 are kept. Any other year becomes 9999, which is also the
			/// default.
			/// </summary>
			public ushort tocYear
			{
				get {return m_tocYear;}
				set 
				{
					if ((value >= 1980)&&(value <= 2079))
						m_tocYear = value;
					else	
						m_tocYear = 9999;
				}
			}
			
			/// <summary>
			/// Out-of-range months become 1.
			/// </summary>
			public ushort tocMonth
			{
				get {return m_tocMonth;}
				set
				{
					if ((value >= 1)&&(value <= 12))
						m_tocMonth = value;
					else	
						m_tocMonth = 1;
				}
			}

			/// <summary>
			/// Accepts days 1 to 31 in any month, so 31 is kept even for a 30-day month.
			/// Out-of-range days become 1.
			/// </summary>
			public ushort tocDay
			{
				get {return m_tocDay;}
				set 
				{ 
					if ((value >= 1)&&(value <= 31))
						m_tocDay = value;
					else	
						m_tocDay = 1;
				}
			}
			
			/// <summary>
			/// Hours of 24 or more become 0.
			/// </summary>
			public ushort tocHour
			{
				get {return m_tocHour;}
				set 
				{ 
					if (value < 24)
						m_tocHour = value;
					else
						m_tocHour = 0;
				}
			}
			

			public ushort tocMin
			{
				get {return m_tocMin;}
				set 
				{
					if (value < 60)
						m_tocMin = value;
					else
						m_tocMin = 0;
				}
			}

			/// <summary>
			/// Seconds of 60 or more become 0, so a leap second cannot be set through this
			/// property.
			/// </summary>
			public ushort tocSec
			{
				get {return m_tocSec;}
				set 
				{ 
					if (value < 60)
						m_tocSec = value;
					else
						m_tocSec = 0;
				}
			}

			public double clockBias
			{
				get {return m_clockBias;}
				set {m_clockBias = value;}
			}

			public double clockDrift
			{
				get {return m_clockDrift;}
				set { m_clockDrift = value;}
			}

			public double clockDriftRate
			{
				get {return m_clockDriftRate;}
				set {m_clockDriftRate = value;}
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
				get { return m_svAccuracy; }
				set { m_svAccuracy = value; }
			}
 
            /// <summary>
            /// Reads pass m_svAccuracy through the inherited URAInMeters. Writes store the given
            /// value into m_svAccuracy unchanged.
            /// </summary>
            public double svAccuracyMeters
            {
                get {return URAInMeters(m_svAccuracy);}
                set {m_svAccuracy = value;}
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

			public double transmitTime
			{
				get { return m_transmitTime; }
				set { m_transmitTime = value; }
			}

			/// <summary>
			/// After loading, this holds the 0 or 1 flag written to the file, not hours.
			/// </summary>
			public double fitInterval
			{
				get { return m_fitInterval ; }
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
			
			/// <summary>
			/// Maps an IODC to a fit interval in hours, and the first matching range wins. For
			/// example, 1015 gives 146, 250 gives 12, 496 gives 12, and 300 gives 6. No branch
			/// returns less than 6.
			/// </summary>
			private static double computeFitInterval(int iodc)
			{
				double fitInterval = 4;
				if ((iodc >=1011)&&(iodc <= 1020)) fitInterval = 146; 
				else if ((iodc >= 1008)&&(iodc <=1010)) fitInterval = 122;
				else if ((iodc >= 764)&&(iodc <=767)) fitInterval = 122;
				else if ((iodc >= 757)&&(iodc <=763)) fitInterval = 98;
				else if ((iodc >= 752)&&(iodc <=756)) fitInterval = 74;
				else if (iodc == 511) fitInterval = 74;
				else if ((iodc >= 504)&&(iodc <= 510)) fitInterval =50;
				else if ((iodc >= 497)&&(iodc <= 503)) fitInterval = 26; 
				else if ((iodc >= 240)&&(iodc <= 247)) fitInterval = 8;
				else if ((iodc >= 248)&&(iodc <= 255)) fitInterval = 12;
				else if (iodc == 496) fitInterval = 12;
				else fitInterval = 6;
				return  fitInterval;
			}

		}


}
