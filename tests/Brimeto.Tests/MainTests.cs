using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using brimeto.file;
using Xunit;

namespace Brimeto.Tests
{
	/// <summary>
	/// The program from its start on a DAT file of the sample records.
	/// </summary>
	public class MainTests : IDisposable
	{
		readonly Start m_start = new Start();

		public MainTests()
		{
			DatWriter.write("site.dat", SampleRecords.records());
		}

		public void Dispose()
		{
			m_start.Dispose();
		}

		[Fact]
		public void ConvertsDatToRinex304ObservationAndGpsNavigationFiles()
		{
			Assert.Equal(0, m_start.main("site.dat"));

			string[] obs = File.ReadAllLines("site.26o");
			Assert.Equal("     3.04           OBSERVATION DATA    M(MIXED)", Start.header(obs, "RINEX VERSION / TYPE"));
			Assert.Equal("SAMPLE HILL", Start.header(obs, "MARKER NAME"));
			Assert.Equal("5310K00042          SAMPLE GNSS 3       5.12", Start.header(obs, "REC # / TYPE / VERS"));
			Assert.Equal("A1234567            EXMPL GEO-A     NONE", Start.header(obs, "ANT # / TYPE"));
			Assert.Equal(new[] { "G    4 C1C C2X L1C L2X", "R    2 C1C L1C" },
				obs.Where(line => line.EndsWith("SYS / # / OBS TYPES ")).Select(line => line.Substring(0, 60).TrimEnd()));
			Assert.Equal("  2026     3    10     2     0    0.0000000     GPS", Start.header(obs, "TIME OF FIRST OBS"));
			Assert.Equal(new[] { "> 2026 03 10 02 00  0.0000000  0  4", "> 2026 03 10 02 00  5.0000000  0  4", "> 2026 03 10 02 00 10.0000000  0  4" },
				obs.Where(line => line.StartsWith(">")));
			// The G05 pseudorange of the input in C1C, the receiver phase sign flipped in L1C.
			Assert.Contains("G05  21234567.891 7  21234571.391 6 111584697.273 7  86955656.802 6", obs);
			Assert.Contains("R03  19876543.210 7 106064798.346 7", obs);

			string[] nav = File.ReadAllLines("site.26n");
			Assert.Equal("     3.04           N: GNSS NAV DATA    G: GPS", Start.header(nav, "RINEX VERSION / TYPE"));
			Assert.Equal("G05 2026 03 10 02 00 00-1.234500000000e-05 1.100000000000e-12 0.000000000000e+00", nav[nav.Length - 8]);
			Assert.Equal("     1.800000000000e+05 0.000000000000e+00 0.000000000000e+00 0.000000000000e+00", nav[nav.Length - 5]);
		}

		[Fact]
		public void ParameterFileSetsVersion211MarkerNameAndStripsGlonass()
		{
			File.WriteAllLines("job.txt", new[] { "strOutFileVersion = 2.11", "strMarkerName = ALPHA", "strStripGlonass = YES" });
			Assert.Equal(0, m_start.main("site.dat", "@job.txt"));

			string[] obs = File.ReadAllLines("site.26o");
			Assert.StartsWith("     2.11           OBSERVATION DATA", obs[0]);
			Assert.Equal("ALPHA", Start.header(obs, "MARKER NAME"));
			Assert.Equal("     4    C1    C2    L1    L2", Start.header(obs, "# / TYPES OF OBSERV"));
			Assert.Equal(" 26  3 10  2  0  0.0000000  0  2G05G12", obs.First(line => line.StartsWith(" 26")).TrimEnd());
			Assert.DoesNotContain(obs, line => line.Contains("R03") || line.Contains("R14"));
		}

		[Fact]
		public void GpsWithBeiDouIsAMixedObservationFile()
		{
			List<CdatRecord> records = SampleRecords.records();
			foreach (CdatType27 epoch in records.OfType<CdatType27>())
			{
				epoch.meas = epoch.meas.Where(meas => meas.header.svType == (byte)svTypeT.GPS).Concat(new[] { satellite(svTypeT.COMPASS, 7, 0, 0) }).ToArray();
				epoch.epochHeader.nSVs = (byte)epoch.meas.Length;
			}
			DatWriter.write("bds.dat", records);
			Assert.Equal(0, m_start.main("bds.dat"));

			Assert.StartsWith("     3.04           OBSERVATION DATA    M", Start.header(File.ReadAllLines("bds.26o"), "RINEX VERSION / TYPE"));
		}

		[Fact]
		public void Rinex211FillsTheGalileoE5bColumnsItLists()
		{
			// Galileo E11 with E1 and E5b (block type 3) code and phase
			writeWith("gal.dat", satellite(svTypeT.Galileo, 11, 0, 0, 3, 12));
			File.WriteAllLines("job.txt", new[] { "strOutFileVersion = 2.11" });
			Assert.Equal(0, m_start.main("gal.dat", "@job.txt"));

			string[] obs = File.ReadAllLines("gal.26o");
			Assert.Equal("     6    C1    C2    C7    L1    L2    L7", Start.header(obs, "# / TYPES OF OBSERV"));
			Assert.Contains("   E11     3     0     3     3     0     3", obs.Select(line => line.Substring(0, 60).TrimEnd()));
			string[] body = Start.body("gal.26o");
			Assert.Equal(" 26  3 10  2  0  0.0000000  0  5E11G05G12R03R14", body[0].TrimEnd());
			// C1, C2, C7, L1, L2, L7
			Assert.Equal("  24000000.000 5                  24000001.000 8 126000000.000 5", body[1]);
			Assert.Equal(" 126000001.000 8", body[2]);
		}

		[Fact]
		public void SatelliteWhoseSignalsGiveNoObservationTypeIsLeftOut()
		{
			// BeiDou C07 with a B1 block (block type 8) only, which gives no observation type.
			writeWith("b1.dat", satellite(svTypeT.COMPASS_ICDPRNs, 7, 8, 0));
			Assert.Equal(0, m_start.main("b1.dat"));

			string[] obs = File.ReadAllLines("b1.26o");
			Assert.Equal("     4", Start.header(obs, "# OF SATELLITES"));
			Assert.Equal(3, obs.Count(line => line.EndsWith("  0  4")));
			Assert.DoesNotContain(obs, line => line.Contains("C07"));
		}

		[Fact]
		public void StripGpsOnRecord17LeavesTheSbasSatellites()
		{
			List<CdatRecord> records = SampleRecords.records().Where(record => !(record is CdatType27)).ToList();
			for (int k = 0; k < 2; k++)
			{
				CdatType17 epoch = new CdatType17();
				epoch.gpsWeek = SampleRecords.Week;
				epoch.tmeasRCVR = (SampleRecords.FirstSecond + k) * 1000.0;
				epoch.nMeasurementSets = 2;
				epoch.svMeasResize(2);
				for (int i = 0; i < 2; i++)
				{
					epoch.svMeas[i].prn = (byte)(i == 0 ? 5 : 120);
					epoch.svMeas[i].flags1 = 64 | 16;	// C/A code and L1 phase
					epoch.svMeas[i].snCountsL1 = 45;
					epoch.svMeas[i].pseudorange = 21000000.5 + i;
					epoch.svMeas[i].phaseL1 = 1000000.25;
				}
				records.Add(epoch);
			}
			DatWriter.write("r17.dat", records);
			File.WriteAllLines("job.txt", new[] { "strStripGPS = YES" });
			Assert.Equal(0, m_start.main("r17.dat", "@job.txt"));

			string[] obs = Start.body("r17.26o");
			Assert.Equal(new[] { "> 2026 03 10 02 00  0.0000000  0  1", "S20  21000001.500 8  -1000000.250 8",
				"> 2026 03 10 02 00  1.0000000  0  1", "S20  21000001.500 8  -1000000.250 8" }, obs);
		}

		/// <summary>Writes the sample records with this satellite added to each epoch.</summary>
		static void writeWith(string path, CdatType27.measT satellite)
		{
			List<CdatRecord> records = SampleRecords.records();
			foreach (CdatType27 epoch in records.OfType<CdatType27>())
			{
				epoch.meas = epoch.meas.Concat(new[] { satellite }).ToArray();
				epoch.epochHeader.nSVs = (byte)epoch.meas.Length;
			}
			DatWriter.write(path, records);
		}

		/// <summary>A satellite with code and phase in blocks of these block and track types, pair by pair.</summary>
		static CdatType27.measT satellite(svTypeT system, byte id, params byte[] blockAndTrack)
		{
			CdatType27.measT meas = new CdatType27.measT();
			meas.header.blockLength = 10; meas.header.svType = (byte)system; meas.header.svID = id;
			meas.header.nBlocks = (byte)(blockAndTrack.Length / 2);
			meas.data = new CdatType27.measBlockT[meas.header.nBlocks];
			for (int i = 0; i < meas.data.Length; i++)
			{
				meas.data[i] = new CdatType27.measBlockT();
				meas.data[i].blockLength = 27; meas.data[i].blockType = blockAndTrack[2 * i]; meas.data[i].trackType = blockAndTrack[2 * i + 1];
				meas.data[i].range = 24000000.0 + i; meas.data[i].phase = -126000000.0 - i; meas.data[i].snr = 400; meas.data[i].flags = 0x23;
			}
			return meas;
		}

		[Fact]
		public void UnsupportedExtensionIsReportedAndTheNextFileStillConverts()
		{
			Assert.Equal(1, m_start.main("notes.txt", "site.dat"));
			Assert.Contains("notes.txt", m_start.errors);
			Assert.True(File.Exists("site.26o"));
		}

		[Fact]
		public void BadNumberInParameterFileReportsFileAndLineAndConvertsNothing()
		{
			File.WriteAllLines("job.txt", new[] { "strMarkerName = ALPHA", "strAntennaOffset = 1.5x" });
			Assert.Equal(1, m_start.main("site.dat", "@job.txt"));
			Assert.Contains("job.txt near line 2", m_start.errors);
			Assert.False(File.Exists("site.26o"));
		}
	}
}
