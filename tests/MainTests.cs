using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;

namespace AMT.Tests
{
	public class MainTests : AppTest
	{
		[Fact]
		public void StartReadsTheChosenVersionsHomeAndItsOwnFolder()
		{
			Assert.Equal("Software\\AeroMapV2", AM.AMRegPath);
			string v2 = AM.AMPath;
			Assert.EndsWith("/navapp/AeroMapV2/", v2);
			Assert.Equal(AmtPath, AM.AMTPath);

			ComboBox version = Get<ComboBox>(main, "comboBox1");
			version.SelectedIndex = 1;
			Assert.Equal("Software\\AeroMapVR3", AM.AMRegPath);
			Assert.EndsWith("/navapp/AeroMapVR3/", AM.AMPath);

			// No key for the chosen version: the earlier home stays.
			Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree("Software\\AeroMapV2");
			version.SelectedIndex = 0;
			Assert.Equal("Software\\AeroMapV2", AM.AMRegPath);
			Assert.EndsWith("/navapp/AeroMapVR3/", AM.AMPath);
		}
	}
}
