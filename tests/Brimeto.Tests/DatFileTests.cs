using System.Collections.Generic;
using System.IO;
using System.Linq;
using brimeto.file;
using brimeto.rinex;
using Xunit;

namespace Brimeto.Tests
{
	public class DatFileTests
	{
		const ushort week = 2200;
		const double tow = 345600.0;

		static CdatType19_5 timeRecord()
		{
			CdatType19_5 record = new CdatType19_5();
			record.gpsWeek = week;
			record.gpsTimeOfWeek = tow;
			return record;
		}

		/// <summary>
		/// GPS 5 with L2 tracked codeless, GPS 12 with L2 tracked as P and SBAS 120 with L1 only
		/// (its L2 values are set but must not reach the file).
		/// </summary>
		static CdatType17 record17(double second)
		{
			CdatType17 record = new CdatType17();
			record.tmeasRCVR = (tow + second) * 1000.0;
			record.clockOffset = 0.125;
			record.nMeasurementSets = 3;
			record.svMeasResize(3);
			byte[] prns = { 5, 12, 120 };
			byte[] flags1 = { 0x71, 0x71, 0x50 };
			byte[] flags2 = { 0x00, 0x02, 0x00 };
			for (int i = 0; i < 3; i++)
			{
				CdatType17.measT m = record.svMeas[i];
				m.prn = prns[i];
				m.flags1 = flags1[i];
				m.flags2 = flags2[i];
				m.flagStatus = 1;
				m.elevationDeg = (short)(40 + i);
				m.azimuthDeg = (short)(-100 + i);
				m.snCountsL1 = 45.5 + i;
				m.pseudorange = 21000000.25 + i;
				m.phaseL1 = 110000000.5 + i;
				m.doppler = -1234.5 + i;
				m.lidcpr = 0.75;
				m.snCountsL2 = 38.5 + i;
				m.phaseL2 = 85000000.25 + i;
				m.pCodeL2minusCcodeL1 = 1.5 + i;
			}
			return record;
		}

		/// <summary>
		/// GLONASS 3 with an L1 C/A block (code, phase, Doppler, half-cycle flag) and an L2 block
		/// with code only.
		/// </summary>
		static CdatType27 record27(double second)
		{
			CdatType27 record = new CdatType27();
			record.epochHeader.week = week;
			record.epochHeader.tmeasRCVR = (tow + second) * 1000.0;
			record.epochHeader.clockOffset = 0.25f;
			record.epochHeader.nSVs = 1;
			CdatType27.measT sv = new CdatType27.measT();
			sv.header.svID = 3;
			sv.header.svType = (byte)svTypeT.GLONASS;
			sv.header.svChannel = 7;
			sv.header.nBlocks = 2;
			sv.header.elevation = 160;
			sv.header.azimuth = 720;
			sv.data = new CdatType27.measBlockT[2];
			for (int j = 0; j < 2; j++)
			{
				CdatType27.measBlockT block = new CdatType27.measBlockT();
				block.blockType = (byte)j;
				block.trackType = 0;
				block.snr = (ushort)(180 - j);
				block.range = 19100000.5 + j;
				block.phase = 102000000.25 + j;
				block.doppler = 500.5f + j;
				block.cycleSlipCount = (byte)(3 + j);
				block.flags = (byte)(j == 0 ? 0x27 : 0x02);
				sv.data[j] = block;
			}
			record.meas = new[] { sv };
			return record;
		}

		static List<CdatRecord> sampleRecords()
		{
			return new List<CdatRecord> { timeRecord(), record17(1), record17(2), record27(3) };
		}

		static string writeFile(byte[] before, IEnumerable<CdatRecord> records, int cutAtEnd)
		{
			string path = Path.GetTempFileName();
			MemoryStream bytes = new MemoryStream();
			bytes.Write(before, 0, before.Length);
			foreach (CdatRecord record in records)
			{
				byte[] block = DatWriter.block(record);
				bytes.Write(block, 0, block.Length);
			}
			File.WriteAllBytes(path, bytes.ToArray().Take((int)bytes.Length - cutAtEnd).ToArray());
			return path;
		}

		static List<object> fields(CdatType17 r)
		{
			List<object> list = new List<object> { r.header.recordType, r.tmeasRCVR, r.clockOffset, r.nMeasurementSets };
			for (int i = 0; i < r.nMeasurementSets; i++)
			{
				CdatType17.measT m = r.svMeas[i];
				bool l2 = (m.flags1 & 1) != 0;
				list.AddRange(new object[] { m.prn, m.flags1, m.flags2, m.flagStatus, m.elevationDeg, m.azimuthDeg,
					m.snCountsL1, m.pseudorange, m.phaseL1, m.doppler, m.lidcpr,
					l2 ? m.snCountsL2 : 0.0, l2 ? m.phaseL2 : 0.0, l2 ? m.pCodeL2minusCcodeL1 : 0.0 });
			}
			return list;
		}

		static List<object> fields(CdatType27 r)
		{
			CdatType27.epochHeaderT h = r.epochHeader;
			List<object> list = new List<object> { r.header.recordType, h.week, h.tmeasRCVR, h.clockOffset, h.nSVs, h.epochFlags };
			foreach (CdatType27.measT sv in r.meas)
			{
				list.AddRange(new object[] { sv.header.svID, sv.header.svType, sv.header.antennaNumber, sv.header.svChannel,
					sv.header.nBlocks, sv.header.elevation, sv.header.azimuth, sv.header.flags });
				foreach (CdatType27.measBlockT b in sv.data)
				{
					list.AddRange(new object[] { b.blockType, b.trackType, b.snr, b.range, b.phase, b.doppler, b.cycleSlipCount, b.flags });
				}
			}
			return list;
		}

		/// <summary>A BeiDou 32/9 record, whose toe and nine coefficients are 4-byte singles.</summary>
		static CdatType32_9 record32_9()
		{
			CdatType32_9 record = new CdatType32_9();
			record.subType = 9; record.svPRN = 7; record.weeknum = 1053; record.toe = 172800; record.tx_tow = 172770;
			record.a0 = -2.5e-9; record.have_ion = 1; record.alpha1 = 0.5; record.alpha2 = -0.25; record.alpha9 = 2.0;
			return record;
		}

		[Fact]
		public void ReadRecordGivesBackTheWrittenRecords()
		{
			List<CdatRecord> written = sampleRecords();
			// A second-antenna measurement and a 32/9 record, each followed by the last epoch again.
			CdatType27 antenna1 = record27(4);
			antenna1.meas[0].header.antennaNumber = 1;
			written.AddRange(new CdatRecord[] { antenna1, written[3], record32_9(), written[3] });
			Assert.Equal(DatWriter.block(written[3]).Length - 4, written[3].bufferedSize());
			string path = writeFile(new byte[0], written, 0);
			List<List<object>> read = new List<List<object>>();
			using (CdatFile file = new CdatFile(path, FileMode.Open))
			{
				CdatRecord record = new CdatUnknown();
				// The record shares the file's header, so its fields are taken before the next read.
				while (file.readRecord(ref record))
				{
					if (record is CdatType17)
					{
						Assert.Equal(week, ((CdatType17)record).gpsWeek);
						read.Add(fields((CdatType17)record));
					}
					else if (record is CdatType27)
						read.Add(fields((CdatType27)record));
					else if (record is CdatType32_9)
					{
						CdatType32_9 r = (CdatType32_9)record;
						read.Add(new List<object> { r.svPRN, r.toe, r.tx_tow, r.a0, r.alpha1, r.alpha2, r.alpha9 });
					}
					else
					{
						CdatType19_5 time = Assert.IsType<CdatType19_5>(record);
						read.Add(new List<object> { time.gpsWeek, time.gpsTimeOfWeek });
					}
				}
			}
			File.Delete(path);

			Assert.Equal(new List<List<object>> {
				new List<object> { week, tow },
				fields((CdatType17)written[1]),
				fields((CdatType17)written[2]),
				fields((CdatType27)written[3]),
				fields(antenna1),
				fields((CdatType27)written[3]),
				new List<object> { (byte)7, 172800.0, 172770U, -2.5e-9, 0.5, -0.25, 2.0 },
				fields((CdatType27)written[3]) }, read);
		}

		static CfileStatus scan(string path, out ulong warnings)
		{
			CfileStatus status;
			using (CdatFile file = new CdatFile(path, FileMode.Open))
			{
				file.performScan();
				warnings = file.numberWarnings;
				status = file.fileStatus;
			}
			File.Delete(path);
			return status;
		}

		static CobsType obs(obsTypeV3 type, obsBandV3 band, obsAttributeV3 attribute)
		{
			return new CobsType(type, band, attribute);
		}

		[Fact]
		public void ScanFillsSystemsTimesAndObservationCounts()
		{
			CfileStatus status = scan(writeFile(new byte[0], sampleRecords(), 0), out _);

			Assert.True(status.haveGPS);
			Assert.True(status.haveGLONASS);
			Assert.True(status.haveGeo);
			Assert.Equal(new[] { week, (int)tow }, new[] { status.startWeek, status.startTimeOfWeek });
			Assert.Equal(new[] { week, (int)tow + 1 }, new[] { status.measStartWeek, status.measStartTimeOfWeek });
			Assert.Equal(new[] { week, (int)tow + 3 }, new[] { status.measStopWeek, status.measStopTimeOfWeek });
			Assert.Equal(new[] { "G05", "G12", "R03", "S120" }, status.svSummary.Keys.OrderBy(k => k).ToArray());

			Dictionary<CobsType, ulong> g05 = status.svSummary["G05"].obsCount;
			Assert.Equal(7, g05.Count);
			Assert.Equal(2UL, g05[obs(obsTypeV3.C, obsBandV3.L1, obsAttributeV3.C)]);
			Assert.Equal(2UL, g05[obs(obsTypeV3.L, obsBandV3.L1, obsAttributeV3.C)]);
			Assert.Equal(2UL, g05[obs(obsTypeV3.C, obsBandV3.L2, obsAttributeV3.X)]);
			Assert.Equal(2UL, g05[obs(obsTypeV3.L, obsBandV3.L2, obsAttributeV3.X)]);
			Dictionary<CobsType, ulong> g12 = status.svSummary["G12"].obsCount;
			Assert.Equal(2UL, g12[obs(obsTypeV3.C, obsBandV3.L2, obsAttributeV3.D)]);
			Assert.False(g12.ContainsKey(obs(obsTypeV3.C, obsBandV3.L2, obsAttributeV3.X)));
			Assert.Equal(4, status.svSummary["S120"].obsCount.Count);
			Assert.Equal(svTypeT.SBAS, status.svSummary["S120"].type);

			Dictionary<CobsType, ulong> r03 = status.svSummary["R03"].obsCount;
			Assert.Equal(svTypeT.GLONASS, status.svSummary["R03"].type);
			Assert.Equal(new[] { "C1C", "C2C", "D1C", "L1C", "S1C", "S2C" }, r03.Keys.Select(k => k.ToString()).OrderBy(k => k).ToArray());
			Assert.True(r03.Values.All(n => n == 1));
		}

		[Fact]
		public void JunkBeforeFirstBlockAndTruncatedLastBlockDoNotStopTheScan()
		{
			ulong warnings;
			CfileStatus clean = scan(writeFile(new byte[0], sampleRecords(), 0), out warnings);

			// A later record 17, cut inside its second satellite.
			List<CdatRecord> records = sampleRecords();
			records.Add(record17(9));
			CfileStatus status = scan(writeFile(new byte[] { 0x00, 0x13, 0xff, 0x75 }, records, 100), out warnings);

			Assert.NotEqual(0UL, warnings);
			Assert.Equal(clean.svSummary.Keys.OrderBy(k => k), status.svSummary.Keys.OrderBy(k => k));
			Assert.Equal(clean.svSummary["G05"].obsCount, status.svSummary["G05"].obsCount);
			Assert.Equal(clean.measStopTimeOfWeek, status.measStopTimeOfWeek);
			Assert.Equal(clean.recordSummary, status.recordSummary);
		}

		[Fact]
		public void ObsTypeCodesForRinex3AndRinex2()
		{
			CobsType c2x = obs(obsTypeV3.C, obsBandV3.L2, obsAttributeV3.X);
			CobsType c2d = obs(obsTypeV3.C, obsBandV3.L2, obsAttributeV3.D);
			CobsType c1c = obs(obsTypeV3.C, obsBandV3.L1, obsAttributeV3.C);
			CobsType l2d = obs(obsTypeV3.L, obsBandV3.L2, obsAttributeV3.D);
			Assert.Equal(new[] { "C2X", "C2D", "C1C", "L2D" }, new[] { c2x, c2d, c1c, l2d }.Select(o => o.ToString()));
			foreach (CobsType o in new[] { c2x, c2d, c1c, l2d })
				o.version2 = true;
			Assert.Equal(new[] { "C2", "P2", "C1", "L2" }, new[] { c2x, c2d, c1c, l2d }.Select(o => o.ToString()));
			Assert.Equal("C2", new CobsType(obsTypeV3.C, obsBandV3.L2).ToString());
		}

		[Fact]
		public void ObsTypeKeyIsFoundAfterSwitchingToRinex2()
		{
			Dictionary<CobsType, ulong> counts = new Dictionary<CobsType, ulong>();
			CobsType key = obs(obsTypeV3.C, obsBandV3.L2, obsAttributeV3.D);
			counts[key] = 1;
			key.version2 = true;
			Assert.True(counts.ContainsKey(obs(obsTypeV3.C, obsBandV3.L2, obsAttributeV3.D)));
			Assert.False(counts.ContainsKey(obs(obsTypeV3.C, obsBandV3.L2, obsAttributeV3.X)));
			Assert.False(counts.ContainsKey(obs(obsTypeV3.L, obsBandV3.L2, obsAttributeV3.D)));
			CobsType rinex2 = obs(obsTypeV3.C, obsBandV3.L2, obsAttributeV3.D);
			rinex2.version2 = true;
			Assert.True(counts.ContainsKey(rinex2));
		}

		[Fact]
		public void ObsTypeFactoryMapsBlockAndTrack()
		{
			Assert.Equal("C1C", CobsType.obsTypeFactory((byte)svTypeT.GPS, obsTypeV3.C, 0, 0).ToString());
			Assert.Equal("L1X", CobsType.obsTypeFactory((byte)svTypeT.Galileo, obsTypeV3.L, 0, 0).ToString());
			Assert.Equal("D2D", CobsType.obsTypeFactory((byte)svTypeT.GPS, obsTypeV3.D, 1, 2).ToString());
			Assert.Equal("S5Q", CobsType.obsTypeFactory((byte)svTypeT.GPS, obsTypeV3.S, 2, 7).ToString());
			Assert.True(CobsType.obsTypeFactory((byte)svTypeT.GPS, obsTypeV3.C, 1, 2).IsValid());
			Assert.False(CobsType.obsTypeFactory((byte)svTypeT.GPS, obsTypeV3.C, 1, 7).IsValid());
			Assert.False(CobsType.obsTypeFactory((byte)svTypeT.GPS, obsTypeV3.C, 99, 0).IsValid());
		}
	}
}
