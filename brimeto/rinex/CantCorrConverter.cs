/*
 * Converts between the two antenna-correction choices and their localized display strings, and
 * offers those strings as a fixed drop-down list for a property grid. The constructor loads both
 * strings from resources into m_corrList, and getCorrType and getCorr then translate by position,
 * so index 0 must stay the ARP text and index 1 the APC text.
 */
using System.ComponentModel;
using System.Text;
using System.Collections;
using System.Resources;
using System.Reflection;

namespace brimeto.rinex
{
    internal class CantCorrConverter : StringConverter
    {
        public  CantCorrConverter() : base() {
              ResourceManager rm = new ResourceManager("brimeto.convertToRinex.convertToRinexProjectStrings", Assembly.GetExecutingAssembly());
              m_corrList.Add(rm.GetString("strMeasuredToARP"));
              m_corrList.Add(rm.GetString("strMeasuredToAPC")); }
        private ArrayList m_corrList = new ArrayList();

        public CfileConversionInfo.antCorrTypeT getCorrType(string corr)
        {
            
            // Any string other than the ARP text, including null or an unknown value, maps to
            // measuredToAPC.
            if ((string)m_corrList[0] == corr) {
                return CfileConversionInfo.antCorrTypeT.measuredToARP;
            }
            else {
                return CfileConversionInfo.antCorrTypeT.measuredToAPC;
            }
        }

        public string getCorr(CfileConversionInfo.antCorrTypeT corrType)
        {
            // Every value other than measuredToARP returns the APC text at index 1.
            if (corrType == CfileConversionInfo.antCorrTypeT.measuredToARP) {
                return (string)m_corrList[0];
            }
            else {  
                return (string)m_corrList[1];   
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
            return new StandardValuesCollection(m_corrList);
        }
    }
}
