/*
 * Four record classes that each move one fixed 177-byte binary layout between a BinaryReader or
 * BinaryWriter and typed fields. The classes are identical except for the second number each
 * passes to the CdatRecord base constructor (11, 5, 6 and 13) alongside datType.ephemeris.
 * readFromStream fills the fields in declaration order, and writeToStream emits them in that same
 * order, so reading and then writing a record gives back the same field values in the same layout.
 * bufferedSize reports the byte count both methods move. The public properties let callers inspect
 * or edit any field between those two calls, with no checks.
 */
using System.IO;
namespace brimeto.file
{
	/// <summary>
	/// Holds one record tagged for the base class with datType.ephemeris and 11. The fields, stream
	/// methods and properties match the other three classes in this file member for member. A
	/// layout change made here is not picked up by the other three.
	/// </summary>
	public class CdatType28_11 : CdatRecord
	{
		/// <summary>
		/// The layout opens with three single bytes at offsets 0, 1 and 2. The stream format has no
		/// padding, so every later offset is just the running sum of the sizes before it.
		/// </summary>
		private byte m_subType;
		private byte m_satelliteID;
		private byte m_source;
		/// <summary>
		/// Two-byte unsigned values at offsets 3–4 and 5–6. BinaryReader and BinaryWriter use
		/// little-endian order, so stream bytes 0x34 0x12 at offsets 3–4 give week = 0x1234 = 4660.
		/// </summary>
		private ushort m_week;
		private ushort m_iodc;
		/// <summary>
		/// Read and written like any other byte, so whatever value the input carries here is kept
		/// on a round trip rather than cleared.
		/// </summary>
		private byte m_reserved;
		private byte m_iode;
		/// <summary>
		/// Three four-byte unsigned values at offsets 9, 13 and 17, so the first double starts at
		/// offset 21.
		/// </summary>
		private uint m_tow;
		private uint m_toc;
		private uint m_toe;
		/// <summary>
		/// Nineteen eight-byte doubles follow, covering offsets 21 through 172, in the order both
		/// stream methods repeat.
		/// </summary>
		private double m_tgd1;
		private double m_af2;
		private double m_af1;
		private double m_af0;
		private double m_crs;
		private double m_deltan;
		private double m_msub0;
		private double m_cuc;
		private double m_eccent;
		private double m_cus;
		private double m_sqrta;
		private double m_cic;
		private double m_omegasub0;
		private double m_cis;
		private double m_isub0;
		private double m_crc;
		private double m_omega;
		private double m_omegadot;
		private double m_idot;
		/// <summary>
		/// Signed 32-bit trailer at offsets 173–176, which closes the record at 177 bytes.
		/// </summary>
		private int m_flags;
		/// <summary>
		/// Only the base constructor runs. Every field here starts at zero until readFromStream or
		/// a setter changes it, so writing a fresh instance emits 177 bytes whose payload is all
		/// zeros.
		/// </summary>
		public CdatType28_11()
			: base(datType.ephemeris, 11)
		{
		}
		/// <summary>
		/// Fixed length derived from the field types: 5 bytes + 2 ushorts (4) + 3 uints (12) + 19
		/// doubles (152) + 1 int (4) = 177. It has to be kept in step by hand if a field is added,
		/// removed or retyped.
		/// </summary>
		public override int bufferedSize()
		{
			return 177;
		}
		/// <summary>
		/// Consumes exactly 177 bytes when it succeeds, with no seeking or length check. If the
		/// stream ends early, BinaryReader throws EndOfStreamException, and fields assigned before
		/// the throw keep their new values, leaving the record partly updated.
		/// </summary>
		public override void readFromStream(BinaryReader inStream)
		{
			m_subType = inStream.ReadByte();
			m_satelliteID = inStream.ReadByte();
			m_source = inStream.ReadByte();
			m_week = inStream.ReadUInt16();
			m_iodc = inStream.ReadUInt16();
			// This byte must be consumed even though it is only stored back later; skipping it
			// would shift iode and every following field by one byte.
			m_reserved = inStream.ReadByte();
			m_iode = inStream.ReadByte();
			m_tow = inStream.ReadUInt32();
			m_toc = inStream.ReadUInt32();
			m_toe = inStream.ReadUInt32();
			m_tgd1 = inStream.ReadDouble();
			m_af2 = inStream.ReadDouble();
			m_af1 = inStream.ReadDouble();
			m_af0 = inStream.ReadDouble();
			m_crs = inStream.ReadDouble();
			m_deltan = inStream.ReadDouble();
			m_msub0 = inStream.ReadDouble();
			m_cuc = inStream.ReadDouble();
			m_eccent = inStream.ReadDouble();
			m_cus = inStream.ReadDouble();
			m_sqrta = inStream.ReadDouble();
			m_cic = inStream.ReadDouble();
			m_omegasub0 = inStream.ReadDouble();
			m_cis = inStream.ReadDouble();
			m_isub0 = inStream.ReadDouble();
			m_crc = inStream.ReadDouble();
			m_omega = inStream.ReadDouble();
			m_omegadot = inStream.ReadDouble();
			m_idot = inStream.ReadDouble();
			// The last read. The reader's next read starts just past this record's 177 bytes.
			m_flags = inStream.ReadInt32();
		}
		/// <summary>
		/// Mirrors readFromStream field for field. The Write overload is picked by each field's
		/// static type (byte 1, ushort 2, uint 4, double 8, int 4), giving 177 bytes in total.
		/// Changing a field's type changes both the overload chosen and the byte count.
		/// </summary>
		public override void writeToStream(BinaryWriter outStream)
		{
			outStream.Write(m_subType);
			outStream.Write(m_satelliteID);
			outStream.Write(m_source);
			outStream.Write(m_week);
			outStream.Write(m_iodc);
			// Written back exactly as stored, so a value read from the input reappears in the
			// output.
			outStream.Write(m_reserved);
			outStream.Write(m_iode);
			outStream.Write(m_tow);
			outStream.Write(m_toc);
			outStream.Write(m_toe);
			outStream.Write(m_tgd1);
			outStream.Write(m_af2);
			outStream.Write(m_af1);
			outStream.Write(m_af0);
			outStream.Write(m_crs);
			outStream.Write(m_deltan);
			outStream.Write(m_msub0);
			outStream.Write(m_cuc);
			outStream.Write(m_eccent);
			outStream.Write(m_cus);
			outStream.Write(m_sqrta);
			outStream.Write(m_cic);
			outStream.Write(m_omegasub0);
			outStream.Write(m_cis);
			outStream.Write(m_isub0);
			outStream.Write(m_crc);
			outStream.Write(m_omega);
			outStream.Write(m_omegadot);
			outStream.Write(m_idot);
			outStream.Write(m_flags);
		}
		/// <summary>
		/// The properties below are pass-throughs with no validation. Any value the field type can
		/// hold is accepted and goes to the stream unchanged on the next writeToStream.
		/// </summary>
		public byte subType
		{
			get
			{
				return m_subType;
			}
			set
			{
				m_subType = value;
			}
		}
		public byte satelliteID
		{
			get
			{
				return m_satelliteID;
			}
			set
			{
				m_satelliteID = value;
			}
		}
		public byte source
		{
			get
			{
				return m_source;
			}
			set
			{
				m_source = value;
			}
		}
		/// <summary>
		/// As a ushort, week is limited by its type alone to 0–65535. A setter cannot store
		/// anything outside that range.
		/// </summary>
		public ushort week
		{
			get
			{
				return m_week;
			}
			set
			{
				m_week = value;
			}
		}
		public ushort iodc
		{
			get
			{
				return m_iodc;
			}
			set
			{
				m_iodc = value;
			}
		}
		public byte reserved
		{
			get
			{
				return m_reserved;
			}
			set
			{
				m_reserved = value;
			}
		}
		public byte iode
		{
			get
			{
				return m_iode;
			}
			set
			{
				m_iode = value;
			}
		}
		/// <summary>
		/// A uint, so values above int.MaxValue are legal here and are written as their four
		/// unsigned bytes.
		/// </summary>
		public uint tow
		{
			get
			{
				return m_tow;
			}
			set
			{
				m_tow = value;
			}
		}
		public uint toc
		{
			get
			{
				return m_toc;
			}
			set
			{
				m_toc = value;
			}
		}
		public uint toe
		{
			get
			{
				return m_toe;
			}
			set
			{
				m_toe = value;
			}
		}
		/// <summary>
		/// Doubles are stored and written without range checks, so NaN or infinity set here also
		/// goes to the stream as eight bytes.
		/// </summary>
		public double tgd1
		{
			get
			{
				return m_tgd1;
			}
			set
			{
				m_tgd1 = value;
			}
		}
		public double af2
		{
			get
			{
				return m_af2;
			}
			set
			{
				m_af2 = value;
			}
		}
		public double af1
		{
			get
			{
				return m_af1;
			}
			set
			{
				m_af1 = value;
			}
		}
		public double af0
		{
			get
			{
				return m_af0;
			}
			set
			{
				m_af0 = value;
			}
		}
		public double crs
		{
			get
			{
				return m_crs;
			}
			set
			{
				m_crs = value;
			}
		}
		public double deltan
		{
			get
			{
				return m_deltan;
			}
			set
			{
				m_deltan = value;
			}
		}
		public double msub0
		{
			get
			{
				return m_msub0;
			}
			set
			{
				m_msub0 = value;
			}
		}
		public double cuc
		{
			get
			{
				return m_cuc;
			}
			set
			{
				m_cuc = value;
			}
		}
		public double eccent
		{
			get
			{
				return m_eccent;
			}
			set
			{
				m_eccent = value;
			}
		}
		public double cus
		{
			get
			{
				return m_cus;
			}
			set
			{
				m_cus = value;
			}
		}
		public double sqrta
		{
			get
			{
				return m_sqrta;
			}
			set
			{
				m_sqrta = value;
			}
		}
		public double cic
		{
			get
			{
				return m_cic;
			}
			set
			{
				m_cic = value;
			}
		}
		public double omegasub0
		{
			get
			{
				return m_omegasub0;
			}
			set
			{
				m_omegasub0 = value;
			}
		}
		public double cis
		{
			get
			{
				return m_cis;
			}
			set
			{
				m_cis = value;
			}
		}
		public double isub0
		{
			get
			{
				return m_isub0;
			}
			set
			{
				m_isub0 = value;
			}
		}
		public double crc
		{
			get
			{
				return m_crc;
			}
			set
			{
				m_crc = value;
			}
		}
		public double omega
		{
			get
			{
				return m_omega;
			}
			set
			{
				m_omega = value;
			}
		}
		public double omegadot
		{
			get
			{
				return m_omegadot;
			}
			set
			{
				m_omegadot = value;
			}
		}
		public double idot
		{
			get
			{
				return m_idot;
			}
			set
			{
				m_idot = value;
			}
		}
		/// <summary>
		/// Signed, so a stream value with the top bit set, such as bytes FF FF FF FF, reads as -1.
		/// It writes back as the same four bytes.
		/// </summary>
		public int flags
		{
			get
			{
				return m_flags;
			}
			set
			{
				m_flags = value;
			}
		}
	}

	/// <summary>
	/// Same 177-byte layout and member set as CdatType28_11. The only difference is the number 5
	/// handed to the base constructor.
	/// </summary>
	public class CdatType28_5 : CdatRecord
	{
		private byte m_subType;
		private byte m_satelliteID;
		private byte m_source;
		private ushort m_week;
		private ushort m_iodc;
		private byte m_reserved;
		private byte m_iode;
		private uint m_tow;
		private uint m_toc;
		private uint m_toe;
		private double m_tgd1;
		private double m_af2;
		private double m_af1;
		private double m_af0;
		private double m_crs;
		private double m_deltan;
		private double m_msub0;
		private double m_cuc;
		private double m_eccent;
		private double m_cus;
		private double m_sqrta;
		private double m_cic;
		private double m_omegasub0;
		private double m_cis;
		private double m_isub0;
		private double m_crc;
		private double m_omega;
		private double m_omegadot;
		private double m_idot;
		private int m_flags;
		/// <summary>
		/// Sets nothing but the base values datType.ephemeris and 5. All payload fields remain zero
		/// until loaded or assigned.
		/// </summary>
		public CdatType28_5()
			: base(datType.ephemeris, 5)
		{
		}
		/// <summary>
		/// Same arithmetic as in the other classes: 5 + 4 + 12 + 152 + 4 = 177.
		/// </summary>
		public override int bufferedSize()
		{
			return 177;
		}
		/// <summary>
		/// Reads in declaration order from the reader's current position. For example, the fourth
		/// double read, m_af0, comes from offsets 45–52, because the doubles start at 21 and each
		/// is 8 bytes wide.
		/// </summary>
		public override void readFromStream(BinaryReader inStream)
		{
			m_subType = inStream.ReadByte();
			m_satelliteID = inStream.ReadByte();
			m_source = inStream.ReadByte();
			m_week = inStream.ReadUInt16();
			m_iodc = inStream.ReadUInt16();
			// Keeps the byte count right between iodc and iode. Without it, every value from iode
			// onward would be read one byte early.
			m_reserved = inStream.ReadByte();
			m_iode = inStream.ReadByte();
			m_tow = inStream.ReadUInt32();
			m_toc = inStream.ReadUInt32();
			m_toe = inStream.ReadUInt32();
			m_tgd1 = inStream.ReadDouble();
			m_af2 = inStream.ReadDouble();
			m_af1 = inStream.ReadDouble();
			m_af0 = inStream.ReadDouble();
			m_crs = inStream.ReadDouble();
			m_deltan = inStream.ReadDouble();
			m_msub0 = inStream.ReadDouble();
			m_cuc = inStream.ReadDouble();
			m_eccent = inStream.ReadDouble();
			m_cus = inStream.ReadDouble();
			m_sqrta = inStream.ReadDouble();
			m_cic = inStream.ReadDouble();
			m_omegasub0 = inStream.ReadDouble();
			m_cis = inStream.ReadDouble();
			m_isub0 = inStream.ReadDouble();
			m_crc = inStream.ReadDouble();
			m_omega = inStream.ReadDouble();
			m_omegadot = inStream.ReadDouble();
			m_idot = inStream.ReadDouble();
			// The final four bytes. An EndOfStreamException thrown at this point still leaves the
			// 28 earlier fields already overwritten.
			m_flags = inStream.ReadInt32();
		}
		/// <summary>
		/// Emits the fields in the same sequence readFromStream consumed them, so output from this
		/// class can be read back by this class or by any of the other three in this file.
		/// </summary>
		public override void writeToStream(BinaryWriter outStream)
		{
			outStream.Write(m_subType);
			outStream.Write(m_satelliteID);
			outStream.Write(m_source);
			outStream.Write(m_week);
			outStream.Write(m_iodc);
			// Reserved is round-tripped, not zeroed.
			outStream.Write(m_reserved);
			outStream.Write(m_iode);
			outStream.Write(m_tow);
			outStream.Write(m_toc);
			outStream.Write(m_toe);
			outStream.Write(m_tgd1);
			outStream.Write(m_af2);
			outStream.Write(m_af1);
			outStream.Write(m_af0);
			outStream.Write(m_crs);
			outStream.Write(m_deltan);
			outStream.Write(m_msub0);
			outStream.Write(m_cuc);
			outStream.Write(m_eccent);
			outStream.Write(m_cus);
			outStream.Write(m_sqrta);
			outStream.Write(m_cic);
			outStream.Write(m_omegasub0);
			outStream.Write(m_cis);
			outStream.Write(m_isub0);
			outStream.Write(m_crc);
			outStream.Write(m_omega);
			outStream.Write(m_omegadot);
			outStream.Write(m_idot);
			// The int overload writes four bytes, bringing the total to bufferedSize.
			outStream.Write(m_flags);
		}
		/// <summary>
		/// Property accessors here are plain field reads and writes. Nothing is recomputed or
		/// checked, and nothing reaches the stream until writeToStream is called.
		/// </summary>
		public byte subType
		{
			get
			{
				return m_subType;
			}
			set
			{
				m_subType = value;
			}
		}
		public byte satelliteID
		{
			get
			{
				return m_satelliteID;
			}
			set
			{
				m_satelliteID = value;
			}
		}
		public byte source
		{
			get
			{
				return m_source;
			}
			set
			{
				m_source = value;
			}
		}
		/// <summary>
		/// week and iodc share the ushort type, so each always takes exactly two bytes on the wire.
		/// </summary>
		public ushort week
		{
			get
			{
				return m_week;
			}
			set
			{
				m_week = value;
			}
		}
		public ushort iodc
		{
			get
			{
				return m_iodc;
			}
			set
			{
				m_iodc = value;
			}
		}
		public byte reserved
		{
			get
			{
				return m_reserved;
			}
			set
			{
				m_reserved = value;
			}
		}
		public byte iode
		{
			get
			{
				return m_iode;
			}
			set
			{
				m_iode = value;
			}
		}
		/// <summary>
		/// tow, toc and toe are uints written as four little-endian bytes each, at offsets 9, 13
		/// and 17.
		/// </summary>
		public uint tow
		{
			get
			{
				return m_tow;
			}
			set
			{
				m_tow = value;
			}
		}
		public uint toc
		{
			get
			{
				return m_toc;
			}
			set
			{
				m_toc = value;
			}
		}
		public uint toe
		{
			get
			{
				return m_toe;
			}
			set
			{
				m_toe = value;
			}
		}
		public double tgd1
		{
			get
			{
				return m_tgd1;
			}
			set
			{
				m_tgd1 = value;
			}
		}
		public double af2
		{
			get
			{
				return m_af2;
			}
			set
			{
				m_af2 = value;
			}
		}
		public double af1
		{
			get
			{
				return m_af1;
			}
			set
			{
				m_af1 = value;
			}
		}
		public double af0
		{
			get
			{
				return m_af0;
			}
			set
			{
				m_af0 = value;
			}
		}
		public double crs
		{
			get
			{
				return m_crs;
			}
			set
			{
				m_crs = value;
			}
		}
		public double deltan
		{
			get
			{
				return m_deltan;
			}
			set
			{
				m_deltan = value;
			}
		}
		public double msub0
		{
			get
			{
				return m_msub0;
			}
			set
			{
				m_msub0 = value;
			}
		}
		public double cuc
		{
			get
			{
				return m_cuc;
			}
			set
			{
				m_cuc = value;
			}
		}
		public double eccent
		{
			get
			{
				return m_eccent;
			}
			set
			{
				m_eccent = value;
			}
		}
		public double cus
		{
			get
			{
				return m_cus;
			}
			set
			{
				m_cus = value;
			}
		}
		public double sqrta
		{
			get
			{
				return m_sqrta;
			}
			set
			{
				m_sqrta = value;
			}
		}
		public double cic
		{
			get
			{
				return m_cic;
			}
			set
			{
				m_cic = value;
			}
		}
		public double omegasub0
		{
			get
			{
				return m_omegasub0;
			}
			set
			{
				m_omegasub0 = value;
			}
		}
		public double cis
		{
			get
			{
				return m_cis;
			}
			set
			{
				m_cis = value;
			}
		}
		public double isub0
		{
			get
			{
				return m_isub0;
			}
			set
			{
				m_isub0 = value;
			}
		}
		public double crc
		{
			get
			{
				return m_crc;
			}
			set
			{
				m_crc = value;
			}
		}
		public double omega
		{
			get
			{
				return m_omega;
			}
			set
			{
				m_omega = value;
			}
		}
		public double omegadot
		{
			get
			{
				return m_omegadot;
			}
			set
			{
				m_omegadot = value;
			}
		}
		public double idot
		{
			get
			{
				return m_idot;
			}
			set
			{
				m_idot = value;
			}
		}
		/// <summary>
		/// Negative values are allowed and pass through the stream unchanged.
		/// </summary>
		public int flags
		{
			get
			{
				return m_flags;
			}
			set
			{
				m_flags = value;
			}
		}
	}

	/// <summary>
	/// Another copy of the shared layout. The base constructor receives 6 here, and every field,
	/// offset and stream method matches the other classes.
	/// </summary>
	public class CdatType28_6 : CdatRecord
	{
		private byte m_subType;
		private byte m_satelliteID;
		private byte m_source;
		private ushort m_week;
		private ushort m_iodc;
		private byte m_reserved;
		private byte m_iode;
		private uint m_tow;
		private uint m_toc;
		private uint m_toe;
		private double m_tgd1;
		private double m_af2;
		private double m_af1;
		private double m_af0;
		private double m_crs;
		private double m_deltan;
		private double m_msub0;
		private double m_cuc;
		private double m_eccent;
		private double m_cus;
		private double m_sqrta;
		private double m_cic;
		private double m_omegasub0;
		private double m_cis;
		private double m_isub0;
		private double m_crc;
		private double m_omega;
		private double m_omegadot;
		private double m_idot;
		private int m_flags;
		/// <summary>
		/// Hands datType.ephemeris and 6 to CdatRecord. The fields keep their default of zero.
		/// </summary>
		public CdatType28_6()
			: base(datType.ephemeris, 6)
		{
		}
		/// <summary>
		/// Returns the constant 177, which matches the 29 reads in readFromStream: 5 bytes, 2
		/// ushorts, 3 uints, 19 doubles and 1 int.
		/// </summary>
		public override int bufferedSize()
		{
			return 177;
		}
		/// <summary>
		/// Reads 29 values in order. Offsets follow the sums: iode at 8, tow at 9, the first double
		/// at 21, flags at 173.
		/// </summary>
		public override void readFromStream(BinaryReader inStream)
		{
			m_subType = inStream.ReadByte();
			m_satelliteID = inStream.ReadByte();
			m_source = inStream.ReadByte();
			m_week = inStream.ReadUInt16();
			m_iodc = inStream.ReadUInt16();
			// Must stay in this position for iode to land at offset 8.
			m_reserved = inStream.ReadByte();
			m_iode = inStream.ReadByte();
			m_tow = inStream.ReadUInt32();
			m_toc = inStream.ReadUInt32();
			m_toe = inStream.ReadUInt32();
			m_tgd1 = inStream.ReadDouble();
			m_af2 = inStream.ReadDouble();
			m_af1 = inStream.ReadDouble();
			m_af0 = inStream.ReadDouble();
			m_crs = inStream.ReadDouble();
			m_deltan = inStream.ReadDouble();
			m_msub0 = inStream.ReadDouble();
			m_cuc = inStream.ReadDouble();
			m_eccent = inStream.ReadDouble();
			m_cus = inStream.ReadDouble();
			m_sqrta = inStream.ReadDouble();
			m_cic = inStream.ReadDouble();
			m_omegasub0 = inStream.ReadDouble();
			m_cis = inStream.ReadDouble();
			m_isub0 = inStream.ReadDouble();
			m_crc = inStream.ReadDouble();
			m_omega = inStream.ReadDouble();
			m_omegadot = inStream.ReadDouble();
			m_idot = inStream.ReadDouble();
			// Completes the 177-byte record. The reader's next read starts just after these four
			// bytes.
			m_flags = inStream.ReadInt32();
		}
		/// <summary>
		/// The same order as the read, so a read followed by a write gives back the same values in
		/// the same positions.
		/// </summary>
		public override void writeToStream(BinaryWriter outStream)
		{
			outStream.Write(m_subType);
			outStream.Write(m_satelliteID);
			outStream.Write(m_source);
			outStream.Write(m_week);
			outStream.Write(m_iodc);
			// Stored value is written out unchanged.
			outStream.Write(m_reserved);
			outStream.Write(m_iode);
			outStream.Write(m_tow);
			outStream.Write(m_toc);
			outStream.Write(m_toe);
			outStream.Write(m_tgd1);
			outStream.Write(m_af2);
			outStream.Write(m_af1);
			outStream.Write(m_af0);
			outStream.Write(m_crs);
			outStream.Write(m_deltan);
			outStream.Write(m_msub0);
			outStream.Write(m_cuc);
			outStream.Write(m_eccent);
			outStream.Write(m_cus);
			outStream.Write(m_sqrta);
			outStream.Write(m_cic);
			outStream.Write(m_omegasub0);
			outStream.Write(m_cis);
			outStream.Write(m_isub0);
			outStream.Write(m_crc);
			outStream.Write(m_omega);
			outStream.Write(m_omegadot);
			outStream.Write(m_idot);
			outStream.Write(m_flags);
		}
		/// <summary>
		/// Accessors for the fields above. Setting one affects only what the next writeToStream
		/// emits.
		/// </summary>
		public byte subType
		{
			get
			{
				return m_subType;
			}
			set
			{
				m_subType = value;
			}
		}
		public byte satelliteID
		{
			get
			{
				return m_satelliteID;
			}
			set
			{
				m_satelliteID = value;
			}
		}
		public byte source
		{
			get
			{
				return m_source;
			}
			set
			{
				m_source = value;
			}
		}
		public ushort week
		{
			get
			{
				return m_week;
			}
			set
			{
				m_week = value;
			}
		}
		public ushort iodc
		{
			get
			{
				return m_iodc;
			}
			set
			{
				m_iodc = value;
			}
		}
		public byte reserved
		{
			get
			{
				return m_reserved;
			}
			set
			{
				m_reserved = value;
			}
		}
		public byte iode
		{
			get
			{
				return m_iode;
			}
			set
			{
				m_iode = value;
			}
		}
		/// <summary>
		/// Unsigned 32-bit field; the full 0–4294967295 range is accepted.
		/// </summary>
		public uint tow
		{
			get
			{
				return m_tow;
			}
			set
			{
				m_tow = value;
			}
		}
		public uint toc
		{
			get
			{
				return m_toc;
			}
			set
			{
				m_toc = value;
			}
		}
		public uint toe
		{
			get
			{
				return m_toe;
			}
			set
			{
				m_toe = value;
			}
		}
		public double tgd1
		{
			get
			{
				return m_tgd1;
			}
			set
			{
				m_tgd1 = value;
			}
		}
		public double af2
		{
			get
			{
				return m_af2;
			}
			set
			{
				m_af2 = value;
			}
		}
		public double af1
		{
			get
			{
				return m_af1;
			}
			set
			{
				m_af1 = value;
			}
		}
		public double af0
		{
			get
			{
				return m_af0;
			}
			set
			{
				m_af0 = value;
			}
		}
		public double crs
		{
			get
			{
				return m_crs;
			}
			set
			{
				m_crs = value;
			}
		}
		public double deltan
		{
			get
			{
				return m_deltan;
			}
			set
			{
				m_deltan = value;
			}
		}
		public double msub0
		{
			get
			{
				return m_msub0;
			}
			set
			{
				m_msub0 = value;
			}
		}
		public double cuc
		{
			get
			{
				return m_cuc;
			}
			set
			{
				m_cuc = value;
			}
		}
		public double eccent
		{
			get
			{
				return m_eccent;
			}
			set
			{
				m_eccent = value;
			}
		}
		public double cus
		{
			get
			{
				return m_cus;
			}
			set
			{
				m_cus = value;
			}
		}
		/// <summary>
		/// Any double is accepted, including negative values; no range is enforced here.
		/// </summary>
		public double sqrta
		{
			get
			{
				return m_sqrta;
			}
			set
			{
				m_sqrta = value;
			}
		}
		public double cic
		{
			get
			{
				return m_cic;
			}
			set
			{
				m_cic = value;
			}
		}
		public double omegasub0
		{
			get
			{
				return m_omegasub0;
			}
			set
			{
				m_omegasub0 = value;
			}
		}
		public double cis
		{
			get
			{
				return m_cis;
			}
			set
			{
				m_cis = value;
			}
		}
		public double isub0
		{
			get
			{
				return m_isub0;
			}
			set
			{
				m_isub0 = value;
			}
		}
		public double crc
		{
			get
			{
				return m_crc;
			}
			set
			{
				m_crc = value;
			}
		}
		public double omega
		{
			get
			{
				return m_omega;
			}
			set
			{
				m_omega = value;
			}
		}
		public double omegadot
		{
			get
			{
				return m_omegadot;
			}
			set
			{
				m_omegadot = value;
			}
		}
		public double idot
		{
			get
			{
				return m_idot;
			}
			set
			{
				m_idot = value;
			}
		}
		/// <summary>
		/// Signed 32-bit; a value with its top bit set shows up negative but is written back bit
		/// for bit.
		/// </summary>
		public int flags
		{
			get
			{
				return m_flags;
			}
			set
			{
				m_flags = value;
			}
		}
	}

	/// <summary>
	/// Fourth copy of the shared layout, tagged with 13 for the base class. Member names, types and
	/// order match the other three classes exactly.
	/// </summary>
	public class CdatType28_13 : CdatRecord
	{
		private byte m_subType;
		private byte m_satelliteID;
		private byte m_source;
		private ushort m_week;
		private ushort m_iodc;
		private byte m_reserved;
		private byte m_iode;
		private uint m_tow;
		private uint m_toc;
		private uint m_toe;
		private double m_tgd1;
		private double m_af2;
		private double m_af1;
		private double m_af0;
		private double m_crs;
		private double m_deltan;
		private double m_msub0;
		private double m_cuc;
		private double m_eccent;
		private double m_cus;
		private double m_sqrta;
		private double m_cic;
		private double m_omegasub0;
		private double m_cis;
		private double m_isub0;
		private double m_crc;
		private double m_omega;
		private double m_omegadot;
		private double m_idot;
		private int m_flags;
		/// <summary>
		/// Passes datType.ephemeris and 13 to the base. The payload stays zero until readFromStream
		/// or a setter runs.
		/// </summary>
		public CdatType28_13()
			: base(datType.ephemeris, 13)
		{
		}
		/// <summary>
		/// 177 bytes, the same total as the other classes, because the field list is identical.
		/// </summary>
		public override int bufferedSize()
		{
			return 177;
		}
		/// <summary>
		/// Reads each field once, top to bottom. For example, m_sqrta is the eleventh double and
		/// comes from offsets 101–108 (21 + 10 × 8).
		/// </summary>
		public override void readFromStream(BinaryReader inStream)
		{
			m_subType = inStream.ReadByte();
			m_satelliteID = inStream.ReadByte();
			m_source = inStream.ReadByte();
			m_week = inStream.ReadUInt16();
			m_iodc = inStream.ReadUInt16();
			// Holds the one-byte gap that puts iode at offset 8.
			m_reserved = inStream.ReadByte();
			m_iode = inStream.ReadByte();
			m_tow = inStream.ReadUInt32();
			m_toc = inStream.ReadUInt32();
			m_toe = inStream.ReadUInt32();
			m_tgd1 = inStream.ReadDouble();
			m_af2 = inStream.ReadDouble();
			m_af1 = inStream.ReadDouble();
			m_af0 = inStream.ReadDouble();
			m_crs = inStream.ReadDouble();
			m_deltan = inStream.ReadDouble();
			m_msub0 = inStream.ReadDouble();
			m_cuc = inStream.ReadDouble();
			m_eccent = inStream.ReadDouble();
			m_cus = inStream.ReadDouble();
			m_sqrta = inStream.ReadDouble();
			m_cic = inStream.ReadDouble();
			m_omegasub0 = inStream.ReadDouble();
			m_cis = inStream.ReadDouble();
			m_isub0 = inStream.ReadDouble();
			m_crc = inStream.ReadDouble();
			m_omega = inStream.ReadDouble();
			m_omegadot = inStream.ReadDouble();
			m_idot = inStream.ReadDouble();
			// The last value read. If it fails on a short stream, the earlier fields already hold
			// the new data.
			m_flags = inStream.ReadInt32();
		}
		/// <summary>
		/// Writes every field in read order. The overload picked per field type gives 177 bytes in
		/// total.
		/// </summary>
		public override void writeToStream(BinaryWriter outStream)
		{
			outStream.Write(m_subType);
			outStream.Write(m_satelliteID);
			outStream.Write(m_source);
			outStream.Write(m_week);
			outStream.Write(m_iodc);
			// Keeps the reserved value intact in the output.
			outStream.Write(m_reserved);
			outStream.Write(m_iode);
			outStream.Write(m_tow);
			outStream.Write(m_toc);
			outStream.Write(m_toe);
			outStream.Write(m_tgd1);
			outStream.Write(m_af2);
			outStream.Write(m_af1);
			outStream.Write(m_af0);
			outStream.Write(m_crs);
			outStream.Write(m_deltan);
			outStream.Write(m_msub0);
			outStream.Write(m_cuc);
			outStream.Write(m_eccent);
			outStream.Write(m_cus);
			outStream.Write(m_sqrta);
			outStream.Write(m_cic);
			outStream.Write(m_omegasub0);
			outStream.Write(m_cis);
			outStream.Write(m_isub0);
			outStream.Write(m_crc);
			outStream.Write(m_omega);
			outStream.Write(m_omegadot);
			outStream.Write(m_idot);
			outStream.Write(m_flags);
		}
		/// <summary>
		/// Pass-through accessors with no side effects. Values reach the stream only through
		/// writeToStream.
		/// </summary>
		public byte subType
		{
			get
			{
				return m_subType;
			}
			set
			{
				m_subType = value;
			}
		}
		public byte satelliteID
		{
			get
			{
				return m_satelliteID;
			}
			set
			{
				m_satelliteID = value;
			}
		}
		public byte source
		{
			get
			{
				return m_source;
			}
			set
			{
				m_source = value;
			}
		}
		public ushort week
		{
			get
			{
				return m_week;
			}
			set
			{
				m_week = value;
			}
		}
		public ushort iodc
		{
			get
			{
				return m_iodc;
			}
			set
			{
				m_iodc = value;
			}
		}
		public byte reserved
		{
			get
			{
				return m_reserved;
			}
			set
			{
				m_reserved = value;
			}
		}
		public byte iode
		{
			get
			{
				return m_iode;
			}
			set
			{
				m_iode = value;
			}
		}
		/// <summary>
		/// tow, toc and toe are each written as four bytes, at offsets 9, 13 and 17.
		/// </summary>
		public uint tow
		{
			get
			{
				return m_tow;
			}
			set
			{
				m_tow = value;
			}
		}
		public uint toc
		{
			get
			{
				return m_toc;
			}
			set
			{
				m_toc = value;
			}
		}
		public uint toe
		{
			get
			{
				return m_toe;
			}
			set
			{
				m_toe = value;
			}
		}
		public double tgd1
		{
			get
			{
				return m_tgd1;
			}
			set
			{
				m_tgd1 = value;
			}
		}
		public double af2
		{
			get
			{
				return m_af2;
			}
			set
			{
				m_af2 = value;
			}
		}
		public double af1
		{
			get
			{
				return m_af1;
			}
			set
			{
				m_af1 = value;
			}
		}
		public double af0
		{
			get
			{
				return m_af0;
			}
			set
			{
				m_af0 = value;
			}
		}
		public double crs
		{
			get
			{
				return m_crs;
			}
			set
			{
				m_crs = value;
			}
		}
		public double deltan
		{
			get
			{
				return m_deltan;
			}
			set
			{
				m_deltan = value;
			}
		}
		public double msub0
		{
			get
			{
				return m_msub0;
			}
			set
			{
				m_msub0 = value;
			}
		}
		public double cuc
		{
			get
			{
				return m_cuc;
			}
			set
			{
				m_cuc = value;
			}
		}
		public double eccent
		{
			get
			{
				return m_eccent;
			}
			set
			{
				m_eccent = value;
			}
		}
		public double cus
		{
			get
			{
				return m_cus;
			}
			set
			{
				m_cus = value;
			}
		}
		public double sqrta
		{
			get
			{
				return m_sqrta;
			}
			set
			{
				m_sqrta = value;
			}
		}
		public double cic
		{
			get
			{
				return m_cic;
			}
			set
			{
				m_cic = value;
			}
		}
		public double omegasub0
		{
			get
			{
				return m_omegasub0;
			}
			set
			{
				m_omegasub0 = value;
			}
		}
		public double cis
		{
			get
			{
				return m_cis;
			}
			set
			{
				m_cis = value;
			}
		}
		public double isub0
		{
			get
			{
				return m_isub0;
			}
			set
			{
				m_isub0 = value;
			}
		}
		public double crc
		{
			get
			{
				return m_crc;
			}
			set
			{
				m_crc = value;
			}
		}
		public double omega
		{
			get
			{
				return m_omega;
			}
			set
			{
				m_omega = value;
			}
		}
		public double omegadot
		{
			get
			{
				return m_omegadot;
			}
			set
			{
				m_omegadot = value;
			}
		}
		public double idot
		{
			get
			{
				return m_idot;
			}
			set
			{
				m_idot = value;
			}
		}
		/// <summary>
		/// Signed trailer field; negative values round-trip unchanged through the int overloads of
		/// the reader and writer.
		/// </summary>
		public int flags
		{
			get
			{
				return m_flags;
			}
			set
			{
				m_flags = value;
			}
		}
	}
}
