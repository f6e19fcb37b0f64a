/*
 * Reads one record subtype from the byte buffer data, continuing from the offset the base class's
 * decodeData returns, and stores each field in a private member. Every member has a plain get/set
 * property, and ToDatType21 copies the decoded values into a CdatType21. decodeData must run
 * before the properties or ToDatType21 reflect a record; until then every field keeps its default
 * of zero. The reverse direction is not supported: encodeData always throws.
 */
namespace brimeto.file
{
using System;
using System.Resources;

/// <summary>
/// This class is used for a Data Record Type 55 subtype 1 (0x37).
/// </summary>
public class CtcomTypex55_1 : CtcomTypex55
		{
			
			#region Constructors
				/// <summary>
				/// The base constructor runs first, so the assignment here leaves subType at 1 for
				/// every instance built through this constructor.
				/// </summary>
				public CtcomTypex55_1()
          :base()
        {
          subType = 0x01;
        }
			#endregion
        
			#region Decoding
				/// <summary>
				/// Fields are read in wire order from offset 2. The running offsets are 2+2+2+1+1 =
				/// 8, then three 4-byte times to 20, then nineteen 8-byte values to 172, then the
				/// 4-byte flags to 176.
				/// </summary>
				internal override uint decodeData()
				{

					// Every read below is placed relative to this returned offset, so a change in
					// the header length moves all of this subtype's fields with it, with no other
					// edits.
					uint pos = base.decodeData();

					// When the base returns 2, week is read from bytes 2–3 and IODC from bytes
					// 4–5.
					m_week  = u2tounsignedint(data,pos);
				  pos+=cWeekLen;

					m_iodc  = u2tounsignedint(data,pos);
          pos+=cIodcLen;

					// A reserved byte that sits between IODC and IODE. It must be read to keep
					// later offsets aligned, but nothing exposes it.
					m_reservedb1  = u1tounsignedbyte(data,pos);
          pos+=cReservedb1Len;

					// IODE is at byte 7, directly after the reserved byte at 6.
					m_iode  = u1tounsignedbyte(data,pos);
          pos+=cIodeLen;

					// The three times are read as signed 32-bit values, unlike the unsigned times
					// in subtype 2.
					m_towCollect  = u4tosignedlong(data,pos);
          pos+=cGpsTimeOfCollectionLen;
					
					// With a start of 2, the three times sit at offsets 8, 12 and 16.
					m_toc = u4tosignedlong(data,pos);
          pos+=cGpsClockReferenceTimeTocLen;

					m_toe  = u4tosignedlong(data,pos);
					pos+=cGpsReferenceTimeOfEphemerisToeLen;

					// tGD starts at 20, and each following double adds 8. For example, af0 is at
					// 44, sqrta at 100 and idot at 164.
					m_tGD	= fp8toIEEEfp(data,pos);
					pos+=cGroupDelayLen;

					m_af2  = fp8toIEEEfp(data,pos);
					pos+=cClockModelAF2Len;

					m_af1  = fp8toIEEEfp(data,pos);
					pos+=cClockModelAF1Len;

					m_af0	= fp8toIEEEfp(data,pos);
          pos+=cClockModelAF0Len;

					m_crs  = fp8toIEEEfp(data,pos);
          pos+=cAmplitudeRadiusSineHarmonicCorrectionTermLen;

					m_deltan  = fp8toIEEEfp(data,pos);
          pos+=cMeanMotionDifferenceLen;

					m_msub0 = fp8toIEEEfp(data,pos);
          pos+=cMeanAnomalyReferenceLen;

					m_cucSC	= fp8toIEEEfp(data,pos);
          pos+=cAmplitudeOfCosineHarmonicCorrectionTermLen;

					m_eccent  = fp8toIEEEfp(data,pos);
          pos+=cEccentricityLen;

					m_cusSC  = fp8toIEEEfp(data,pos);
          pos+=cAmplitudeOfSineHarmonicCorrectionTermLen;

					m_sqrta  = fp8toIEEEfp(data,pos);
          pos+=cHalfLengthOfSemimajorAxisLen;

					// Reuses the cosine-term width constant. Every 8-byte double advances the same
					// amount, so the offset is still correct.
					m_cicSC  = fp8toIEEEfp(data,pos);
          pos+=cAmplitudeOfCosineHarmonicCorrectionTermLen;

					m_bigomega0	= fp8toIEEEfp(data,pos);
          pos+=cLongOfAscendingNodeOfOrbitPlaneAtWeeklyEpochLen;

					m_cisSC = fp8toIEEEfp(data,pos);
          pos+=cAmplitudeOfSineHarmonicCorrectionTermLen;

					m_isub0  = fp8toIEEEfp(data,pos);
          pos+=cInclinationAngleAtReferenceTimeLen;

					m_crc	= fp8toIEEEfp(data,pos);
          pos+=cAmplitudeOfRadiusCosineHarmonicCorrectionTermLen;

					m_lilomega  = fp8toIEEEfp(data,pos);
          pos+=cArgumentOfPerigeeLen;

					m_bigomegaDot = fp8toIEEEfp(data,pos);
          pos+=cRateOfRightAscensionLen;

					m_idot  = fp8toIEEEfp(data,pos);
          pos+=cRateOfIncinationAngleLen;

					// The flags at offset 172 are read unsigned, unlike the signed times earlier
					// in the record.
					m_ephemerisFlags	= u4tounsignedlong(data,pos);
          pos+=cOCS_SVFlagsLen;
					
					// Returns 176 when every width is unchanged.
					return pos;
				}
			#endregion

			#region Encoding
				internal override uint encodeData() 
				{
          // Any call to encodeData on this subtype throws InvalidOperationException. Its message
          // text comes from a lookup in m_LocRM.
          throw new InvalidOperationException( m_LocRM.GetString("strErrorMethodNotImplemented"));
				}
			#endregion

      #region Record to DatType
        /// <summary>
        /// Copies the decoded ephemeris into a CdatType21 for later output.
        /// </summary>
        public CdatType21 ToDatType21()
        {
          CdatType21 retrec = new CdatType21();
          
          // prn is not set by this class's decodeData; its value comes from the base record.
          retrec.prn     = prn;
          // Convert.ToInt16 throws OverflowException for week or IODC values above 32767.
          retrec.week    = Convert.ToInt16 (m_week);
          retrec.iodc    = Convert.ToInt16 (m_iodc);
          // IODE stays a byte on both sides, so it is assigned without conversion.
          retrec.iode    = m_iode;
          // The three times are already ints here, so they copy straight across with no range
          // check.
          retrec.towCollect = m_towCollect;
          retrec.toc     = m_toc;
          retrec.toe     = m_toe;
          retrec.tGD     = m_tGD;
          retrec.af2     = m_af2;
          retrec.af1     = m_af1;
          retrec.af0     = m_af0;
          retrec.crs     = m_crs;
          retrec.deltan  = m_deltan;
          retrec.msub0   = m_msub0;
          retrec.cucSC   = m_cucSC;
          retrec.eccent  = m_eccent;
          retrec.cusSC   = m_cusSC;
          retrec.sqrta   = m_sqrta;
          retrec.cicSC   = m_cicSC;
          retrec.bigomega0  = m_bigomega0;
          retrec.cisSC   = m_cisSC;
          retrec.isub0   = m_isub0;
          retrec.crc     = m_crc;
          retrec.lilomega = m_lilomega;
          retrec.bigomegaDot = m_bigomegaDot;
          retrec.idot    = m_idot;
          // The flag bits are copied as they are, the top bit included.
          retrec.ephemerisFlags = unchecked ( (int) m_ephemerisFlags );
          
          // For example, a flags value of 0x80000000 arrives in the copy as -2147483648, and
          // 0xFFFFFFFF arrives as -1.
          return retrec;
        }
      #endregion

			#region Properties
				/// <summary>
				/// These properties pass values straight through with no checks. A week or IODC set
				/// above 32767 is stored, but it makes ToDatType21 throw later.
				/// </summary>
				public ushort week
				{
					set{m_week = value;}
					get{return m_week;}
				}

				public ushort iodc
				{
					set{m_iodc = value;}
					get{return m_iodc;}
				}

				public byte iode
				{
					set{m_iode = value;}
					get{return m_iode;}
				}

				public int towCollect
				{
					set{m_towCollect = value;}
					get{return m_towCollect;}
				}

				public int toc
				{
					set{m_toc = value;}
					get{return m_toc;}
				}

				public int toe
				{
					set{m_toe = value;}
					get{return m_toe;}
				}

				public double tGD
				{
					set{m_tGD = value;}
					get{return m_tGD;}
				}

				public double af2
				{
					set{m_af2 = value;}
					get{return m_af2;}
				}
				
				public double af1
				{
					set{m_af1 = value;}
					get{return m_af1;}
				}

				public double af0
				{
					set{m_af0 = value;}
					get{return m_af0;}
				}

				public double crs
				{
					set{m_crs = value;}
					get{return m_crs;}
				}

				public double deltan
				{
					set{m_deltan = value;}
					get{return m_deltan;}
				}

				public double msub0
				{
					set{m_msub0 = value;}
					get{return m_msub0;}
				}

				public double cucSC
				{
					set{m_cucSC = value;}
					get{return m_cucSC;}
				}

				public double eccent
				{
					set{m_eccent = value;}
					get{return m_eccent;}
				}

				public double cusSC
				{
					set{m_cusSC = value;}
					get{return m_cusSC;}
				}

				public double sqrta
				{
					set{m_sqrta = value;}
					get{return m_sqrta;}
				}
				
				public double cicSC
				{
					set{m_cicSC = value;}
					get{return m_cicSC;}
				}

				public double bigomega0
				{
					set{m_bigomega0 = value;}
					get{return m_bigomega0;}
				}

				public double cisSC
				{
					set{m_cisSC = value;}
					get{return m_cisSC;}
				}

				public double isub0
				{
					set{m_isub0 = value;}
					get{return m_isub0;}
				}

				public double crc
				{
					set{m_crc = value;}
					get{return m_crc;}
				}

				public double lilomega
				{
					set{m_lilomega = value;}
					get{return m_lilomega;}
				}

				public double bigomegaDot
				{
					set{m_bigomegaDot = value;}
					get{return m_bigomegaDot;}
				}

				public double idot
				{
					set{m_idot = value;}
					get{return m_idot;}
				}

				/// <summary>
				/// The setter accepts any uint; only ToDatType21 reinterprets the bits as signed.
				/// </summary>
				public uint ephemerisFlags
				{
					set{m_ephemerisFlags = value;}
					get{return m_ephemerisFlags;}
				}
			#endregion
			
			#region Data Members
        /// <summary>
        /// Until decodeData runs, these members hold zero. After it runs, they hold the values from
        /// the last buffer it read.
        /// </summary>
        ushort m_week;
        ushort m_iodc;
        /// <summary>
        /// decodeData fills this member, but it has no property and ToDatType21 does not copy it.
        /// </summary>
        byte m_reservedb1;
        byte m_iode;
        int m_towCollect;
        int m_toc;
        int m_toe;
        double m_tGD;
        double m_af2;
        double m_af1;
        double m_af0;
        double m_crs;
        double m_deltan;
        double m_msub0;
        double m_cucSC;
        double m_eccent;
        double m_cusSC;
        double m_sqrta;
        double m_cicSC;
        double m_bigomega0;
        double m_cisSC;
        double m_isub0;
        double m_crc;
        double m_lilomega;
        double m_bigomegaDot;
        double m_idot;
        uint m_ephemerisFlags;
			#endregion

      #region Decoding data items lengths
			/// <summary>
			/// Byte widths on the wire. The order of the reads, not the order of these
			/// declarations, sets the layout.
			/// </summary>
			const int cWeekLen                                              = 2;
			const int cIodcLen                                              = 2;
			const int cReservedb1Len                                        = 1;
			const int cIodeLen                                              = 1;
			const int cGpsTimeOfCollectionLen                               = 4;
			const int cGpsClockReferenceTimeTocLen                          = 4;
			const int cGpsReferenceTimeOfEphemerisToeLen                    = 4;
			const int cGroupDelayLen                                        = 8;
			const int cClockModelAF2Len                                     = 8;
			const int cClockModelAF1Len                                     = 8;
			const int cClockModelAF0Len                                     = 8;
			const int cAmplitudeRadiusSineHarmonicCorrectionTermLen         = 8;
			const int cMeanMotionDifferenceLen                              = 8;
			const int cMeanAnomalyReferenceLen                              = 8;
			const int cAmplitudeOfCosineHarmonicCorrectionTermLen           = 8;
			const int cEccentricityLen                                      = 8;
			const int cAmplitudeOfSineHarmonicCorrectionTermLen             = 8;
			const int cHalfLengthOfSemimajorAxisLen                         = 8;
			const int cLongOfAscendingNodeOfOrbitPlaneAtWeeklyEpochLen      = 8;
			const int cInclinationAngleAtReferenceTimeLen                   = 8;
			const int cAmplitudeOfRadiusCosineHarmonicCorrectionTermLen     = 8;
			const int cArgumentOfPerigeeLen                                 = 8;
			const int cRateOfRightAscensionLen                              = 8;
			const int cRateOfIncinationAngleLen                             = 8;
			/// <summary>
			/// These widths add up to 174: 2+2+1+1 = 6, plus 3×4 = 18, plus 19×8 = 170, plus 4 =
			/// 174. Starting from offset 2, that gives the 176 that decodeData returns.
			/// </summary>
			const int cOCS_SVFlagsLen                                       = 4;
      #endregion
		}
}
