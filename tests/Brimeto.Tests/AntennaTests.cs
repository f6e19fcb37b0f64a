using System.Linq;
using brimeto.rinex;
using Xunit;

namespace Brimeto.Tests
{
	/// <summary>
	/// The antenna and receiver catalogs as the program reads them (config/antenna_catalog.txt,
	/// config/receiver_catalog.txt), and antenna heights reduced to the reference point.
	/// </summary>
	public class AntennaTests
	{
		[Fact]
		public void CatalogsGiveAntennasByTypeCodeAndNameAndReceiversById()
		{
			Assert.Equal(new[] { 0, 1, 2, 3 }, CrinexFile.antennaList.ToArray());

			Brimeto.Antenna.Antenna geodetic = CrinexFile.getAntenna(1);
			Assert.Equal(new object[] { "Example Geodetic A", 1, "EA", "EXMPL GEO-A", true, 1 },
				new object[] { geodetic.Name, geodetic.Type, geodetic.CharCode, geodetic.RINEXName, geodetic.HasRINEXMethod, geodetic.RINEXMethod });
			// A RINEX name of the full 20 characters comes through whole.
			Assert.Equal("EXMPLCHOKE-C    EXRD", CrinexFile.getAntenna("EC").RINEXName);
			Assert.Equal(3, CrinexFile.getAntenna("EC").Type);
			Assert.Equal(new object[] { "", -1, false }, new object[] { CrinexFile.getAntenna(99).Name, CrinexFile.getAntenna(99).Type, CrinexFile.getAntenna(99).HasRINEXMethod });
			Assert.Equal(-1, CrinexFile.getAntenna("ZZ").Type);

			Assert.Equal(2, CrinexFile.getAntennaID("Example Rover B"));
			Assert.Equal(0, CrinexFile.getAntennaID("example rover b"));

			Assert.Equal(new object[] { "SAMPLE GNSS 3", "Sample Instruments", (short)3 },
				new object[] { CrinexFile.getReceiver(3).Name, CrinexFile.getReceiver(3).Manufacturer, CrinexFile.getReceiver(3).Id });
			Assert.Equal(new object[] { "UNKNOWN", (short)255 }, new object[] { CrinexFile.getReceiver(999).Name, CrinexFile.getReceiver(999).Id });
		}

		[Fact]
		public void ArpHeightReducesRVerticalSlantAndMethodHeights()
		{
			new CrinexConverter(null, null);
			// Antenna 1, RINEX method 1 (radial 0, vertical 0.0600): the offset subtracted is 0.0600.
			Assert.Equal(1.5, CrinexConverter.arpHeight(1, 1.5, 'R'));
			// 1.5000 - 0.0600
			Assert.Equal(1.44, CrinexConverter.arpHeight(1, 1.5, 'V'));
			// Slant, method 0 (radial 0.1200, vertical 0.0350): sqrt(1.5024^2 - 0.12^2) = sqrt(2.24280576)
			// = 1.4976; 1.4976 + 0.0350 - 0.0600 = 1.4726
			Assert.Equal(1.4726, CrinexConverter.arpHeight(1, 1.5024, 'S'));
			// Method 2 (radial 0.1300, vertical 0.0400, tape 0.0150): L = 1.6775 + 0.0150 = 1.6925,
			// sqrt(1.6925^2 - 0.13^2) = sqrt(2.84765625) = 1.6875; 1.6875 + 0.0400 - 0.0600 = 1.6675
			Assert.Equal(1.6675, CrinexConverter.arpHeight(1, 1.6775, '2'));
		}
	}
}
