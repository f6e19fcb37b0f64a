/*
 * Presents CfileConversionInfo.verTypeT values as RINEX version strings loaded from the project's
 * resource table, for a property editor drop-down. The constructor fills m_verList once per
 * converter; GetStandardValues hands out enum values, ConvertTo turns each one into its display
 * text by index, and ConvertFrom maps the chosen text back by the same index. The seven resource
 * loads, the seven enum entries in GetStandardValues and both branch chains must stay in the same
 * order.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Reflection;
using System.Resources;
using System.Collections;

namespace brimeto.rinex
{
    class CversionConverter : EnumConverter
    {
        public static ResourceManager m_LocRM = null;
        /// <summary>
        /// Display strings at indexes 0 to 6, from ver210 through ver401; filled only by the
        /// constructor.
        /// </summary>
        private ArrayList m_verList = new ArrayList();
        public CversionConverter(Type context)
            : base(context)
        {
            // Resource lookups happen here, once per converter instance, so the list holds the
            // strings for the UI culture current at construction.
            ResourceManager aRM = new ResourceManager("brimeto.convertToRinex.convertToRinexProjectStrings", Assembly.GetExecutingAssembly());
            m_verList.Add(aRM.GetString("strRinexVer210"));
            m_verList.Add(aRM.GetString("strRinexVer211"));
            m_verList.Add(aRM.GetString("strRinexver302"));
            m_verList.Add(aRM.GetString("strRinexver303"));
            m_verList.Add(aRM.GetString("strRinexver304"));
            m_verList.Add(aRM.GetString("strRinexver305"));
            m_verList.Add(aRM.GetString("strRinexver401"));
        }

        /// <summary>
        /// Returns enum values, not strings; the grid shows each one through ConvertTo, so the
        /// order here is the drop-down order.
        /// </summary>
        public override System.ComponentModel.TypeConverter.StandardValuesCollection  GetStandardValues(ITypeDescriptorContext context)
        {
            ArrayList verList = new ArrayList();
            verList.Add(CfileConversionInfo.verTypeT.ver210);
            verList.Add(CfileConversionInfo.verTypeT.ver211);
            verList.Add(CfileConversionInfo.verTypeT.ver302);
            verList.Add(CfileConversionInfo.verTypeT.ver303);
            verList.Add(CfileConversionInfo.verTypeT.ver304);
            verList.Add(CfileConversionInfo.verTypeT.ver305);
            verList.Add(CfileConversionInfo.verTypeT.ver401);

            return new System.ComponentModel.TypeConverter.StandardValuesCollection(verList);
        }
        /// <summary>
        /// Claims string input so the grid passes the selected text to the ConvertFrom override
        /// below.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(String))
                return true;

            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(String))
                return true;

            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Any string matching none of the first six entries, including an empty or misspelt one,
        /// becomes ver401; only non-string input reaches the base EnumConverter parsing.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            string sVer = value as string;
            if (sVer != null)
            {
                // Example: if the text equals m_verList[3], the fourth test hits and ver303 is
                // returned, and ConvertTo on ver303 gives m_verList[3] back.
                if (m_verList[0].Equals(sVer))
                    return CfileConversionInfo.verTypeT.ver210;
                else if (m_verList[1].Equals(sVer))
                    return CfileConversionInfo.verTypeT.ver211;
                else if (m_verList[2].Equals(sVer))
                    return CfileConversionInfo.verTypeT.ver302;
                else if (m_verList[3].Equals(sVer))
                    return CfileConversionInfo.verTypeT.ver303;
                else if (m_verList[4].Equals(sVer))
                    return CfileConversionInfo.verTypeT.ver304;
                else if (m_verList[5].Equals(sVer))
                    return CfileConversionInfo.verTypeT.ver305;
                else 
                    return CfileConversionInfo.verTypeT.ver401;
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // Only a verTypeT value headed for string takes the lookup; anything else, such as
            // another destination type, goes to the base converter.
            if ((destinationType == typeof(String)) && ((value != null) && (value is CfileConversionInfo.verTypeT)))
            {
                CfileConversionInfo.verTypeT ver = (CfileConversionInfo.verTypeT)value;
                // A verTypeT value not named in the first six tests, including an undefined
                // integer cast, shows as the ver401 text.
                if (ver == CfileConversionInfo.verTypeT.ver210)
                    return (string)m_verList[0];
                else if (ver == CfileConversionInfo.verTypeT.ver211)
                    return (string)m_verList[1];
                else if (ver == CfileConversionInfo.verTypeT.ver302)
                    return (string)m_verList[2];
                else if (ver == CfileConversionInfo.verTypeT.ver303)
                    return (string)m_verList[3];
                else if (ver == CfileConversionInfo.verTypeT.ver304)
                    return (string)m_verList[4];
                else if (ver == CfileConversionInfo.verTypeT.ver305)
                    return (string)m_verList[5];
                else 
                    return (string)m_verList[6];
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
