using System;
using System.IO;
using System.Linq;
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
