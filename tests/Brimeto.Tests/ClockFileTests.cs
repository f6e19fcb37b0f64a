using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using brimeto.datetime;
using brimeto.rinex;
using Xunit;

namespace Brimeto.Tests
{
	public class ClockFileTests
	{
		static string Rec(string first60, string label)
		{
			return first60.PadRight(60) + label.PadRight(20);
		}

		// Header of an AR + AS clock file, in the columns the reader takes apart.
		static List<string> Header()
		{
			return new List<string> {
				Rec("     2.00           C", "RINEX VERSION / TYPE"),
				Rec("TESTPGM             TESTER              20260101 000000", "PGM / RUN BY / DATE"),
				Rec("    18", "LEAP SECONDS"),
				Rec("     2    AR    AS", "# / TYPES OF DATA"),
				Rec("IGS  IGS TEST CENTER", "ANALYSIS CENTER"),
				Rec("     1 2026  1  1  0  0  0.000000 2026  1  1  0 15  0.000000", "# OF CLK REF"),
				Rec("USNO 40451S003                           1.000000000000E-09", "ANALYSIS CLK REF"),
				Rec("     1    IGS00", "# OF SOLN STA / TRF"),
				Rec("USNO 40451S003            1112189000 -4842955000  3985352000", "SOLN STA NAME / NUM"),
				Rec("     2", "# OF SOLN SATS"),
				Rec("  1  5", "PRN LIST"),
				Rec("", "END OF HEADER"),
			};
		}

		static void Near(double expected, double actual)
		{
			Assert.Equal(expected, actual, System.Math.Abs(expected) * 1e-11);
		}

		static string WriteFile(List<string> lines)
		{
			string path = Path.GetTempFileName();
			File.WriteAllLines(path, lines);
			return path;
		}

		[Fact]
		public void ReadsHeaderAndEpochsAndWritesThemBack()
		{
			List<string> lines = Header();
			lines.Add("AR USNO 2026 01 01 00 00  0.000000  2   -1.234567890120E-04  5.000000000000E-11");
			lines.Add("AS G05  2026 01 01 00 15 30.000000  4    2.500000000000E-05  1.000000000000E-10");
			lines.Add("-3.000000000000E-12  4.000000000000E-13");
			string inPath = WriteFile(lines);
			string outPath = inPath + ".clk";

			CclockDataFile reader = new CclockDataFile(inPath, FileMode.Open);
			reader.readHeader();
			CclkEpoch ar, @as, none;
			reader.readEpoch(out ar);
			reader.readEpoch(out @as);
			Assert.Equal((ushort)0, reader.readEpoch(out none));
			reader.Close();
			Assert.Equal("", reader.errorMessages);

			CclockDataFile writer = new CclockDataFile(outPath, FileMode.Create);
			writer.rinexHeaderImage = reader.rinexHeaderImage;
			writer.writeHeaderImage();
			writer.writeEpoch(ar);
			writer.writeEpoch(@as);
			writer.Close();

			CclockDataFile back = new CclockDataFile(outPath, FileMode.Open);
			back.readHeader();
			Assert.Equal("", back.errorMessages);
			Assert.Equal(2.00f, back.formatVersion);
			Assert.Equal((ushort)18, back.leapSec);
			Assert.Equal(new[] { clkTypeT.AR, clkTypeT.AS }, new[] { back.clkTypeList[0], back.clkTypeList[1] });
			Assert.Equal("IGS", back.ACDesignator);
			Assert.True(back.analysisStopEpoch == new CdateTime(2026, 1, 1, 0, 15, 0.0));
			Assert.Equal("USNO", back.clkRefList[0].rcvrSatName);
			Near(1e-9, back.clkRefList[0].aprioriClkConstraint);
			Assert.Equal(-4842955000.0, back.solnStnList[0].stnY);
			Assert.Equal(new ushort[] { 1, 5 }, back.prnList);

			back.readEpoch(out ar);
			back.readEpoch(out @as);
			back.Close();
			Assert.Equal(clkTypeT.AR, ar.clockDataType);
			Assert.Equal("USNO", ar.rcvrSatName);
			Near(-1.23456789012e-4, ar.clockBias);
			Near(5e-11, ar.clockBiasSigma);
			Assert.Equal(clkTypeT.AS, @as.clockDataType);
			Assert.True(@as.epochTime == new CdateTime(2026, 1, 1, 0, 15, 30.0));
			Assert.Equal((ushort)4, @as.numDataValues);
			Near(2.5e-5, @as.clockBias);
			Near(-3e-12, @as.clockRate);
			Near(4e-13, @as.clockRateSigma);
			File.Delete(inPath);
			File.Delete(outPath);
		}

		[Fact]
		public void PrnListOfMoreThanThirtySatellitesIsReadFromEachOfItsLines()
		{
			// 15 numbers a line, each in 3 columns and a space
			Func<int, int, string> prns = (first, last) => string.Concat(Enumerable.Range(first, last - first + 1).Select(prn => prn.ToString().PadLeft(3) + " "));
			List<string> lines = Header();
			lines[9] = Rec("    31", "# OF SOLN SATS");
			lines[10] = Rec(prns(1, 15), "PRN LIST");
			lines.InsertRange(11, new[] { Rec(prns(16, 30), "PRN LIST"), Rec(prns(31, 31), "PRN LIST") });
			string path = WriteFile(lines);

			CclockDataFile reader = new CclockDataFile(path, FileMode.Open);
			reader.readHeader();
			reader.Close();
			File.Delete(path);
			Assert.Equal(Enumerable.Range(1, 31).Select(prn => (ushort)prn), reader.prnList);
		}

		[Fact]
		public void AsDataWithoutPrnListIsRejected()
		{
			List<string> lines = Header();
			lines.RemoveAt(10);
			string path = WriteFile(lines);
			CclockDataFile reader = new CclockDataFile(path, FileMode.Open);
			CrequiredRecordMissingException e = Assert.Throws<CrequiredRecordMissingException>(() => reader.readHeader());
			reader.Close();
			File.Delete(path);
			Assert.Contains("missing Header record: PRN LIST", e.Message);
		}
	}
}
