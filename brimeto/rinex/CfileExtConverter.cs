/*
 * Maps the three file-extension styles to fixed display strings and back, and supplies those
 * strings as the only choices of a property-grid drop-down. The list is static, so every instance
 * and both static lookup methods share it, and its order ties each position to one extTypeT value.
 */
using System.Collections;
using System.ComponentModel;

namespace brimeto.rinex
{
    internal class CfileExtConverter : StringConverter
    {
        /// <summary>
        /// Each entry is a single display string whose commas belong to the text, so "YYO, YYN,
        /// YYM" is one choice, not three.
        /// </summary>
        static ArrayList m_extList = new ArrayList(new string[] { "YYO, YYN, YYM", "OBS, NAV, MET", "Long File Name" });

        public CfileExtConverter() : base() { }
        /// <summary>
        /// The result depends on an exact string match, and any text matching neither of the first
        /// two entries yields long_file_name.
        /// </summary>
        public static CfileConversionInfo.extTypeT getExtType(string ext)
        {
            if ((string)m_extList[0] == ext)
            {   // YYO, ...
                return CfileConversionInfo.extTypeT.yyo_yyn_yym; 
            }
            else if ((string)m_extList[1] == ext)
            {   // OBS,...
                return CfileConversionInfo.extTypeT.obs_nav_met;  
            }
            else
            {
                return CfileConversionInfo.extTypeT.long_file_name;
            }
        }

        public static string getExt(CfileConversionInfo.extTypeT extType)
        {
            if (extType == CfileConversionInfo.extTypeT.yyo_yyn_yym)
            {
               return (string)m_extList[0];
            }
            else if (extType == CfileConversionInfo.extTypeT.obs_nav_met)
            {
                return (string)m_extList[1];
            }
            else  // long_file_name
            {
                return(string)m_extList[2];  
            }
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            // True means show a combobox
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // True means the selection is limited to the standard value list
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // Create an array list of the standard values
            return new StandardValuesCollection(m_extList);
        }
    }
}
