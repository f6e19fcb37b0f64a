namespace brimeto.file
{
/// <summary>
/// This class is used for a Data Record that is not recognised
/// </summary>
public class CtcomUnknown : CtcomRecord
		{

			#region Constructors
			/// <summary>
			/// Placeholder for unrecognised records. The record is kept but its payload is not
			/// interpreted.
			/// </summary>
			public CtcomUnknown()
      {
      }
      #endregion

      #region Decoding
      /// <summary>
      /// Returns 0 to report that no payload bytes were consumed.
      /// </summary>
      internal override uint decodeData(){return 0x00;}
			#endregion

      #region Encoding
      /// <summary>
      /// Writes nothing and reports zero bytes.
      /// </summary>
      internal override uint encodeData(){return 0x00;}
      #endregion
    }
}
