using System.Collections.Generic;
using brimeto.file;

namespace Brimeto.Tests
{
	/// <summary>
	/// A small DAT input built from the program's own record classes: position (05/0), receiver
	/// (05/2), station (16/3) and antenna (16/27) records, a GPS ephemeris of PRN 5 (21; 28/14 for
	/// RINEX 4), GLONASS ephemerides of R03 and R14 (28/2), then three epochs 5 s apart (27) of
	/// G05, G12 (L1 C/A and L2C) and R03, R14 (L1 C/A) from GPS week 2409, 180000 s (10 March 2026,
	/// 02:00:00). Phases carry the receiver's sign, which the converter flips.
	/// </summary>
	public static class SampleRecords
	{
		public const ushort Week = 2409;
		public const int FirstSecond = 180000;
		/// <summary>The L1 C/A pseudorange of G05 at the first epoch; it grows by 1000 m per epoch.</summary>
		public const double RangeG05 = 21234567.891;

		public static List<CdatRecord> records()
		{
			List<CdatRecord> list = new List<CdatRecord>();
			CdatType05_0 position = new CdatType05_0();
			position.stnID = "SMPL"; position.refLat = 47.3769; position.refLon = 8.5417; position.refHt = 480.25;
			position.antennaHt = 1.5;
			list.Add(position);
			CdatType05_2 receiver = new CdatType05_2();
			receiver.rxType = 3; receiver.rxSerial = "5310K00042"; receiver.navVersion = 512;
			list.Add(receiver);
			CdatType16_3 station = new CdatType16_3();
			station.stationName = "SAMPLE HILL"; station.stationID = "SMPL"; station.cogoCode = "SMPL-0001";
			station.antennaHeight = "1.5000"; station.heightCode = 'V';
			list.Add(station);
			CdatType16_27 antenna = new CdatType16_27();
			antenna.antennaType = "EA"; antenna.antennaSerial = "A1234567";
			list.Add(antenna);

			CdatType21 lnav = new CdatType21();
			lnav.prn = 5; lnav.week = (short)Week; lnav.iodc = 45; lnav.iode = 45;
			lnav.towCollect = FirstSecond - 30; lnav.toc = FirstSecond; lnav.toe = FirstSecond;
			lnav.af0 = -1.2345e-5; lnav.af1 = 1.1e-12; lnav.crs = 23.5; lnav.deltan = 1.5e-9; lnav.msub0 = 0.35;
			lnav.eccent = 0.0123; lnav.sqrta = 5153.6; lnav.isub0 = 0.3; lnav.ephemerisFlags = 2;
			list.Add(lnav);
			CdatType28_14 cnav = new CdatType28_14();
			cnav.subType = 14; cnav.satelliteID = 5; cnav.source = 2; cnav.week = Week;
			cnav.toe = FirstSecond; cnav.top = FirstSecond; cnav.tow_msg10 = FirstSecond - 30; cnav.tow_msg11 = FirstSecond - 24;
			cnav.a0 = 26560000.0; cnav.eccent = 0.0123; cnav.m0 = 1.1; cnav.isub0 = 0.95;
			list.Add(cnav);
			list.Add(glonass(3, 5, 12345678.9, -9876543.2, 19876543.1));
			list.Add(glonass(14, -7, -15432109.8, 7654321.0, 17654321.5));

			for (int epoch = 0; epoch < 3; epoch++)
			{
				CdatType27 record = new CdatType27();
				record.epochHeader.week = Week;
				record.epochHeader.tmeasRCVR = (FirstSecond + 5 * epoch) * 1000.0;
				record.meas = new[] {
					satellite(0, 5, RangeG05 + 1000 * epoch, true),
					satellite(0, 12, 23456789.012 + 1000 * epoch, true),
					satellite(2, 3, 19876543.21 + 1000 * epoch, false),
					satellite(2, 14, 22345678.901 + 1000 * epoch, false) };
				record.epochHeader.nSVs = (byte)record.meas.Length;
				list.Add(record);
			}
			return list;
		}

		/// <summary>A GLONASS ephemeris for 10 March 2026 (day 800 of the four-year span), 05:15 Moscow time.</summary>
		static CdatType28_2 glonass(byte slot, sbyte channel, double x, double y, double z)
		{
			CdatType28_2 eph = new CdatType28_2();
			eph.subType = 2; eph.satelliteID = slot; eph.fdmaChannel = channel; eph.week = Week;
			eph.towCollect = FirstSecond - 30; eph.dayNumber = 800; eph.toe = 21; eph.leapSeconds = 18;
			eph.xPos = x; eph.yPos = y; eph.zPos = z; eph.xVel = 1234.5; eph.yVel = 2345.6; eph.zVel = -345.6;
			eph.a0 = 2.5e-5; eph.generation = 1;
			return eph;
		}

		/// <summary>One satellite: L1 C/A, and L2C for GPS, with range, phase and Doppler valid.</summary>
		static CdatType27.measT satellite(byte svType, byte svID, double range, bool withL2)
		{
			CdatType27.measT meas = new CdatType27.measT();
			meas.header.blockLength = 10; meas.header.svType = svType; meas.header.svID = svID;
			meas.header.elevation = 4 * 45; meas.header.azimuth = 4 * 120;
			List<CdatType27.measBlockT> blocks = new List<CdatType27.measBlockT>();
			blocks.Add(block(0, 0, range, -range / (svType == 2 ? 0.1874 : 0.1903), 450));
			if (withL2)
				blocks.Add(block(1, 5, range + 3.5, -(range + 3.5) / 0.2442, 380));
			meas.data = blocks.ToArray();
			meas.header.nBlocks = (byte)blocks.Count;
			return meas;
		}

		static CdatType27.measBlockT block(byte blockType, byte trackType, double range, double phase, ushort snr)
		{
			CdatType27.measBlockT block = new CdatType27.measBlockT();
			block.blockLength = 27; block.blockType = blockType; block.trackType = trackType;
			block.range = range; block.phase = phase;
			block.doppler = -1234.5f; block.snr = snr;
			block.flags = 0x27; // phase, range and Doppler valid, phase without half-cycle ambiguity
			return block;
		}
	}
}
