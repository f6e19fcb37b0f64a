using System;
using System.IO;
using System.Linq;

namespace Brimeto.Tests
{
	/// <summary>
	/// Runs the program from its start, Main with arguments, in a fresh temp folder that is the
	/// current directory (input names stay relative: a leading '/' would be a switch). The tests run
	/// one at a time (tests/run), since the current directory and the console belong to the process.
	/// </summary>
	class Start : IDisposable
	{
		public readonly string folder = Path.Combine(Path.GetTempPath(), "brimeto-" + Guid.NewGuid().ToString("N"));
		public string errors;
		readonly string m_startFolder = Environment.CurrentDirectory;

		public Start()
		{
			Directory.CreateDirectory(folder);
			Environment.CurrentDirectory = folder;
		}

		public void Dispose()
		{
			Environment.CurrentDirectory = m_startFolder;
			Directory.Delete(folder, true);
		}

		public int main(params string[] args)
		{
			TextWriter output = Console.Out, errorOutput = Console.Error;
			StringWriter captured = new StringWriter();
			Console.SetOut(new StringWriter());
			Console.SetError(captured);
			try
			{
				return (int)typeof(brimeto.convertToRinex.CcommandLine).Assembly.EntryPoint.Invoke(null, new object[] { args });
			}
			finally
			{
				Console.SetOut(output);
				Console.SetError(errorOutput);
				errors = captured.ToString();
			}
		}

		/// <summary>The text of the first header record with this label.</summary>
		public static string header(string[] lines, string label)
		{
			return lines.First(line => line.Length > 60 && line.Substring(60).TrimEnd() == label).Substring(0, 60).TrimEnd();
		}

		/// <summary>The lines of a RINEX file after its header.</summary>
		public static string[] body(string path)
		{
			string[] lines = File.ReadAllLines(path);
			return lines.Skip(Array.FindIndex(lines, line => line.TrimEnd().EndsWith("END OF HEADER")) + 1).ToArray();
		}
	}
}
