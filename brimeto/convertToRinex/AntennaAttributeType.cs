/*
 * Names antenna attributes with integer codes that run from 0 to 29 with no gaps. Every value is
 * written out explicitly, so moving, inserting or renaming members leaves the existing numbers
 * unchanged.
 */
using brimeto.t01lib;

namespace brimeto.convertToRinex
{
    public enum AntennaAttributeType
    {
        ANT_NAME = 0,
        ANT_DESCRIPTION = 1,
        ANT_MANUFACTURER = 2,
        ANT_CLASS = 3,
        ANT_PART_NUMBER = 4,
        ANT_CHARCODE = 5,
        ANT_DCID = 6,
        // Misc.
        ANT_TYPE = 7,
        // number of Azi records first record - P1
        // second record L1 - L2 .. etc.
        ANT_PHASE_TABLE = 8,
        ANT_RINEX_METHOD = 9,
        ANT_RINEX_NAME = 10,
        ANT_FREQUENCY = 11,

        ANT_DCNAME = 12,
        /// <summary>
        /// The rinex name, phase table and phase model each have a FIRST and NEXT member, and each
        /// NEXT value is one above its FIRST.
        /// </summary>
        ANT_RINEX_NAME_FIRST = 13,
        ANT_RINEX_NAME_NEXT = 14,
        ANT_PHASE_TABLE_FIRST = 15,
        ANT_PHASE_TABLE_NEXT = 16,
        ANT_PHASE_MODEL_FIRST = 17,
        ANT_PHASE_MODEL_NEXT = 18,
        ANT_PHASE_TABLE_PATH = 19,
        ANT_GRAPHICS_FILE = 20,
        ANT_GRAPHICS_FILE_PATH = 21,
        ANT_CUSTOM_INFO = 22,
        ANT_SERIAL_NUMBER = 23,
        ANT_L5_CAPABLE = 24,
        ANT_W_CAPABLE = 25,
        ANT_LOW_VOLTAGE = 26,
        ANT_IGS_ANTENNA = 27,
        ANT_IGS_DOME = 28,
        ANT_ADD_DATE = 29
    }
}
