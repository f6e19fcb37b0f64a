using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using brimeto.file;
using Xunit;

namespace Brimeto.Tests
{
	/// <summary>
	/// The MET and AUX files (records 16/254 and 20, by strMetFileGeneration) and the three naming
	/// schemes (strOutFileExt), from the start on the sample records plus the records each case needs.
	/// </summary>
	public class OutputFileTests : IDisposable
	{
		/// <summary>Pressure 1.0132 bar, dry temperature 21.50 C, humidity 45.6 %, at 02:00:04 (a whole second).</summary>
		const string MetSentence = "180004.0|1|$PASHS,XDR,P,1.0132,B,PRESS,C,21.50,C,TEMP,H,45.6,P,HUM";
		/// <summary>Dry temperature 22.50 C, humidity 51.2 %, pressure 1009.8, at 02:00:06.5.</summary>
		const string WixdrSentence = "180006.5|1|$WIXDR,C,22.50,C,DryAir,G,0.0,P,DewPt,H,51.2,P,ID,G,0.0,C,SensHeat,A,0.0,b,ID,P,1009.8,P";
		/// <summary>North tilt 0.12 and east tilt -0.05 degrees, sensor temperature 2150, at 02:00:06.</summary>
		const string TiltSentence = "180006.0|1|$PASHS,XDR,A,0.12,D,TILTN,A,-0.05,D,TILTE,C,2150,C,TEMP";

		readonly Start m_start = new Start();

		public void Dispose()
		{
			m_start.Dispose();
		}

		static CdatType16_254 sensor(string message)
		{
			CdatType16_254 record = new CdatType16_254();
			record.met3Message = message;
			return record;
		}

		/// <summary>A record 20 of 1013.2 mbar, 21.50 C and 45.6 % at 02:00:07.5.</summary>
		static CdatType20_0 weather()
		{
			CdatType20_0 record = new CdatType20_0();
			record.timeOfWeek = SampleRecords.FirstSecond + 7.5;
			record.pressure = 10132; record.tempDryBulb = 2150; record.humidity = 456;
			return record;
		}

		/// <summary>The sample records with these records before the last epoch.</summary>
		static List<CdatRecord> with(params CdatRecord[] extra)
		{
			List<CdatRecord> records = SampleRecords.records();
			records.InsertRange(records.Count - 1, extra);
			return records;
		}

		/// <summary>
		/// A 33/30 station block laid out as the reader takes it: sub-record byte 30, the nine-character
		/// station, one closing character, then first measure time (GPS seconds), duration (s) and
		/// interval (ms).
		/// </summary>
		static byte[] station(string name, uint firstTime, uint duration, uint interval)
		{
			MemoryStream block = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(block);
			writer.Write(new byte[] { 0x74, 27, 30, 33, 30 });
			writer.Write(Encoding.ASCII.GetBytes(name + "]"));
			writer.Write(firstTime); writer.Write(duration); writer.Write(interval);
			return block.ToArray();
		}

		static string[] outputs()
		{
			return Directory.GetFiles(".").Select(Path.GetFileName)
				.Where(name => !name.EndsWith(".dat") && !name.EndsWith(".txt")).OrderBy(name => name, StringComparer.Ordinal).ToArray();
		}

		[Fact]
		public void IfPresentWritesMetEpochsFromRecords16And20AndAuxEpochsFromTilt()
		{
			DatWriter.write("site.dat", with(sensor(MetSentence), sensor(TiltSentence), sensor(WixdrSentence), weather()));
			Assert.Equal(0, m_start.main("site.dat"));

			Assert.Equal(new[] { "site.26a", "site.26g", "site.26m", "site.26n", "site.26o" }, outputs());
			string[] met = File.ReadAllLines("site.26m");
			Assert.Equal("     3.04           MET DATA", Start.header(met, "RINEX VERSION / TYPE"));
			Assert.Equal("     3    PR    TD    HR", Start.header(met, "# / TYPES OF OBSERV"));
			Assert.Equal(new[] { " 26 03 10 02 00 04 1013.2   21.5   45.6", " 26 03 10 02 00 06 1009.8   22.5   51.2",
				" 26 03 10 02 00 07 1013.2   21.5   45.6" }, Start.body("site.26m"));
			string[] aux = File.ReadAllLines("site.26a");
			Assert.Equal("     3    TE    TN    TT", Start.header(aux, "# / TYPES OF OBSERV"));
			// East -0.05 and north 0.12 degrees in tenths of a milliradian (x 174.53), then 2150 / 100.
			Assert.Equal(new[] { " 26 03 10 02 00 06   -8.7   20.9   21.5" }, Start.body("site.26a"));
		}

		[Fact]
		public void IfPresentWritesNoAuxFileWithoutTiltData()
		{
			DatWriter.write("site.dat", with(weather()));
			Assert.Equal(0, m_start.main("site.dat"));

			Assert.Equal(new[] { " 26 03 10 02 00 07 1013.2   21.5   45.6" }, Start.body("site.26m"));
			Assert.False(File.Exists("site.26a"));
		}

		[Fact]
		public void AlwaysCreateWritesHeaderOnlyMetAndAuxFilesWithoutTheirData()
		{
			DatWriter.write("site.dat", SampleRecords.records());
			File.WriteAllLines("job.txt", new[] { "strMetFileGeneration = alwaysCreate" });
			Assert.Equal(0, m_start.main("site.dat", "@job.txt"));

			Assert.Equal("SAMPLE HILL", Start.header(File.ReadAllLines("site.26m"), "MARKER NAME"));
			Assert.Empty(Start.body("site.26m"));
			Assert.Equal("SAMPLE HILL", Start.header(File.ReadAllLines("site.26a"), "MARKER NAME"));
			Assert.Empty(Start.body("site.26a"));
		}

		[Fact]
		public void ObsNavMetSchemeNamesTheOutputsAfterTheInput()
		{
			DatWriter.write("site.dat", with(sensor(MetSentence), sensor(TiltSentence)));
			File.WriteAllLines("job.txt", new[] { "strOutFileExt = OBS, NAV, MET" });
			Assert.Equal(0, m_start.main("site.dat", "@job.txt"));

			Assert.Equal(new[] { "site.aux", "site.glo", "site.met", "site.nav", "site.obs" }, outputs());
		}

		[Fact]
		public void LongFileNamesComeFromTheStationRecord()
		{
			DatWriter.write("site.dat", SampleRecords.records());
			// 10 March 2026 02:00 (day 069), one hour of 5 s epochs.
			byte[] block = station("SMPL00CHE", SampleRecords.Week * 604800u + SampleRecords.FirstSecond, 3600, 5000);
			using (FileStream file = new FileStream("site.dat", FileMode.Append))
				file.Write(block, 0, block.Length);
			File.WriteAllLines("job.txt", new[] { "strOutFileExt = Long File Name" });
			Assert.Equal(0, m_start.main("site.dat", "@job.txt"));

			Assert.Equal(new[] { "SMPL00CHE_R_20260690200_01H_05S_MO.rnx", "SMPL00CHE_R_20260690200_01H_GN.rnx", "SMPL00CHE_R_20260690200_01H_RN.rnx" },
				outputs());
		}

		[Fact]
		public void LongFileNamesWithoutStationRecordGiveAnUnknownDataRate()
		{
			DatWriter.write("site.dat", SampleRecords.records());
			File.WriteAllLines("job.txt", new[] { "strOutFileExt = Long File Name" });
			Assert.Equal(0, m_start.main("site.dat", "@job.txt"));

			string obs = outputs().Single(name => name.EndsWith("MO.rnx"));
			Assert.EndsWith("_00U_MO.rnx", obs);
			Assert.Equal(3, Start.body(obs).Count(line => line.StartsWith(">")));
		}
	}
}
