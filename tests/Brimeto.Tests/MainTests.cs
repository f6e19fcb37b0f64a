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
			Assert.Equal("     3.04           OBSERVATION DATA    Mixed(MIXED)", Start.header(obs, "RINEX VERSION / TYPE"));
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
		public void Rinex211FillsTheGalileoE5bColumnsItLists()
		{
			// Galileo E11 with E1 and E5b (block type 3) code and phase
			List<CdatRecord> records = SampleRecords.records();
			foreach (CdatType27 epoch in records.OfType<CdatType27>())
			{
				CdatType27.measT e11 = new CdatType27.measT();
				e11.header.blockLength = 10; e11.header.svType = (byte)svTypeT.Galileo; e11.header.svID = 11; e11.header.nBlocks = 2;
				e11.data = new[] { new CdatType27.measBlockT(), new CdatType27.measBlockT() };
				for (int i = 0; i < 2; i++)
				{
					e11.data[i].blockLength = 27; e11.data[i].blockType = (byte)(3 * i); e11.data[i].trackType = (byte)(12 * i);
					e11.data[i].range = 24000000.0 + i; e11.data[i].phase = -126000000.0 - i; e11.data[i].snr = 400; e11.data[i].flags = 0x23;
				}
				epoch.meas = epoch.meas.Concat(new[] { e11 }).ToArray();
				epoch.epochHeader.nSVs = (byte)epoch.meas.Length;
			}
			DatWriter.write("gal.dat", records);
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
			List<CdatRecord> records = SampleRecords.records();
			foreach (CdatType27 epoch in records.OfType<CdatType27>())
			{
				CdatType27.measT b1 = new CdatType27.measT();
				b1.header.blockLength = 10; b1.header.svType = (byte)svTypeT.COMPASS_ICDPRNs; b1.header.svID = 7; b1.header.nBlocks = 1;
				b1.data = new[] { new CdatType27.measBlockT() };
				b1.data[0].blockLength = 27; b1.data[0].blockType = 8; b1.data[0].range = 24000000.0; b1.data[0].flags = 0x27;
				epoch.meas = epoch.meas.Concat(new[] { b1 }).ToArray();
				epoch.epochHeader.nSVs = (byte)epoch.meas.Length;
			}
			DatWriter.write("b1.dat", records);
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
