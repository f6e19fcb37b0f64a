/*
 * Holds one time record whose payload is five fixed-width byte fields read in a fixed order.
 * decodeData pulls 20 bytes from the reader that dataIn(0x00) supplies and stores them as raw byte
 * arrays. The private properties convert between those arrays and numbers or strings through the
 * inherited convert helpers. Encoding is not supported and throws.
 */
namespace brimeto.file
{
using System;
using System.Reflection;
using System.Resources;
using System.IO;

/// <summary>
/// The class describes a type 15 record.
/// </summary>
public class CtcomTypex15: CtcomRecord
{

				#region Constructors
				public CtcomTypex15() {}
				#endregion
				
				#region Byte sizes of data members
				/// <summary>
				/// Field widths in bytes; their sum, 7 + 4 + 2 + 4 + 3 = 20, is the count
				/// decodeData returns.
				/// </summary>
				const int gpsTimeOfWeekLen	 = 7;

				const int gpsWeekLen				 = 4;
        
        const int leapSecondsLen		 = 2;

				const int timeZoneOffsetLen	 = 4;

				const int timeZoneLen        = 3;			
				#endregion				

				#region Decoding
				internal override uint decodeData() 
				{
					BinaryReader binReader  = dataIn(0x00);
					// The read order fixes the layout: time of week at offset 0, week at 7, leap
					// seconds at 11, zone offset at 13 and zone at 17.
					m_gpsTimeOfWeek	        = binReader.ReadBytes(gpsTimeOfWeekLen);
					m_gpsWeek		            = binReader.ReadBytes(gpsWeekLen);
					m_leapSeconds	          = binReader.ReadBytes(leapSecondsLen);
					m_timeZoneOffset        = binReader.ReadBytes(timeZoneOffsetLen);
					m_timeZone	            = binReader.ReadBytes(timeZoneLen);
					// The returned 20 is a constant, not a count taken from the reader.
					return 20;
				}
				#endregion

				#region Encoding
				internal override uint encodeData() 
				{
					// A new ResourceManager is built on every call only to look up the localised
					// message text before throwing.
					throw new System.InvalidOperationException(new System.Resources.ResourceManager ("brimeto.convertToRinex.convertToRinexProjectStrings", Assembly.GetExecutingAssembly()).GetString("strErrorMethodNotImplemented"));
				}
				#endregion

				#region Overrides
				public override string ToString()
        {
          return base.ToString();
        }
        #endregion

        #region Properties
				/// <summary>
				/// The numeric setters write the value's decimal text into a field of fixed width,
				/// and the getters turn the bytes back into text and parse it with Convert.ToUInt32
				/// or Convert.ToInt32, which throw FormatException on non-numeric text.
				/// </summary>
				private uint gpsTimeOfWeek
				{
					set{m_gpsTimeOfWeek = convert(Convert.ToString(value),gpsTimeOfWeekLen);}
					get{return Convert.ToUInt32(convert(m_gpsTimeOfWeek));}
				}

				private uint gpsWeek
				{
					set{m_gpsWeek = convert(Convert.ToString(value),gpsWeekLen);}
					get{return Convert.ToUInt32(convert(m_gpsWeek));}
				}
				
				private uint leapSeconds
				{
					set{m_leapSeconds = convert(Convert.ToString(value),leapSecondsLen);}
					get{return Convert.ToUInt32(convert(m_leapSeconds));}
				}

				private int timeZoneOffset
				{
					set{m_timeZoneOffset = convert(Convert.ToString(value),timeZoneOffsetLen);}
					get{return Convert.ToInt32(convert(m_timeZoneOffset));}
				}

				private string timeZone
				{
					set{m_timeZone = convert(value,timeZoneLen);}
					// convert on a byte array returns a string here, and the numeric getters above
					// parse that same string form.
					get{return convert(m_timeZone);}
				}
				#endregion

				#region Data Members
				private byte[] m_gpsTimeOfWeek	            = new byte[gpsTimeOfWeekLen];
				private byte[] m_gpsWeek		                = new byte[gpsWeekLen];
				private byte[] m_leapSeconds	              = new byte[leapSecondsLen];
				private byte[] m_timeZoneOffset             = new byte[timeZoneOffsetLen];
				private byte[] m_timeZone	                  = new byte[timeZoneLen];
				#endregion		
		}

}
