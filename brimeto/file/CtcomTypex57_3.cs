namespace brimeto.file
{
   /// <summary>
   /// Represents a COMPACT_SERVICE type 87 (0x57) subtype 3 (MET_DATA) record. 
   /// It represents the meteorological measurements message streamed from a Brimeto GNSS receiver.
   /// </summary>
   public class CtcomTypex57_3 : CtcomTypex57
   {
      /// <summary>
      /// Caps a met message at 240 bytes only when set through met3Message; decodeData copies
      /// whatever length the header gives.
      /// </summary>
      const int met3MessageLen = 240;
      uint m_gpsTimeOfWeek_ms;
      byte[] m_met3Message = { };
      //
      // derived fields
      bool m_haveMet;
      int m_gpsWeek;
      double m_timeOfWeek;
      short m_pressure;
      short m_tempDryBulb;
      short m_tempWetBulb;
      short m_humidity;
      uint m_weatherCode;
      //
      bool m_haveTilt;
      int m_tiltGPSWeek;
      double m_tiltTimeOfWeek;
      double m_tiltNorth;
      double m_tiltEast;
      double m_tiltTemp;

      public CtcomTypex57_3()
      {
         subType = 3;
      }

      #region Methods

      internal override uint decodeData()
      {
         uint cursor = base.decodeData();

         m_gpsTimeOfWeek_ms = u4tounsignedlong(data, cursor); cursor += 4;

         // met message bytes
         int nBytes = header.length - 8 - 1;
         System.Array.Resize(ref m_met3Message, nBytes);
         for (int i = 0; i < nBytes; i++)
            m_met3Message[i] = data[cursor++];

         // Runs after the copy so the parsed fields match the bytes just read.
         decodeMetMessage();

         return cursor;
      }

      internal override uint encodeData()
      {
         throw new System.InvalidOperationException(m_LocRM.GetString("strMethodNotImplemented"));
      }

      /// <summary>
      /// Expects "time|x|sentence"; the first field is the time of week and the third is the
      /// instrument sentence, split on commas into at most 13 fields.
      /// </summary>
      void decodeMetMessage()
      {
         string theMessage = met3Message;
         string[] fields = theMessage.Split('|');

         // Fewer than three fields leaves every derived value, including the have flags, unchanged
         // from before.
         if (fields.Length >= 3) // having time stamp in the first field
         {
            // Conversions throw FormatException or OverflowException on bad text or values beyond
            // short; nothing here catches them.
            m_timeOfWeek = System.Convert.ToDouble(fields[0], m_provider);
            string theSentence = fields[2];
            fields = theSentence.Split(new char[] {','}, 13);

            if (fields[0].ToUpper() == "$WIXDR") // Vaisala WXT510
            {
               if (fields[3].ToUpper() == "B") // pressure in bar
                  m_pressure = System.Convert.ToInt16(System.Convert.ToDouble(fields[2], m_provider) * 10000); // value much be in tenth of mbar
               else
                  m_pressure = System.Convert.ToInt16(System.Convert.ToDouble(fields[2], m_provider) * 10);
               m_tempDryBulb = System.Convert.ToInt16(System.Convert.ToDouble(fields[6], m_provider) * 100); // value in hundredth of degree C
               m_tempWetBulb = 0;
               m_humidity = System.Convert.ToInt16(System.Convert.ToDouble(fields[10], m_provider) * 10); // humidity in tenth of percent
               m_haveMet = true;
            }
            else if (fields[0].ToUpper() == "0R0") // Vaisala WXT514
            {
               int fieldNumber = 0;
               char[] trimChars = { 'B', 'C', 'F', 'H', 'I', 'M', 'P' };
               // Pre-increment skips field 0, the sentence identifier, and scans every remaining
               // field for tagged values.
               while (++fieldNumber < fields.Length)
               {
                  if (fields[fieldNumber].Contains("Ta="))
                  {
                     // Removes trailing unit letters so "Ta=21.5C" parses as 21.5 and stores 2150.
                     string stringVal = fields[fieldNumber].Substring(3).TrimEnd(trimChars);
                     m_tempDryBulb = System.Convert.ToInt16(System.Convert.ToDouble(stringVal, m_provider) * 100);
                     m_haveMet = true;
                  }
                  else if (fields[fieldNumber].Contains("Ua="))
                  {
                     string stringVal = fields[fieldNumber].Substring(3).TrimEnd(trimChars);
                     m_humidity = System.Convert.ToInt16(System.Convert.ToDouble(stringVal, m_provider) * 10);
                     m_haveMet = true;
                  }
                  else if (fields[fieldNumber].Contains("Pa="))
                  {
                     string stringVal = fields[fieldNumber].Substring(3);
                     stringVal = stringVal.TrimEnd(trimChars);
                     // Tests the whole field, so the unit letter B is seen before it was trimmed
                     // from the value.
                     if (fields[fieldNumber].Contains("B")) // pressure in bar
                        m_pressure = System.Convert.ToInt16(System.Convert.ToDouble(stringVal, m_provider) * 10000); // value much be in tenth of mbar
                     else
                        m_pressure = System.Convert.ToInt16(System.Convert.ToDouble(stringVal, m_provider) * 10);
                     m_haveMet = true;
                  }
               }
            }
            else if (fields[0].ToUpper() == "$PASHS") // Leica MS60
            {
               if (fields[2] == "P")
               {
                  if (fields[4].ToUpper() == "B") // pressure in bar
                     m_pressure = System.Convert.ToInt16(System.Convert.ToDouble(fields[3], m_provider) * 10000); // value much be in tenth of mbar
                  else
                     m_pressure = System.Convert.ToInt16(System.Convert.ToDouble(fields[3], m_provider) * 10);
                  m_tempDryBulb = System.Convert.ToInt16(System.Convert.ToDouble(fields[7], m_provider) * 100); // value in hundredth of degree C
                  m_tempWetBulb = 0;
                  m_humidity = System.Convert.ToInt16(System.Convert.ToDouble(fields[11], m_provider) * 10); // humidity in tenth of percent
                  m_haveMet = true;
               }
               else if (fields[2] == "A")
               {
                  // Tilt week comes from m_gpsWeek, which this parser never sets; it holds
                  // whatever gpsWeek was set to beforehand.
                  m_tiltGPSWeek = m_gpsWeek;
                  m_tiltTimeOfWeek = m_timeOfWeek;
                  m_tiltNorth = System.Convert.ToDouble(fields[3], m_provider);
                  m_tiltEast = System.Convert.ToDouble(fields[7], m_provider);
                  if (fields.Length > 11)
                     m_tiltTemp = System.Convert.ToDouble(fields[11], m_provider);
                  else
                     m_tiltTemp = 0;
                  m_haveTilt = true;
               }
            }
            else if (fields[0].ToUpper() == "$YXXDR") // Axis Pole
            {
               m_tiltGPSWeek = m_gpsWeek;
               m_tiltTimeOfWeek = m_timeOfWeek;
               m_tiltNorth = System.Convert.ToDouble(fields[2], m_provider);
               m_tiltEast = System.Convert.ToDouble(fields[6], m_provider);
               // Checks for more than 11 fields but reads field 10.
               if (fields.Length > 11)
                  m_tiltTemp = System.Convert.ToDouble(fields[10], m_provider);
               else
                  m_tiltTemp = 0;
               m_haveTilt = true;
            }
            else
            {
               // An unknown sentence clears both flags, while known sentences set only their own
               // flag and leave the other as it was.
               m_haveMet = false;
               m_haveTilt = false;
            }
         }
      }

      /// <summary>
      /// Convert a type 87 subtype 3 to a Type 16, subtype 254 MET data record.
      /// </summary>
      /// <returns>Returns a CdatType16_254 record.</returns>
      public CdatType16_254 ToDatType16_254()
      {
         CdatType16_254 Cdat16_254 = new CdatType16_254();
         // Passes the message text, which reparses it in the target record rather than copying the
         // parsed values.
         Cdat16_254.met3Message = met3Message;
         return Cdat16_254;
      }

      /// <summary>
      /// Returns a text description of this type 87 subtype 3. 
      /// </summary>
      public override string ToString()
      {
         return base.ToString();
      }
      #endregion

      #region Properties
      /// <summary>
      /// Receiver time for the most recent interrupt before the TSIP transmission of the message, in milliseconds.
      /// </summary>
      public uint gpsTimeOfWeek_ms
      {
         get { return m_gpsTimeOfWeek_ms; }
         set { m_gpsTimeOfWeek_ms = value; }
      }

      /// <summary>
      /// Met1 or Met3 message string.
      /// </summary>
      public string met3Message
      {
         get { return convert(m_met3Message); }
         set
         {
            // Longer strings are cut to 240 characters before encoding, and the setter reparses at
            // once so the derived fields track the message.
            int nBytes = (value.Length < met3MessageLen) ? value.Length : met3MessageLen;
            m_met3Message = convert(value, (uint)nBytes);
            decodeMetMessage();
         }
      }
      /// <summary>
      /// Indicate that meteorological data is available for conversion to 87-2 or 16-254 description.
      /// </summary>
      public bool haveMet
      {
         get { return m_haveMet; }
      }
      /// <summary>
      /// GPS week for DEOD-like meteorolgical data.
      /// </summary>
      public int gpsWeek
      {
         get { return m_gpsWeek; }
         set { m_gpsWeek = value; }
      }

      public double timeOfWeek
      {
         get { return m_timeOfWeek; }
      }
      public short pressure
      {
         get { return m_pressure; }
      }
      public short tempDryBulb
      {
         get { return m_tempDryBulb; }
      }
      public short tempWetBulb
      {
         get { return m_tempWetBulb; }
      }
      public short humidity
      {
         get { return m_humidity; }
      }
      public uint weatherCode
      {
         get { return m_weatherCode; }
      }

      /// <summary>
      /// Indicate that tilt data is available for conversion to 87-2 or 16-254 description.
      /// </summary>
      public bool haveTilt
      {
         get { return m_haveTilt; }
      }
      /// <summary>
      /// GPS week for DEOD-like tilt data.
      /// </summary>
      public int tiltGPSWeek
      {
         get { return m_tiltGPSWeek; }
         set { m_tiltGPSWeek = value; }
      }

      public double tiltTimeOfWeek
      {
         get { return m_tiltTimeOfWeek; }
      }
      public double tiltNorth
      {
         get { return m_tiltNorth; }
      }
      public double tiltEast
      {
         get { return m_tiltEast; }
      }
      public double tiltTemp
      {
         get { return m_tiltTemp; }
      }
      #endregion
   }
}
