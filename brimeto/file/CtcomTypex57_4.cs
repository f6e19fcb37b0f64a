namespace brimeto.file
{
   /// <summary>
   /// Represents a COMPACT_SERVICE type 87 (0x57) subtype 4 (WAAS_RAW_MESSAGE) record. 
   /// </summary>
   public class CtcomTypex57_4 : CtcomTypex57
   {
      const int rawWAASMessageLen = 28;
      uint m_gpsTimeOfWeek;
      ushort m_gpsWeek;
      byte m_waasSVprn;
      /// <summary>
      /// Fixed 28-byte buffer, reused by every decode, so the array handed out by rawWAASMessage
      /// changes when the record is decoded again.
      /// </summary>
      byte[] m_rawWAASMessage = new byte[rawWAASMessageLen];

      public CtcomTypex57_4()
      {
         subType = 4;
         // Has no effect on a byte array; the buffer is already zeroed when it is allocated.
         m_rawWAASMessage.Initialize();
      }

      #region Methods

      internal override uint decodeData()
      {
         // Layout: 4-byte time of week, 2-byte week, 1-byte PRN, then 28 message bytes, 35 bytes
         // after the base header.
         uint cursor = base.decodeData();
         m_gpsTimeOfWeek = u4tounsignedlong(data, cursor); cursor += 4;
         m_gpsWeek = u2tounsignedint(data, cursor); cursor += 2;
         m_waasSVprn = data[cursor++];
         for (int i = 0; i < rawWAASMessageLen; i++)
            m_rawWAASMessage[i] = data[cursor++];

         return cursor;
      }

      internal override uint encodeData()
      {
         throw new System.InvalidOperationException(m_LocRM.GetString("strMethodNotImplemented"));
      }

      /// <summary>
      /// Returns a text description of this type 87 subtype 4. 
      /// </summary>
      public override string ToString()
      {
         return base.ToString();
      }
      #endregion

      #region Properties
      /// <summary>
      /// GPS Time of week, ms.
      /// </summary>
      public uint gpsTimeOfWeek
      {
         get { return m_gpsTimeOfWeek; }
         set { m_gpsTimeOfWeek = value; }
      }
      /// <summary>
      /// Unambiguous full GPS week.
      /// </summary>
      public ushort gpsWeek
      {
         get { return m_gpsWeek; }
         set { m_gpsWeek = value; }
      }
      /// <summary>
      /// 0, or 120-153
      /// </summary>
      public byte waasSVprn
      {
         get { return m_waasSVprn; }
         set { m_waasSVprn = value; }
      }

      /// <summary>
      /// The WAAS block of 218 bits of power decoded data bytes, with the preamble and parity bits stripped off.
      /// </summary>
      public byte[] rawWAASMessage
      {
         get { return m_rawWAASMessage; }
         set { m_rawWAASMessage = value; }
      }
      #endregion
   }
}
