// Antenna: one entry of the antenna catalog, as CrinexFile.staticsInit/getAntenna/getAntennaID,
// CrinexConverter.convert/arpHeight and CrinexObsFile use it. It gets its data from the catalog
// through AntennaDllProxy.
using System;
using System.Globalization;
using System.Text;
using brimeto.convertToRinex;

namespace Brimeto.Antenna
{
    /// <summary>
    /// This class defines an Antenna, as the antenna catalog describes it.
    /// 
    /// Contains:
    ///         1. Name (the catalog key)
    ///         2. Type number
    ///         3. Character code
    ///         4. RINEX name and RINEX measurement method
    ///         
    /// Factories:
    ///               1. CreateAntennaByName(string antennaName)
    ///               2. CreateUnknownAntenna()
    /// 
    /// USE   :
    ///         Names the antenna in the RINEX header and reduces measured antenna
    ///         heights to the antenna reference point.
    ///         
    /// </summary>
    public class Antenna
    {
        /// <summary>
        /// Capacity of the buffers the catalog writes an attribute into.
        /// </summary>
        private const int attributeCapacity = 256;

        private Antenna(string name, int type, string charCode, string rinexName, bool hasRinexMethod, int rinexMethod)
        {
            Name = name;
            Type = type;
            CharCode = charCode;
            RINEXName = rinexName;
            HasRINEXMethod = hasRinexMethod;
            RINEXMethod = rinexMethod;
        }

        /// <summary>
        /// Looks the antenna up in the catalog by its exact name. An antenna that the catalog
        /// does not know, or whose type is not a number, gives the unknown antenna.
        /// </summary>
        /// <param name="antennaName">name of the antenna in the catalog</param>
        /// <returns>Antenna</returns>
        public static Antenna CreateAntennaByName(string antennaName)
        {
            int type;
            string typeText;
            if (!getAttribute(antennaName, AntennaAttributeType.ANT_TYPE, out typeText) ||
                !int.TryParse(typeText, NumberStyles.Integer, CultureInfo.InvariantCulture, out type))
            {
                return CreateUnknownAntenna();
            }

            string charCode;
            getAttribute(antennaName, AntennaAttributeType.ANT_CHARCODE, out charCode);
            string rinexName;
            getAttribute(antennaName, AntennaAttributeType.ANT_RINEX_NAME, out rinexName);

            Int16 method = -1;
            bool hasMethod = AntennaDllProxy.ant_GetAntennaRinexMethodByName(new StringBuilder(antennaName), ref method) == 0;

            return new Antenna(antennaName, type, charCode, rinexName, hasMethod, hasMethod ? method : -1);
        }

        /// <summary>
        /// The antenna used when a type, code or name is not in the catalog. Its name is the
        /// empty string, its type -1, and it has no RINEX method.
        /// </summary>
        /// <returns>Antenna</returns>
        public static Antenna CreateUnknownAntenna()
        {
            return new Antenna("", -1, "", "", false, -1);
        }

        /// <summary>
        /// Reads one attribute of the named antenna; the text is "" when the catalog has none.
        /// </summary>
        private static bool getAttribute(string antennaName, AntennaAttributeType attribute, out string value)
        {
            StringBuilder buffer = new StringBuilder(attributeCapacity);
            bool found = AntennaDllProxy.ant_GetAntennaAttribute(new StringBuilder(antennaName), (Int32)attribute, buffer);
            value = found ? buffer.ToString() : "";
            return found;
        }

        /// <summary>
        /// Vertical height above the mark of the antenna's reference point (the phase center the
        /// catalog describes), from a height measured with a measurement method of this antenna.
        /// With the antenna's RINEX method and a height of 0 it gives the reference point's offset
        /// above the ARP. If the catalog cannot correct the height (unknown antenna, method not
        /// defined, slant shorter than the radius) the measured height is returned unchanged.
        /// </summary>
        /// <param name="method">measurement method number (0-9)</param>
        /// <param name="measuredHeight">height as measured, in meters</param>
        /// <returns>corrected vertical height, in meters</returns>
        public double GetTrueVerticalHeight(int method, double measuredHeight)
        {
            if (Name.Length == 0)
                return measuredHeight;

            double corrected = measuredHeight;
            if (AntennaDllProxy.ant_CorrectAntHeightByName(measuredHeight, ref corrected, new StringBuilder(Name), (Int16)method) != 0)
                return measuredHeight;
            return corrected;
        }

        /// <summary>
        /// Get the name of the antenna (the catalog key; "" for the unknown antenna)
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Get the antenna type number
        /// </summary>
        public int Type { get; }

        /// <summary>
        /// Get the character code of the antenna ("" if it has none)
        /// </summary>
        public string CharCode { get; }

        /// <summary>
        /// Get the antenna name written to RINEX headers ("" if it has none)
        /// </summary>
        public string RINEXName { get; }

        /// <summary>
        /// Get whether the catalog gives the measurement method that RINEX heights use
        /// </summary>
        public bool HasRINEXMethod { get; }

        /// <summary>
        /// Get the measurement method that RINEX heights use (-1 if it has none)
        /// </summary>
        public int RINEXMethod { get; }
    }
}
