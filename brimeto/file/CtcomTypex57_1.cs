namespace brimeto.file
{
   /// <summary>
   /// Represents a COMPACT_SERVICE type 87 (0x57) subtype 1 (DATA_SUMMARY) record. 
   /// It represents the pseudorange and computed position record containing metadata from a Brimeto GNSS receiver.
   /// </summary>
   public class CtcomTypex57_1 : CtcomTypex57
   {
      double m_latitude;
      double m_longitude;
      double m_altitude;
      double m_clockOffset;
      double m_freqOffset;
      double m_pdop;
      double m_latitudeRate;
      double m_longitudeRate;
      double m_altitudeRate;
      uint m_gpsTimeOfWeek_ms;
      byte m_positionFlags;
      byte m_nSVs;
      byte[] m_channelNumber = { };
      byte[] m_prnID = { };

      public CtcomTypex57_1()
      {
         subType = 1;
      }

      #region Methods

      internal override uint decodeData()
      {
         uint cursor = base.decodeData();
         // Fields are read in fixed wire order, each advancing the cursor by its encoded width;
         // moving one line shifts every later field.
         m_latitude = fp8toIEEEfp(data, cursor); cursor += 8;
         m_longitude = fp8toIEEEfp(data, cursor); cursor += 8;
         m_altitude = fp8toIEEEfp(data, cursor); cursor += 8;
         m_clockOffset = fp8toIEEEfp(data, cursor); cursor += 8;
         m_freqOffset = fp8toIEEEfp(data, cursor); cursor += 8;
         m_pdop = fp8toIEEEfp(data, cursor); cursor += 8;
         m_latitudeRate = fp8toIEEEfp(data, cursor); cursor += 8;
         m_longitudeRate = fp8toIEEEfp(data, cursor); cursor += 8;
         m_altitudeRate = fp8toIEEEfp(data, cursor); cursor += 8;
         // Nine 8-byte doubles precede this, so the time tag starts 72 bytes after the base
         // header.
         m_gpsTimeOfWeek_ms = u4tounsignedlong(data, cursor); cursor += 4;
         m_positionFlags = data[cursor++];
         // nSVs sizes both arrays below, so a count of 0 gives two empty arrays and the record
         // ends here.
         m_nSVs = data[cursor++];
         // Channel numbers come as one block of nSVs bytes, followed by a block of nSVs PRN IDs,
         // not interleaved pairs; with nSVs = 3 the record ends 80 + 3 + 3 bytes after the header.
         m_channelNumber = new byte[m_nSVs];
         for (int i = 0; i < m_nSVs; i++)
            m_channelNumber[i] = data[cursor++];
         m_prnID = new byte[m_nSVs];
         for (int i = 0; i < m_nSVs; i++)
            m_prnID[i] = data[cursor++];

         return cursor;
      }

      internal override uint encodeData()
      {
         throw new System.InvalidOperationException(m_LocRM.GetString("strMethodNotImplemented"));
      }

      /// <summary>
      /// Convert a type 87 subtype 1 to a Type 11 record.
      /// </summary>
      /// <returns>Returns a CdatType11 record.</returns>
      public CdatType11 ToDatType11()
      {
         CdatType11 PRcdat11 = new CdatType11();

         PRcdat11.latitude = m_latitude;
         PRcdat11.longitude = m_longitude;
         PRcdat11.altitude = m_altitude;
         PRcdat11.clockOffset = m_clockOffset;
         PRcdat11.freqOffset = m_freqOffset;
         PRcdat11.pdop = m_pdop;
         PRcdat11.latDot = m_latitudeRate;
         PRcdat11.lonDot = m_longitudeRate;
         PRcdat11.altDot = m_altitudeRate;
         // Convert.ToInt32 throws OverflowException above int.MaxValue; a time of week in
         // milliseconds stays well below that.
         PRcdat11.posTimeTag = System.Convert.ToInt32(m_gpsTimeOfWeek_ms);
         PRcdat11.posOldNew = m_positionFlags;
         PRcdat11.nSVs = m_nSVs;

         // channelNumber and prnID arrays
         if (PRcdat11.chanID.Length != m_nSVs)
         {
            PRcdat11.chanID = new byte[m_nSVs];
            PRcdat11.prn = new byte[m_nSVs];
         }

         // Assumes m_channelNumber and m_prnID hold at least nSVs entries, which decodeData
         // guarantees but the public setters do not.
         for (int i = 0; i < m_nSVs; i++)
         {
            PRcdat11.chanID[i] = m_channelNumber[i];
            PRcdat11.prn[i] = m_prnID[i];
         }

         return PRcdat11;
      }

      /// <summary>
      /// Returns a text description of this type 87 subtype 1. 
      /// </summary>
      public override string ToString()
      {
         return base.ToString();
      }
      #endregion

      #region Properties

      /// <summary>
      /// Latitude, radians, IEEE DP float
      /// </summary>
      public double latitude
      {
         get { return m_latitude; }
         set { m_latitude = value; }
      }

      /// <summary>
      /// Longitude, radians, IEEE DP float
      /// </summary>
      public double longitude
      {
         get { return m_longitude; }
         set { m_longitude = value; }
      }

      /// <summary>
      /// Altitude, metres, IEEE DP float
      /// </summary>
      public double altitude
      {
         get { return m_altitude; }
         set { m_altitude = value; }
      }

      /// <summary>
      /// Clock offset, meters, IEEE DP float
      /// </summary>
      public double clockOffset
      {
         get { return m_clockOffset; }
         set { m_clockOffset = value; }
      }

      /// <summary>
      /// Oscillator frequency offset, meters, IEEE DP float
      /// </summary>
      public double freqOffset
      {
         get { return m_freqOffset; }
         set { m_freqOffset = value; }
      }

      /// <summary>
      /// Position dilution of precision, IEEE DP float
      /// </summary>
      public double pdop
      {
         get { return m_pdop; }
         set { m_pdop = value; }
      }

      /// <summary>
      /// Rate of change of latitude, m/s, IEEE DP float
      /// </summary>
      public double latitudeRate
      {
         get { return m_latitudeRate; }
         set { m_latitudeRate = value; }
      }

      /// <summary>
      /// Rate of change of longitude, m/s, IEEE DP float
      /// </summary>
      public double longitudeRate
      {
         get { return m_longitudeRate; }
         set { m_longitudeRate = value; }
      }

      /// <summary>
      /// Rate of change of altitude, m/s, IEEE DP float
      /// </summary>
      public double altitudeRate
      {
         get { return m_altitudeRate; }
         set { m_altitudeRate = value; }
      }

      /// <summary>
      /// GPS time of week, ms
      /// </summary>
      public uint gpsTimeOfWeek_ms
      {
         get { return m_gpsTimeOfWeek_ms; }
         set { m_gpsTimeOfWeek_ms = value; }
      }

      /// <summary>
      /// Position flags, bit mapped significance minus 1:
      /// 1: page zero last received
      /// 3-2: 0: 2D, 1: 3D, 2: user-provided altitude
      /// 4: C/A code in use
      /// 6-5: 0: autonomous, 1: DGPS, 2: WAAS
      /// </summary>
      public byte positionFlags
      {
         get { return m_positionFlags; }
         set { m_positionFlags = value; }
      }

      /// <summary>
      /// Number of SVs used in the computations (1–12).
      /// </summary>
      public byte nSVs
      {
         get { return m_nSVs; }
         set { m_nSVs = value; }
      }

      /// <summary>
      /// Receiver internal channel number, indexed by SV
      /// </summary>
      public byte[] channelNumber
      {
         get { return m_channelNumber; }
         set { m_channelNumber = value; }
      }

      /// <summary>
      /// 0: Last Good SV PRN ID (0=NONE),
      /// 1–32: GPS PRN number (NAVSTAR PRN number),
      /// 33–64: WAAS PRN (SBAS PRN = WAAS PRN + 87 or PRN + 120),
      /// 65–96: GLONASS Slot1 (PRN = Slot number + 65, if slot number unknown, +128).
      /// </summary>
      public byte[] prnID
      {
         get { return m_prnID; }
         set { m_prnID = value; }
      }
      #endregion
   }
}
