/*
 * Turns a decoded GPS navigation record into a RINEX-style ephemeris text block. loadRecord checks
 * the exact runtime type of the incoming CdatRecord, turns its week and time of week into a
 * calendar time of clock, copies or scales the orbit and clock terms into private fields, and sets
 * m_EPH_msgType to LNAV, CNAV or CNV2. ToString then reads those fields back and writes a header
 * line and a fixed run of value lines, chosen by m_formatVersion and m_EPH_msgType. The calls must
 * come in that order, because ToString writes whatever the fields hold, including defaults such as
 * year 9999 when nothing was loaded.
 */
using System;
using System.IO;
using brimeto.datetime;
using brimeto.file;

namespace brimeto.rinex
{
   /// <summary>
   /// Holds one GPS satellite's ephemeris. LNAV and CNAV values share fields such as m_toe, m_crs
   /// and m_svHealth, so whichever loadRecord branch ran last decides what they mean.
   /// </summary>
   public class CgpsEphemeris : CrinexEphemeris
   {
      /// <summary>
      /// loadRecord writes this straight from the record, so the prnID setter's limit of 32 does
      /// not apply to loaded values.
      /// </summary>
      private ushort  m_prnID;         /* PRN number of this satellite (1-32) */
      /// <summary>
      /// Set only by the Type28 branches. Source 1 selects CNV2; 2 or 3 select CNAV for Type28_14,
      /// and any value other than 1 selects CNAV for Type28_16.
      /// </summary>
      private ushort  m_datasource;    /* data source */
      /// <summary>
      /// 9999, 1 and 1 are the same fallbacks the tocYear, tocMonth and tocDay setters use for
      /// out-of-range input, so an object that was never loaded prints year 9999 in version 3
      /// output or 99 in older output.
      /// </summary>
      private ushort m_tocYear = 9999;    /* TOC Year */
      private ushort m_tocMonth = 1;  /* TOC Month */
      private ushort m_tocDay = 1;    /* TOC Day */
      private ushort m_tocHour;    /* TOC Hour */
      private ushort m_tocMin;    /* TOC Min */
      private ushort m_tocSec;    /* TOC Sec */
      private double m_clockBias;      /* Clock Bias */
      private double m_clockDrift;     /* Clock Drift */
      private double m_clockDriftRate; /* Clock DriftRate */
      private double m_iode;           /* IODE */
      private double m_crs;            /* CRS */
      private double m_deltan0;        /* Delta N.  */
      private double m_m0;             /* MO */
      private double m_cuc;            /* CUC */
      private double m_ecc;            /* Eccentricity */
      private double m_cus;            /* CUS */
      private double m_sqrtA;          /* SQRT(A) */
      private double m_toe;            /* TOE */
      private double m_toeWeek;        /* TOE Week */
      private double m_cic;            /* CIC */
      private double m_bigOmega;       /* Big Omega */
      private double m_cis;            /* CIS */
      private double m_i0;             /* I0 Inclination */
      private double m_crc;            /* CRC */
      private double m_lilOmega;       /* Little Omega */
      private double m_bigOmegaDot;    /* Big Omega Dot */
      private double m_idot;           /* IDOT */
      private double m_codeOnL2;       /* Code On L2  */
      private double m_gpsWeek;        /* GPS Week */
      private double m_pDataFlagL2;    /* P-Data Flag On L2 */
      /// <summary>
      /// Holds the raw four-bit index from ephemerisFlags, 0 to 15. The LNAV output writes
      /// svAccuracyMeters instead, which passes this index through URAInMeters.
      /// </summary>
      private double m_svAccuracy;     /* SV Accuracy */
      private double m_svHealth;       /* SV Health Bits */
      private double m_svHealth_L1C;   /* SV Health Bits L1C  */
      private double m_tgd;            /* TGD */
      private double m_iodc;           /* IODC */
      private double m_transmitTime;   /* Transmit Time of Message */
      private double m_fitInterval;    /* Fit Interval */
      private double m_spare1;         /* Spare 1 */
      private double m_spare2;         /* Spare 2 */
      private short  m_URA_ED;         /* CNAV URA ED Index */
      /// <summary>
      /// ToString rewrites this on every call before any value line uses it: three spaces below
      /// version 3.02, four from 3.02 on. The initial single space is replaced before any output.
      /// </summary>
      private string emptySpaces = " ";
      private string m_EPH_msgType = "";


      /// <summary>
      /// Compared with 3.02f and 4 in ToString and with 4.0 in loadRecord, where version 4 or above
      /// decides whether Type28 records are accepted at all.
      /// </summary>
      private double m_formatVersion;  /* Format Version to use when writing */
      //CNAV
      private double m_top;
      private double m_aDot;
      private double m_omega;
      private double m_omega0;
      private double m_omegaDot;
      private double m_deltan0Dot;
      private double m_toc;
      private Int16 m_URAI_NED0;
      private UInt16 m_URAI_NED1;
      private UInt16 m_URAI_NED2;
      private double m_ISC_L1CA;
      private double m_ISC_L2C;
      private double m_ISC_L5I5;
      private double m_ISC_L5Q5;
      private double m_wn_op;
      private double m_ISC_L1CD;
      private double m_ISC_L1CP;

      /// <summary>
      /// The float version is widened to double, so 3.02f is stored as exactly the double that
      /// ToString's 3.02f comparison uses, and the version 3.02 layout is chosen.
      /// </summary>
      public CgpsEphemeris(float formatVersion)
      {
         m_formatVersion = formatVersion;
      }

      /// <summary>
      /// This method takes a Brimeto Z-File CdatRecord and
      /// will convert it as long as it is a Type 21 Record.
      /// </summary>
      /// <param name="datRecord">This record type should be a CdatType21 Record.</param>
      /// <returns>True if read successfully.</returns>
      public override bool loadRecord(CdatRecord datRecord)
      {
         // Type.Equals matches only the exact runtime type, so a subclass of CdatType21 skips this
         // branch and falls through to the checks below.
         if(datRecord.GetType().Equals(typeof(CdatType21)))
         {
            CdatType21 type21record = (CdatType21)datRecord;

            // Copied without the prnID setter's limit of 32.
            m_prnID          = type21record.prn;
            double towCollect  = type21record.towCollect;

            // AdjustWeekNumberTOW fills gpsTime from the collection time of week, the record week
            // and toc. Its week is used below for both m_toeWeek and m_gpsWeek.
            GPSTime gpsTime = new GPSTime();
            AdjustWeekNumberTOW(type21record.towCollect, type21record.week, type21record.toc, ref gpsTime);

            // The adjusted seconds must be read here, before the next line overwrites
            // secondsOfWeek with toc; they end up in m_transmitTime.
            towCollect = gpsTime.secondsOfWeek;
            // With the adjusted week and toc as the seconds of week, CdateTime gives the calendar
            // time of clock that getYMDHMS splits into fields.
            gpsTime.secondsOfWeek = type21record.toc;
            CdateTime cdateGps = new CdateTime(gpsTime, false);

            YMDHMS ymdHMS = cdateGps.getYMDHMS();
            
            // Written to the fields directly, skipping the property setters' range checks.
            // Convert.ToUInt16 throws OverflowException for a negative value or one above 65535.
            m_tocYear        = Convert.ToUInt16(ymdHMS.year);
            m_tocMonth       = Convert.ToUInt16(ymdHMS.month);
            m_tocDay         = Convert.ToUInt16(ymdHMS.day);
            m_tocHour        = Convert.ToUInt16(ymdHMS.hour);
            m_tocMin         = Convert.ToUInt16(ymdHMS.min);
            m_tocSec         = Convert.ToUInt16(ymdHMS.sec);

            m_clockBias      = type21record.af0;
            m_clockDrift     = type21record.af1;
            m_clockDriftRate = type21record.af2;
            m_iode           = type21record.iode;
            m_crs            = type21record.crs;
            // Each term multiplied by π here is stored scaled, while crs, crc, eccent, sqrta and
            // toe are copied unchanged; an msub0 of 0.5, for example, is stored as about 1.5708.
            // The Type28 branches copy the same kinds of terms without this scaling.
            m_deltan0        = type21record.deltan          *Math.PI;
            m_m0             = type21record.msub0           *Math.PI;
            m_cuc            = type21record.cucSC           *Math.PI;
            m_ecc            = type21record.eccent;
            m_cus            = type21record.cusSC           *Math.PI;
            m_sqrtA          = type21record.sqrta;
            m_toe            = type21record.toe;
            m_toeWeek        = gpsTime.gpsWeek;
            m_cic            = type21record.cicSC           *Math.PI;
            m_bigOmega       = type21record.bigomega0       *Math.PI;
            m_cis            = type21record.cisSC           *Math.PI;
            m_i0             = type21record.isub0           *Math.PI;
            m_crc            = type21record.crc;
            m_lilOmega       = type21record.lilomega        *Math.PI;
            m_bigOmegaDot    = type21record.bigomegaDot     *Math.PI;
            m_idot           = type21record.idot            *Math.PI;
            // ephemerisFlags is split into bit fields: bit 0 is the P-data flag, bits 1-2 code on
            // L2, bits 4-9 health, bit 10 selects the fit interval lookup and bits 11-14 the
            // accuracy index. Flags 0x1C05 (7173) give pDataFlagL2 1, codeOnL2 2, svHealth 0, bit
            // 10 set and svAccuracy 3.
            m_codeOnL2       = Convert.ToDouble((type21record.ephemerisFlags >> 1) &  3);
            m_gpsWeek        = gpsTime.gpsWeek;
            m_pDataFlagL2    = Convert.ToDouble((type21record.ephemerisFlags      &  1));
            m_svAccuracy     = Convert.ToDouble((type21record.ephemerisFlags >> 11) & 15);
            m_svHealth       = Convert.ToDouble((type21record.ephemerisFlags >>  4) & 63);
            m_tgd            = type21record.tGD;
            m_iodc           = type21record.iodc;
            // Uses the week-adjusted collection seconds captured above, not the raw towCollect
            // from the record.
            m_transmitTime   = towCollect;
            // 4.0 stays when bit 10 of ephemerisFlags is clear; otherwise the check below replaces
            // it with a value looked up from IODC.
            m_fitInterval    = 4.0;    //Calculated
            m_spare1         = 0.0;    //We don't collect this data.
            m_spare2         = 0.0;    //We don't collect this data.
            
            // Convert.ToInt32 rounds the double IODC to the nearest integer before the range
            // lookup; an IODC of 1015 with bit 10 set gives 146.0.
            if(((type21record.ephemerisFlags >> 10) & 1) > 0)
               m_fitInterval = computeFitInterval(Convert.ToInt32(type21record.iodc));
            // This value makes ToString write the LNAV block: the clock line followed by seven
            // value lines.
            m_EPH_msgType = "LNAV";

            return true;
         }
         else if(datRecord.GetType().Equals(typeof(CdatType28_14)) &&
                 m_formatVersion >= 4.0)
         {
            // Reached only for an exact CdatType28_14 with m_formatVersion at 4.0 or above; with
            // an older version the record is rejected and loadRecord returns false.
            CdatType28_14 type28record = (CdatType28_14)datRecord;

            m_prnID = type28record.satelliteID;
            m_datasource = type28record.source;

            double towCollect = type28record.tow_msg10;            

            GPSTime gpsTime = new GPSTime();
            // The adjusted seconds are not read back here. secondsOfWeek is replaced by toe at
            // once, so the written time of clock comes from toe, and m_transmitTime takes the raw
            // tow_msg10.
            AdjustWeekNumberTOW(type28record.tow_msg10, type28record.week, type28record.toe, ref gpsTime);
            gpsTime.secondsOfWeek = type28record.toe;
            CdateTime cdateGps = new CdateTime(gpsTime, false);

            YMDHMS ymdHMS = cdateGps.getYMDHMS();

            m_tocYear = Convert.ToUInt16(ymdHMS.year);
            m_tocMonth = Convert.ToUInt16(ymdHMS.month);
            m_tocDay = Convert.ToUInt16(ymdHMS.day);
            m_tocHour = Convert.ToUInt16(ymdHMS.hour);
            m_tocMin = Convert.ToUInt16(ymdHMS.min);
            m_tocSec = Convert.ToUInt16(ymdHMS.sec);

            m_top = type28record.top;
            m_toe = type28record.toe;
            // a0 is square-rooted into m_sqrtA, which ToString writes in the same slot as the LNAV
            // square root. Math.Sqrt of a negative a0 gives NaN.
            m_sqrtA = Math.Sqrt(type28record.a0);
            m_aDot = type28record.a_dot;
            m_deltan0 = type28record.deltan0;
            m_deltan0Dot = type28record.deltan0_dot;
            m_m0 = type28record.m0;
            m_ecc = type28record.eccent;
            m_omega = type28record.omega;
            m_omega0 = type28record.omegasub0;
            m_omegaDot = type28record.omegadot;
            m_i0 = type28record.isub0;
            m_idot = type28record.idot;
            m_cis = type28record.cis;
            m_cic = type28record.cic;
            m_crs = type28record.crs;
            m_crc = type28record.crc;
            m_cuc = type28record.cuc;
            m_cus = type28record.cus;
            m_URA_ED = type28record.ura_ed_Index;
            // Only the low three bits of flag1 are kept; a flag1 of 13 (binary 1101) stores 5.
            m_svHealth = Convert.ToDouble(type28record.flag1 & 7);
            m_transmitTime = type28record.tow_msg10;

            if (m_datasource == 1)
            {
               m_EPH_msgType = "CNV2";
            }
            else if (m_datasource == 2 || m_datasource == 3)
            {
               m_EPH_msgType = "CNAV";
            }

            // This branch sets no clock terms, so the first output line carries whatever
            // m_clockBias, m_clockDrift and m_clockDriftRate already hold, which is zero on a new
            // object.
            return true;
         }
         else if (datRecord.GetType().Equals(typeof(CdatType28_16)) &&
                 m_formatVersion >= 4.0)
         {
            // Passes the same type and version checks as the Type28_14 branch. This record also
            // carries clock, group delay and ISC terms, and its calendar time is built from toc
            // rather than toe.
            CdatType28_16 type28record2 = (CdatType28_16)datRecord;

            m_prnID = type28record2.satelliteID;
            m_datasource = type28record2.source;

            double towCollect = type28record2.tow_msg10;            

            GPSTime gpsTime = new GPSTime();
            AdjustWeekNumberTOW(type28record2.tow_msg10, type28record2.week, type28record2.toc, ref gpsTime);
            gpsTime.secondsOfWeek = type28record2.toc;
            CdateTime cdateGps = new CdateTime(gpsTime, false);

            YMDHMS ymdHMS = cdateGps.getYMDHMS();

            m_tocYear = Convert.ToUInt16(ymdHMS.year);
            m_tocMonth = Convert.ToUInt16(ymdHMS.month);
            m_tocDay = Convert.ToUInt16(ymdHMS.day);
            m_tocHour = Convert.ToUInt16(ymdHMS.hour);
            m_tocMin = Convert.ToUInt16(ymdHMS.min);
            m_tocSec = Convert.ToUInt16(ymdHMS.sec);

            m_top = type28record2.top;
            m_toe = type28record2.toe;
            m_sqrtA = Math.Sqrt(type28record2.a0);
            m_aDot = type28record2.a_dot;
            m_deltan0 = type28record2.deltan0;
            m_deltan0Dot = type28record2.deltan0_dot;
            m_m0 = type28record2.m0;
            m_ecc = type28record2.eccent;
            m_omega = type28record2.omega;
            m_omega0 = type28record2.omegasub0;
            m_omegaDot = type28record2.omegadot;
            m_i0 = type28record2.isub0;
            m_idot = type28record2.idot;
            m_cis = type28record2.cis;
            m_cic = type28record2.cic;
            m_crs = type28record2.crs;
            m_crc = type28record2.crc;
            m_cus = type28record2.cus;
            m_cuc = type28record2.cuc;
            // Convert.ToInt16 throws OverflowException if ura_ed_Index lies outside the short
            // range.
            m_URA_ED = Convert.ToInt16(type28record2.ura_ed_Index);
            m_svHealth = Convert.ToDouble(type28record2.flag1 & 7);
            m_transmitTime = type28record2.tow_msg10;

            // Unlike the Type28_14 branch, every source other than 1 becomes CNAV here, so this
            // branch always sets a message type.
            if (m_datasource == 1)
            {
               m_EPH_msgType = "CNV2";
            }
            else
            {
               m_EPH_msgType = "CNAV";
            }
            //Adding new properties
            m_toc = type28record2.toc;
            // m_toc is stored but not written by ToString. The clock terms set here fill the first
            // output line.
            m_clockBias = type28record2.a_f0;
            m_clockDrift = type28record2.a_f1;
            m_clockDriftRate = type28record2.a_f2;
            m_URAI_NED0 = type28record2.URAI_NED0;
            m_URAI_NED1 = type28record2.URAI_NED1;
            m_URAI_NED2 = type28record2.URAI_NED2;
            m_tgd = type28record2.T_GD;
            m_ISC_L1CA = type28record2.ISC_L1CA;
            m_ISC_L2C = type28record2.ISC_L2C;
            m_ISC_L5I5 = type28record2.ISC_L5I5;
            m_ISC_L5Q5 = type28record2.ISC_L5Q5;
            m_wn_op = type28record2.WN_OP;
            m_ISC_L1CD = type28record2.ISC_L1CD;
            m_ISC_L1CP = type28record2.ISC_L1CP;

            

            return true;
         }
         // Any other record type, or a Type28 record with m_formatVersion below 4.0, leaves every
         // field unchanged and returns false.
         return false;
      }


      /// <summary>
      /// Convert this GPS Ephemeris object into a String.
      /// </summary>
      public override string ToString()
      {
         // Every Write below formats through this writer, which is built with the m_provider
         // format provider.
         StringWriter sWriter = new StringWriter(m_provider);

         // Below 3.02 the first line uses a two-digit year and fields of width 3. The default year
         // 9999 prints as " 99", PRN 5 as " 5" and 30 seconds as " 30.0".
         if(m_formatVersion < 3.02f)
         {
            // emptySpaces must be set before the value lines below use it. Here three spaces
            // indent each continuation line.
            emptySpaces = "   ";
            sWriter.Write("{0,2:G}", m_prnID);
            sWriter.Write("{0,3:D2}",(uint)(m_tocYear % 100));
            sWriter.Write("{0,3:D2}",(uint)m_tocMonth);
            sWriter.Write("{0,3:D2}",(uint)m_tocDay);
            sWriter.Write("{0,3:D2}",(uint)m_tocHour);
            sWriter.Write("{0,3:D2}",(uint)m_tocMin);
            sWriter.Write("{0,5:F1}",(float)m_tocSec);
         }
         else
         {
            emptySpaces = "    ";
            string prn = m_prnID.ToString();
            // A one-digit PRN gets a leading zero, so PRN 5 prints as 05 and an unset PRN 0 as 00.
            // The header and the first line both use this string.
            if (m_prnID < 10)
            {
               prn = "0" + m_prnID.ToString();
            }
            // Version 4 adds a header line. For PRN 5 loaded as LNAV it reads "> EPH G05 LNAV",
            // because the width-2 prn field adds no space after G.
            if (m_formatVersion >= 4)
            {
               sWriter.Write("{0,1:G}", ">");
               sWriter.Write("{0,4:G}", "EPH");
               sWriter.Write("{0,2:G}", "G");
               sWriter.Write("{0,2:G}", prn);
               sWriter.Write("{0,5:G}", m_EPH_msgType);
               sWriter.WriteLine();
            }

            sWriter.Write("{0,1:G}", "G");
            // The G2 specifier has no effect on a string argument, so prn is written as built
            // above, right-aligned to width 2.
            sWriter.Write("{0,2:G2}", prn);
            // The full four-digit year is written here, so the unloaded default appears as 9999.
            // Seconds are whole numbers in this layout, unlike the older F1 field.
            sWriter.Write("{0,5:D4}", (uint)m_tocYear);
            sWriter.Write("{0,3:D2}", (uint)m_tocMonth);
            sWriter.Write("{0,3:D2}", (uint)m_tocDay);
            sWriter.Write("{0,3:D2}", (uint)m_tocHour);
            sWriter.Write("{0,3:D2}", (uint)m_tocMin);
            sWriter.Write("{0,3:D2}", (uint)m_tocSec);
         }
         // The three clock terms close the first line in every layout, and every value in the
         // block uses the same fortranDFormat arguments.
         sWriter.Write(fortranDFormat(m_clockBias, 19, 12));
         sWriter.Write(fortranDFormat(m_clockDrift, 19, 12));
         sWriter.Write(fortranDFormat(m_clockDriftRate, 19, 12));
         sWriter.WriteLine();
         // Only the exact string LNAV takes the block below. CNAV, CNV2 and the empty initial
         // value all take the else block.
         if (m_EPH_msgType == "LNAV")
         {
            sWriter.Write(emptySpaces);
            sWriter.Write(fortranDFormat(m_iode, 19, 12));
            sWriter.Write(fortranDFormat(m_crs, 19, 12));
            sWriter.Write(fortranDFormat(m_deltan0, 19, 12));
            sWriter.Write(fortranDFormat(m_m0, 19, 12));
            sWriter.WriteLine();
            sWriter.Write(emptySpaces);
            sWriter.Write(fortranDFormat(m_cuc, 19, 12));
            sWriter.Write(fortranDFormat(m_ecc, 19, 12));
            sWriter.Write(fortranDFormat(m_cus, 19, 12));
            sWriter.Write(fortranDFormat(m_sqrtA, 19, 12));
            sWriter.WriteLine();
            sWriter.Write(emptySpaces);
            sWriter.Write(fortranDFormat(m_toe, 19, 12));
            sWriter.Write(fortranDFormat(m_cic, 19, 12));
            sWriter.Write(fortranDFormat(m_bigOmega, 19, 12));
            sWriter.Write(fortranDFormat(m_cis, 19, 12));
            sWriter.WriteLine();
            sWriter.Write(emptySpaces);
            sWriter.Write(fortranDFormat(m_i0, 19, 12));
            sWriter.Write(fortranDFormat(m_crc, 19, 12));
            sWriter.Write(fortranDFormat(m_lilOmega, 19, 12));
            sWriter.Write(fortranDFormat(m_bigOmegaDot, 19, 12));
            sWriter.WriteLine();
            sWriter.Write(emptySpaces);
            sWriter.Write(fortranDFormat(m_idot, 19, 12));
            sWriter.Write(fortranDFormat(m_codeOnL2, 19, 12));
            sWriter.Write(fortranDFormat(m_toeWeek, 19, 12));
            sWriter.Write(fortranDFormat(m_pDataFlagL2, 19, 12));
            sWriter.WriteLine();
            sWriter.Write(emptySpaces);
            // The accuracy slot takes svAccuracyMeters, which converts the stored index through
            // URAInMeters, not the raw index.
            sWriter.Write(fortranDFormat(svAccuracyMeters, 19, 12));
            sWriter.Write(fortranDFormat(m_svHealth, 19, 12));
            sWriter.Write(fortranDFormat(m_tgd, 19, 12));
            sWriter.Write(fortranDFormat(m_iodc, 19, 12));
            sWriter.WriteLine();
            sWriter.Write(emptySpaces);
            sWriter.Write(fortranDFormat(m_transmitTime, 19, 12));
            // loadRecord's LNAV branch sets m_spare1 and m_spare2 to 0.0, so this line ends in two
            // zero values unless a caller sets them.
            sWriter.Write(fortranDFormat(m_fitInterval, 19, 12));
            sWriter.Write(fortranDFormat(m_spare1, 19, 12));
            sWriter.Write(fortranDFormat(m_spare2, 19, 12));
            sWriter.WriteLine();
         }
         else
         {
            //LINE 1
            sWriter.Write(emptySpaces);
            // The non-LNAV block puts CNAV terms in slots where the LNAV block writes other terms:
            // m_aDot stands where LNAV writes IODE, and m_top where LNAV writes toe.
            sWriter.Write(fortranDFormat(m_aDot, 19, 12)); //num
            sWriter.Write(fortranDFormat(m_crs, 19, 12)); //num
            sWriter.Write(fortranDFormat(m_deltan0, 19, 12)); //num
            sWriter.Write(fortranDFormat(m_m0, 19, 12)); //num
            sWriter.WriteLine();
            //LINE 2
            sWriter.Write(emptySpaces);
            sWriter.Write(fortranDFormat(m_cuc, 19, 12));
            sWriter.Write(fortranDFormat(m_ecc, 19, 12));
            sWriter.Write(fortranDFormat(m_cus, 19, 12));
            sWriter.Write(fortranDFormat(m_sqrtA, 19, 12));
            sWriter.WriteLine();
            //LINE 3
            sWriter.Write(emptySpaces);
            sWriter.Write(fortranDFormat(m_top, 19, 12)); //num
            sWriter.Write(fortranDFormat(m_cic, 19, 12));
            sWriter.Write(fortranDFormat(m_omega0, 19, 12)); //num
            sWriter.Write(fortranDFormat(m_cis, 19, 12));
            sWriter.WriteLine();
            //LINE 4
            sWriter.Write(emptySpaces);
            sWriter.Write(fortranDFormat(m_i0, 19, 12));
            sWriter.Write(fortranDFormat(m_crc, 19, 12));
            sWriter.Write(fortranDFormat(m_omega, 19, 12)); //NUM
            sWriter.Write(fortranDFormat(m_omegaDot, 19, 12));
            sWriter.WriteLine();
            //LINE 5
            sWriter.Write(emptySpaces);
            sWriter.Write(fortranDFormat(m_idot, 19, 12));
            sWriter.Write(fortranDFormat(m_deltan0Dot, 19, 12)); //num
            // The URAI_NED values are integer fields, passed to fortranDFormat like the doubles
            // around them.
            sWriter.Write(fortranDFormat(m_URAI_NED0, 19, 12));
            sWriter.Write(fortranDFormat(m_URAI_NED1, 19, 12));
            sWriter.WriteLine();
            //LINE6-9
            if (m_EPH_msgType == "CNAV")
            {
               //LINE 6
               sWriter.Write(emptySpaces);
               sWriter.Write(fortranDFormat(m_URA_ED, 19, 12));
               sWriter.Write(fortranDFormat(m_svHealth, 19, 12));
               sWriter.Write(fortranDFormat(m_tgd, 19, 12)); //TGD
               sWriter.Write(fortranDFormat(m_URAI_NED2, 19, 12));
               sWriter.WriteLine();
               //LINE 7
               sWriter.Write(emptySpaces);
               sWriter.Write(fortranDFormat(m_ISC_L1CA, 19, 12));
               sWriter.Write(fortranDFormat(m_ISC_L2C, 19, 12));
               sWriter.Write(fortranDFormat(m_ISC_L5I5, 19, 12));
               sWriter.Write(fortranDFormat(m_ISC_L5Q5, 19, 12));
               sWriter.WriteLine();
            }

            // Checked apart from CNAV. The two strings cannot both match, so at most one of these
            // groups is written.
            if (m_EPH_msgType == "CNV2")
            {
               //LINE 6
               sWriter.Write(emptySpaces);
               sWriter.Write(fortranDFormat(m_URA_ED, 19, 12));
               sWriter.Write(fortranDFormat(m_svHealth, 19, 12));
               sWriter.Write(fortranDFormat(m_tgd, 19, 12));//TGD
               sWriter.Write(fortranDFormat(m_URAI_NED2, 19, 12));
               sWriter.WriteLine();
               //LINE 7
               sWriter.Write(emptySpaces);
               sWriter.Write(fortranDFormat(m_ISC_L1CA, 19, 12));
               sWriter.Write(fortranDFormat(m_ISC_L2C, 19, 12));
               sWriter.Write(fortranDFormat(m_ISC_L5I5, 19, 12));
               sWriter.Write(fortranDFormat(m_ISC_L5Q5, 19, 12));
               sWriter.WriteLine();
               //LINE 8
               sWriter.Write(emptySpaces);
               sWriter.Write(fortranDFormat(m_ISC_L1CD, 19, 12));
               sWriter.Write(fortranDFormat(m_ISC_L1CP, 19, 12));
               sWriter.WriteLine();
            }

            //LINE 9
            sWriter.Write(emptySpaces);
            // The closing transmit-time line is written for every non-LNAV type, including the
            // empty one. m_wn_op is set only by the Type28_16 branch, so after a Type28_14 load it
            // keeps its earlier value, which is zero on a new object.
            sWriter.Write(fortranDFormat(m_transmitTime, 19, 12));
            sWriter.Write(fortranDFormat(m_wn_op, 19, 12));
            sWriter.WriteLine();
         }
         return sWriter.ToString();
      }

      /// <summary>
      /// Returns a fixed value for each IODC range. The ranges do not overlap, so their order does
      /// not change the result. IODC 511, for example, gives 74.0, while IODC 100 matches no range
      /// and falls to the else branch for 6.0.
      /// </summary>
      private static double computeFitInterval(int iodc)
      {
	      // This 4.0 is always replaced, since the final else covers every IODC that no range
	      // matches.
	      double fitInterval = 4.0;

	      if ((iodc >= 1011) && (iodc <= 1020))
	      {
		      fitInterval = 146.0;
	      }
	      else if (((iodc >= 1008) && (iodc <= 1010)) || ((iodc >= 764) && (iodc <= 767)))
	      {
		      fitInterval = 122.0;
	      }
	      else if ((iodc >= 757) && (iodc <= 763))
	      {
		      fitInterval = 98.0;
	      }
	      else if (((iodc >= 752) && (iodc <= 756)) || (iodc == 511))
	      {
		      fitInterval = 74.0;
	      }
	      else if ((iodc >= 504) && (iodc <= 510))
	      {
		      fitInterval = 50.0;
	      }
	      else if ((iodc >= 497) && (iodc <= 503))
	      {
		      fitInterval = 26.0;
	      }
	      else if (((iodc >= 248) && (iodc <= 255)) || (iodc == 496))
	      {
		      fitInterval = 12.0;
	      }
	      else if ((iodc >= 240) && (iodc <= 247))
	      {
		      fitInterval = 8.0;
	      }
	      else
	      {
		      fitInterval = 6.0;
	      }

	      return fitInterval;
      }

      /// <summary>
      /// Sixteen entries, one for each of the sixteen values the four-bit svAccuracy field
      /// extracted in loadRecord can take.
      /// </summary>
      private static double[] uraMeters =
      {
         2.4, 3.4, 4.85, 6.85, 9.65, 13.65,
         24, 48, 96, 192, 384, 768, 1536,
         3072, 6144, 9999
      };



      #region Property Accessors
      /// <summary>
      /// PRN Id Number of this satellite (1-32)
      /// </summary>
      public ushort prnID
      {
         get
         {
            return m_prnID;
         }
         set
         {
            // Values up to 32 are kept, including 0; anything larger is stored as 0.
            if(value <= 32)
               m_prnID = value;
            else
               m_prnID = 0;  //bogus value, set to unknown.
         }
      }

      /// <summary>
      /// TOC Year
      /// </summary>
      public ushort tocYear
      {
         get
         {
            return m_tocYear;
         }
         set
         {
            // Years 1980 to 2079 are kept; anything else stores 9999, the value a new object
            // starts with.
            if(value >= 1980 && value <= 2079)
               m_tocYear = value;
            else
               m_tocYear = 9999; //bogus value, set to unknown.  
         }
      }

      /// <summary>
      /// TOC Month Number
      /// </summary>
      public ushort tocMonth
      {
         get
         {
            return m_tocMonth;
         }
         set
         {
            // An out-of-range month becomes 1 with no error, so a bad value prints as month 01.
            if(value >= 1 && value <= 12)
               m_tocMonth = value;
            else
               m_tocMonth = 1; //bogus value, set to 1.
         }
      }


      /// <summary>
      /// TOC Day Number
      /// </summary>
      public ushort tocDay
      {
         get
         {
            return m_tocDay;
         }
         set
         {
            // Only the range 1 to 31 is checked, so day 31 is accepted for any month.
            if(value >= 1 && value <= 31)
               m_tocDay = value;
            else
               m_tocDay = 1; //bogus value, set to 1.
         }
      }

      /// <summary>
      /// TOC Hour
      /// </summary>
      public ushort tocHour
      {
         get
         {
            return m_tocHour;
         }
         set
         {
            // Hours 0 to 23 are kept; 24 or more becomes 0.
            if(value < 24)
               m_tocHour = value;
            else
               m_tocHour = 0;  //bogus value, set to 0.
         }
      }

      /// <summary>
      /// TOC Minute
      /// </summary>
      public ushort tocMin
      {
         get
         {
            return m_tocMin;
         }
         set
         {
            // Minutes 0 to 59 are kept; 60 or more becomes 0.
            if(value < 60)
               m_tocMin = value;
            else
               m_tocMin = 0;  //bogus value, set to 0.
         }
      }


      /// <summary>
      /// TOC Sec
      /// </summary>
      public ushort tocSec
      {
         get
         {
            return m_tocSec;
         }
         set
         {
            // The ushort value is compared with the double 60.0, so 59 is kept and 60 becomes 0.
            if(value < 60.0)
               m_tocSec = value;
            else
               m_tocSec = 0;  //bogus value, set to 0.
         }
      }

      /// <summary>
      /// clockBias
      /// </summary>
      public double clockBias
      {
         get
         {
            return m_clockBias;
         }
         set
         {
            m_clockBias = value;
         }
      }


      /// <summary>
      /// clockDrift
      /// </summary>
      public double clockDrift
      {
         get
         {
            return m_clockDrift;
         }
         set
         {
            m_clockDrift = value;
         }
      }

      /// <summary>
      /// clockDriftRate
      /// </summary>
      public double clockDriftRate
      {
         get
         {
            return m_clockDriftRate;
         }
         set
         {
            m_clockDriftRate = value;
         }
      }

      /// <summary>
      /// iode
      /// </summary>
      public double iode
      {
         get
         {
            return m_iode;
         }
         set
         {
            m_iode = value;
         }
      }

      /// <summary>
      /// crs
      /// </summary>
      public double crs
      {
         get
         {
            return m_crs;
         }
         set
         {
            m_crs = value;
         }
      }

      /// <summary>
      /// deltan0
      /// </summary>
      public double deltan0
      {
         get
         {
            return m_deltan0;
         }
         set
         {
            m_deltan0 = value;
         }
      }

      /// <summary>
      /// m0
      /// </summary>
      public double m0
      {
         get
         {
            return m_m0;
         }
         set
         {
            m_m0 = value;
         }
      }

      /// <summary>
      /// cuc
      /// </summary>
      public double cuc
      {
         get
         {
            return m_cuc;
         }
         set
         {
            m_cuc = value;
         }
      }

      /// <summary>
      /// ecc
      /// </summary>
      public double ecc
      {
         get
         {
            return m_ecc;
         }
         set
         {
            m_ecc = value;
         }
      }

      /// <summary>
      /// cus
      /// </summary>
      public double cus
      {
         get
         {
            return m_cus;
         }
         set
         {
            m_cus = value;
         }
      }

      /// <summary>
      /// sqrtA
      /// </summary>
      public double sqrtA
      {
         get
         {
            return m_sqrtA;
         }
         set
         {
            m_sqrtA = value;
         }
      }

      /// <summary>
      /// toe
      /// </summary>
      public double toe
      {
         get
         {
            return m_toe;
         }
         set
         {
            m_toe = value;
         }
      }

      /// <summary>
      /// toeWeek
      /// </summary>
      public double toeWeek
      {
         get
         {
            return m_toeWeek;
         }
         set
         {
            // loadRecord's LNAV branch sets this and m_gpsWeek from the same adjusted week, but
            // ToString writes only this one.
            m_toeWeek= value;
         }
      }

      /// <summary>
      /// cic
      /// </summary>
      public double cic
      {
         get
         {
            return m_cic;
         }
         set
         {
            m_cic = value;
         }
      }

      /// <summary>
      /// bigOmega
      /// </summary>
      public double bigOmega
      {
         get
         {
            return m_bigOmega;
         }
         set
         {
            m_bigOmega = value;
         }
      }

      /// <summary>
      /// cis
      /// </summary>
      public double cis
      {
         get
         {
            return m_cis;
         }
         set
         {
            m_cis = value;
         }
      }

      /// <summary>
      /// i0
      /// </summary>
      public double i0
      {
         get
         {
            return m_i0;
         }
         set
         {
            m_i0 = value;
         }
      }

      /// <summary>
      /// crc
      /// </summary>
      public double crc
      {
         get
         {
            return m_crc;
         }
         set
         {
            m_crc = value;
         }
      }

      /// <summary>
      /// lilOmega
      /// </summary>
      public double lilOmega
      {
         get
         {
            return m_lilOmega;
         }
         set
         {
            m_lilOmega = value;
         }
      }

      /// <summary>
      /// bigOmegaDot
      /// </summary>
      public double bigOmegaDot
      {
         get
         {
            return m_bigOmegaDot;
         }
         set
         {
            m_bigOmegaDot = value;
         }
      }

      /// <summary>
      /// idot
      /// </summary>
      public double idot
      {
         get
         {
            return m_idot;
         }
         set
         {
            m_idot = value;
         }
      }

      /// <summary>
      /// codeOnL2
      /// </summary>
      public double codeOnL2
      {
         get
         {
            return m_codeOnL2;
         }
         set
         {
            m_codeOnL2 = value;
         }
      }

      /// <summary>
      /// gpsWeek
      /// </summary>
      public double gpsWeek
      {
         get
         {
            return m_gpsWeek;
         }
         set
         {
            // Stored but not written by ToString.
            m_gpsWeek= value;
         }
      }

      /// <summary>
      /// pDataFlagL2
      /// </summary>
      public double pDataFlagL2
      {
         get
         {
            return m_pDataFlagL2;
         }
         set
         {
            m_pDataFlagL2 = value;
         }
      }

       /// <summary>
      /// svAccuracy
      /// </summary>
      public double svAccuracy
      {
         get
         {
            return m_svAccuracy;
         }
         set
         {
            // The raw index as extracted in loadRecord. A value set here reaches the output only
            // through svAccuracyMeters.
            m_svAccuracy = value;
         }
      }

      /// <summary>
      /// svAccuracyMeters
      /// </summary>
      public double svAccuracyMeters
      {
         get
         {
            // Returns the value that URAInMeters gives for the stored index, and this getter is
            // what the LNAV output writes.
            return URAInMeters(m_svAccuracy);
         }
         set
         {
            // The setter stores its value in the raw index field, so reading it back through the
            // getter returns URAInMeters of what was set.
            m_svAccuracy= value;
         }
      }

      /// <summary>
      /// svHealth
      /// </summary>
      public double svHealth
      {
         get
         {
            return m_svHealth;
         }
         set
         {
            // Holds six LNAV health bits or three CNAV flag1 bits, depending on which loadRecord
            // branch ran.
            m_svHealth = value;
         }
      }

      /// <summary>
      /// tgd
      /// </summary>
      public double tgd
      {
         get
         {
            return m_tgd;
         }
         set
         {
            m_tgd = value;
         }
      }

      /// <summary>
      /// iodc
      /// </summary>
      public double iodc
      {
         get
         {
            return m_iodc;
         }
         set
         {
            m_iodc = value;
         }
      }

      /// <summary>
      /// transmitTime
      /// </summary>
      public double transmitTime
      {
         get
         {
            return m_transmitTime;
         }
         set
         {
            m_transmitTime = value;
         }
      }

      /// <summary>
      /// fitInterval
      /// </summary>
      public double fitInterval
      {
         get
         {
            return m_fitInterval;
         }
         set
         {
            // Replaces the 4.0 or looked-up value from loadRecord; the LNAV output writes it as it
            // is.
            m_fitInterval= value;
         }
      }

      /// <summary>
      /// spare1
      /// </summary>
      public double spare1
      {
         get
         {
            return m_spare1;
         }
         set
         {
            m_spare1= value;
         }
      }

      /// <summary>
      /// spare2
      /// </summary>
      public double spare2
      {
         get
         {
            return m_spare2;
         }
         set
         {
            m_spare2= value;
         }
      }

      /// <summary>
      /// formatVersion
      /// </summary>
      public double formatVersion
      {
         get
         {
            return m_formatVersion;
         }
         set
         {
            // Changing this after loadRecord changes the ToString layout but not which record
            // types were accepted, since that check ran during loading.
            m_formatVersion = value;
         }
      }
      /// <summary>
      /// ura_ed
      /// </summary>
      public short URA_ED
      {
         get
         {
            return m_URA_ED;
         }
         set
         {
            m_URA_ED = value;
         }
      }
      #endregion //Property Accessors
   }
}
