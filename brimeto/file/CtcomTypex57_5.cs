namespace brimeto.file
{
   /// <summary>
   /// Represents a COMPACT_SERVICE type 87 (0x57) subtype 5 (GPS_RAW_MESSAGE) record. 
   /// </summary>
   public class CtcomTypex57_5 : CtcomTypex57
   {
      const int rawGPSMessageLen = 38;
      uint m_gpsTimeOfWeek;
      ushort m_gpsWeek;
      byte m_prn;
      byte m_flags;
      /// <summary>
      /// Fixed 38-byte buffer overwritten in place by each decode.
      /// </summary>
      byte[] m_rawGPSMessage = new byte[rawGPSMessageLen];

      public CtcomTypex57_5()
      {
         subType = 5;
      }

      #region Methods

      internal override uint decodeData()
      {
         uint cursor = base.decodeData();
         // Layout: 4-byte time, 2-byte week, 1-byte PRN, 1-byte flags, then 38 message bytes, 46
         // bytes after the base header.
         m_gpsTimeOfWeek = u4tounsignedlong(data, cursor); cursor += 4;
         m_gpsWeek = u2tounsignedint(data, cursor); cursor += 2;
         m_prn = data[cursor++];
         m_flags = data[cursor++];
         for (int i = 0; i < rawGPSMessageLen; i++)
            m_rawGPSMessage[i] = data[cursor++];
         
         return cursor;
      }

      internal override uint encodeData()
      {
         throw new System.InvalidOperationException(m_LocRM.GetString("strMethodNotImplemented"));
      }

      /// <summary>
      /// Convert a type 87 subtype 5 to a Type 26 record.
      /// </summary>
      /// <returns>Returns a CdatType26 record.</returns>
      public CdatType26 ToDatType26()
      {
         // Flags are not carried over; the target record has no field for them here.
         CdatType26 Cdat26 = new CdatType26();
         
         Cdat26.gpsTimeOfWeek = m_gpsTimeOfWeek;
         Cdat26.gpsWeek = m_gpsWeek;
         Cdat26.prn = m_prn;
         // Copies byte by byte into the target's own array, which must hold at least 38 bytes; the
         // two records share no buffer.
         for (int i = 0; i < rawGPSMessageLen; i++)
            Cdat26.rawGPSMessage[i] = m_rawGPSMessage[i];

         return Cdat26;
      }

      /// <summary>
      /// Returns a text description of this type 87 subtype 5. 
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
      /// A value of 1-32
      /// </summary>
      public byte prn
      {
         get { return m_prn; }
         set { m_prn = value; }
      }
      /// <summary>
      /// RXM-RAW flags2:
      /// bit0: Byte-aligned 0xdd part 1.
      /// bit1: Byte-aligned 0xa1 part 2.
      /// Set to zero.
      /// </summary>
      public byte flags2
      {
         get { return m_flags; }
         set { m_flags = value; }
      }

      /// <summary>
      /// The 152 bit GPS message inverted and byte-aligned.
      /// </summary>
      public byte[] rawGPSMessage
      {
         get { return m_rawGPSMessage; }
         set { m_rawGPSMessage = value; }
      }
      #endregion
   }
}
