/*
 * Shows boolean properties as localized true and false words and converts those words back to
 * bool. The constructor reads both words from resources, and ConvertFrom and ConvertTo then
 * compare against or return those stored strings.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using System.Reflection;

namespace brimeto.rinex
{
    internal class rinexBooleanConverter : BooleanConverter
    {
        private readonly string trueString;
        private readonly string falseString;
        public static ResourceManager m_LocRM;

        public rinexBooleanConverter()
            : base()
        {
            m_LocRM = new ResourceManager("brimeto.convertToRinex.convertToRinexProjectStrings", Assembly.GetExecutingAssembly());
            trueString = m_LocRM.GetString("strTrue");
            falseString = m_LocRM.GetString("strFalse");
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
           return new StandardValuesCollection( new string[] { trueString, falseString } );
        }

        public override object ConvertFrom( System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture, object value)
        {
           string test = value as string;
           if (test != null)
           {
              // The match is exact and case-sensitive, and any other string, such as "True", falls
              // through to BooleanConverter parsing.
              if (test == trueString) { return (true); }
              if (test == falseString) { return (false); }
           }

          return  base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
           // Only a bool bound for a string is localized, and other values or target types go to
           // the base converter.
           if (destinationType == typeof(string) && value != null && value is bool)
           {
              return ((bool)value) ? trueString : falseString;
           }

           return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
