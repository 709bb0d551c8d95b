/*
 * Checks the colour-profile screen that button1 opens. Each test first writes an AMTweaker.xml
 * data set: a ColorProfiles list plus one key/value table per profile, together with preview
 * images and icon files. It then opens the screen through Open and asserts on the combo box, the
 * preview bitmap, registry values under Key(), files in the res folder and the texts collected in
 * messages. WriteProfiles must run before Open, because the screen reads the XML as it opens. A
 * test that skips it sees the screen build a Backup profile of its own.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace AMT.Tests
{
	public class Form1Tests : AppTest
	{
		/// <summary>
		/// The path lies under HOME rather than AmtPath, so Dusk's preview can only load if an
		/// absolute PreviewIMG is used as it stands. Night's relative night.png is found beside the
		/// program.
		/// </summary>
		private static readonly string Dusk = Environment.GetEnvironmentVariable("HOME") + "/dusk.png";

		/// <summary>Night's preview lies beside the program, Day has none, Dusk's is given in full.</summary>
		private void WriteProfiles()
		{
			DataSet ds = new DataSet("AMTweaker");
			// The ColorProfiles table sets the combo order and each profile's comment and preview.
			// Each profile's colours and icons live in a separate table named after the profile.
			DataTable list = ds.Tables.Add("ColorProfiles");
			list.Columns.Add("Name");
			list.Columns.Add("Comment");
			list.Columns.Add("PreviewIMG");
			list.Rows.Add("Night", "Dark", "night.png");
			list.Rows.Add("Day", "Bright", "");
			list.Rows.Add("Dusk", "Evening", Dusk);
			// Arguments pair up as key then value. Night sets a colour and three icon files, Day a
			// colour and an empty navQVGA, Dusk only a colour.
			Profile(ds, "Night", "cfgColArrow", "111", "navQVGA", "nav.dat", "hudQVGA", "hud.dat", "poiVGA", "poi.dat");
			Profile(ds, "Day", "cfgColArrow", "222", "navQVGA", "");
			Profile(ds, "Dusk", "cfgColArrow", "333");
			ds.WriteXml(AmtPath + "AMTweaker.xml");
			// The two sizes differ (300x250 and 100x80), so a test can tell from the preview's
			// size which image was loaded.
			new Bitmap(300, 250).Save(AmtPath + "night.png", ImageFormat.Png);
			new Bitmap(100, 80).Save(Dusk, ImageFormat.Png);
			// Each .dat holds its own name, so the apply tests can see which source file reached
			// which res file.
			foreach (string name in new string[] { "nav", "hud", "poi" })
				File.WriteAllText(AmtPath + name + ".dat", name);
		}

		private static void Profile(DataSet ds, string name, params string[] keyValues)
		{
			DataTable t = ds.Tables.Add(name);
			t.Columns.Add("Key");
			t.Columns.Add("Value");
			// keyValues must have an even length: the key is read at i and its value at i+1.
			for (int i = 0; i < keyValues.Length; i += 2)
				t.Rows.Add(keyValues[i], keyValues[i + 1]);
		}

		private void Open(params Action<Form>[] steps)
		{
			// Taps button1 on the main window, which opens Form1, and hands that form to each step
			// in turn.
			Drive(delegate { Tap("button1"); }, steps);
		}

		private static ComboBox Profiles(Form f)
		{
			return Get<ComboBox>(f, "comboBox1");
		}

		private static Bitmap Preview(Form f)
		{
			return Get<Bitmap>(f, "img");
		}

		private static string Res(string file)
		{
			// For example, Res("nav24") is AM.AMPath followed by res/nav24.dat.
			return AM.AMPath + "res/" + file + ".dat";
		}

		[Fact]
		public void OpenListsTheProfilesAndShowsTheFirst()
		{
			WriteProfiles();
			Open(delegate(Form f)
			{
				// Items keep the ColorProfiles row order, and the first one is selected on open,
				// so Night's comment and its 300x250 preview show at once.
				Assert.Equal(new object[] { "Night", "Day", "Dusk" }, All(Profiles(f).Items));
				Assert.Equal("Night", Profiles(f).SelectedItem);
				Assert.Equal("Dark", Get<TextBox>(f, "textBox1").Text);
				Assert.Equal(new Size(300, 250), Preview(f).Size);
			});
		}

		[Fact]
		public void FirstRunSavesTheRegistryColoursAsBackup()
		{
			// No AMTweaker.xml exists here, so opening copies the registry colours into a new
			// Backup profile and reports it. The seeded value lets the saved table be checked.
			Key().SetValue("cfgColTrack", "7");
			Open(delegate(Form f) { Assert.Equal(new object[] { "Backup" }, All(Profiles(f).Items)); });
			Assert.Equal(new string[] { "\"Backup\" kész!" }, messages);
			DataSet ds = new DataSet();
			ds.ReadXml(AmtPath + "AMTweaker.xml");
			// The table has 14 rows although only cfgColTrack was seeded, so Backup stores a fixed
			// set of keys rather than only those present.
			Assert.Equal(14, ds.Tables["Backup"].Rows.Count);
			Assert.Equal("7", ds.Tables["Backup"].Select("Key = 'cfgColTrack'")[0]["Value"]);
		}

		[Fact]
		public void ChoosingAProfileShowsItsCommentAndPreview()
		{
			WriteProfiles();
			Open(delegate(Form f)
			{
				// Setting SelectedItem raises the selection change, which reloads the comment and
				// the 100x80 preview.
				Profiles(f).SelectedItem = "Dusk";
				Assert.Equal("Evening", Get<TextBox>(f, "textBox1").Text);
				Assert.Equal(new Size(100, 80), Preview(f).Size);
			});
		}

		[Fact]
		public void NoOrMissingPreviewGivesTheRedCross()
		{
			WriteProfiles();
			// Day has an empty PreviewIMG and Dusk's file is now gone, so both cases reach the
			// same drawn image.
			File.Delete(Dusk);
			Open(delegate(Form f)
			{
				foreach (string profile in new string[] { "Day", "Dusk" })
				{
					Profiles(f).SelectedItem = profile;
					// That image is as wide as the form and 208 high, with red at its top-left
					// pixel.
					Assert.Equal(new Size(f.Width, 208), Preview(f).Size);
					Assert.Equal(Color.Red.ToArgb(), Preview(f).GetPixel(0, 0).ToArgb());
				}
			});
		}

		[Fact]
		public void PreviewPansZoomsAndTheCommentGrows()
		{
			WriteProfiles();
			Open(delegate(Form f)
			{
				PictureBox picture = Get<PictureBox>(f, "pictureBox1");
				// A left drag from (50,50) to (40,45) scrolls by the distance moved: 50-40 = 10
				// horizontally and 50-45 = 5 vertically.
				Raise(picture, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 50, 50, 0));
				Raise(picture, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 40, 45, 0));
				Raise(picture, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 40, 45, 0));
				Assert.Equal(10, Get<HScrollBar>(f, "hScrollBar1").Value);
				Assert.Equal(5, Get<VScrollBar>(f, "vScrollBar1").Value);

				// Zoom stretches the image to fit inside the client area, and the two context menu
				// items switch between Normal and StretchImage.
				Raise(Get<Button>(f, "buttonZoom"), "OnClick", EventArgs.Empty);
				Assert.Equal(PictureBoxSizeMode.StretchImage, picture.SizeMode);
				Assert.True(picture.Left >= 0 && picture.Right <= f.ClientSize.Width);
				Click(picture.ContextMenu, "Eredeti méret");
				Assert.Equal(PictureBoxSizeMode.Normal, picture.SizeMode);
				Click(picture.ContextMenu, "Teljes kép");
				Assert.Equal(PictureBoxSizeMode.StretchImage, picture.SizeMode);

				TextBox comment = Get<TextBox>(f, "textBox1");
				// Focus grows the comment box upward from 28 to 112 high while its bottom stays at
				// 265 (153+112 = 237+28). Losing focus restores the box.
				Raise(comment, "OnGotFocus", EventArgs.Empty);
				Assert.Equal(new Rectangle(8, 153, 224, 112), comment.Bounds);
				Raise(comment, "OnLostFocus", EventArgs.Empty);
				Assert.Equal(new Rectangle(8, 237, 224, 28), comment.Bounds);
			});
		}

		[Fact]
		public void WithNoProfileZoomAndApplyDoNothing()
		{
			// No key for the version: no "Backup" is made, so no profile and no preview load.
			Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(AM.AMRegPath);
			Open(delegate(Form f)
			{
				// With no profile loaded, zoom leaves SizeMode at Normal and apply adds no
				// message, which the empty messages shows after the form closes.
				Raise(Get<Button>(f, "buttonZoom"), "OnClick", EventArgs.Empty);
				Assert.Equal(PictureBoxSizeMode.Normal, Get<PictureBox>(f, "pictureBox1").SizeMode);
				Click(f.Menu, "Alkalmaz");
			});
			Assert.Empty(messages);
		}

		[Fact]
		public void ApplyWritesColoursAndCopiesIcons()
		{
			WriteProfiles();
			// Night is selected on open, so its colour 111 and its three icon files are applied,
			// and only the all-done message appears.
			Open(delegate(Form f) { Click(f.Menu, "Alkalmaz"); });
			Assert.Equal("111", Key().GetValue("cfgColArrow"));
			Assert.Equal("nav", File.ReadAllText(Res("nav24")));
			Assert.Equal("hud", File.ReadAllText(Res("hudicons32")));
			Assert.Equal("poi", File.ReadAllText(Res("poi40")));
			Assert.Equal(new string[] { "Mind kész!" }, messages);
		}

		[Fact]
		public void OnlyTickedGroupsAreApplied()
		{
			WriteProfiles();
			Open(delegate(Form f)
			{
				// Every group is unticked, then only the nav panel is ticked again. Apply
				// therefore skips colour, HUD and POI and reports the message for chosen groups.
				// Mind be must tick all four afterwards.
				Click(f.Menu, "Mind ki");
				Click(f.Menu, "Navigációs panel");
				Click(f.Menu, "Alkalmaz");
				Click(f.Menu, "Mind be");
				foreach (string group in new string[] { "Szín", "Navigációs panel", "HUD", "POI ikon" })
					Assert.True(Item(f.Menu, group).Checked);
			});
			Assert.Null(Key().GetValue("cfgColArrow"));
			Assert.True(File.Exists(Res("nav24")));
			Assert.False(File.Exists(Res("hudicons32")));
			Assert.False(File.Exists(Res("poi40")));
			Assert.Equal(new string[] { "Választottak kész!" }, messages);
		}

		[Fact]
		public void AnEmptyIconValueDeletesItsResFile()
		{
			WriteProfiles();
			// A stale res file is seeded first, so its removal shows that Day's empty navQVGA
			// deletes the target instead of copying.
			File.WriteAllText(Res("nav24"), "old");
			Open(delegate(Form f)
			{
				Profiles(f).SelectedItem = "Day";
				Click(f.Menu, "Alkalmaz");
			});
			Assert.False(File.Exists(Res("nav24")));
			Assert.Equal("222", Key().GetValue("cfgColArrow"));
		}

		[Fact]
		public void AFailedApplyShowsHiba()
		{
			WriteProfiles();
			// Without the res folder the icon copy fails, and the message starts with Hiba!, a
			// newline and a <.
			Directory.Delete(AM.AMPath + "res");
			Open(delegate(Form f) { Click(f.Menu, "Alkalmaz"); });
			Assert.StartsWith("Hiba!\n<", messages[0]);
		}

		[Fact]
		public void BackupIsSavedOnceAndTheOtherProfilesKept()
		{
			WriteProfiles();
			Key().SetValue("cfgColTrack", "7");
			Open(delegate(Form f)
			{
				// Both items, from the colours menu and the profile menu, save Backup. Saving
				// twice still adds a single Backup entry and leaves Night's four rows as written.
				Click(f.Menu, "Aktuális színek mentése (\"Backup\" színprofil)");
				Click(f.Menu, "Aktuális színprofil mentése (\"Backup\" színprofil)");
				Assert.Equal(new object[] { "Night", "Day", "Dusk", "Backup" }, All(Profiles(f).Items));
			});
			Assert.Equal(new string[] { "\"Backup\" kész!", "\"Backup\" kész!" }, messages);
			DataSet ds = new DataSet();
			ds.ReadXml(AmtPath + "AMTweaker.xml");
			Assert.Equal(4, ds.Tables["ColorProfiles"].Rows.Count);
			Assert.Equal(4, ds.Tables["Night"].Rows.Count);
			Assert.Equal("7", ds.Tables["Backup"].Select("Key = 'cfgColTrack'")[0]["Value"]);
		}

		[Fact]
		public void CloseReturnsToTheMainWindow()
		{
			WriteProfiles();
			Open(delegate(Form f)
			{
				// Bezár ends the dialog with Cancel, and the main window, hidden while Form1 was
				// up, is shown again.
				Click(f.Menu, "Bezár");
				Assert.Equal(DialogResult.Cancel, f.DialogResult);
			});
			Assert.True(main.Visible);
		}
	}
}
