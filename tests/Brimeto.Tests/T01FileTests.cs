using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using brimeto.file;
using Xunit;

namespace Brimeto.Tests
{
	/// <summary>
	/// T01 and T00 input: the sample records in the stand-in decoder's "T01S" frames (STX, LEN as
	/// uint16 LE, DAT blocks, CHK = LEN bytes + payload sum mod 256, ETX), read through Ct01File and
	/// Ct00File.
	/// </summary>
	public class T01FileTests : IDisposable
	{
		readonly Start m_start = new Start();

		public void Dispose()
		{
			m_start.Dispose();
		}

		/// <summary>The sample records, perFrame DAT blocks to a frame.</summary>
		static List<byte[]> frames(int perFrame)
		{
			List<byte[]> blocks = SampleRecords.records().Select(DatWriter.block).ToList();
			List<byte[]> list = new List<byte[]>();
			for (int first = 0; first < blocks.Count; first += perFrame)
			{
				byte[] payload = blocks.Skip(first).Take(perFrame).SelectMany(block => block).ToArray();
				byte[] lengths = { (byte)payload.Length, (byte)(payload.Length >> 8) };
				int sum = lengths.Concat(payload).Sum(b => b);
				list.Add(new byte[] { 2 }.Concat(lengths).Concat(payload).Concat(new byte[] { (byte)sum, 3 }).ToArray());
			}
			return list;
		}

		static string[] withoutRunDate(string path)
		{
			return File.ReadAllLines(path).Where(line => !line.EndsWith("PGM / RUN BY / DATE ")).ToArray();
		}

		[Theory]
		[InlineData("site.t01", 3)]
		[InlineData("site.t00", 1)]
		public void ConvertsLikeTheSameRecordsInADatFile(string input, int perFrame)
		{
			DatWriter.write("same.dat", SampleRecords.records());
			// With 3 a frame: 05/0 05/2 16/3, 16/27 21 28/14, 28/2 28/2 27, 27 27.
			File.WriteAllBytes(input, frames(perFrame).SelectMany(frame => frame).ToArray());

			Assert.Equal(0, m_start.main("same.dat", input));
			foreach (string extension in new[] { ".26o", ".26n", ".26g" })
				Assert.Equal(withoutRunDate("same" + extension), withoutRunDate("site" + extension));
		}

		[Theory]
		[InlineData("site.t01", 3)]
		[InlineData("site.t00", 1)]
		public void BadChecksumIsWarnedAndTheFramesAfterItAreStillRead(string input, int perFrame)
		{
			List<byte[]> list = frames(perFrame);
			// The second frame: 16/27, 21 and 28/14 with 3 a frame, else 05/2.
			list[1][list[1].Length - 2]++;
			File.WriteAllBytes(input, list.SelectMany(frame => frame).ToArray());

			FileInfo info = new FileInfo(input);
			using (Ct01File reader = perFrame == 1 ? new Ct00File(info, FileMode.Open) : new Ct01File(info, FileMode.Open))
			{
				reader.performScan();
				Assert.Contains("T01 Error = checksum", reader.warningMessages);
				Assert.Equal(perFrame == 1 ? 1 : 2, reader.fileStatus.recordSummary[5]);
				Assert.Equal(perFrame == 1 ? 2 : 1, reader.fileStatus.recordSummary[16]);
				Assert.Equal(3, reader.fileStatus.recordSummary[27]);
			}
		}
	}
}
