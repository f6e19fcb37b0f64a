using System;
using System.IO;
using brimeto.convertToRinex;
using Xunit;

namespace Brimeto.Tests
{
	public class CommandLineTests
	{
		[Fact]
		public void SplitsFilesSwitchesAndParameterFile()
		{
			CcommandLine commandLine = new CcommandLine(new string[] { "a.dat", "-rx", "5", "@job.txt", "b.t01" });
			Assert.Equal(new[] { "a.dat", "b.t01" }, commandLine.fileNames);
			Assert.Equal("job.txt", commandLine.parameterFile);
			Assert.Equal(5, commandLine.getSwitchInt("rx"));
			Assert.Equal(Int32.MinValue, commandLine.getSwitchInt("q"));
		}

		[Fact]
		public void ParameterFileSkipsCommentsKeepsFirstAndReportsBadNumberWithLine()
		{
			string path = Path.GetTempFileName();
			File.WriteAllLines(path, new[] { "# settings", "name = first # note", "name = second", "flag = yes", "height = 1.5x" });
			var dict = new System.Collections.Generic.Dictionary<string, Cparameter>();
			dict.Add("name", new Cparameter("name", false, Cparameter.paramT.typeStr, ""));
			dict.Add("flag", new Cparameter("flag", false, Cparameter.paramT.typeBool, ""));
			dict.Add("height", new Cparameter("height", false, Cparameter.paramT.typeDbl, ""));
			Exception e = Assert.Throws<Exception>(() => new CparameterFile(path, dict));
			Assert.Contains(" near line 5", e.Message);

			File.WriteAllLines(path, new[] { "# settings", "name = first # note", "name = second", "flag = yes" });
			CparameterFile file = new CparameterFile(path, dict);
			Assert.Equal("first", file.getStr("name"));
			Assert.True(file.getBool("flag"));
			Assert.False(file.haveParam("height"));
		}
	}
}
