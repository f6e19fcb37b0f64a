/*
 * Reads and writes a variable-layout binary record made of a fixed header block, a fixed position
 * block, optional RTK, GLONASS-clock and systems-clock blocks, and a trailing per-satellite block.
 * Which optional blocks appear depends on values read earlier in the same record: augmentationType
 * selects the RTK block, bits 0x02 and 0x10 of systemsFlags select the GLONASS and systems blocks,
 * and flag bytes inside those blocks select optional fields. writeToStream follows the same order
 * and conditions as readFromStream, but recomputes every block length from the content before
 * writing it, so the length fields are outputs of writing, not inputs. bufferedSize sums the
 * stored lengths, so it reflects whichever read or write happened last.
 */
using System;
using System.IO;

namespace brimeto.file
{
    /// <summary>
    /// Implementation of C-NAV RINEX type 29 record.
    /// </summary>
    public class CdatType29 : CdatRecord
    {
        /// <summary>
        /// Header block length, counting its own byte: 1 (this byte) + 2 (week) + 4 (time) + 8
        /// single-byte fields = 15, the value writeToStream always stores; readFromStream takes
        /// whatever the stream holds.
        /// </summary>
        private Byte m_blockLength;
        private UInt16 m_gpsWeek;
        private UInt32 m_tmeasRCVR;
        private byte m_receiverMotion;
        private byte m_nSVsTracked;
        private byte m_nSVsUsed;
        private byte m_raimInfo;
        private byte m_systemsFlags;
        private byte m_solutionMode;
        private byte m_augmentationType;
        private byte m_processingType;

        /// <summary>
        /// Position block length, counting its own byte: 1 + six doubles (48) + eleven singles (44)
        /// = 93, the value writeToStream always stores.
        /// </summary>
        private byte m_posBlockLength;
        private Double m_latitude;
        private Double m_longitude;
        private Double m_altitude;
        private Double m_velNorth;
        private Double m_velEast;
        private Double m_velUp;
        private Single m_clockOffset;
        private Single m_clockDrift;
        private Single m_pdop;
        private Single m_hdop;
        private Single m_vdop;
        private Single m_tdop;
        private Single m_posSigmaNorth;
        private Single m_posSigmaEast;
        private Single m_posSigmaUp;
        private Single m_posRMS;
        private Single m_unitVariance;

        /// <summary>
        /// RTK block length; set to 0 when a read finds no RTK block, so bufferedSize then adds
        /// nothing for it.
        /// </summary>
        private byte m_rtkBlockLength;
        private byte m_rtkMode;
        private Single m_ageOfData;
        private byte m_rtkFlags; // referenceID, vectors, nStaticEpochs
        private UInt16 m_stationID;
        private Single m_vectorNorth;
        private Single m_vectorEast;
        private Single m_vectorUp;
        private UInt32 m_nStaticEpochs;

        /// <summary>
        /// GLONASS block length; set to 0 when a read finds no GLONASS block.
        /// </summary>
        private byte m_gloBlockLength;
        private Single m_gpsTau;
        private Single m_gpsTauDrift;
        private byte m_glonassFlags; // tdop
        private Single m_glonassTDOP;

        /// <summary>
        /// Systems block length; set to 0 when a read finds no systems block.
        /// </summary>
        private byte m_sysBlockLength;
        private byte m_referenceSystem;
        private byte m_numSystems;
        /// <summary>
        /// The two per-system arrays are walked with the same count, numSystems, on read and write;
        /// they start empty and are sized by readFromStream.
        /// </summary>
        private byte[] m_satelliteSystem = new byte[ 0 ];
        private Double[] m_systemClockOffset = new Double[ 0 ];

        private byte m_svBlockLength;
        /// <summary>
        /// Per-satellite arrays, reallocated on every read to nSVsTracked entries and stored in the
        /// stream interleaved as ID, type, flags per satellite.
        /// </summary>
        private byte[] m_svID = new byte[ 0 ];
        private byte[] m_svType = new byte[ 0 ];
        private byte[] m_svFlags = new byte[ 0 ];

        public CdatType29 () : base( datType._29 )
        {}

        /// <summary>Size of buffered record. Can be used for constructing buffer.</summary>
        public override int bufferedSize()
        {
            // Each stored length already includes its own length byte, so the sum is the full byte
            // count. Example: header 15 + position 93 + no RTK, GLONASS or systems block (0 each)
            // + 10 satellites (1 + 3*10 = 31) gives 139. On a fresh object every length is 0, so
            // the result is 0 until a read or write.
            return m_blockLength + m_posBlockLength + m_rtkBlockLength
                + m_gloBlockLength + m_sysBlockLength + m_svBlockLength;
        }

        /// <summary>Read data from the passed binary stream. Should line up at 
        /// the start of the record.</summary>
        public override void readFromStream( BinaryReader inStream )
        {
            // Header block: fixed layout, read in the same order writeToStream emits it.
            m_blockLength = inStream.ReadByte();
            m_gpsWeek = inStream.ReadUInt16();
            m_tmeasRCVR = inStream.ReadUInt32();
            m_receiverMotion = inStream.ReadByte();
            m_nSVsTracked = inStream.ReadByte();
            m_nSVsUsed = inStream.ReadByte();
            m_raimInfo = inStream.ReadByte();
            m_systemsFlags = inStream.ReadByte();
            m_solutionMode = inStream.ReadByte();
            m_augmentationType = inStream.ReadByte();
            m_processingType = inStream.ReadByte();
            
            // Position block: fixed layout of six doubles then eleven singles, always present.
            m_posBlockLength = inStream.ReadByte();
            m_latitude = inStream.ReadDouble();
            m_longitude = inStream.ReadDouble();
            m_altitude = inStream.ReadDouble();
            m_velNorth = inStream.ReadDouble();
            m_velEast = inStream.ReadDouble();
            m_velUp = inStream.ReadDouble();
            m_clockOffset = inStream.ReadSingle();
            m_clockDrift = inStream.ReadSingle();
            m_pdop = inStream.ReadSingle();
            m_hdop = inStream.ReadSingle();
            m_vdop = inStream.ReadSingle();
            m_tdop = inStream.ReadSingle();
            m_posSigmaNorth = inStream.ReadSingle();
            m_posSigmaEast = inStream.ReadSingle();
            m_posSigmaUp = inStream.ReadSingle();
            m_posRMS = inStream.ReadSingle();
            m_unitVariance = inStream.ReadSingle();

            // The RTK block exists only for augmentation types 3 to 6 inclusive; for 2 or 7
            // nothing is read and the RTK fields are zeroed below. The test uses the value just
            // read into the header, so the header must be read first.
            if( augmentationType > 2 && augmentationType < 7 )
            {
                m_rtkBlockLength = inStream.ReadByte();
                m_rtkMode = inStream.ReadByte();
                m_ageOfData = inStream.ReadSingle();
                m_rtkFlags = inStream.ReadByte();

                // Each rtkFlags bit adds one optional group, checked in the order 0x01, 0x02,
                // 0x04; writeToStream uses the same order, so the bytes line up only if both keep
                // it.
                if( ( rtkFlags & 0x01 ) != 0 )
                {
                    m_stationID = inStream.ReadUInt16();
                }

                if( ( rtkFlags & 0x02 ) != 0 )
                {
                    m_vectorNorth = inStream.ReadSingle();
                    m_vectorEast = inStream.ReadSingle();
                    m_vectorUp = inStream.ReadSingle();
                }

                if( ( rtkFlags & 0x04 ) != 0 )
                {
                    m_nStaticEpochs = inStream.ReadUInt32();
                }
            }
            else
            {
                // Zeroing keeps a previous record's RTK values, and its block length, from showing
                // through accessors or bufferedSize after reading a record without an RTK block.
                m_rtkBlockLength = 0;
                m_rtkMode = 0;
                m_ageOfData = 0;
                m_rtkFlags = 0;
                m_stationID = 0;
                m_vectorNorth = 0;
                m_vectorEast = 0;
                m_vectorUp = 0;
                m_nStaticEpochs = 0;
            }

            // Bit 0x02 of systemsFlags marks a GLONASS block after the RTK block; it is tested
            // only after the RTK block so the stream position is right.
            if( ( systemsFlags & 0x02 ) != 0 )
            {
                m_gloBlockLength = inStream.ReadByte();
                m_gpsTau = inStream.ReadSingle();
                m_gpsTauDrift = inStream.ReadSingle();
                m_glonassFlags = inStream.ReadByte();

                // The TDOP single is present only when bit 0x01 of glonassFlags is set.
                if( ( glonassFlags & 0x01 ) != 0 )
                {
                    m_glonassTDOP = inStream.ReadSingle();
                }
            }
            else
            {
                // Same reset as the RTK case, for a record without a GLONASS block.
                m_gloBlockLength = 0;
                m_gpsTau = 0;
                m_gpsTauDrift = 0;
                m_glonassFlags = 0;
                m_glonassTDOP = 0;
            }

            // Bit 0x10 of systemsFlags marks a systems block holding numSystems system bytes
            // followed by numSystems doubles, not interleaved.
            if( ( systemsFlags & 0x10 ) != 0 )
            {
                m_sysBlockLength = inStream.ReadByte();
                m_referenceSystem = inStream.ReadByte();
                m_numSystems = inStream.ReadByte();

                // Resizing to numSystems and then overwriting every entry leaves an array of
                // exactly numSystems read values; a count of 0 gives an empty array and reads
                // nothing.
                Array.Resize<byte>( ref m_satelliteSystem, m_numSystems );
                for( int i = 0; i < m_numSystems; i++ )
                {
                    m_satelliteSystem[ i ] = inStream.ReadByte();
                }
                // The offsets follow all the system bytes, so this loop must run after the
                // previous one finishes.
                Array.Resize<double>( ref m_systemClockOffset, m_numSystems );
                for( int i = 0; i < m_numSystems; i++ )
                {
                    m_systemClockOffset[ i ] = inStream.ReadDouble();
                }
            }
            else
            {
                // With numSystems at 0 the writer's per-system loops do nothing, whatever the
                // arrays hold.
                m_sysBlockLength = 0;
                m_referenceSystem = 0;
                m_numSystems = 0;
            }

            // The satellite block is always present. Its length byte is stored but not used to
            // parse; the number of entries comes from nSVsTracked in the header.
            m_svBlockLength = inStream.ReadByte();
            m_svID = new Byte[ m_nSVsTracked ];
            m_svType = new Byte[ m_nSVsTracked ];
            m_svFlags = new Byte[ m_nSVsTracked ];
            // Each satellite takes three consecutive bytes: ID, type, flags.
            for( int i = 0; i < m_nSVsTracked; i++ )
            {
                m_svID[ i ] = inStream.ReadByte();
                m_svType[ i ] = inStream.ReadByte();
                m_svFlags[ i ] = inStream.ReadByte();
            }
        }

        /// <summary>Write this record to a binary stream.</summary>
        public override void writeToStream( BinaryWriter outStream )
        {
            // Header length is overwritten with the fixed 15 before writing, so a value set
            // through the blockLength property is not kept.
            m_blockLength = 15;
            outStream.Write( m_blockLength );
            outStream.Write( m_gpsWeek );
            outStream.Write( m_tmeasRCVR );
            outStream.Write( m_receiverMotion );
            outStream.Write( m_nSVsTracked );
            outStream.Write( m_nSVsUsed );
            outStream.Write( m_raimInfo );
            outStream.Write( m_systemsFlags );
            outStream.Write( m_solutionMode );
            outStream.Write( m_augmentationType );
            outStream.Write( m_processingType );

            // Likewise fixed at 93 for the position block.
            m_posBlockLength = 93;
            outStream.Write( m_posBlockLength );
            outStream.Write( m_latitude );
            outStream.Write( m_longitude );
            outStream.Write( m_altitude );
            outStream.Write( m_velNorth );
            outStream.Write( m_velEast );
            outStream.Write( m_velUp );
            outStream.Write( m_clockOffset );
            outStream.Write( m_clockDrift );
            outStream.Write( m_pdop );
            outStream.Write( m_hdop );
            outStream.Write( m_vdop );
            outStream.Write( m_tdop );
            outStream.Write( m_posSigmaNorth );
            outStream.Write( m_posSigmaEast );
            outStream.Write( m_posSigmaUp );
            outStream.Write( m_posRMS );
            outStream.Write( m_unitVariance );

            // Same 3-to-6 range as readFromStream, so a record written here reads back with the
            // same block set.
            if( m_augmentationType > 2 && m_augmentationType < 7 )
            {
                // Base RTK length is 7 (length byte, mode byte, 4-byte age, flags byte), plus 2
                // for the station ID, 12 for the three vector singles and 4 for the epoch count.
                // Example: rtkFlags 0x05 gives 7 + 2 + 4 = 13; all three bits give 25.
                m_rtkBlockLength = 7;
                if( ( m_rtkFlags & 0x01 ) != 0 ) m_rtkBlockLength += 2;
                if( ( m_rtkFlags & 0x02 ) != 0 ) m_rtkBlockLength += 12;
                if( ( m_rtkFlags & 0x04 ) != 0 ) m_rtkBlockLength += 4;

                outStream.Write( m_rtkBlockLength );
                outStream.Write( m_rtkMode );
                outStream.Write( m_ageOfData );
                outStream.Write( m_rtkFlags );

                // Optional groups go out in bit order 0x01, 0x02, 0x04, matching the read side.
                if( ( m_rtkFlags & 0x01 ) != 0 )
                {
                    outStream.Write( m_stationID );
                }
                if( ( m_rtkFlags & 0x02 ) != 0 )
                {
                    outStream.Write( m_vectorNorth );
                    outStream.Write( m_vectorEast );
                    outStream.Write( m_vectorUp );
                }
                if( ( m_rtkFlags & 0x04 ) != 0 )
                {
                    outStream.Write( m_nStaticEpochs );
                }
            }

            // GLONASS length is 10 (length byte, two singles, flags byte), or 14 when bit 0x01 of
            // glonassFlags adds the TDOP single.
            if( ( m_systemsFlags & 0x02 ) != 0 )
            {
                m_gloBlockLength = 10;
                if( ( m_glonassFlags & 0x01 ) != 0 ) m_gloBlockLength += 4;

                outStream.Write( m_gloBlockLength );
                outStream.Write( m_gpsTau );
                outStream.Write( m_gpsTauDrift );
                outStream.Write( m_glonassFlags );
                if( ( m_glonassFlags & 0x01 ) != 0 )
                {
                    outStream.Write( m_glonassTDOP );
                }
            }

            if( ( systemsFlags & 0x10 ) != 0 )
            {
                // 3 header bytes plus one byte and one 8-byte double per system. Example: 2
                // systems give 3 + 2 + 16 = 21. The byte cast keeps only the low 8 bits, so the
                // sum fits for at most 28 systems (3 + 9*28 = 255).
                m_sysBlockLength = ( byte )( 3 + m_numSystems + m_numSystems * 8 );

                outStream.Write( m_sysBlockLength );
                outStream.Write( m_referenceSystem );
                outStream.Write( m_numSystems );

                // Both arrays must hold at least numSystems entries, or the indexing throws
                // IndexOutOfRangeException; this holds after a read, but numSystems can also be
                // changed through its setter.
                for( int i = 0; i < m_numSystems; i++ )
                {
                    outStream.Write( m_satelliteSystem[ i ] );
                }
                for( int i = 0; i < m_numSystems; i++ )
                {
                    outStream.Write( m_systemClockOffset[ i ] );
                }
            }

            // One length byte plus three bytes per tracked satellite. Example: 12 satellites give
            // 1 + 36 = 37. The byte cast fits for at most 84 satellites (1 + 3*84 = 253).
            m_svBlockLength = ( byte )( 1 + 3 * m_nSVsTracked );
            outStream.Write( m_svBlockLength );
            // svID, svType and svFlags must each hold at least nSVsTracked entries, or this loop
            // throws IndexOutOfRangeException; the count and the arrays have separate setters, so
            // they have to be changed together.
            for( int i = 0; i < m_nSVsTracked; i++ )
            {
                outStream.Write( m_svID[ i ] );
                outStream.Write( m_svType[ i ] );
                outStream.Write( m_svFlags[ i ] );
            }
        }


        /// <summary>Accessor for block length.</summary>
        public Byte blockLength { get { return m_blockLength; } set { m_blockLength = value; } }

        /// <summary>Accessor for week number.</summary>
        public UInt16 gpsWeek { get { return m_gpsWeek; } set { m_gpsWeek = value; } }

        /// <summary>Accessor for receiver measurement clock time for 
        /// solution.</summary>
        public UInt32 tmeasRCVR { get { return m_tmeasRCVR; } set { m_tmeasRCVR = value; } }

        /// <summary>Accessor for receiver motion state.</summary>
        public byte receiverMotion { get { return m_receiverMotion; } set { m_receiverMotion = value; } }

        /// <summary>Accessor for number of satellites tracked.</summary>
        public byte nSVsTracked { get { return m_nSVsTracked; } set { m_nSVsTracked = value; } }

        /// <summary>Accessor for number of satellites used.</summary>
        public byte nSVsUsed { get { return m_nSVsUsed; } set { m_nSVsUsed = value; } }

        /// <summary>Accessor containing FDE mask.</summary>
        public byte raimInfo { get { return m_raimInfo; } set { m_raimInfo = value; } }

        /// <summary>Accessor containing information about satellite systems.</summary>
        public byte systemsFlags { get { return m_systemsFlags; } set { m_systemsFlags = value; } }

        /// <summary>Accessor containing information about Solution mode, 
        /// Solution Validity, and Solution Error</summary>
        public byte solutionMode { get { return m_solutionMode; } set { m_solutionMode = value; } }

        /// <summary>Accessor for augmentation type.</summary>
        public byte augmentationType { get { return m_augmentationType; } set { m_augmentationType = value; } }

        /// <summary>Accessor containing information about processing type used.</summary>
        public byte processingType { get { return m_processingType; } set { m_processingType = value; } }
                

        /// <summary>Accessor for position block length.</summary>
        public byte posBlockLength { get { return m_posBlockLength; } set { m_posBlockLength = value; } }

        /// <summary>Accessor for latitude.</summary>
        public Double latitude { get { return m_latitude; } set { m_latitude = value; } }

        /// <summary>Accessor for longitude.</summary>
        public Double longitude { get { return m_longitude; } set { m_longitude = value; } }

        /// <summary>Accessor for altitude.</summary>
        public Double altitude { get { return m_altitude; } set { m_altitude = value; } }

        /// <summary>Accessor for velocity (North direction).</summary>
        public Double velNorth { get { return m_velNorth; } set { m_velNorth = value; } }

        /// <summary>Accessor for velocity (East direction).</summary>
        public Double velEast { get { return m_velEast; } set { m_velEast = value; } }

        /// <summary>Accessor for velocity (Up direction).</summary>
        public Double velUp { get { return m_velUp; } set { m_velUp = value; } }

        /// <summary>Accessor for clock offset.</summary>
        public Single clockOffset { get { return m_clockOffset; } set { m_clockOffset = value; } }

        /// <summary>Accessor for clock drift.</summary>
        public Single clockDrift { get { return m_clockDrift; } set { m_clockDrift = value; } }

        /// <summary>Accessor for position DOP.</summary>
        public Single pdop { get { return m_pdop; } set { m_pdop = value; } }

        /// <summary>Accessor for horizontal DOP.</summary>
        public Single hdop { get { return m_hdop; } set { m_hdop = value; } }

        /// <summary>Accessor for vertical DOP.</summary>
        public Single vdop { get { return m_vdop; } set { m_vdop = value; } }

        /// <summary>Accessor for time DOP.</summary>
        public Single tdop { get { return m_tdop; } set { m_tdop = value; } }

        /// <summary>Accessor for position sigma (North direction).</summary>
        public Single posSigmaNorth { get { return m_posSigmaNorth; } set { m_posSigmaNorth = value; } }

        /// <summary>Accessor for position sigma (East direction).</summary>
        public Single posSigmaEast { get { return m_posSigmaEast; } set { m_posSigmaEast = value; } }

        /// <summary>Accessor for position sigma (Up direction).</summary>
        public Single posSigmaUp { get { return m_posSigmaUp; } set { m_posSigmaUp = value; } }

        /// <summary>Accessor for position RMS.</summary>
        public Single posRMS { get { return m_posRMS; } set { m_posRMS = value; } }

        /// <summary>Accessor for unit variance.</summary>
        public Single unitVariance { get { return m_unitVariance; } set { m_unitVariance = value; } }
                

        /// <summary>Accessor for RKT block length.</summary>
        public byte rtkBlockLength { get { return m_rtkBlockLength; } set { m_rtkBlockLength = value; } }

        /// <summary>Accessor for RKT block mode.</summary>
        public byte rtkMode { get { return m_rtkMode; } set { m_rtkMode = value; } }

        /// <summary>Accessor for age of data.</summary>
        public Single ageOfData { get { return m_ageOfData; } set { m_ageOfData = value; } }

        /// <summary>Accessor for RTK flags.</summary>
        public byte rtkFlags { get { return m_rtkFlags; } set { m_rtkFlags = value; } }

        /// <summary>Accessor for station ID.</summary>
        public UInt16 stationID { get { return m_stationID; } set { m_stationID = value; } }

        /// <summary>Accessor for vector (NORTH direction).</summary>
        public Single vectorNorth { get { return m_vectorNorth; } set { m_vectorNorth = value; } }

        /// <summary>Accessor for vector (EAST direction).</summary>
        public Single vectorEast { get { return m_vectorEast; } set { m_vectorEast = value; } }

        /// <summary>Accessor for vector (UP direction).</summary>
        public Single vectorUp { get { return m_vectorUp; } set { m_vectorUp = value; } }

        /// <summary>Accessor for number of static epochs.</summary>
        public UInt32 nStaticEpochs { get { return m_nStaticEpochs; } set { m_nStaticEpochs = value; } }


        /// <summary>Accessor for GLONASS clock block length.</summary>
        public byte gloBlockLength { get { return m_gloBlockLength; } set { m_gloBlockLength = value; } }

        /// <summary>Accessor for GNSS offset value.</summary>
        public Single gpsTau { get { return m_gpsTau; } set { m_gpsTau = value; } }

        /// <summary>Accessor for GNSS offset drift value.</summary>
        public Single gpsTauDrift { get { return m_gpsTauDrift; } set { m_gpsTauDrift = value; } }

        /// <summary>Accessor for GLONASS flags.</summary>
        public byte glonassFlags { get { return m_glonassFlags; } set { m_glonassFlags = value; } }

        /// <summary>Accessor for GLONASS TDOP.</summary>
        public Single glonassTDOP { get { return m_glonassTDOP; } set { m_glonassTDOP = value; } }


        /// <summary>Accessor for systems clock block length.</summary>
        public byte sysBlockLength { get { return m_sysBlockLength; } set { m_sysBlockLength = value; } }

        /// <summary>Accessor for system ID of reference system.</summary>
        public byte referenceSystem { get { return m_referenceSystem; } set { m_referenceSystem = value; } }

        /// <summary>Accessor for number of systems in list.</summary>
        public byte numSystems { get { return m_numSystems; } set { m_numSystems = value; } }


        /// <summary>Accessor for SV block length.</summary>
        public byte svBlockLength { get { return m_svBlockLength; } set { m_svBlockLength = value; } }

        /// <summary>Accessor for SV ID.</summary>
        public Byte[] svID { get { return m_svID; } set { m_svID = value; } }

        /// <summary>Accessor for SV type.</summary>
        public Byte[] svType { get { return m_svType; } set { m_svType = value; } }

        /// <summary>Accessor for SV flags.</summary>
        public Byte[] svFlags { get { return m_svFlags; } set { m_svFlags = value; } }

        
    }
}
