/*
 * Converts between the thirteen marker-type strings and CfileConversionInfo.markerTypeT, and
 * offers those strings as the fixed set of choices for a string property edited through a
 * TypeConverter. Both static getMarkerType overloads and GetStandardValues read the one static
 * ArrayList, so an entry's index is its identity: index 0 pairs with GEODETIC and index 12 with
 * HUMAN. Anything not recognised, in either direction, resolves to NON_GEODETIC.
 */
using System;
using System.ComponentModel;
using System.Resources;
using System.Collections;

namespace brimeto.rinex
{
    /// <summary>
    /// Derives from StringConverter, so the edited value stays a string; the overrides below only
    /// restrict which strings are offered.
    /// </summary>
    class CmarkerTypeConverter : StringConverter
    {
        
         // specify static values in an ArrayList
        static ArrayList m_markerTypeList = new ArrayList(new string[] { "GEODETIC", "NON_GEODETIC", "SPACEBORNE", "AIRBORNE", "WATER_CRAFT", "GROUND_CRAFT", "FIXED_BUOY", "FLOATING_BUOY", "FLOATING_ICE", "GLACIER", "BALLISTIC", "ANIMAL", "HUMAN" });

        /// <summary>
        /// Maps a marker-type string to the enum by testing it against the list entries in index
        /// order. The test is ordinal, case-sensitive string equality, so "geodetic" or " GEODETIC"
        /// falls through, and a null argument equals no entry; every such miss returns NON_GEODETIC
        /// rather than failing.
        /// </summary>
        public static CfileConversionInfo.markerTypeT getMarkerType(string markerType)
        {

            // Each branch's index must match the list order in m_markerTypeList; inserting or
            // reordering an entry there silently remaps every later branch.
            if (m_markerTypeList[0].Equals(markerType))
                return CfileConversionInfo.markerTypeT.GEODETIC;
            else if (m_markerTypeList[1].Equals(markerType))
                return CfileConversionInfo.markerTypeT.NON_GEODETIC;
            else if (m_markerTypeList[2].Equals(markerType))
                return CfileConversionInfo.markerTypeT.SPACEBORNE;
            else if (m_markerTypeList[3].Equals(markerType))
                return CfileConversionInfo.markerTypeT.AIRBORNE;
            else if (m_markerTypeList[4].Equals(markerType))
                return CfileConversionInfo.markerTypeT.WATER_CRAFT;
            else if (m_markerTypeList[5].Equals(markerType))
                return CfileConversionInfo.markerTypeT.GROUND_CRAFT;
            else if (m_markerTypeList[6].Equals(markerType))
                return CfileConversionInfo.markerTypeT.FIXED_BUOY;
            else if (m_markerTypeList[7].Equals(markerType))
                return CfileConversionInfo.markerTypeT.FLOATING_BUOY;
            else if (m_markerTypeList[8].Equals(markerType))
                return CfileConversionInfo.markerTypeT.FLOATING_ICE;
            else if (m_markerTypeList[9].Equals(markerType))
                return CfileConversionInfo.markerTypeT.GLACIER;
            else if (m_markerTypeList[10].Equals(markerType))
                return CfileConversionInfo.markerTypeT.BALLISTIC;
            else if (m_markerTypeList[11].Equals(markerType))
                return CfileConversionInfo.markerTypeT.ANIMAL;
            else if (m_markerTypeList[12].Equals(markerType))
                return CfileConversionInfo.markerTypeT.HUMAN;
            else
                return CfileConversionInfo.markerTypeT.NON_GEODETIC;  //Note: NON_GEODETIC is the default value in this project
        }

        /// <summary>
        /// Reverse mapping for writing a value out: returns the list entry at the enum's index, so
        /// getMarkerType(getMarkerType(x)) gives x back for each of the thirteen named values. An
        /// enum value outside those thirteen, such as one cast from an integer, returns the
        /// NON_GEODETIC string, which matches the string overload's fallback.
        /// </summary>
        public static string getMarkerType(CfileConversionInfo.markerTypeT markerType)
        {
            if (markerType == CfileConversionInfo.markerTypeT.GEODETIC)
                return (string)m_markerTypeList[0];
            else if (markerType == CfileConversionInfo.markerTypeT.NON_GEODETIC)
                return (string)m_markerTypeList[1];
            else if (markerType == CfileConversionInfo.markerTypeT.SPACEBORNE)
                return (string)m_markerTypeList[2];
            else if (markerType == CfileConversionInfo.markerTypeT.AIRBORNE)
                return (string)m_markerTypeList[3];
            else if (markerType == CfileConversionInfo.markerTypeT.WATER_CRAFT)
                return (string)m_markerTypeList[4];
            else if (markerType == CfileConversionInfo.markerTypeT.GROUND_CRAFT)
                return (string)m_markerTypeList[5];
            else if (markerType == CfileConversionInfo.markerTypeT.FIXED_BUOY)
                return (string)m_markerTypeList[6];
            else if (markerType == CfileConversionInfo.markerTypeT.FLOATING_BUOY)
                return (string)m_markerTypeList[7];
            else if (markerType == CfileConversionInfo.markerTypeT.FLOATING_ICE)
                return (string)m_markerTypeList[8];
            else if (markerType == CfileConversionInfo.markerTypeT.GLACIER)
                return (string)m_markerTypeList[9];
            else if (markerType == CfileConversionInfo.markerTypeT.BALLISTIC)
                return (string)m_markerTypeList[10];
            else if (markerType == CfileConversionInfo.markerTypeT.ANIMAL)
                return (string)m_markerTypeList[11];
            else if (markerType == CfileConversionInfo.markerTypeT.HUMAN)
                return (string)m_markerTypeList[12];
            else
                return (string)m_markerTypeList[1];
        }

        // indicates whether a collection of standard values is supported
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            // True lets a property grid show the list as a drop-down.
            return true;
        }

        // indicates whether the collection is exclusive
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // True marks the list as the complete set of choices, so the editor is meant to accept
            // none but these thirteen strings.
            return true;
        }

        // gets the standard collection values
        public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // Wraps the same static list that the conversion methods index, so the offered choices
            // and the accepted strings come from one source.
            return new StandardValuesCollection(CmarkerTypeConverter.m_markerTypeList);
        }

    }
}
