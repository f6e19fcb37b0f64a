using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Xunit;

namespace Brimeto.Tests
{
	/// <summary>
	/// RT17/RT27 packet streams (.rt17) converted from the start. Packets are framed as CtcomFile
	/// reads them: 02, status, type, length, data, byte sum of status to data, 03; the fields in the
	/// data are big-endian.
	/// </summary>
	public class StreamTests : IDisposable
	{
		readonly Start m_start = new Start();

		public void Dispose()
		{
			m_start.Dispose();
		}

		const int Week = 2300;
		const double Tow = 345600;	// 2024-02-08 00:00:00 GPS

		[Fact]
		public void RawMeasurementsAndEphemerisConvertToObservationAndNavigationFiles()
		{
			// The ephemeris's flag word has its top bit set.
			Run(Ephemeris(5, 0x80000000),
				Raw(0, 0x01, Concise(Tow, Sv(5, 0), Sv(12, 0))),
				Raw(0, 0x00, Expanded(Tow + 1, Sv(5, 1), Sv(12, 1))),
				Raw(6, 0x00, Epoch27(Tow + 2, Sv(5, 2), Sv(12, 2)), 2));
			string[] obs = Start.body("x.24o");

			for (int k = 0; k < 3; k++)
			{
				int e = Array.IndexOf(obs, "> 2024 02 08 00 00  " + k + ".0000000  0  2");
				Assert.True(e >= 0, "epoch " + k);
				AssertSv(obs[e + 1], Sv(5, k));
				AssertSv(obs[e + 2], Sv(12, k));
			}
			Assert.StartsWith("G05 2024 02 08 02 00 00", Start.body("x.24n")[0]);
		}

		[Fact]
		public void PacketWithBadChecksumIsSkippedAndLaterPacketsConvert()
		{
			byte[] bad = Raw(6, 0x00, Epoch27(Tow + 1, Sv(7, 1)));
			bad[bad.Length - 2]++;
			// The ephemeris gives the start of logging, which names the files (.24o).
			Run(Ephemeris(5), Raw(6, 0x00, Epoch27(Tow, Sv(5, 0))), bad, Raw(6, 0x00, Epoch27(Tow + 2, Sv(12, 2))));
			string[] obs = Start.body("x.24o");

			Assert.Equal(new[] { "> 2024 02 08 00 00  0.0000000  0  1", "> 2024 02 08 00 00  2.0000000  0  1" },
				Array.FindAll(obs, l => l.StartsWith(">")));
			AssertSv(obs[Array.IndexOf(obs, "> 2024 02 08 00 00  2.0000000  0  1") + 1], Sv(12, 2));
		}

		[Fact]
		public void OrbitParameterPacketGivesGpsCnavEphemerisInRinex401()
		{
			// 0x55 sub-type 28 after the prn: source, week, top, toe, tow of messages 10 and 11, then
			// a0, A dot, dn0, dn0 dot, M0, e, omega, Omega0, Omega dot, i0, idot, Cis, Cic, Crs, Crc,
			// Cus, Cuc and three bytes.
			Be orbit = new Be().U(28, 1).U(5, 1).U(2, 1).U(Week, 2).U((long)Tow, 4).U((long)Tow + 7200, 4).U((long)Tow, 4).U((long)Tow, 4);
			double[] values = new double[17];
			values[0] = 26560000.0;
			values[13] = 23.5;
			values[15] = 4e-6;
			values[16] = -2e-6;
			foreach (double v in values)
				orbit.F8(v);
			File.WriteAllLines("job.txt", new[] { "strOutFileVersion = 4.01" });
			Run(new[] { "x.rt17", "@job.txt" }, Packet(0x55, orbit.U(0, 3).ToArray()), Raw(6, 0x00, Epoch27(Tow, Sv(5, 0))));

			string[] nav = Start.body("x.24n");
			int eph = Array.IndexOf(nav, "> EPH G05 CNAV");
			Assert.True(eph >= 0);
			// Crs; then Cuc, e, Cus and sqrt(a0)
			Assert.Equal("     0.000000000000e+00 2.350000000000e+01 0.000000000000e+00 0.000000000000e+00", nav[eph + 2]);
			Assert.Equal("    -2.000000000000e-06 0.000000000000e+00 4.000000000000e-06 5.153639490690e+03", nav[eph + 3]);
		}

		[Fact]
		public void QzssAndGlonassEphemerisPacketsAreScannedAsTheirRecords()
		{
			// 0x55 sub-type 14 (QZSS J01) and sub-type 9 (GLONASS R03, channel 5, day 39 of 2024, toe 03:00 Moscow)
			Be qzss = new Be().U(14, 1).U(193, 1).U(0, 1).U(Week, 2).U(33, 2).U(0, 1).U(33, 1)
				.U((long)Tow, 4).U((long)Tow + 7200, 4).U((long)Tow + 7200, 4);
			Be glonass = new Be().U(9, 1).U(3, 1).U(Week, 2).U((long)Tow, 4).U(Week, 2).U((long)Tow, 4)
				.U(39, 2).U(12, 1).U(18, 1).U(0, 1).U(0, 4).U(0, 1).U(0, 1).U(5, 1).U(0, 1).U(1, 1).U(0, 1);
			for (int i = 0; i < 19; i++)
				qzss.F8(i == 10 ? 6493.0 : 0);
			for (int i = 0; i < 14; i++)
				glonass.F8(i == 0 ? 12345678.0 : 0);
			Run(Packet(0x55, qzss.U(0, 4).ToArray()), Packet(0x55, glonass.ToArray()), Raw(6, 0x00, Epoch27(Tow, Sv(5, 0))));

			Assert.StartsWith("J01 2024 02 08 02 00 00", Start.body("x.24q")[0]);
			Assert.Equal("  1 R03  5", Start.header(File.ReadAllLines("x.24o"), "GLONASS SLOT / FRQ #"));
		}

		[Fact]
		public void EpochsAfterALostPageConvertAndNameTheFileByTheirYear()
		{
			// Only 0x57/6 epochs, so the start of logging (the file's year) comes from them. The first
			// epoch lost its second page; the next ones come with other reply numbers.
			byte[] twoPages = Raw(6, 0x00, Epoch27(Tow, Sv(5, 0), Sv(12, 0)), 2);
			byte[] firstPage = new byte[twoPages[3] + 6];
			Array.Copy(twoPages, firstPage, firstPage.Length);
			Run(firstPage, Raw(6, 0x00, Epoch27(Tow + 1, Sv(5, 1)), 1, 2), Raw(6, 0x00, Epoch27(Tow + 2, Sv(5, 2)), 1, 3));

			Assert.Equal(new[] { "> 2024 02 08 00 00  1.0000000  0  1", "> 2024 02 08 00 00  2.0000000  0  1" },
				Array.FindAll(Start.body("x.24o"), l => l.StartsWith(">")));
		}

		/// <summary>One satellite of epoch k: PRN, pseudorange (m) and L1 phase (cycles).</summary>
		static double[] Sv(int prn, int k)
		{
			return new double[] { prn, 20000000 + prn * 100000 + k * 100, 100000000.5 + prn * 1000 + k };
		}

		static void AssertSv(string line, double[] sv)
		{
			Assert.StartsWith(string.Format(CultureInfo.InvariantCulture, "G{0:00}  {1:0.000}", sv[0], sv[1]), line);
			Assert.Contains((-sv[2]).ToString("0.000", CultureInfo.InvariantCulture), line);
		}

		/// <summary>Writes the packets to x.rt17 and runs the start on it.</summary>
		void Run(params byte[][] packets)
		{
			Run(new[] { "x.rt17" }, packets);
		}

		void Run(string[] args, params byte[][] packets)
		{
			using (FileStream f = File.Create("x.rt17"))
				foreach (byte[] p in packets)
					f.Write(p, 0, p.Length);
			Assert.Equal(0, m_start.main(args));
		}

		// ---- packets ----

		static byte[] Packet(byte type, byte[] data)
		{
			List<byte> p = new List<byte> { 0x02, 0x00, type, (byte)data.Length };
			p.AddRange(data);
			byte sum = 0;
			for (int i = 1; i < p.Count; i++)
				sum += p[i];
			p.Add(sum);
			p.Add(0x03);
			return p.ToArray();
		}

		/// <summary>
		/// 0x57 raw data of one sub-type: the body is cut into the given number of pages, each with
		/// the sub-type, page number and total in one byte, reply number and message flags.
		/// </summary>
		static byte[] Raw(byte subType, byte flags, Be body, int pages = 1, byte reply = 1)
		{
			byte[] all = body.ToArray();
			List<byte> stream = new List<byte>();
			int size = (all.Length + pages - 1) / pages;
			for (int page = 1; page <= pages; page++)
			{
				List<byte> data = new List<byte> { subType, (byte)(page << 4 | pages), reply, flags };
				for (int i = (page - 1) * size; i < Math.Min(all.Length, page * size); i++)
					data.Add(all[i]);
				stream.AddRange(Packet(0x57, data.ToArray()));
			}
			return stream.ToArray();
		}

		/// <summary>Sub-type 0, concise blocks: L1 C/A and phase valid (flags1 0x50), no L2.</summary>
		static Be Concise(double tow, params double[][] svs)
		{
			Be b = new Be().F8(tow * 1000).F8(0).U(svs.Length, 1);
			foreach (double[] sv in svs)
				b.U((long)sv[0], 1).U(0x50, 1).U(0, 1).U(45, 1).U(120, 2).U(180, 1).F8(sv[1]).F8(sv[2]).F4(-1000);
			return b;
		}

		/// <summary>Sub-type 0, expanded blocks (8-byte values, status byte, 2-byte elevation).</summary>
		static Be Expanded(double tow, params double[][] svs)
		{
			Be b = new Be().F8(tow * 1000).F8(0).U(svs.Length, 1);
			foreach (double[] sv in svs)
				b.U((long)sv[0], 1).U(0x50, 1).U(0, 1).U(0, 1).U(45, 2).U(120, 2).F8(45).F8(sv[1]).F8(sv[2]).F8(-1000).F8(0);
			return b;
		}

		/// <summary>
		/// Sub-type 6: epoch header, then per GPS satellite a header and one L1 C/A block with
		/// phase, code and Doppler valid (flags 0x27): range in 1/128 m, phase in 1/32768 cycle.
		/// </summary>
		static Be Epoch27(double tow, params double[][] svs)
		{
			Be b = new Be().U(12, 1).U(Week, 2).U((long)(tow * 1000), 4).U(0, 3).U(svs.Length, 1).U(0, 1);
			foreach (double[] sv in svs)
				b.U(8, 1).U((long)sv[0], 1).U(0, 1).U(1, 1).U(1, 1).U(45, 1).U(60, 1).U(0, 1)
					.U(20, 1).U(0, 1).U(0, 1).U(450, 2).U((long)(sv[1] * 128), 4).U((long)(sv[2] * 32768), 6)
					.U(0, 1).U(0x27, 1).U(-1000 * 256, 3);
			return b;
		}

		/// <summary>0x55 sub-type 1, GPS ephemeris, toc = toe = 02:00.</summary>
		static byte[] Ephemeris(int prn, long flags = 0)
		{
			Be b = new Be().U(1, 1).U(prn, 1).U(Week, 2).U(33, 2).U(0, 1).U(33, 1)
				.U((long)Tow, 4).U((long)Tow + 7200, 4).U((long)Tow + 7200, 4);
			double[] values = new double[19];	// tGD, af2, af1, af0, crs, dn, m0, cuc, e, cus, sqrtA, ...
			values[3] = 1e-5;
			values[8] = 0.01;
			values[10] = 5153.7;
			foreach (double v in values)
				b.F8(v);
			return Packet(0x55, b.U(flags, 4).ToArray());
		}

		/// <summary>Big-endian field writer.</summary>
		class Be
		{
			readonly List<byte> m_bytes = new List<byte>();

			public Be U(long value, int width)
			{
				for (int i = width - 1; i >= 0; i--)
					m_bytes.Add((byte)(value >> (8 * i)));
				return this;
			}
			public Be F8(double value) { return U(BitConverter.DoubleToInt64Bits(value), 8); }
			public Be F4(float value) { return U(BitConverter.ToInt32(BitConverter.GetBytes(value), 0), 4); }
			public byte[] ToArray() { return m_bytes.ToArray(); }
		}
	}
}
