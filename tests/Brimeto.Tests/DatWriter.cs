using System.Collections.Generic;
using System.IO;
using brimeto.file;

namespace Brimeto.Tests
{
	/// <summary>
	/// Writes records of the program's own classes as DAT blocks: the 4-byte CdatHeader, with the
	/// lengths that CdatHeader.length() reads back, then the body that writeToStream writes.
	/// </summary>
	static class DatWriter
	{
		public static byte[] block(CdatRecord record)
		{
			MemoryStream body = new MemoryStream();
			record.writeToStream(new BinaryWriter(body));
			int length = (int)body.Length + 4;
			switch ((datType)record.header.recordType)
			{
				case datType.t12: case datType.t17: case datType.t27: case datType.t29: case datType.t101: case datType.t102:
					record.header.len1 = (byte)length;
					record.header.len2 = (byte)(length >> 8);
					break;
				case datType.t00: case datType.t01: case datType.t02:
					record.header.len2 = (byte)length;
					break;
				default:
					record.header.len1 = (byte)length;
					break;
			}
			MemoryStream block = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(block);
			record.header.writeToStream(writer);
			writer.Write(body.ToArray());
			return block.ToArray();
		}

		public static void write(string path, IEnumerable<CdatRecord> records)
		{
			using (FileStream file = File.Create(path))
			{
				foreach (CdatRecord record in records)
				{
					byte[] bytes = block(record);
					file.Write(bytes, 0, bytes.Length);
				}
			}
		}
	}
}
