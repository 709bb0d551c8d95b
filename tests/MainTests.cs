/*
 * Checks the main window held in main. Choosing a version in comboBox1 sets AM.AMRegPath and, when
 * that version's registry key exists, AM.AMPath as well. Each button opens its screen through
 * Drive, and the picture box's context menu clears the history values.
 */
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
			Assert.EndsWith("/navapp/AeroMapV2/", AM.AMPath);
			Assert.Equal(AmtPath, AM.AMTPath);

			ComboBox version = Get<ComboBox>(main, "comboBox1");
			// Index 1 selects the second version, so both the registry path and the home folder
			// change.
			version.SelectedIndex = 1;
			Assert.Equal("Software\\AeroMapVR3", AM.AMRegPath);
			Assert.EndsWith("/navapp/AeroMapVR3/", AM.AMPath);

			// No key for the chosen version: the earlier home stays.
			Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree("Software\\AeroMapV2");
			version.SelectedIndex = 0;
			Assert.Equal("Software\\AeroMapV2", AM.AMRegPath);
			Assert.EndsWith("/navapp/AeroMapVR3/", AM.AMPath);
		}

		[Fact]
		public void EachTapOpensItsScreenWithTheMainWindowHiddenByEditors()
		{
			List<string> seen = new List<string>();
			foreach (string button in new string[] { "button1", "button2a", "button2b", "button3", "button4", "button5" })
			{
				Drive(delegate { Tap(button); }, delegate(Form f) { seen.Add(f.GetType().Name + " " + main.Visible); });
				Assert.True(main.Visible);
			}
			// Form1 to Form3 hide the main window while open, but Form4 and Form5 leave it shown.
			// button2a and button2b both open Form2, and main is visible again after each screen.
			Assert.Equal(new string[] { "Form1 False", "Form2 False", "Form2 False", "Form3 False", "Form4 True", "Form5 True" }, seen);

			// The screens opened above may have added messages, so the list is cleared before the
			// about box is checked.
			messages.Clear();
			Drive(delegate { Tap("buttonAbout"); });
			Assert.StartsWith("AMTweaker\nVersion", messages[0]);
		}

		[Fact]
		public void HistoryMenuDeletesBothHistoriesOnly()
		{
			Microsoft.Win32.RegistryKey key = Key();
			foreach (string name in new string[] { "SEARCH1", "SI00", "SI29", "ADRC00", "ADRC29" })
				key.SetValue(name, "x");
			key.SetValue("cfgColArrow", "1");
			ContextMenu menu = Get<PictureBox>(main, "pictureBox1").ContextMenu;

			Drive(delegate { Click(menu, "Előzménylisták törlése"); });
			// Only SEARCH1 and the SI and ADRC values are removed. homedir, not seeded here, stays
			// with cfgColArrow.
			Assert.Equal(new string[] { "cfgColArrow", "homedir" }, Sorted(Key().GetValueNames()));
			Assert.Equal(new string[] { "Kész!" }, messages);

			// No key for the chosen version: nothing is done, nothing is said.
			Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(AM.AMRegPath);
			Drive(delegate { Click(menu, "Előzménylisták törlése"); });
			// Still only the first Kész!, so the second run added no message.
			Assert.Single(messages);
		}

		[Fact]
		public void ExitClosesTheProgram()
		{
			// Exit disposes the main window rather than just hiding it.
			Tap("buttonExit");
			Assert.True(main.IsDisposed);
		}
	}
}
