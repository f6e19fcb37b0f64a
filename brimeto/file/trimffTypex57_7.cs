using System;

namespace brimeto.file
{
    /// <summary>
    /// Decodes the position record (type 58 subtype 7) and converts it into the older type 11 and
    /// type 29 layouts. Every decodeData reads fixed offsets with no bounds checks, so a truncated
    /// packet throws IndexOutOfRangeException from the data array.
    /// </summary>
    public class CtcomTypex57_7 : CtcomTypex57
    {

        private byte m_blockLength = 0;
        private UInt16 m_gpsWeek = 0;
        private UInt32 m_tmeasRCVR = 0;
        private byte m_receiverMotion = 0;
        private byte m_nSVsTracked = 0;
        private byte m_nSVsUsed = 0;
        private byte m_raimInfo = 0;
        private byte m_systemsFlags = 0;
        private byte m_solutionMode = 0;
        private byte m_augmentationType = 0;
        private byte m_processingType = 0;
        private byte m_posBlockLength = 0;
        private double m_latitude = 0;
        private double m_longitude = 0;
        private double m_altitude = 0;
        private double m_velNorth = 0;
        private double m_velEast = 0;
        private double m_velUp = 0;
        private double m_clockOffset = 0;
        private double m_clockDrift = 0;
        private double m_hdop = 0;
        private double m_vdop = 0;
        private double m_tdop = 0;
        private double m_posSigmaNorth = 0;
        private double m_posSigmaEast = 0;
        private double m_posSigmaUp = 0;
        private double m_posRMS = 0;
        private double m_unitVariance = 0;
        private byte m_rtkBlockLength = 0;
        private byte m_rtkMode = 0;
        private double m_ageOfData = 0;
        private byte m_rtkFlags = 0;
        private UInt16 m_stationID = 0;
        private double m_vectorNorth = 0;
        private double m_vectorEast = 0;
        private double m_vectorUp = 0;
        private UInt32 m_nStaticEpochs = 0;
        private byte m_gloBlockLength = 0;
        private double m_gpsTau = 0;
        private double m_gpsTauDrift = 0;
        private byte m_glonassFlags = 0;
        private double m_glonassTDOP = 0;
        private byte m_sysBlockLength = 0;
        private byte m_referenceSystem = 0;
        private byte m_numSystems = 0;
        private byte m_offsetHeader = 0;
        private byte m_offsetInfo = 0;
        private byte m_offsetBytes = 0;
        private byte[] m_satelliteSystem = new byte[0];
        private double[] m_systemClockOffset = new double[0];
        private byte m_svBlockLength = 0;
        private byte[] m_svID = new byte[0];
        private byte[] m_svType = new byte[0];
        private byte[] m_svFlags = new byte[0];

        /// <summary>
        /// CtcomTypex57 record constructor with default type 58, subtype 7
        /// </summary>
        public CtcomTypex57_7() : base()
        {
            subType = 7;
        }

        /// <summary>
        /// CtcomTypex57 record decoding function (parse a byte packet)
        /// </summary>
        /// <returns>Returns the length in bytes of the decoded information</returns>
        internal override UInt32 decodeData()
        {
            // The base decoder consumes the common header and returns the offset where this
            // subtype's payload begins, so every offset below is relative to that value.
            UInt32 curPosition = base.decodeData();

            // Position Epoch Data Block
            m_blockLength = data[curPosition++];
            if (m_blockLength > 15)
            {
                // The message keys reuse the type 29 names because this block shares that record's
                // layout.
                throw new CbrimetoReadingException(m_LocRM.GetString("strErrorType29PosHeaderBlockTooLong"));
            }
            m_gpsWeek = u2tounsignedint(data, curPosition);
            curPosition += 2;
            m_tmeasRCVR = u4tounsignedlong(data, curPosition);
            curPosition += 4;
            m_receiverMotion = data[curPosition++];
            m_nSVsTracked = data[curPosition++];
            m_nSVsUsed = data[curPosition++];
            m_raimInfo = data[curPosition++];
            m_systemsFlags = data[curPosition++];
            m_solutionMode = data[curPosition++];
            m_augmentationType = data[curPosition++];
            m_processingType = data[curPosition++];

            // Position Data Block
            m_posBlockLength = data[curPosition++];
            if (m_posBlockLength > 53)
            {
                throw new CbrimetoReadingException(m_LocRM.GetString("strErrorType29PosBlockTooLong"));
            }
            // Latitude is scaled by 2^40 and longitude by 2^39. With 48-bit signed integers that
            // gives ranges of about ±128 and ±256, which matches the ±180 and ±360 noted on the
            // properties. For example, a raw value of 2^40 decodes to a latitude of 1.0.
            m_latitude = s6toIEEEfp(data, curPosition) / Math.Pow(2, 40);
            curPosition += 6;
            m_longitude = s6toIEEEfp(data, curPosition) / Math.Pow(2, 39);
            curPosition += 6;
            // Altitude has 2^-12 resolution, roughly 0.24 mm per count. Each velocity has 2^-21,
            // and each DOP value has 1/16.
            m_altitude = s4toIEEEfp(data, curPosition) / Math.Pow(2, 12);
            curPosition += 4;
            m_velNorth = s4toIEEEfp(data, curPosition) / Math.Pow(2, 21);
            curPosition += 4;
            m_velEast = s4toIEEEfp(data, curPosition) / Math.Pow(2, 21);
            curPosition += 4;
            m_velUp = s4toIEEEfp(data, curPosition) / Math.Pow(2, 21);
            curPosition += 4;
            m_clockOffset = s4toIEEEfp(data, curPosition) / Math.Pow(2, 26);
            curPosition += 4;
            m_clockDrift = s4toIEEEfp(data, curPosition) / Math.Pow(2, 17);
            curPosition += 4;
            m_hdop = s2toIEEEfp(data, curPosition) / Math.Pow(2, 4);
            curPosition += 2;
            m_vdop = s2toIEEEfp(data, curPosition) / Math.Pow(2, 4);
            curPosition += 2;
            m_tdop = s2toIEEEfp(data, curPosition) / Math.Pow(2, 4);
            curPosition += 2;
            m_posSigmaNorth = s2toIEEEfp(data, curPosition) / Math.Pow(2, 11);
            curPosition += 2;
            m_posSigmaEast = s2toIEEEfp(data, curPosition) / Math.Pow(2, 11);
            curPosition += 2;
            m_posSigmaUp = s2toIEEEfp(data, curPosition) / Math.Pow(2, 11);
            curPosition += 2;
            // posRMS and unitVariance are unsigned, unlike the signed sigmas before them. Reading
            // them with the signed helper would turn large values negative.
            m_posRMS = u2toIEEEfp(data, curPosition) / Math.Pow(2, 14);
            curPosition += 2;
            m_unitVariance = u2toIEEEfp(data, curPosition) / Math.Pow(2, 13);
            curPosition += 2;

            // RTK Solution Data Block
            if ((m_augmentationType > 2) && (m_augmentationType < 7))
            {
                m_rtkBlockLength = data[curPosition++];
                if (m_rtkBlockLength > 5)
                {
                    throw new CbrimetoReadingException(m_LocRM.GetString("strErrorType29RTKSolutionBlockTooLong"));
                }
                m_rtkMode = data[curPosition++];
                // ageOfData, the vector components, gpsTau and gpsTauDrift are stored with no
                // scale factor applied, unlike the position block fields.
                m_ageOfData = u2toIEEEfp(data, curPosition);
                curPosition += 2;
                m_rtkFlags = data[curPosition++];
                // Each optional field is present only when its flag bit is set, so the flags
                // decide the read offset of everything that follows in the packet.
                if ((m_rtkFlags & 1) != 0)
                {
                    m_stationID = u2tounsignedint(data, curPosition);
                    curPosition += 2;
                }
                if ((m_rtkFlags & 2) != 0)
                {
                    m_vectorNorth = s4toIEEEfp(data, curPosition);
                    curPosition += 4;
                    m_vectorEast = s4toIEEEfp(data, curPosition);
                    curPosition += 4;
                    m_vectorUp = s4toIEEEfp(data, curPosition);
                    curPosition += 4;
                }
                // Bit 2 adds the 4-byte static epoch count.
                if ((m_rtkFlags & 4) != 0)
                {
                    m_nStaticEpochs = u4tounsignedlong(data, curPosition);
                    curPosition += 4;
                }
            }

            // Glonass Solution Data Block
            if ((m_systemsFlags & 2) != 0)
            {
                m_gloBlockLength = data[curPosition++];
                if (m_gloBlockLength > 12)
                {
                    throw new CbrimetoReadingException(m_LocRM.GetString("strErrorType29GlonassBlockTooLong"));
                }
                m_gpsTau = s4toIEEEfp(data, curPosition);
                curPosition += 4;
                m_gpsTauDrift = s4toIEEEfp(data, curPosition);
                curPosition += 4;
                m_glonassFlags = data[curPosition++];
                // When the TDOP flag is set, a 2-byte TDOP with 1/16 resolution follows.
                if ((m_glonassFlags & 1) != 0)
                {
                    m_glonassTDOP = s2toIEEEfp(data, curPosition) / Math.Pow(2, 4);
                    curPosition += 2;
                }
            }

            // System Offset Data Block
            if ((m_systemsFlags & 16) != 0)
            {
                m_offsetHeader = data[curPosition++];
                // The header byte packs the reference system into the low nibble and the system
                // count into bits 4 to 6, so there are at most 7 offsets. For example, 0x32 means
                // reference system 2 with 3 systems.
                m_referenceSystem = (byte)(m_offsetHeader & 15);
                m_numSystems = (byte)((m_offsetHeader >> 4) & 7);
                // Resizing to the count read from the packet makes the arrays hold exactly this
                // record's systems, including zero. When the count is zero, the loop below is
                // skipped.
                Array.Resize(ref m_satelliteSystem, m_numSystems);
                Array.Resize(ref m_systemClockOffset, m_numSystems);
                for (int i = 0; i < m_numSystems; i++)
                {
                    m_offsetInfo = data[curPosition++];
                    m_satelliteSystem[i] = (byte)(m_offsetInfo & 15);
                    // Bits 4 to 6 of each info byte give the offset's width in bytes. That width
                    // selects the signed reader and also sets how far the cursor advances.
                    m_offsetBytes = (byte)((m_offsetInfo >> 4) & 7);
                    switch (m_offsetBytes)
                    {
                        case 1:
                            {
                                m_systemClockOffset[i] = s1toIEEEfp(data, curPosition);
                                break;
                            }
                        case 2:
                            {
                                m_systemClockOffset[i] = s2toIEEEfp(data, curPosition);
                                break;
                            }
                        case 3:
                            {
                                m_systemClockOffset[i] = s3toIEEEfp(data, curPosition);
                                break;
                            }
                        case 4:
                            {
                                m_systemClockOffset[i] = s4toIEEEfp(data, curPosition);
                                break;
                            }
                        case 5:
                            {
                                m_systemClockOffset[i] = s5toIEEEfp(data, curPosition);
                                break;
                            }
                        case 6:
                            {
                                m_systemClockOffset[i] = s6toIEEEfp(data, curPosition);
                                break;
                            }
                        case 7:
                            {
                                m_systemClockOffset[i] = s7toIEEEfp(data, curPosition);
                                break;
                            }
                        // A width of 0 leaves the previous slot value in place and advances by 0
                        // bytes. The value is still divided by 2^28 afterward.
                        default:
                            {
                                // nothing
                                break;
                            }
                    }  // switch (m_offsetBytes)
                    // The 2^-28 scale is applied after reading, whatever the width. For example, a
                    // raw value of 2^28 becomes 1.0.
                    m_systemClockOffset[i] = m_systemClockOffset[i] / Math.Pow(2, 28);
                    curPosition += m_offsetBytes;
                }
            }

            // The SV block is read whether or not the optional blocks are present. Its length byte
            // is only checked against the cap, while the loop count comes from nSVsTracked.
            m_svBlockLength = data[curPosition++];
            if (m_svBlockLength > 85)
            {
                throw new CbrimetoReadingException(m_LocRM.GetString("strErrorType29SVBlockTooLong"));
            }
            // Each tracked SV takes 3 bytes: id, type and flags. The three arrays are resized so
            // they stay index-aligned, with length nSVsTracked.
            Array.Resize(ref m_svID, m_nSVsTracked);
            Array.Resize(ref m_svType, m_nSVsTracked);
            Array.Resize(ref m_svFlags, m_nSVsTracked);
            for (int i = 0; i < m_nSVsTracked; i++)
            {
                m_svID[i] = data[curPosition++];
                m_svType[i] = data[curPosition++];
                m_svFlags[i] = data[curPosition++];
            }

            return curPosition;
        }

        /// <summary>
        /// Encoding unsupported in VB.NET version of this library, throws an error if called
        /// CtcomTypex57 record byte packet encoding function
        /// </summary>
        /// <returns>Returns message that the method is not supported</returns>
        internal override UInt32 encodeData()
        {
            throw new InvalidOperationException(m_LocRM.GetString("strMethodNotImplemented"));
        }

        /// <summary>
        /// Builds an older type 11 record from the decoded fields. Latitude and longitude are
        /// divided by 180, and clock offset and drift are converted to metres and Hz.
        /// </summary>
        public CdatType11 ToDatType11()
        {
            CdatType11 tempCdatType11 = new CdatType11();
      // The value is the square root of the constant, used as the metres-to-units divisor for the
      // velocities below.
      double metersToMeterPerSecond = Math.Sqrt(4.0612548689098516e+13);

      // Dividing degrees by 180 gives the half-cycle units the target layout uses. For example,
      // 45° becomes 0.25.
      tempCdatType11.latitude = m_latitude / 180;
            tempCdatType11.longitude = m_longitude / 180;
            tempCdatType11.altitude = m_altitude;
            // Milliseconds times 1e-3 gives seconds, and multiplying by the speed of light,
            // 299792458 m/s, gives metres. For example, 1 ms becomes 299792.458 m.
            tempCdatType11.clockOffset = (m_clockOffset * (1.0E-03d)) * 299792458;
            // Drift in ppm times 1e-6 times the 1575.42 MHz carrier gives Hz. For example, 1 ppm
            // becomes 1575.42 Hz.
            tempCdatType11.freqOffset = (m_clockDrift*(1.0E-06d))*1.57542E+09;
            // This pdop includes tdop, while ToDatType29 combines only hdop and vdop. The two
            // outputs are not interchangeable.
            tempCdatType11.pdop = Math.Sqrt (Math.Pow (m_hdop, 2) + Math.Pow (m_vdop, 2) + Math.Pow (m_tdop, 2));
            // The cosine uses the half-cycle latitude computed above multiplied by π, which gives
            // radians.
            tempCdatType11.latDot = (m_velNorth / (metersToMeterPerSecond));
            tempCdatType11.lonDot = (m_velEast / (metersToMeterPerSecond * Math.Cos(tempCdatType11.latitude * Math.PI)));
            tempCdatType11.altDot = m_velUp;
            // Convert.ToInt32 throws OverflowException for time tags above Int32.MaxValue. Tags
            // within 0 to 604799999 fit.
            tempCdatType11.posTimeTag = Convert.ToInt32(m_tmeasRCVR);
            tempCdatType11.nSVs = m_nSVsUsed;
            // Maps solutionMode to the old position-type code. Modes 0 to 2 and unknown values
            // collapse to 0, and mode 5 becomes 5 only with augmentation 5 or 6.
            switch (m_solutionMode)
            {
                case 1:
                    {
                        tempCdatType11.posOldNew = 0;
                        break;
                    }
                case 2:
                    {
                        tempCdatType11.posOldNew = 0;
                        break;
                    }
                case 3:
                    {
                        tempCdatType11.posOldNew = 2;
                        break;
                    }
                case 4:
                    {
                        tempCdatType11.posOldNew = 3;
                        break;
                    }
                case 5:
                    {
                        if ((m_augmentationType == 5) || (m_augmentationType == 6))
                        {
                            tempCdatType11.posOldNew = 5;
                        }
                        else
                        {
                            tempCdatType11.posOldNew = 4;
                        }
                        break;
                    }
                default:
                    {
                        tempCdatType11.posOldNew = 0;
                        break;
                    }
            }  // switch (m_solutionMode)
            // The augmentation bits are ORed onto the mode code, so the order matters only where
            // masks overlap. Type 2 sets 80, which includes the 64 bit that types 3 to 6 also set.
            if (m_augmentationType == 1)
            {
                tempCdatType11.posOldNew = (byte)(tempCdatType11.posOldNew | 16);
            }
            if (m_augmentationType == 2)
            {
                tempCdatType11.posOldNew = (byte)(tempCdatType11.posOldNew | 80);
            }
            if (m_augmentationType == 7)
            {
                tempCdatType11.posOldNew = (byte)(tempCdatType11.posOldNew | 48);
            }
            if (m_augmentationType == 3)
            {
                tempCdatType11.posOldNew = (byte)(tempCdatType11.posOldNew | 32);
            }
            if ((m_augmentationType >= 3) && (m_augmentationType <= 6))
            {
                tempCdatType11.posOldNew = (byte)(tempCdatType11.posOldNew | 64);
                if ((m_augmentationType == 4) || (m_augmentationType == 6))
                {
                    tempCdatType11.posOldNew = (byte)(tempCdatType11.posOldNew | 8);
                }
                if (m_receiverMotion == 1)
                {
                    tempCdatType11.posOldNew = (byte)(tempCdatType11.posOldNew | 128);
                }
            }
            // The arrays are reallocated only when the count differs. When nSVs is 0, they become
            // empty and the loop never writes.
            if (tempCdatType11.chanID.Length != tempCdatType11.nSVs)
            {
                tempCdatType11.chanID = new byte[tempCdatType11.nSVs];
                tempCdatType11.prn = new byte[tempCdatType11.nSVs];
            }
            int dstpos = 0;
            // Only SVs with flag bit 1 set are copied, and channel IDs are renumbered densely from
            // 0. The loop stops once nSVs entries are filled, so fewer flagged SVs leave trailing
            // zero entries.
            for (int srcpos = 0; srcpos < m_nSVsTracked; srcpos++)
            {
                if ((m_svFlags[srcpos] & 2) != 0)
                {
                    tempCdatType11.chanID[dstpos] = Convert.ToByte(dstpos);
                    tempCdatType11.prn[dstpos] = (byte)m_svID[srcpos];
                    if (m_svType[srcpos] == 2)
                    {
                        // SV type 2 IDs are offset by 51 in the older PRN numbering.
                        tempCdatType11.prn[dstpos] = (byte)(tempCdatType11.prn[dstpos] + 51);
                    }
                    dstpos++;
                    if (dstpos == tempCdatType11.nSVs)
                    {
                        break;
                    }  
                }
            }
            return tempCdatType11;
        }

        /// <summary>
        /// Conversion function to convert CtcmRxTypex57 (Raw type 58 subtype 7) to CdatType29 (Raw type 57 subtype 7)
        /// </summary>
        /// <returns>Returns a CdatType29 object that has been initialized with the appropriate variables</returns>
        public CdatType29 ToDatType29()
        {
            CdatType29 tempCdatType29 = new CdatType29();

            // The block lengths are fixed to the target layout's sizes rather than copied from the
            // source. The RTK and GLONASS lengths grow below as optional fields are added.
            tempCdatType29.blockLength = 15;
            tempCdatType29.gpsWeek = m_gpsWeek;
            tempCdatType29.tmeasRCVR = m_tmeasRCVR;
            tempCdatType29.receiverMotion = m_receiverMotion;
            tempCdatType29.nSVsTracked = m_nSVsTracked;
            tempCdatType29.nSVsUsed = m_nSVsUsed;
            tempCdatType29.raimInfo = m_raimInfo;
            tempCdatType29.systemsFlags = m_systemsFlags;
            tempCdatType29.solutionMode = m_solutionMode;
            tempCdatType29.augmentationType = m_augmentationType;
            tempCdatType29.processingType = m_processingType;
            tempCdatType29.posBlockLength = 93;
            tempCdatType29.latitude = m_latitude;
            tempCdatType29.longitude = m_longitude;
            tempCdatType29.altitude = m_altitude;
            tempCdatType29.velNorth = m_velNorth;
            tempCdatType29.velEast = m_velEast;
            tempCdatType29.velUp = m_velUp;
            tempCdatType29.clockOffset = (float)m_clockOffset;
            tempCdatType29.clockDrift = (float)m_clockDrift;
            tempCdatType29.hdop = (float)m_hdop;
            tempCdatType29.vdop = (float)m_vdop;
            // In this layout pdop is sqrt(hdop² + vdop²), computed from the float-rounded values.
            // For example, 3 and 4 give 5.
            tempCdatType29.pdop = (float)(Math.Sqrt(tempCdatType29.hdop * tempCdatType29.hdop + tempCdatType29.vdop * tempCdatType29.vdop));
            tempCdatType29.tdop = (float)m_tdop;
            tempCdatType29.posSigmaNorth = (float)m_posSigmaNorth;
            tempCdatType29.posSigmaEast = (float)m_posSigmaEast;
            tempCdatType29.posSigmaUp = (float)m_posSigmaUp;
            tempCdatType29.posRMS = (float)m_posRMS;
            tempCdatType29.unitVariance = (float)m_unitVariance;

            // Add RKT solution, if any:
            // Augmentation types 3, 4, 5, 6 have RTK solution block
            if ((tempCdatType29.augmentationType > 2) && (tempCdatType29.augmentationType < 7))
            {
                tempCdatType29.rtkBlockLength = 7;
                tempCdatType29.rtkMode = m_rtkMode;
                tempCdatType29.ageOfData = (float)m_ageOfData;
                tempCdatType29.rtkFlags = m_rtkFlags;
                // If Byte 1, bit 0 of the RTK flags field is set, add station ID
                if ((tempCdatType29.rtkFlags & 0x01) != 0)
                {
                    // These assignments and increments write to the copied record.
                    tempCdatType29.stationID = m_stationID;
                    tempCdatType29.rtkBlockLength += 2;
                }
                // If Byte 1, bit 1 of the RTK flags field is set, add relative position vector
                if ((tempCdatType29.rtkFlags & 0x02) != 0)
                {
                    tempCdatType29.vectorNorth = (float)m_vectorNorth;
                    tempCdatType29.vectorEast = (float)m_vectorEast;
                    tempCdatType29.vectorUp = (float)m_vectorUp;
                    tempCdatType29.rtkBlockLength += 12;
                }
                // If Byte 1, bit 2 of the RTK flags field is set, add number of static epochs
                if ((tempCdatType29.rtkFlags & 0x04) != 0)
                {
                    tempCdatType29.nStaticEpochs = m_nStaticEpochs;
                    tempCdatType29.rtkBlockLength += 4;
                }
            }
            else
            {
                // If augmentation type is not 3, 4, 5, or 6, no RTK solution Block
                tempCdatType29.rtkBlockLength = 0;
            }

            // Add Glonass solution, if any:
            if ((tempCdatType29.systemsFlags & 0x02) != 0)
            {
                tempCdatType29.gloBlockLength = 10;
                tempCdatType29.gpsTau = (float)m_gpsTau;
                tempCdatType29.gpsTauDrift = (float)m_gpsTauDrift;
                tempCdatType29.glonassFlags = m_glonassFlags;
                if ((tempCdatType29.glonassFlags & 0x01) != 0)
                {
                    tempCdatType29.glonassTDOP = (float)m_glonassTDOP;
                    // The 4 extra bytes account for the optional TDOP field when flag bit 0 is
                    // set.
                    tempCdatType29.gloBlockLength += 4;
                }
                else
                {
                    tempCdatType29.glonassTDOP = 0;
                }
            }
            else
            {
                tempCdatType29.gloBlockLength = 0;
            }

            // Add SV tracking information:
            tempCdatType29.svBlockLength = Convert.ToByte(1 + (3 * nSVsTracked));
            // The arrays are shared by reference, so changing them in either record affects the
            // other.
            tempCdatType29.svID = m_svID;
            tempCdatType29.svType = m_svType;
            tempCdatType29.svFlags = m_svFlags;

            return tempCdatType29;
        }

        public override String ToString()
        {
            return base.ToString();
        }

        /// <summary>
        /// Block length [4 bits]
        ///  Length of CMR+ message block in words(<=15)
        ///  Values: variable
        /// </summary>
        public Byte blockLength
        {
            get
            {
                return (m_blockLength);
            }

            set
            {
                m_blockLength = value;
            }
        }

        /// <summary>
        /// Elapsed weeks since January 6, 1980
        ///  Values: 0-65535 weeks
        /// </summary>
        public UInt16 gpsWeek
        {
            get
            {
                return (m_gpsWeek);
            }

            set
            {
                m_gpsWeek = value;
            }
        }

        /// <summary>
        /// Measurement time tag according to receiver clock (RCVR) [4 bytes]
        ///  Values: 0-604799999 milliseconds
        /// </summary>
        public UInt32 tmeasRCVR
        {
            get
            {
                return (m_tmeasRCVR);
            }

            set
            {
                m_tmeasRCVR = value;
            }
        }

        /// <summary>
        /// Flag indicating vehicle motion [1 bit]
        ///  0: no motion detected – vehicle stationary or moving at constant velocity
        ///  1: vehicle motion detected
        /// </summary>
        public byte receiverMotion
        {
            get
            {
                return (m_receiverMotion);
            }

            set
            {
                m_receiverMotion = value;
            }
        }

        /// <summary>
        /// Number of SVs in ephemeris file used to calculate position solution [7 bits]
        ///  Values: 0-63
        /// </summary>
        public byte nSVsTracked
        {
            get
            {
                return (m_nSVsTracked);
            }

            set
            {
                m_nSVsTracked = value;
            }
        }

        /// <summary>
        /// Number of measurements used to calculate position/heading/pitch (“n5” on receiver’s user interface) [7 bits]
        ///  Values: 0-63
        /// </summary>
        public byte nSVsUsed
        {
            get
            {
                return (m_nSVsUsed);
            }

            set
            {
                m_nSVsUsed = value;
            }
        }

        /// <summary>
        /// Reserved [8 bits]
        ///  Receiver Autonomous Integrity Monitoring (RAIM); allows receiver to detect satellites that may be providing faulty information in the position fix [8 bits]
        /// </summary>
        public byte raimInfo
        {
            get
            {
                return (m_raimInfo);
            }

            set
            {
                m_raimInfo = value;
            }
        }

        /// <summary>
        /// Flags indicating position information type [8 bits]
        /// bit field: bit zero is the LSB
        ///  b0: 8 SVs used in position calculation (9.16, 9.12, 10.x, 11.x based)
        ///  b1: contains GLONASS information
        ///  b2: Reserved
        ///  b3: pseudorange measurement information in message
        ///  b4: offset measurement information in message
        /// </summary>
        public byte systemsFlags
        {
            get
            {
                return (m_systemsFlags);
            }

            set
            {
                m_systemsFlags = value;
            }
        }

        /// <summary>
        /// Value indicating position solution mode (what kind of position was estimated) [8 bits]
        ///  0: Mode not reported
        ///  1: No SVs
        ///  2: Two SV solution
        ///  3: Three SV solution
        ///  4: 3D position
        ///  5: 3D accurate (differential or basestation solution)
        /// </summary>
        public byte solutionMode
        {
            get
            {
                return (m_solutionMode);
            }

            set
            {
                m_solutionMode = value;
            }
        }

        /// <summary>
        /// Value indicating type of augmentation provided by receiver [8 bits]
        ///  0: No augmentation
        ///  1: WAAS
        ///  2: CMR
        ///  3: RTCM
        ///  4: RTK
        ///  5: RTK (OmniSTAR)
        ///  6: STEX
        ///  7: EGNOS
        /// </summary>
        public byte augmentationType
        {
            get
            {
                return (m_augmentationType);
            }

            set
            {
                m_augmentationType = value;
            }
        }

        /// <summary>
        /// Reserved [8 bits]
        /// </summary>
        public byte processingType
        {
            get
            {
                return (m_processingType);
            }

            set
            {
                m_processingType = value;
            }
        }

        /// <summary>
        /// Position block length [4 bits]
        ///  Length of position message block in words (20 + 2 optional)
        ///  If 22, the Position Block includes statistics-per-channel summary.
        ///  Values: 20-22
        /// </summary>
        public byte posBlockLength
        {
            get
            {
                return (m_posBlockLength);
            }

            set
            {
                m_posBlockLength = value;
            }
        }

        /// <summary>
        /// Latitude [48 bits]
        ///  -180 .. 180 degrees
        /// </summary>
        public Double latitude
        {
            get
            {
                return (m_latitude);
            }

            set
            {
                m_latitude = value;
            }
        }

        /// <summary>
        /// Longitude [48 bits]
        ///  -360 .. 360 degrees
        /// </summary>
        public double longitude
        {
            get
            {
                return (m_longitude);
            }

            set
            {
                m_longitude = value;
            }
        }

        /// <summary>
        /// Altitude above ellipsoid [32 bits]
        ///  Meters
        /// </summary>
        public double altitude
        {
            get
            {
                return (m_altitude);
            }

            set
            {
                m_altitude = value;
            }
        }

        /// <summary>
        /// Horizontal velocity north component [32 bits]
        /// Meters per second
        /// </summary>
        public double velNorth
        {
            get
            {
                return (m_velNorth);
            }

            set
            {
                m_velNorth = value;
            }
        }

        /// <summary>
        /// Horizontal velocity east component [32 bits]
        /// Meters per second
        /// </summary>
        public double velEast
        {
            get
            {
                return (m_velEast);
            }

            set
            {
                m_velEast = value;
            }
        }

        /// <summary>
        /// Vertical velocity [32 bits]
        /// Meters per second
        /// </summary>
        public double velUp
        {
            get
            {
                return (m_velUp);
            }

            set
            {
                m_velUp = value;
            }
        }

        /// <summary>
        /// Receiver clock offset [32 bits]
        /// Milliseconds
        /// </summary>
        public Double clockOffset
        {
            get
            {
                return (m_clockOffset);
            }

            set
            {
                m_clockOffset = value;
            }
        }

        /// <summary>
        /// Receiver clock drift [32 bits]
        /// Parts per million L1
        /// </summary>
        public double clockDrift
        {
            get
            {
                return (m_clockDrift);
            }

            set
            {
                m_clockDrift = value;
            }
        }

        /// <summary>
        /// Horizontal 2DRMS accuracy [16 bits]
        /// Meters
        /// </summary>
        public double hdop
        {
            get
            {
                return (m_hdop);
            }

            set
            {
                m_hdop = value;
            }
        }

        /// <summary>
        /// Vertical 2DRMS accuracy [16 bits]
        /// Meters
        /// </summary>
        public double vdop
        {
            get
            {
                return (m_vdop);
            }

            set
            {
                m_vdop = value;
            }
        }

        /// <summary>
        /// Time 2DRMS accuracy [16 bits]
        /// Meters
        /// </summary>
        public double tdop
        {
            get
            {
                return (m_tdop);
            }

            set
            {
                m_tdop = value;
            }
        }

        /// <summary>
        /// North position sigma (1 sigma) [16 bits]
        /// Meters
        /// </summary>
        public double posSigmaNorth
        {
            get
            {
                return (m_posSigmaNorth);
            }

            set
            {
                m_posSigmaNorth = value;
            }
        }

        /// <summary>
        /// East position sigma (1 sigma) [16 bits]
        /// Meters
        /// </summary>
        public double posSigmaEast
        {
            get
            {
                return (m_posSigmaEast);
            }

            set
            {
                m_posSigmaEast = value;
            }
        }

        /// <summary>
        /// Vertical position sigma (1 sigma) [16 bits]
        /// Meters
        /// </summary>
        public double posSigmaUp
        {
            get
            {
                return (m_posSigmaUp);
            }

            set
            {
                m_posSigmaUp = value;
            }
        }

        /// <summary>
        /// Position RMS error [16 bits]
        /// Meters
        /// </summary>
        public double posRMS
        {
            get
            {
                return (m_posRMS);
            }

            set
            {
                m_posRMS = value;
            }
        }

        /// <summary>
        /// Unit variance of the solution or static baseline length [16 bits]
        /// Meters
        /// </summary>
        public double unitVariance
        {
            get
            {
                return (m_unitVariance);
            }

            set
            {
                m_unitVariance = value;
            }
        }

        /// <summary>
        /// RTK block length [4 bits]
        ///  Length of RTK solution block in words (<=5). Valid if augmentation type is 3, 4, 5, or 6
        ///  0: No RTK Block
        ///  2: RTK Block w/o optional data
        ///  3: RTK Block w/ station ID
        ///  5: RTK Block w/ relative position
        ///  6: RTK Block w/ station ID and relative position
        /// </summary>
        public byte rtkBlockLength
        {
            get
            {
                return (m_rtkBlockLength);
            }

            set
            {
                m_rtkBlockLength = value;
            }
        }

        /// <summary>
        /// RTK mode [8 bits]
        ///  Float or Fixed; Valid if augmentation type is 3, 4, 5, or 6
        ///  1: Float
        ///  2: Fixed
        /// </summary>
        public byte rtkMode
        {
            get
            {
                return (m_rtkMode);
            }

            set
            {
                m_rtkMode = value;
            }
        }

        /// <summary>
        /// Age of corrections [16 bits]
        ///  Seconds. Valid if augmentation type is 3, 4, 5, or 6
        /// </summary>
        public double ageOfData
        {
            get
            {
                return (m_ageOfData);
            }

            set
            {
                m_ageOfData = value;
            }
        }

        /// <summary>
        /// RTK/DGPS flags [8 bits]
        /// bit field: bit zero is the LSB
        ///  b0: Station ID included in message
        ///  b1: Relative Position included (relative to reference station)
        ///  b2: Static Epochs included
        ///  Valid if augmentation type is 3, 4, 5, or 6
        /// </summary>
        public byte rtkFlags
        {
            get
            {
                return (m_rtkFlags);
            }

            set
            {
                m_rtkFlags = value;
            }
        }

        public UInt16 stationID
        {
            get
            {
                return (m_stationID);
            }

            set
            {
                m_stationID = value;
            }
        }

        public double vectorNorth
        {
            get
            {
                return (m_vectorNorth);
            }

            set
            {
                m_vectorNorth = value;
            }
        }

        public double vectorEast
        {
            get
            {
                return (m_vectorEast);
            }

            set
            {
                m_vectorEast = value;
            }
        }

        public double vectorUp
        {
            get
            {
                return (m_vectorUp);
            }

            set
            {
                m_vectorUp = value;
            }
        }

        public UInt32 nStaticEpochs
        {
            get
            {
                return (m_nStaticEpochs);
            }

            set
            {
                m_nStaticEpochs = value;
            }
        }

        public byte gloBlockLength
        {
            get
            {
                return (m_gloBlockLength);
            }

            set
            {
                m_gloBlockLength = value;
            }
        }

        public double gpsTau
        {
            get
            {
                return (m_gpsTau);
            }

            set
            {
                m_gpsTau = value;
            }
        }

        public double gpsTauDrift
        {
            get
            {
                return (m_gpsTauDrift);
            }

            set
            {
                m_gpsTauDrift = value;
            }
        }

        public byte glonassFlags
        {
            get
            {
                return (m_glonassFlags);
            }

            set
            {
                m_glonassFlags = value;
            }
        }

        public double glonassTDOP
        {
            get
            {
                return (m_glonassTDOP);
            }

            set
            {
                m_glonassTDOP = value;
            }
        }

        public byte svBlockLength
        {
            get
            {
                return (m_svBlockLength);
            }

            set
            {
                m_svBlockLength = value;
            }
        }

        public byte[] svID
        {
            get
            {
                return (m_svID);
            }

            set
            {
                m_svID = value;
            }
        }

        public byte[] svType
        {
            get
            {
                return (m_svType);
            }

            set
            {
                m_svType = value;
            }
        }

        public byte[] svFlags
        {
            get
            {
                return (m_svFlags);
            }

            set
            {
                m_svFlags = value;
            }
        }
    }

    /// <summary>
    /// Data container class for CMRplus type 58 subtype 8 raw data
    /// </summary>
    public class CtcomTypex57_8 : CtcomTypex57
    {
        /// <summary>
        /// Raw GLONASS navigation data: a time tag, an SV id, a line number and a fixed 11-byte
        /// data line.
        /// </summary>
        private UInt32 m_gpsTimeOfWeek = 0;
        private UInt16 m_gpsWeek = 0;
        private byte m_glnSVid = 0;
        private byte m_lineNumber = 0;
        private const int glnDataLineLen = 11;
        private byte[] m_glnDataLine = new byte[glnDataLineLen];

        /// <summary>
        /// CtcomTypex57 record constructor with default type 58, subtype 8
        /// </summary>
        public CtcomTypex57_8() : base()
        {
            subType = 8;
        }

        /// <summary>
        /// CtcomTypex57 record decoding function (parse a byte packet)
        /// </summary>
        /// <returns>Returns the length in bytes of the decoded information</returns>
        internal override UInt32 decodeData()
        {
            UInt32 curPosition = base.decodeData();

            // Glonass raw data block
            m_gpsTimeOfWeek = u4tounsignedlong(data, curPosition);
            curPosition += 4;
            m_gpsWeek = u2tounsignedint(data, curPosition);
            curPosition += 2;
            m_glnSVid = data[curPosition++];
            m_lineNumber = data[curPosition++];
            // Always reads exactly 11 bytes into the existing buffer, so a previous decode's
            // content is fully overwritten.
            for (int i = 0; i < glnDataLineLen; i++)
            {
                m_glnDataLine[i] = data[curPosition++];
            }

            return curPosition;
        }

        /// <summary>
        /// Encoding unsupported in VB.NET version of this library, throws an error if called
        /// CtcomTypex57 record byte packet encoding function
        /// </summary>
        /// <returns>Returns message that the method is not supported</returns>
        internal override UInt32 encodeData()
        {
            throw new InvalidOperationException(m_LocRM.GetString("strMethodNotImplemented"));
        }

        public UInt32 gpsTimeOfWeek
        {
            get
            {
                return (m_gpsTimeOfWeek);
            }

            set
            {
                m_gpsTimeOfWeek = value;
            }
        }

        public UInt16 gpsWeek
        {
            get
            {
                return (m_gpsWeek);
            }

            set
            {
                m_gpsWeek = value;
            }
        }

        public byte glnSVid
        {
            get
            {
                return (m_glnSVid);
            }

            set
            {
                m_glnSVid = value;
            }
        }

        public byte lineNumber
        {
            get
            {
                return (m_lineNumber);
            }

            set
            {
                m_lineNumber = value;
            }
        }

        public byte[] glnDataLine
        {
            get
            {
                return (m_glnDataLine);
            }

            set
            {
                m_glnDataLine = value;
            }
        }
    }

    // galileo fnav/inav data
    public class CtcomTypex57_9 : CtcomTypex57
    {
        private UInt32 m_gpsTimeOfWeek = 0;
        private UInt16 m_gpsWeek = 0;
        private byte m_galSVid = 0;
        private byte m_galSVflags = 0;
        private const int galDataLen = 31;
        private byte[] m_galData = new byte[galDataLen];

        /// <summary>
        /// CtcomTypex57 record constructor with default type 58, subtype 9
        /// </summary>
        public CtcomTypex57_9() : base()
        {
            subType = 9;
        }

        /// <summary>
        /// CtcomTypex57 record decoding function (parse a byte packet)
        /// </summary>
        /// <returns>Returns the length in bytes of the decoded information</returns>
        internal override UInt32 decodeData()
        {
            // Raw Galileo navigation data. The payload length depends on the SV id and the data
            // type in the low flag nibble.
            int len = galDataLen;
            int dataType = 0;
            UInt32 curPosition = base.decodeData();

            // Galileo raw data block
            m_gpsTimeOfWeek = u4tounsignedlong(data, curPosition);
            curPosition += 4;
            m_gpsWeek = u2tounsignedint(data, curPosition);
            curPosition += 2;
            m_galSVid = data[curPosition++];
            m_galSVflags = data[curPosition++];
            dataType = (m_galSVflags & 0xf);  // FNAV/INAV data type 0=invalid, 1=inav even, 2=inav odd, 3=fnav 
            // For SV ids below 51, types 1 and 3 read 31 bytes and the others read 30. For other
            // ids, the others read 15. The 31-byte buffer fits every case, and any bytes past len
            // keep their earlier values.
            if (m_galSVid < 51)
            {
                if ((dataType == 1) || (dataType == 3)) { len = 31; } else { len = 60 / 2; }
            }
            else
            {
                if ((dataType == 1) || (dataType == 3)) { len = 31; } else { len = 15; }
            }
            for (int i = 0; i < len; i++)
            {
                m_galData[i] = data[curPosition++];
            }

            return curPosition;
        }

        /// <summary>
        /// Encoding unsupported in VB.NET version of this library, throws an error if called
        /// CtcomTypex57 record byte packet encoding function
        /// </summary>
        /// <returns>Returns message that the method is not supported</returns>
        internal override UInt32 encodeData()
        {
            throw new InvalidOperationException(m_LocRM.GetString("strMethodNotImplemented"));
        }

        public UInt32 gpsTimeOfWeek
        {
            get
            {
                return (m_gpsTimeOfWeek);
            }

            set
            {
                m_gpsTimeOfWeek = value;
            }
        }

        public UInt16 gpsWeek
        {
            get
            {
                return (m_gpsWeek);
            }

            set
            {
                m_gpsWeek = value;
            }
        }

        public byte galSVid
        {
            get
            {
                return (m_galSVid);
            }

            set
            {
                m_galSVid = value;
            }
        }

        public byte galSVflags
        {
            get
            {
                return (m_galSVflags);
            }

            set
            {
                m_galSVflags = value;
            }
        }

        public byte[] galData
        {
            get
            {
                return (m_galData);
            }

            set
            {
                m_galData = value;
            }
        }
    }


    // BeiDou data
    public class CtcomTypex57_10 : CtcomTypex57
    {
        /// <summary>
        /// Raw BeiDou navigation data with a fixed 38-byte payload after the time tag, id and
        /// flags.
        /// </summary>
        private UInt32 m_gpsTimeOfWeek = 0;
        private UInt16 m_gpsWeek = 0;
        private byte m_bdsSVid = 0;
        private byte m_bdsSVflags = 0;
        private const int bdsDataLen = 38;
        private byte[] m_bdsData = new byte[bdsDataLen];

        /// <summary>
        /// CtcomTypex57 record constructor with default type 58, subtype 10
        /// </summary>
        public CtcomTypex57_10() : base()
        {
            subType = 10;
        }

        /// <summary>
        /// CtcomTypex57 record decoding function (parse a byte packet)
        /// </summary>
        /// <returns>Returns the length in bytes of the decoded information</returns>
        internal override UInt32 decodeData()
        {
            UInt32 curPosition = base.decodeData();

            // BeiDou raw data block
            m_gpsTimeOfWeek = u4tounsignedlong(data, curPosition);
            curPosition += 4;
            m_gpsWeek = u2tounsignedint(data, curPosition);
            curPosition += 2;
            m_bdsSVid = data[curPosition++];
            m_bdsSVflags = data[curPosition++];
            for (int i=0; i < bdsDataLen; i++)
            {
                m_bdsData[i] = data[curPosition++];
            }

            return curPosition;
        }

        /// <summary>
        /// Encoding unsupported in VB.NET version of this library, throws an error if called
        /// CtcomTypex57 record byte packet encoding function
        /// </summary>
        /// <returns>Returns message that the method is not supported</returns>
        internal override UInt32 encodeData()
        {
            throw new InvalidOperationException(m_LocRM.GetString("strMethodNotImplemented"));
        }

        public UInt32 gpsTimeOfWeek
        {
            get
            {
                return (m_gpsTimeOfWeek);
            }

            set
            {
                m_gpsTimeOfWeek = value;
            }
        }

        public UInt16 gpsWeek
        {
            get
            {
                return (m_gpsWeek);
            }

            set
            {
                m_gpsWeek = value;
            }
        }

        public byte bdsSVid
        {
            get
            {
                return (m_bdsSVid);
            }

            set
            {
                m_bdsSVid = value;
            }
        }

        public byte bdsSVflags
        {
            get
            {
                return (m_bdsSVflags);
            }

            set
            {
                m_bdsSVflags = value;
            }
        }

        public byte[] bdsData
        {
            get
            {
                return (m_bdsData);
            }

            set
            {
                m_bdsData = value;
            }
        }
    }

    // qzss data
    public class CtcomTypex57_11: CtcomTypex57
    {
        /// <summary>
        /// Raw QZSS navigation data, with the same layout as the BeiDou record.
        /// </summary>
        private UInt32 m_gpsTimeOfWeek = 0;
        private UInt16 m_gpsWeek = 0;
        private byte m_qzssSVid = 0;
        private byte m_qzssSVflags = 0;
        private const int qzssDataLen = 38;
        private byte[] m_qzssData = new byte[qzssDataLen];

        /// <summary>
        /// CtcomTypex57 record constructor with default type 58, subtype 11
        /// </summary>
        public CtcomTypex57_11() : base()
        {
            subType = 11;
        }

        /// <summary>
        /// CtcomTypex57 record decoding function (parse a byte packet)
        /// </summary>
        /// <returns>Returns the length in bytes of the decoded information</returns>
        internal override UInt32 decodeData()
        {
            UInt32 curPosition = base.decodeData();

            // QZSS raw data block
            m_gpsTimeOfWeek = u4tounsignedlong(data, curPosition);
            curPosition += 4;
            m_gpsWeek = u2tounsignedint(data, curPosition);
            curPosition += 2;
            m_qzssSVid = data[curPosition++];
            m_qzssSVflags = data[curPosition++];
            for (int i = 0; i < qzssDataLen; i++)
            {
                m_qzssData[i] = data[curPosition++];
            }

            return curPosition;
        }

        /// <summary>
        /// Encoding unsupported in VB.NET version of this library, throws an error if called
        /// CtcomTypex57 record byte packet encoding function
        /// </summary>
        /// <returns>Returns message that the method is not supported</returns>
        internal override UInt32 encodeData()
        {
            throw new InvalidOperationException(m_LocRM.GetString("strMethodNotImplemented"));
        }

        public UInt32 gpsTimeOfWeek
        {
            get
            {
                return (m_gpsTimeOfWeek);
            }

            set
            {
                m_gpsTimeOfWeek = value;
            }
        }

        public UInt16 gpsWeek
        {
            get
            {
                return (m_gpsWeek);
            }

            set
            {
                m_gpsWeek = value;
            }
        }

        public byte qzssSVid
        {
            get
            {
                return (m_qzssSVid);
            }

            set
            {
                m_qzssSVid = value;
            }
        }

        public byte qzssSVflags
        {
            get
            {
                return (m_qzssSVflags);
            }

            set
            {
                m_qzssSVflags = value;
            }
        }

        public byte[] qzssData
        {
            get
            {
                return (m_qzssData);
            }

            set
            {
                m_qzssData = value;
            }
        }
    }


    /// <summary>
    /// Data container class for CMRplus type 58 subtype 12 (receiver information) records
    /// </summary>
    public class CtcomTypex57_12 : CtcomTypex57
    {
        /// <summary>
        /// Receiver information record: three 16-bit values read in order, 6 bytes in all after the
        /// header.
        /// </summary>
        private UInt16 m_rxType = 0;                // Model of the receiver
        private UInt16 m_rxFWversion = 0;           // Firmware version
        private UInt16 m_rxFWreference = 0;           // Firmware reference

        /// <summary>
        /// CtcomTypex57 record constructor with default type 58, subtype 12
        /// </summary>
        public CtcomTypex57_12() : base()
        {
            subType = 12;
        }

        /// <summary>
        /// CtcomTypex57 record decoding function (parse a byte packet)
        /// </summary>
        /// <returns>Returns the length in bytes of the decoded information</returns>
        internal override UInt32 decodeData()
        {
            UInt32 curPosition = base.decodeData();

            // Receiver information record
            m_rxType = u2tounsignedint(data, curPosition);
            curPosition += 2;
            m_rxFWversion = u2tounsignedint(data, curPosition);
            curPosition += 2;
            m_rxFWreference = u2tounsignedint(data, curPosition);
            curPosition += 2;
            
            return curPosition;
        }

        /// <summary>
        /// Encoding unsupported in VB.NET version of this library, throws an error if called
        /// CtcomTypex57 record byte packet encoding function
        /// </summary>
        /// <returns>Returns message that the method is not supported</returns>
        internal override UInt32 encodeData()
        {
            throw new InvalidOperationException(m_LocRM.GetString("strMethodNotImplemented"));
        }
        public UInt16 rxType
        {
            get
            {
                return (m_rxType);
            }

            set
            {
                m_rxType = value;
            }
        }

        public UInt16 rxFWversion
        {
            get
            {
                return (m_rxFWversion);
            }

            set
            {
                m_rxFWversion = value;
            }
        }

        public UInt16 rxFWreference
        {
            get
            {
                return (m_rxFWreference);
            }

            set
            {
                m_rxFWreference = value;
            }
        }
    }
}
