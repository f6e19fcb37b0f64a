using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using brimeto.file;
using Xunit;

namespace Brimeto.Tests
{
	/// <summary>
	/// Occupations and events from the start: record 16 start-static (16/1) and start-kinematic
	/// (16/2) records with station records (16/3) become event epochs 2 and 3 of the observation
	/// file, record 19 time marks event epochs 5; and the RINEX versions of the observation output.
	/// </summary>
	public class OccupationTests : IDisposable
	{
		readonly Start m_start = new Start();

		public void Dispose()
		{
			m_start.Dispose();
		}

		/// <summary>The sample records before its three epochs, without its station record if asked.</summary>
		static List<CdatRecord> head(bool withStation)
		{
			List<CdatRecord> records = SampleRecords.records();
			return records.Take(records.Count - 3).Where(record => withStation || !(record is CdatType16_3)).ToList();
		}

		/// <summary>The three sample epochs, moved on by the given seconds.</summary>
		static IEnumerable<CdatRecord> epochs(int seconds)
		{
			List<CdatRecord> records = SampleRecords.records();
			foreach (CdatType27 epoch in records.Skip(records.Count - 3))
			{
				epoch.epochHeader.tmeasRCVR += seconds * 1000.0;
				yield return epoch;
			}
		}

		static CdatType16_3 siteB()
		{
			CdatType16_3 station = new CdatType16_3();
			station.stationName = "SITE B"; station.stationID = "B"; station.cogoCode = "B-0002";
			station.antennaHeight = "2.0000"; station.heightCode = 'V';
			return station;
		}

		/// <summary>The RINEX 3 line of an epoch of four satellites at the given second of 02:00.</summary>
		static string epoch(int second)
		{
			return String.Format("> 2026 03 10 02 00{0,11:F7}  0  4", second);
		}

		static string[] epochLines(string path)
		{
			return File.ReadAllLines(path).Where(line => line.StartsWith(">")).ToArray();
		}

		[Fact]
		public void StaticRovingStaticGivesEventEpochsThatSuppressedKinematicRecordsLeaveOut()
		{
			// static SAMPLE HILL (0-10 s), a time mark at 7.25 s, roving (15-25 s), static SITE B
			// (30-40 s), then a stop-of-files record
			List<CdatRecord> records = head(true);
			records.Insert(2, new CdatType16_1());
			List<CdatRecord> first = epochs(0).ToList();
			records.AddRange(first.Take(2));
			CdatType19_0 mark = new CdatType19_0();
			mark.markID = 42; mark.gpsTime = SampleRecords.FirstSecond + 7.25;
			records.Add(mark);
			records.Add(first[2]);
			records.Add(new CdatType16_2());
			records.AddRange(epochs(15));
			records.Add(new CdatType16_1());
			records.Add(siteB());
			records.AddRange(epochs(30));
			CdatType16_31 stop = new CdatType16_31();
			stop.stationID = "B"; stop.cogoCode = "B-0002";
			records.Add(stop);
			DatWriter.write("site.dat", records);
			DatWriter.write("kin.dat", records);
			File.WriteAllLines("suppress.txt", new[] { "strSuppressKinematicRec = YES" });
			Assert.Equal(0, m_start.main("site.dat"));
			Assert.Equal(0, m_start.main("kin.dat", "@suppress.txt"));

			string[] obs = File.ReadAllLines("site.26o");
			string[] events = { "> 2026 03 10 02 00  7.2500000  5  1", ">                              2  0", ">                              3  4" };
			Assert.Equal(new[] { epoch(0), epoch(5), events[0], epoch(10), events[1], epoch(15), epoch(20), epoch(25), events[2], epoch(30), epoch(35), epoch(40) },
				epochLines("site.26o"));
			Assert.Equal("EVENT PORT 2 MARK ID 42", Start.header(Start.body("site.26o"), "COMMENT"));
			string[] site = obs.SkipWhile(line => line != events[2]).Skip(1).Take(4).ToArray();
			Assert.Equal(new[] { "SITE B", "B-0002", "  4279276.1895   642726.4890  4670594.0418", "        1.9400        0.0000        0.0000" },
				site.Select(line => line.Substring(0, 60).TrimEnd()));
			Assert.Equal(new[] { "MARKER NAME", "MARKER NUMBER", "APPROX POSITION XYZ", "ANTENNA: DELTA H/E/N" }, site.Select(line => line.Substring(60).TrimEnd()));

			string[] suppressed = epochLines("kin.26o");
			Assert.Equal(10, suppressed.Length);
			Assert.Contains(events[0], suppressed);
			Assert.DoesNotContain(events[1], suppressed);
			Assert.DoesNotContain(events[2], suppressed);
		}

		[Fact]
		public void HeaderTakesTheStaticSiteNumberAndItsSlantHeightReduced()
		{
			// static SAMPLE HILL with a slant height, then roving
			List<CdatRecord> records = head(true);
			CdatType16_3 hill = records.OfType<CdatType16_3>().Single();
			hill.antennaHeight = "1.5024"; hill.heightCode = 'S';
			records.Insert(2, new CdatType16_1());
			records.AddRange(epochs(0));
			records.Add(new CdatType16_2());
			records.AddRange(epochs(15));
			DatWriter.write("site.dat", records);
			Assert.Equal(0, m_start.main("site.dat"));

			string[] obs = File.ReadAllLines("site.26o");
			Assert.Equal("SMPL-0001", Start.header(obs, "MARKER NUMBER"));
			// slant 1.5024 to the ground plane edge of antenna EA: 1.4726 at the reference point
			Assert.Equal("        1.4726        0.0000        0.0000", Start.header(obs, "ANTENNA: DELTA H/E/N"));
		}

		[Fact]
		public void AntennaInitiallyMovingStartsWithMovingEventUntilTheStaticOccupation()
		{
			// one static occupation (SITE B) that starts after the 10 s epoch
			List<CdatRecord> records = head(false);
			records.AddRange(epochs(0));
			records.Add(new CdatType16_1());
			records.Add(siteB());
			records.AddRange(epochs(15));
			DatWriter.write("site.dat", records);
			File.WriteAllLines("job.txt", new[] { "strAntInitialMoving = YES" });
			Assert.Equal(0, m_start.main("site.dat", "@job.txt"));

			Assert.Equal(new[] { ">                              2  0", epoch(0), epoch(5), epoch(10), ">                              3  4", epoch(15), epoch(20), epoch(25) },
				epochLines("site.26o"));
		}

		[Fact]
		public void Versions210And401WriteTheirHeaderVersionAndEpochs()
		{
			DatWriter.write("v210.dat", SampleRecords.records());
			DatWriter.write("v401.dat", SampleRecords.records());
			File.WriteAllLines("v210.txt", new[] { "strOutFileVersion = 2.10" });
			File.WriteAllLines("v401.txt", new[] { "strOutFileVersion = 4.01" });
			Assert.Equal(0, m_start.main("v210.dat", "@v210.txt"));
			Assert.Equal(0, m_start.main("v401.dat", "@v401.txt"));

			string[] v210 = File.ReadAllLines("v210.26o");
			Assert.Equal("     2.10           OBSERVATION DATA    M(MIXED)", Start.header(v210, "RINEX VERSION / TYPE"));
			// version 2.10 has no L2C: G05 keeps C1 and L1 only
			Assert.Equal(new[] { " 26  3 10  2  0  0.0000000  0  4G05G12R03R14", "  21234567.891 6 111584697.273 6" },
				Start.body("v210.26o").Take(2).Select(line => line.TrimEnd()));
			string[] v401 = File.ReadAllLines("v401.26o");
			Assert.Equal("     4.01           OBSERVATION DATA    M(MIXED)", Start.header(v401, "RINEX VERSION / TYPE"));
			Assert.Equal(new[] { epoch(0), "G05  21234567.891 7  21234571.391 6 111584697.273 7  86955656.802 6" },
				Start.body("v401.26o").Take(2));
		}
	}
}
