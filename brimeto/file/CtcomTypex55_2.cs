/*
 * Decodes the subtype-2 satellite-data record: a collection time, a week number, a reference time,
 * seven 8-byte floating-point orbit values and a one-byte health field. The fields are read in a
 * fixed sequence after the two shared bytes, and pos is advanced by each field's size constant.
 * The values are held behind plain get/set properties, and encoding throws.
 */
namespace brimeto.file
{
using System;
using System.Resources;

/// <summary>
/// This class is used for a Data Record Type 55 subtype 2 (0x37).
/// </summary>
public class CtcomTypex55_2 : CtcomTypex55
		{
			#region Constructors
				public CtcomTypex55_2()
          :base()
        {
          // Marks the object as subtype 2 right after the base constructor sets the record type.
          subType = 0x02;
        }
			#endregion

			#region Decoding
				internal override uint decodeData()
				{
					// pos starts at 2, past the subtype and PRN bytes read by the base class.
					uint pos = base.decodeData();

     			// Offsets for a trace: towCollect at 2, week at 6, toa at 8, then the seven 8-byte
     			// values at 12, 20, 28, 36, 44, 52 and 60.
     			m_towCollect	= u4tounsignedlong(data,pos);
          pos+=cGpsTimeOfCollectionLen;

					// The week is read as a signed 2-byte value, unlike the unsigned 4-byte times
					// around it.
					m_week        = u2tosignedint(data,pos);
          pos+=cWeekLen ;

					m_toa         = u4tounsignedlong(data,pos);
          pos+=cGpsReferenceTimeOfAlmanacLen;

					// Each 8-byte value goes through fp8toIEEEfp into a double and moves pos by 8.
					m_sqrta       = fp8toIEEEfp(data,pos);
          pos+=cHalfLengthOfSemimajorAxisLen ;

					m_eccent      = fp8toIEEEfp(data,pos);
          pos+=cEccentricityLen ;
					
					m_isub0       = fp8toIEEEfp(data,pos);
          pos+=cInclinationAngleDeltaICin_98LenBis ;

					m_bigomegaDot = fp8toIEEEfp(data,pos);
          pos+=cRateOfRightAscensionLen ;

					m_bigomega0   = fp8toIEEEfp(data,pos);
          pos+=cLongOfAscendingNodeOfOrbitPlaneAtWeeklyEpochLenBis ;

					m_lilomega    = fp8toIEEEfp(data,pos);
					pos+=cArgumentOfPerigeeLen ;

          m_msub0       = fp8toIEEEfp(data,pos);
          pos+=cMeanAnomalyReferenceLen ;

					// Health is a single raw byte at offset 68, so pos is advanced by one rather
					// than by a size constant.
					m_health      = data[pos];
          pos++;
					
					// Returns 69, the total byte count: 2 + 4 + 2 + 4 + 7 × 8 + 1.
					return pos;
				}
			#endregion

			#region Encoding
				internal override uint encodeData() 
				{
					// Builds records only from decoded input; this call always throws.
					throw new InvalidOperationException( m_LocRM.GetString("strErrorMethodNotImplemented"));
				}
			#endregion

			#region Properties

				public uint towCollect
				{
					set{m_towCollect = value;}
					get{return m_towCollect;}
				}

					public short week
					{
						set{m_week  = value;}
						get{return m_week;}
					}

					public uint toa
					{
						set{m_toa = value;}
						get{return m_toa;}
					}

					public double sqrta
					{
						set{m_sqrta  = value;}
						get{return m_sqrta;}
					}

          public double eccent
          {
            set{m_eccent = value;}
            get{return m_eccent;}
					}

					public double isub0
					{
						set{m_isub0 = value;}
						get{return m_isub0;}
					}

					public double bigomegaDot
					{
						set{m_bigomegaDot = value;}
						get{return m_bigomegaDot;}
					}

					public double bigomega0
					{
						set{m_bigomega0  = value;}
						get{return m_bigomega0;}
					}

					public double lilomega
					{
						set{m_lilomega = value;}
						get{return m_lilomega;}
					}

					public double msub0
					{
						set{m_msub0 = value;}
						get{return m_msub0;}
					}

					public byte health
					{
						set{m_health = value;}
						get{return m_health;}
					}

			#endregion
			
			#region Data Members
					private uint   m_towCollect;
					private short  m_week;
					private uint   m_toa;
					private double m_sqrta;
					private double m_eccent;
					private double m_isub0;
					private double m_bigomegaDot;
					private double m_bigomega0;
					private double m_lilomega;
					private double m_msub0;
					private byte m_health;
        #endregion

      #region Decoding data items sizes
        /// <summary>
        /// These sizes must match the helpers used in decodeData: 4 for the u4 reads, 2 for the u2
        /// read and 8 for each fp8 read.
        /// </summary>
        const int cGpsTimeOfCollectionLen                      =4;
        const int cWeekLen                                     =2;
        const int cGpsReferenceTimeOfAlmanacLen                =4;
        const int cHalfLengthOfSemimajorAxisLen                =8;
        const int cEccentricityLen                             =8;
        const int cInclinationAngleDeltaICin_98LenBis          =8;
        const int cRateOfRightAscensionLen                     =8;
        const int cLongOfAscendingNodeOfOrbitPlaneAtWeeklyEpochLenBis  =8;
        const int cArgumentOfPerigeeLen                        =8;
        const int cMeanAnomalyReferenceLen                     =8;
      #endregion
		}
}
