namespace brimeto.file
{
   /// <summary>
   /// Represents a COMPACT_SERVICE type 87 (0x57) subtype 2 (EVENT_RECORD) record. 
   /// It represents a raw observation data collected by the Brimeto GNSS receiver.
   /// </summary>
   public class CtcomTypex57_2 : CtcomTypex57
   {
      /// <summary>
      /// The cogo code is a fixed 16-byte field; remarks are capped at 166 bytes when set through
      /// the remarks property.
      /// </summary>
      const int cogoCodeLen = 16;
      const int maxRemarkLen = 166;
      byte m_eventSource;
      byte m_eventPort;
      ushort m_eventNumber;
      double m_gpsTimeOfWeek;
      byte m_remarkLength;
      byte[] m_cogoCode = new byte[cogoCodeLen];
      byte[] m_remarks = { };

      public CtcomTypex57_2()
      {
         subType = 2;
      }

      #region Methods

      internal override uint decodeData()
      {
         uint cursor = base.decodeData();
         m_eventSource = data[cursor++];
         m_eventPort = data[cursor++];
         m_eventNumber = u2tounsignedint(data, cursor); cursor += 2;
         m_gpsTimeOfWeek = fp8toIEEEfp(data, cursor); cursor += 8;
         // Only event source 3 carries the cogo code and remark block; for every other source the
         // record ends after the time of week.
         if (m_eventSource == 3)
         {
            for (int i = 0; i < cogoCodeLen; i++)
               m_cogoCode[i] = data[cursor++];
            // The one-byte length limits decoded remarks to 255 bytes, more than the 166 allowed
            // by the setter.
            m_remarkLength = data[cursor++];
            m_remarks = new byte[m_remarkLength];
            for (int i = 0; i < m_remarks.Length; i++)
               m_remarks[i] = data[cursor++];
         }
         else
         {
            // Array.Initialize does nothing on a byte array, so cogo bytes left by an earlier
            // decode stay in place.
            m_cogoCode.Initialize();
            m_remarkLength = 0;
            m_remarks = new byte[0];
         }
         return cursor;
      }

      internal override uint encodeData()
      {
         throw new System.InvalidOperationException(m_LocRM.GetString("strMethodNotImplemented"));
      }

      /// <summary>
      /// Convert a type 87 subtype 2 to a Type 19 event record.
      /// </summary>
      /// <returns>Returns a CdatType19 record.</returns>
      public CdatRecord ToDatType19()
      {
         // Returns null for any event source not listed below, so callers must check before
         // writing the record.
         CdatRecord dat19 = null;
         switch (m_eventSource)
         {
            case 0:
               dat19 = new CdatType19_0();
               (dat19 as CdatType19_0).markID = m_eventNumber;
               (dat19 as CdatType19_0).gpsTime = m_gpsTimeOfWeek / 1000.0;
               break;
            case 3:
               dat19 = new CdatType19_3();
               (dat19 as CdatType19_3).markID = m_eventNumber;
               (dat19 as CdatType19_3).comment = convert(m_remarks);
               break;
            case 5:
               dat19 = new CdatType19_5();
               (dat19 as CdatType19_5).gpsWeek = m_eventNumber;
               (dat19 as CdatType19_5).gpsTimeOfWeek = m_gpsTimeOfWeek / 1000.0;
               break;
            case 6:
               dat19 = new CdatType19_6();
               (dat19 as CdatType19_6).port = m_eventPort;
               (dat19 as CdatType19_6).markID = m_eventNumber;
               (dat19 as CdatType19_6).gpsTime = m_gpsTimeOfWeek / 1000.0;
               break;
            case 7:
               dat19 = new CdatType19_7();
               (dat19 as CdatType19_7).port = m_eventPort;
               (dat19 as CdatType19_7).markID = m_eventNumber;
               (dat19 as CdatType19_7).gpsTime = m_gpsTimeOfWeek / 1000.0;
               break;
            case 8:
               dat19 = new CdatType19_8();
               (dat19 as CdatType19_8).port = m_eventPort;
               (dat19 as CdatType19_8).markID = m_eventNumber;
               (dat19 as CdatType19_8).comment = convert(m_remarks);
               break;
         }
         return dat19;
      }

      /// <summary>
      /// Returns a text description of this type 87 subtype 2. 
      /// </summary>
      public override string ToString()
      {
         return base.ToString();
      }
      #endregion

      #region Properties

      /// <summary>
      /// Type of event. 
      ///   = 0: user marker (Function key 0)
      ///   = 3: cogo comment
      ///   = 5: Missing epoch/position. Time parameters are in GPS time.
      ///   = 6: Location created at the start of a missing interval. Solution is effective at receive time, but time tag is at antenna (time tag of next good epoch).
      ///   = 7: Position (marker) input - has been saved
      ///   = 8: Position (marker) input - has remark added
      /// </summary>
      public byte eventSource
      {
         get { return m_eventSource; }
         set { m_eventSource = value; }
      }

      /// <summary>
      /// PortA = 0, PortB = 1. Only applicable for position (marker) input.
      /// </summary>
      public byte eventPort
      {
         get { return m_eventPort; }
         set { m_eventPort = value; }
      }

      /// <summary>
      /// A sequential number, or GPS Week number (in the case of event type 5).
      /// </summary>
      public ushort eventNumber
      {
         get { return m_eventNumber; }
         set { m_eventNumber = value;}
      }

      /// <summary>
      /// Receiver time at the displayed label when the soft key was pressed. For event sources 5 and 6, antennaTime. milliseconds.
      /// </summary>
      public double gpsTimeOfWeek
      {
         get { return m_gpsTimeOfWeek; }
         set { m_gpsTimeOfWeek = value; }
      }

      /// <summary>
      /// If event type 3, 16-character field coded in the firmware.
      /// </summary>
      public string cogoCode
      {
         get { return convert(m_cogoCode); }
         set { m_cogoCode = convert(value, cogoCodeLen); }
      }

      /// <summary>
      /// Variable-length remark associated with the event.
      /// </summary>
      public string remarks
      {
         get { return convert(m_remarks); }
         set { m_remarks = convert(value, maxRemarkLen); m_remarkLength = System.Convert.ToByte(m_remarks.Length); }
      }
      #endregion
   }
}
