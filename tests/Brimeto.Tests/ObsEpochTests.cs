using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using brimeto.datetime;
using brimeto.file;
using brimeto.rinex;
using Xunit;

namespace Brimeto.Tests
{
	/// <summary>
	/// The observation epoch writers (CobsEpochV2, CobsEpochV3 on CobsEpoch) driven as the
	/// converter drives them, written through CrinexObsFile.writeEpoch to a file.
	/// </summary>
	public class ObsEpochTests
	{
		// GPS week 2400 starts on 2026-01-04; second 86400 of it is 2026-01-05 00:00:00.
		const ushort Week = 2400;
		const double Day = 86400.0;

		[Fact]
		public void V3WritesType27EpochsSortedWithClockOffsetAndLossOfLock()
		{
			string[] lines = convert(3.04f, true, false, new List<Coccupation>(),
				rec27(Day, 0.5f, sat27(0, 12, 22000000.456, 1200000.25, 0, true), sat27(0, 3, 21000000.123, 1100000.5, 0, false)),
				rec27(Day + 1, 0.5f, sat27(0, 12, 22000000.456, 1200000.25, 0, false), sat27(0, 3, 21000000.123, 1100000.5, 1, false)));

			Assert.Equal(new[] {
				"> 2026 01 05 00 00  0.0000000  0  2       0.000500000000",
				"G03  21000000.123 7                  -1100000.500 7",
				"G12  22000000.456 7                  -1200000.25017",
				"> 2026 01 05 00 00  1.0000000  0  2       0.000500000000",
				"G03  21000000.123 7                  -1100000.50017",
				"G12  22000000.456 7                  -1200000.250 7",
			}, lines);
		}

		[Fact]
		public void V2WritesType27EpochWithSatelliteListAndClockOffset()
		{
			string[] lines = convert(2.11f, true, false, new List<Coccupation>(),
				rec27(Day, 0.5f, sat27(0, 12, 22000000.456, 1200000.25, 0, true), sat27(0, 3, 21000000.123, 1100000.5, 0, false)));

			Assert.Equal(new[] {
				" 26  1  5  0  0  0.0000000  0  2G03G12" + new string(' ', 30) + " 0.000500000",
				"  21000000.123 6                  -1100000.500 6",
				"  22000000.45616                  -1200000.25016",
			}, lines);
		}

		[Theory]
		[InlineData(3.04f, "> 2026 01 05 00 00  0.0000000  0  1",
			"G05  20000000.500 8  20000001.750 5  -1000000.250 8   -800000.75015")]
		[InlineData(2.11f, " 26  1  5  0  0  0.0000000  0  1G05                                 ",
			"  20000000.500 6  20000001.75057  -1000000.250 6   -800000.75057")]
		public void Type17EpochGivesCodeAndPhaseOnBothBandsWithL2LossOfLock(float version, string epochLine, string obsLine)
		{
			CdatType17 rec = new CdatType17();
			rec.gpsWeek = Week;
			rec.tmeasRCVR = Day * 1000.0;
			rec.nMeasurementSets = 1;
			rec.svMeasResize(1);
			CdatType17.measT m = rec.svMeas[0];
			m.prn = 5;
			// C/A code, L1 phase, L2 present with P-C code, L2 lost lock
			m.flags1 = 64 | 16 | 1 | 32 | 4;
			m.snCountsL1 = 45;
			m.snCountsL2 = 30;
			m.pseudorange = 20000000.5;
			m.pCodeL2minusCcodeL1 = 1.25;
			m.phaseL1 = 1000000.25;
			m.phaseL2 = 800000.5;

			Assert.Equal(new[] { epochLine, obsLine }, convert(version, false, false, new List<Coccupation>(), rec));
		}

		[Fact]
		public void OccupationChangeGivesOneEventEpochWithSiteRecords()
		{
			Coccupation roving = new Coccupation();
			roving.motionState = motionStateT.motionRoving;
			Coccupation site = new Coccupation();
			site.motionState = motionStateT.motionStatic;
			site.timeStart = new CdateTime(gpsTime(Day + 1));
			site.markerName = "SITE";
			site.markerNumber = "1001";
			site.antennaHt = 1.5;

			string[] lines = convert(3.04f, false, false, new List<Coccupation> { roving, site },
				rec27(Day, 0, sat27(0, 3, 21000000.123, 1100000.5, 0, false)),
				rec27(Day + 1, 0, sat27(0, 3, 21000000.123, 1100000.5, 0, false)),
				rec27(Day + 2, 0, sat27(0, 3, 21000000.123, 1100000.5, 0, false)));

			Assert.Equal(new[] {
				">                              2  0",
				"> 2026 01 05 00 00  0.0000000  0  1",
				"> 2026 01 05 00 00  1.0000000  0  1",
				">                              3  3",
				"> 2026 01 05 00 00  2.0000000  0  1",
			}, lines.Where(l => l.StartsWith(">")).ToArray());
			int eventLine = Array.IndexOf(lines, ">                              3  3");
			Assert.Equal(new[] {
				"SITE".PadRight(60) + "MARKER NAME".PadRight(20),
				"1001".PadRight(60) + "MARKER NUMBER".PadRight(20),
				"        1.5000        0.0000        0.0000".PadRight(60) + "ANTENNA: DELTA H/E/N",
			}, lines.Skip(eventLine + 1).Take(3).ToArray());
		}

		[Theory]
		[InlineData(2.11f)]
		[InlineData(3.04f)]
		public void StrippedGlonassSatellitesAreLeftOut(float version)
		{
			string text = string.Join("\n", convert(version, false, true, new List<Coccupation>(),
				rec27(Day, 0, sat27(2, 7, 21500000.0, 1150000.0, 0, false), sat27(0, 3, 21000000.123, 1100000.5, 0, false))));

			Assert.Contains("  0  1", text);
			Assert.Contains("G03", text);
			Assert.DoesNotContain("R07", text);
			Assert.DoesNotContain("21500000.000", text);
		}

		/// <summary>
		/// Creates the epoch writer as the converter does for the obs file's version and feeds it
		/// the records as processDatRecord does (walkOccupations, event before, loadData, event
		/// after), then returns the lines written.
		/// </summary>
		static string[] convert(float version, bool logClockOffset, bool stripGlonass, List<Coccupation> occupations, params CdatRecord[] records)
		{
			string path = Path.GetTempFileName();
			CrinexObsFile obsFile = new CrinexObsFile(path, FileMode.Create);
			obsFile.formatVersion = version;
			obsFile.obsTypeList = new List<string> { "C1", "C2", "L1", "L2" };
			obsFile.obsTypeDict = new Dictionary<char, List<string>> {
				{ 'G', new List<string> { "C1C", "C2X", "L1C", "L2X" } },
				{ 'R', new List<string> { "C1C", "L1C" } },
			};
			bool v2 = obsFile.formatVersion < 3.02f;
			Type writer = typeof(CobsEpoch).Assembly.GetType(v2 ? "brimeto.rinex.CobsEpochV2" : "brimeto.rinex.CobsEpochV3");
			CobsEpoch epoch = (CobsEpoch)Activator.CreateInstance(writer, obsFile.formatVersion,
				v2 ? (object)obsFile.obsTypeList : obsFile.obsTypeDict,
				false, false, logClockOffset, occupations, false, stripGlonass, false, false, false, false);

			foreach (CdatRecord record in records)
			{
				CdatType27 r27 = record as CdatType27;
				CdatType17 r17 = record as CdatType17;
				GPSTime t;
				t.gpsWeek = r27 != null ? r27.epochHeader.week : r17.gpsWeek;
				t.secondsOfWeek = (r27 != null ? r27.epochHeader.tmeasRCVR : r17.tmeasRCVR) / 1000.0;
				ushort flagPrecedingRecord = 9999;
				bool isOccupation = epoch.walkOccupations(new CdateTime(t));
				if (isOccupation && epoch.epochHeaderSequence == 0)
				{
					obsFile.writeEpoch(epoch);
				}
				else
				{
					flagPrecedingRecord = epoch.epochFlag;
				}
				if (r27 != null ? epoch.loadData(r27) : epoch.loadData(r17))
				{
					obsFile.writeEpoch(epoch);
				}
				if (isOccupation && epoch.epochHeaderSequence == 1)
				{
					epoch.epochFlag = flagPrecedingRecord;
					obsFile.writeEpoch(epoch);
				}
			}
			obsFile.Close();
			string[] lines = File.ReadAllLines(path);
			File.Delete(path);
			return lines;
		}

		static GPSTime gpsTime(double secondsOfWeek)
		{
			GPSTime t;
			t.gpsWeek = Week;
			t.secondsOfWeek = secondsOfWeek;
			return t;
		}

		static CdatType27 rec27(double secondsOfWeek, float clockOffsetMs, params CdatType27.measT[] sats)
		{
			CdatType27 rec = new CdatType27();
			rec.epochHeader.week = Week;
			rec.epochHeader.tmeasRCVR = secondsOfWeek * 1000.0;
			rec.epochHeader.clockOffset = clockOffsetMs;
			rec.epochHeader.nSVs = (byte)sats.Length;
			rec.meas = sats;
			return rec;
		}

		/// <summary>
		/// One satellite with one L1 C/A block: code, phase with phase lock, SNR 45.5 dB-Hz.
		/// </summary>
		static CdatType27.measT sat27(byte svType, byte svID, double range, double phase, byte slips, bool lostLock)
		{
			CdatType27.measBlockT block = new CdatType27.measBlockT();
			block.snr = 455;
			block.range = range;
			block.phase = phase;
			block.cycleSlipCount = slips;
			block.flags = (byte)(0x01 | 0x02 | 0x20 | (lostLock ? 0x08 : 0));
			CdatType27.measT sat = new CdatType27.measT();
			sat.header.svType = svType;
			sat.header.svID = svID;
			sat.header.nBlocks = 1;
			sat.data = new[] { block };
			return sat;
		}
	}
}
