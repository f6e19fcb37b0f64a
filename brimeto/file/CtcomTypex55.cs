namespace brimeto.file
{
using System;
using System.Reflection;
using System.Resources;

/// <summary>
/// This class is used for a Data Record Type 55 (0x37).
/// This is a base class for all Type 55 data records.
/// </summary>
public abstract class CtcomTypex55 : CtcomRecord
{
    #region Constructors
/// <summary>
/// Creates a CtcomType55 object.
/// </summary>
				public CtcomTypex55():base((tcomType)tcomType.RET_SVDATA)
					{
           // m_LocRM is static, so every new x55 record reassigns the one shared ResourceManager.
           // Derived classes read it when they throw.
           m_LocRM = new System.Resources.ResourceManager ("brimeto.convertToRinex.convertToRinexProjectStrings", Assembly.GetExecutingAssembly()); 
        }
    #endregion

    #region Decoding
    /// <summary>
    /// Every x55 payload starts with the subtype byte and then the PRN byte. The return value 2 is
    /// the offset where the derived fields begin.
    /// </summary>
    internal override uint decodeData()
    {
      // The subtype is taken from the payload. This overwrites the value each derived constructor
      // set.
      m_subtype = data[0];
      m_prn     = data[1];
      return 2;
    }
    #endregion

    #region Encoding
		/// <summary>
		/// Writes only the two common bytes and returns their count, 2.
		/// </summary>
		internal override uint encodeData() 
    {
      data[0] = m_subtype;
      data[1] = m_prn;
      return 2;
    }
    #endregion

    #region Properties
    /// <summary>
    /// Gets or sets subtype.
    /// </summary>
    public byte subType
    {
      get {return m_subtype;}
      set {m_subtype = value;}
    }
    /// <summary>
    /// Gets or sets PRN.
    /// </summary>
    public byte prn
    {
      get {return m_prn;}
      set {m_prn = value;}
    }
    #endregion

    #region Data Members
    private byte m_subtype;
    private byte m_prn;

    public static System.Resources.ResourceManager  m_LocRM; 

    #endregion
  }
}
