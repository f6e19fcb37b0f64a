using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using brimeto.file;
using Xunit;

namespace Brimeto.Tests
{
	/// <summary>
	/// The navigation outputs of the program from its start: the sample records (GPS, GLONASS) with
	/// Galileo E11, QZSS J01, BeiDou C07, IRNSS I02 and SBAS S120 ephemerides, their ionosphere and
	/// UTC records and one SBAS broadcast message; only GPS and GLONASS are observed, so the other
	/// systems' files get their headers with their first records.
	/// </summary>
	public class NavOutputTests : IDisposable
	{
		const ushort Week = SampleRecords.Week;
		const uint Toc = SampleRecords.FirstSecond;
		static readonly string[] Pieces = { "site.26n", "site.26g", "site.26l", "site.26q", "site.26c", "site.26i", "site.26h" };
		readonly Start m_start = new Start();

		public void Dispose()
		{
			m_start.Dispose();
		}

		string[] convert(string version, bool mixed, params CdatRecord[] extra)
		{
			List<CdatRecord> list = SampleRecords.records();
			int firstEpoch = list.FindIndex(record => record is CdatType27);
			list.InsertRange(firstEpoch, new CdatRecord[] { galileo(), qzss(), beidou(), irnss(), sbas() }.Concat(extra).Concat(ionosphere()));
			list.Add(broadcast());
			DatWriter.write("site.dat", list);
			File.WriteAllLines("job.txt", new[] { "strOutFileVersion = " + version, "strMixedNavData = " + (mixed ? "YES" : "NO") });
			Assert.Equal(0, m_start.main("site.dat", "@job.txt"));
			return Directory.GetFiles(".").Select(Path.GetFileName).ToArray();
		}

		[Fact]
		public void Rinex304GivesGalileoQzssBeidouAndIrnssFilesWithHeadersAndEphemerides()
		{
			// The CNAV records have no RINEX 3 layout and are left out.
			convert("3.04", false, cnav());

			string[] gal = File.ReadAllLines("site.26l");
			Assert.Equal("     3.04           N: GNSS NAV DATA    E: GALILEO", Start.header(gal, "RINEX VERSION / TYPE"));
			Assert.Equal("GAL    5.0250e+01  2.3440e-01  3.2000e-03", Start.header(gal, "IONOSPHERIC CORR"));
			Assert.Equal("GAUT -1.8000000000e-09-3.500000000e-15 172800 2409", Start.header(gal, "TIME SYSTEM CORR"));
			Assert.Equal(new[] {
				// af2 9.9999999999999e-19 rounds up to the next exponent.
				"E11 2026 03 10 02 00 00 2.500000000000e-04-3.200000000000e-12 1.000000000000e-18",
				"     7.700000000000e+01 1.250000000000e+01 0.000000000000e+00 7.853981633974e-01" }, Start.body("site.26l").Take(2));

			string[] qzs = File.ReadAllLines("site.26q");
			Assert.Equal("     3.04           N: GNSS NAV DATA    J: QZSS", Start.header(qzs, "RINEX VERSION / TYPE"));
			Assert.Equal("QZUT  4.6000000000e-09 1.700000000e-14 176400 2409", Start.header(qzs, "TIME SYSTEM CORR"));
			string[] qzsBody = Start.body("site.26q");
			Assert.Equal("J01 2026 03 10 02 00 00 3.500000000000e-04 0.000000000000e+00 0.000000000000e+00", qzsBody[0]);
			Assert.Equal("     3.300000000000e+01 7.500000000000e+00 0.000000000000e+00-1.570796326795e+00", qzsBody[1]);
			// Transmission time, then the fit interval flag: clear in the record, so 0.
			Assert.Equal("     1.799700000000e+05 0.000000000000e+00 0.000000000000e+00 0.000000000000e+00", qzsBody[7]);
			Assert.Equal(8, qzsBody.Length);

			string[] bds = File.ReadAllLines("site.26c");
			Assert.Equal("     3.04           N: GNSS NAV DATA    C: BDS", Start.header(bds, "RINEX VERSION / TYPE"));
			Assert.Equal("BDUT -2.7000000000e-09 4.400000000e-15 172786 1053", Start.header(bds, "TIME SYSTEM CORR"));
			// The epoch is in BeiDou time, 14 s behind GPS time, and the week a BeiDou week.
			string[] bdsBody = Start.body("site.26c");
			Assert.Equal("C07 2026 03 10 01 59 46 4.500000000000e-04 0.000000000000e+00 0.000000000000e+00", bdsBody[0]);
			Assert.Equal("     1.000000000000e+00 8.500000000000e+00 0.000000000000e+00 3.926990816987e-01", bdsBody[1]);
			Assert.Equal("     0.000000000000e+00                    1.053000000000e+03                   ", bdsBody[5]);

			string[] irn = File.ReadAllLines("site.26i");
			Assert.Equal("IRNA   1.8000e-08  2.9000e-08 -6.1000e-08 -1.8000e-07", Start.header(irn, "IONOSPHERIC CORR"));
			Assert.Equal(new[] {
				"I02 2026 03 10 02 00 00 5.500000000000e-04 0.000000000000e+00 0.000000000000e+00",
				"     9.000000000000e+00 9.500000000000e+00 0.000000000000e+00-3.926990816987e-01" }, Start.body("site.26i").Take(2));
		}

		[Fact]
		public void Rinex304GivesSbasNavigationAndBroadcastFiles()
		{
			convert("3.04", false);

			string[] geo = File.ReadAllLines("site.26h");
			Assert.Equal("     3.04           N: GNSS NAV DATA    S: SBAS Payload", Start.header(geo, "RINEX VERSION / TYPE"));
			Assert.Equal("SBUT   -9.300000000000e-10-8.900000000000e-15", Start.header(geo, "TIME SYSTEM CORR"));
			// Positions, velocities and accelerations in km, km/s and km/s2.
			Assert.Equal(new[] {
				"S20 2026 03 10 02 00 00 6.500000000000e-08 0.000000000000e+00 1.800000000000e+05",
				"     1.234567800000e+04 2.500000000000e-03 0.000000000000e+00 0.000000000000e+00",
				"    -2.345678900000e+04-1.500000000000e-03 0.000000000000e+00 0.000000000000e+00",
				"     1.234500000000e+00 5.000000000000e-04 0.000000000000e+00 0.000000000000e+00" }, Start.body("site.26h"));

			string[] raw = File.ReadAllLines("site.26b");
			Assert.Equal("     2.10           B SBAS DATA         GEO(SBAS)", Start.header(raw, "RINEX VERSION / TYPE"));
			string[] rawBody = Start.body("site.26b");
			Assert.Equal("120 26 03 10 02 00   0.0  L1   32    1   SBA", rawBody[0]);
			// Message type 2, the preamble of this time, then the 28 bytes of the record and the parity.
			Assert.StartsWith("  2    53 08 02 03 04 05 06", rawBody[1]);
			// The CRC-24Q of the first 226 bits (9A 11 F5) in the last 24 of 250.
			Assert.Equal("       12 13 14 15 16 17 18 19 1A 1B 26 84 7D 40", rawBody[2].TrimEnd());
		}

		[Fact]
		public void Rinex211HasNoQzssBeidouOrIrnssFileAndGlonassFrameTimeOfUtcDay()
		{
			string[] files = convert("2.11", false);

			Assert.Subset(new HashSet<string>(files), new HashSet<string> { "site.26n", "site.26g", "site.26l", "site.26h" });
			Assert.DoesNotContain("site.26q", files);
			Assert.DoesNotContain("site.26c", files);
			Assert.DoesNotContain("site.26i", files);
			// tk 0 (midnight Moscow time) is 21:00 UTC, 75600 s into the UTC day.
			Assert.Equal(" 3 26 03 10 02 15  0.0-2.500000000000e-05 0.000000000000e+00 7.560000000000e+04", Start.body("site.26g")[0]);
		}

		[Fact]
		public void Rinex304MixedNavDataSplicesTheHeadersAndRecordsIntoOneFile()
		{
			string[] files = convert("3.04", true);

			Assert.Empty(files.Intersect(Pieces));
			string[] mix = File.ReadAllLines("site.26mix");
			Assert.Equal("     3.04           N: GNSS NAV DATA    M: MIXED NAV DATA", Start.header(mix, "RINEX VERSION / TYPE"));
			Assert.Equal(new[] { "GPSA", "GPSB", "GAL ", "QZSA", "QZSB", "IRNA", "IRNB", "BDSA", "BDSB" },
				mix.Where(line => line.EndsWith("IONOSPHERIC CORR    ")).Select(line => line.Substring(0, 4)));
			Assert.Equal(new[] { "GPUT", "GLUT", "GAUT", "GAGP", "QZUT", "IRUT", "BDUT", "SBUT" },
				mix.Where(line => line.EndsWith("TIME SYSTEM CORR    ")).Select(line => line.Substring(0, 4)));
			Assert.Equal(new[] { "G05", "R03", "R14", "E11", "J01", "I02", "C07", "S20" },
				Start.body("site.26mix").Where(line => line.Length > 3 && line[0] != ' ').Select(line => line.Substring(0, 3)));
		}

		[Fact]
		public void Rinex401NavigationHeadersNameTheReceiverFromTheCatalog()
		{
			convert("4.01", false);

			foreach (string piece in Pieces)
				Assert.Equal("5310K00042          SAMPLE GNSS 3       5.12", Start.header(File.ReadAllLines(piece), "REC # / TYPE / VERS"));
		}

		[Fact]
		public void Rinex401MixedNavDataGivesOneFileWithEverySystemAndNoPieces()
		{
			string[] files = convert("4.01", true, cnav());

			Assert.Empty(files.Intersect(Pieces));
			string[] mix = File.ReadAllLines("site.26mix");
			Assert.Equal("     4.01           N: GNSS NAV DATA    M", Start.header(mix, "RINEX VERSION / TYPE"));
			Assert.Equal("Merged GPS/GLO/GAL/QZS/IRNSS/BDS/SBAS/", Start.header(mix, "COMMENT"));
			string[] body = Start.body("site.26mix");
			// The system messages come from the scan, once each, ahead of the ephemerides.
			Assert.Single(body, line => line.StartsWith("> ION E11"));
			Assert.Single(body, line => line.StartsWith("> STO C07"));
			Assert.Equal(new[] { "G05", "R03", "R14", "E11", "J01", "J02", "I02", "C07", "C19", "S20" },
				body.Where(line => line.StartsWith("> EPH")).Select(line => line.Substring(6, 3)).Distinct());
			// GPS CNAV (28/14): sqrt(a0) = sqrt(26560000 m)
			Assert.Contains("     0.000000000000e+00 1.230000000000e-02 0.000000000000e+00 5.153639490690e+03", body);
			Assert.Contains("> EPH C19 CNV1", body);
			// sqrt(42162200 m + delta_A) for a BeiDou MEO orbit, sqrt(a0) for QZSS.
			Assert.Contains("C19 2026 03 10 01 59 46 6.500000000000e-04 0.000000000000e+00 0.000000000000e+00", body);
			Assert.Contains("     0.000000000000e+00 0.000000000000e+00 0.000000000000e+00 6.493381245545e+03", body);
			Assert.Contains("> EPH J02 CNAV", body);
			Assert.Contains("J02 2026 03 10 02 00 00 7.500000000000e-04 0.000000000000e+00 0.000000000000e+00", body);
			Assert.Contains("     0.000000000000e+00 0.000000000000e+00 0.000000000000e+00 6.493458246574e+03", body);
			Assert.Contains("S20 2026 03 10 02 00 00 6.500000000000e-08 0.000000000000e+00 1.800000000000e+05", body);
		}

		[Fact]
		public void Rinex401SystemMessageEpochsTakeTheirWeekAndColumns()
		{
			// GPS UTC parameters whose 8-bit reference week lies three weeks after the transmission
			CdatType15 utc = new CdatType15();
			utc.a0 = 1.5e-9; utc.tsub0T = 61440; utc.weeknsubT = (Week + 3) % 256; utc.ionoReportTime = Week * 604800.0 + Toc;
			convert("4.01", true, utc);

			string[] body = Start.body("site.26mix");
			Assert.Contains(body, line => line.StartsWith("    2026 03 29 17 04 00"));
			// The IRNSS ION epoch starts in the year column of every other message.
			Assert.StartsWith("    2026 03 10 01 58 30", body[Array.FindIndex(body, line => line.StartsWith("> ION I")) + 1]);
		}

		[Fact]
		public void Rinex401Cnv2EphemeridesWriteTheirHealth()
		{
			// GPS G08 (28/16) and QZSS J03 (28/17) from the L1C message (source 1), health bits 5 and 3.
			CdatType28_16 gps = new CdatType28_16();
			gps.subType = 16; gps.satelliteID = 8; gps.source = 1; gps.week = Week; gps.flag1 = 5;
			gps.tow_msg10 = Toc - 30; gps.toe = Toc; gps.toc = Toc; gps.top = Toc; gps.a0 = 26560000.0;
			CdatType28_17 qzs = new CdatType28_17();
			qzs.subType = 17; qzs.satelliteID = 195; qzs.source = 1; qzs.week = Week; qzs.flag1 = 3;
			qzs.tow_msg10 = Toc - 30; qzs.toe = Toc; qzs.toc = Toc; qzs.top = Toc; qzs.a0 = 42165000.0;
			convert("4.01", false, gps, qzs);

			string[] nav = Start.body("site.26n");
			Assert.StartsWith("     0.000000000000e+00 5.000000000000e+00", nav[Array.IndexOf(nav, "> EPH G08 CNV2") + 7]);
			string[] qzsBody = Start.body("site.26q");
			Assert.StartsWith("     0.000000000000e+00 3.000000000000e+00", qzsBody[Array.IndexOf(qzsBody, "> EPH J03 CNV2") + 7]);
		}

		/// <summary>BeiDou C19 (28/15) and QZSS J02 (28/17) CNAV ephemerides.</summary>
		static CdatRecord[] cnav()
		{
			CdatType28_15 bdsCnav = new CdatType28_15();
			bdsCnav.subType = 15; bdsCnav.satelliteID = 19; bdsCnav.source = 3; bdsCnav.orbitType = 2; bdsCnav.week = Week;
			bdsCnav.tow = Toc - 30; bdsCnav.toe = Toc; bdsCnav.toc = Toc; bdsCnav.top = Toc - 60; bdsCnav.iode = 5; bdsCnav.iodc = 6;
			bdsCnav.a0 = 6.5e-4; bdsCnav.delta_A = 1800.0;
			CdatType28_17 qzsCnav = new CdatType28_17();
			qzsCnav.subType = 17; qzsCnav.satelliteID = 194; qzsCnav.source = 2; qzsCnav.week = Week;
			qzsCnav.tow_msg10 = Toc - 30; qzsCnav.tow_msg11 = Toc - 24; qzsCnav.toe = Toc; qzsCnav.toc = Toc; qzsCnav.top = Toc - 60;
			qzsCnav.a_f0 = 7.5e-4; qzsCnav.a0 = 42165000.0;
			return new CdatRecord[] { bdsCnav, qzsCnav };
		}

		static CdatType28_4 galileo()
		{
			CdatType28_4 eph = new CdatType28_4();
			eph.subType = 4; eph.satelliteID = 11; eph.week = Week; eph.tow = (int)Toc - 30; eph.toe = (int)Toc; eph.toc = Toc;
			eph.iodnav = 77; eph.af0 = 2.5e-4; eph.af1 = -3.2e-12; eph.af2 = 9.9999999999999e-19; eph.crs = 12.5; eph.msub0 = 0.25; eph.eccent = 2e-4; eph.sqrta = 5440.6;
			return eph;
		}

		static CdatType28_5 qzss()
		{
			CdatType28_5 eph = new CdatType28_5();
			eph.subType = 5; eph.satelliteID = 193; eph.week = Week; eph.tow = Toc - 30; eph.toe = Toc; eph.toc = Toc;
			eph.iodc = 33; eph.iode = 33; eph.af0 = 3.5e-4; eph.crs = 7.5; eph.msub0 = -0.5; eph.eccent = 0.075; eph.sqrta = 6493.2;
			return eph;
		}

		static CdatType28_11 beidou()
		{
			CdatType28_11 eph = new CdatType28_11();
			eph.subType = 11; eph.satelliteID = 7; eph.week = Week; eph.tow = Toc - 30; eph.toe = Toc; eph.toc = Toc;
			eph.iodc = 1; eph.iode = 1; eph.af0 = 4.5e-4; eph.crs = 8.5; eph.msub0 = 0.125; eph.eccent = 0.003; eph.sqrta = 6493.4;
			return eph;
		}

		static CdatType28_13 irnss()
		{
			CdatType28_13 eph = new CdatType28_13();
			eph.subType = 13; eph.satelliteID = 2; eph.week = Week; eph.tow = Toc - 30; eph.toe = Toc; eph.toc = Toc;
			eph.iodc = 9; eph.iode = 9; eph.af0 = 5.5e-4; eph.crs = 9.5; eph.msub0 = -0.125; eph.eccent = 0.002; eph.sqrta = 6493.5;
			return eph;
		}

		static CdatType28_1 sbas()
		{
			CdatType28_1 eph = new CdatType28_1();
			eph.subType = 1; eph.satelliteID = 120; eph.week = Week; eph.toe = Toc; eph.af0 = 6.5e-8;
			eph.xPos = 12345678.0; eph.xVel = 2.5; eph.yPos = -23456789.0; eph.yVel = -1.5; eph.zPos = 1234.5; eph.zVel = 0.5;
			return eph;
		}

		static CdatType25_0 broadcast()
		{
			CdatType25_0 message = new CdatType25_0();
			message.gpsTimeOfWeek = Toc; message.gpsWeek = Week; message.waasSVprn = 120;
			message.rawWAASMessage = Enumerable.Range(1, 28).Select(i => (byte)i).ToArray();
			message.rawWAASMessage[0] = 2 << 2;
			message.rawWAASMessage[27] = 0;	// the last 6 bits, which the parity fills
			return message;
		}

		/// <summary>Ionosphere and UTC records: GPS (15), Galileo (32/4), QZSS (32/5), BeiDou (32/6), IRNSS (32/7).</summary>
		static IEnumerable<CdatRecord> ionosphere()
		{
			CdatType15 gps = new CdatType15();
			gps.alpha0 = 1.1e-8; gps.alpha1 = 2.2e-8; gps.alpha2 = -6.0e-8; gps.alpha3 = -1.2e-7;
			gps.beta0 = 90112; gps.beta1 = 16384; gps.beta2 = -196608; gps.beta3 = 65536;
			gps.a0 = -9.3e-10; gps.a1 = -8.9e-15; gps.tsub0T = 405504; gps.deltaTsubLS = 18; gps.deltaTsubLSF = 18;
			gps.weeknsubT = 105; gps.weeknsubLSF = 161; gps.daysn = 7; gps.ionoReportTime = 179000;
			CdatType32_4 gal = new CdatType32_4();
			gal.subType = 4; gal.satelliteID = 11; gal.week = Week; gal.tow = Toc - 60; gal.ai0 = 50.25; gal.ai1 = 0.2344; gal.ai2 = 0.0032;
			gal.a0 = -1.8e-9; gal.a1 = -3.5e-15; gal.deltaTls = 18; gal.deltaTlsf = 18; gal.tot = 172800; gal.wnot = 2409;
			gal.a0g = 2.9e-9; gal.a1g = -1.1e-14; gal.t0g = 169200; gal.wn0g = 2409;
			CdatType32_5 qzs = new CdatType32_5();
			qzs.subType = 5; qzs.alpha0 = 1.3e-8; qzs.alpha1 = 1.4e-8; qzs.alpha2 = -1.5e-7; qzs.alpha3 = -1.6e-7;
			qzs.beta0 = 92160; qzs.beta1 = 32768; qzs.beta2 = -131072; qzs.beta3 = -262144;
			qzs.a0 = 4.6e-9; qzs.a1 = 1.7e-14; qzs.tot = 176400; qzs.delta_t_LS = 18; qzs.delta_t_LSF = 18; qzs.WN_t = 2409;
			CdatType32_6 bds = new CdatType32_6();
			bds.subType = 6; bds.svPRN = 7; bds.wn = 1053; bds.alpha0 = 1.5e-8; bds.alpha1 = 2.6e-8; bds.alpha2 = -5.9e-8; bds.alpha3 = -1.3e-7;
			bds.beta0 = 110592; bds.beta1 = 49152; bds.beta2 = -131072; bds.beta3 = -262144; bds.a0 = -2.7e-9; bds.a1 = 4.4e-15; bds.tot = 172786;
			CdatType32_7 irn = new CdatType32_7();
			irn.subType = 7; irn.haveION = 1; irn.alpha0 = 1.8e-8; irn.alpha1 = 2.9e-8; irn.alpha2 = -6.1e-8; irn.alpha3 = -1.8e-7;
			irn.beta0 = 122880; irn.beta1 = 32768; irn.beta2 = -262144; irn.beta3 = 131072;
			irn.haveUTC = 1; irn.a0 = 7.4e-9; irn.a1 = 3.1e-14; irn.Tsub0T = 179910; irn.deltaT_subLS = 18; irn.deltaT_subLSF = 18;
			irn.wn_subT = Week; irn.tx_wn = Week; irn.tx_tow = Toc - 90;
			return new CdatRecord[] { gps, gal, qzs, bds, irn };
		}
	}
}
