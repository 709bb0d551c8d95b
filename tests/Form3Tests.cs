/*
 * Checks the sound-profile screen that button3 opens. The screen lists each folder under AmtPath's
 * sounds folder as a profile, shows that profile's .wav files as checkable items, plays them from
 * the toolbar and copies them into snd under AM.AMPath. MakeSounds fills every file with a single
 * repeated byte. This lets Played turn the bytes found in Raw back into file letters, compared
 * with Sample's letters for list positions. OpenAlpha creates the files before the screen opens
 * and selects Alpha as its first step. Press raises toolbar clicks directly.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace AMT.Tests
{
	public class Form3Tests : AppTest
	{
		private const string Raw = "/tmp/amt-sound.raw";

		/// <summary>Profile Alpha holds a, b and c, each sample its own byte, and a description.</summary>
		private void MakeSounds()
		{
			string alpha = AmtPath + "sounds/Alpha/";
			Directory.CreateDirectory(alpha);
			Directory.CreateDirectory(AmtPath + "sounds/Beta");
			// The bytes are multiples of 0x11, so Played maps them to a, b, c and d.
			Wav(alpha + "a.wav", 0x11);
			Wav(alpha + "b.wav", 0x22);
			Wav(alpha + "c.wav", 0x33);
			Wav(AmtPath + "sounds/Beta/x.wav", 0x44);
			File.WriteAllText(alpha + "info.txt", "Alpha voice");
		}

		/// <summary>Half a second of 8-bit mono PCM at 8 kHz, every sample v.</summary>
		private static void Wav(string path, byte v)
		{
			// Writes a 44-byte RIFF/WAVE header and then 4000 data bytes. The RIFF size 36+4000
			// counts everything after that field, and the fmt chunk declares PCM, one channel,
			// 8000 samples and 8000 bytes per second, 1-byte blocks and 8 bits.
			BinaryWriter w = new BinaryWriter(File.Create(path));
			w.Write(Encoding.ASCII.GetBytes("RIFF"));
			w.Write(36 + 4000);
			w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
			w.Write(16);
			w.Write((short)1);
			w.Write((short)1);
			w.Write(8000);
			w.Write(8000);
			w.Write((short)1);
			w.Write((short)8);
			w.Write(Encoding.ASCII.GetBytes("data"));
			w.Write(4000);
			byte[] data = new byte[4000];
			for (int i = 0; i < data.Length; i++)
				data[i] = v;
			w.Write(data);
			w.Close();
		}

		/// <summary>
		/// The sounds the sound card stand-in was given, each named by the letter of its file, in
		/// letter order: Mono hands the samples on when it finalizes the player, so the order of
		/// the plays is lost.
		/// </summary>
		private static string Played(int sounds)
		{
			// Polls up to 50 times at 100 ms each until Raw holds at least sounds*4000 bytes,
			// forcing collection and finalizers each round. For example, Played(2) waits for 8000
			// bytes.
			for (int wait = 0; wait < 50 && (!File.Exists(Raw) || new FileInfo(Raw).Length < sounds * 4000); wait++)
			{
				GC.Collect();
				GC.WaitForPendingFinalizers();
				Thread.Sleep(100);
			}
			// A last pause and collection let any late writes land before the file is read.
			Thread.Sleep(200);
			GC.Collect();
			GC.WaitForPendingFinalizers();
			string played = "";
			foreach (byte b in File.ReadAllBytes(Raw))
			{
				// b / 0x11 gives 1 for 0x11, so 'a' - 1 + 1 is 'a', and 0x33 gives 3, which is
				// 'c'. Each letter is kept only once.
				char letter = (char)('a' - 1 + b / 0x11);
				if (played.IndexOf(letter) < 0)
					played += letter;
			}
			// Deleting Raw makes the next call see only the plays that come after this one.
			File.Delete(Raw);
			char[] letters = played.ToCharArray();
			Array.Sort(letters);
			return new string(letters);
		}

		/// <summary>The letters of the sounds at these places in the list, in letter order.</summary>
		private static string Sample(ListView list, params int[] indices)
		{
			char[] sample = new char[indices.Length];
			for (int i = 0; i < indices.Length; i++)
				sample[i] = list.Items[indices[i]].Text[0];
			Array.Sort(sample);
			return new string(sample);
		}

		private void Open(params Action<Form>[] steps)
		{
			Drive(delegate { Tap("button3"); }, steps);
		}

		/// <summary>Opens Alpha, whatever profile came first.</summary>
		private void OpenAlpha(params Action<Form>[] steps)
		{
			Action<Form>[] all = new Action<Form>[steps.Length + 1];
			// Selecting Alpha comes first so the remaining steps see Alpha's sounds. MakeSounds
			// runs before Open so the screen finds the folders when it loads.
			all[0] = delegate(Form f) { Get<ComboBox>(f, "comboBox1").SelectedItem = "Alpha"; };
			steps.CopyTo(all, 1);
			MakeSounds();
			Open(all);
		}

		private static ListView Sounds(Form f)
		{
			return Get<ListView>(f, "listView1");
		}

		private static void Press(Form f, string button)
		{
			// Raises the toolbar's ButtonClick for the named button, as a click on that button
			// would.
			Raise(Get<ToolBar>(f, "toolBar1"), "OnButtonClick", new ToolBarButtonClickEventArgs(Get<ToolBarButton>(f, button)));
		}

		private static string Checked(Form f)
		{
			string s = "";
			foreach (ListViewItem item in Sounds(f).Items)
				s += item.Checked ? "1" : "0";
			return s;
		}

		[Fact]
		public void OpenListsProfilesAndTheChosenOnesSounds()
		{
			// MakeSounds has not run yet, so there are no profiles and no message is shown.
			Open(delegate(Form f) { Assert.Empty(Get<ComboBox>(f, "comboBox1").Items); });
			Assert.Empty(messages);

			OpenAlpha(delegate(Form f)
			{
				Assert.Equal(new string[] { "Alpha", "Beta" }, Sorted(Array.ConvertAll(All(Get<ComboBox>(f, "comboBox1").Items), Convert.ToString)));
				ListView list = Sounds(f);
				Assert.Equal(new string[] { "a.wav", "b.wav", "c.wav" }, Sorted(Array.ConvertAll(All(list.Items), delegate(object i) { return ((ListViewItem)i).Text; })));
				Assert.True(list.CheckBoxes);
				// Loading focuses the first item and puts info.txt's text in the description box.
				Assert.Same(list.Items[0], list.FocusedItem);
				Assert.Equal("Alpha voice", Get<TextBox>(f, "textBox1").Text);
			});
		}

		[Fact]
		public void PlayPlaysTheFocusedAllOrCheckedAndASecondClickStops()
		{
			File.Delete(Raw);
			OpenAlpha(delegate(Form f)
			{
				ListView list = Sounds(f);
				list.Items[1].Focused = true;
				Press(f, "toolBarButtonPlay");
				// Play sounds only the focused item.
				Assert.Equal(Sample(list, 1), Played(1));

				list.Items[1].Focused = true;
				Press(f, "toolBarButtonPlayAll");
				// PlayAll plays from the focused item to the end, here items 1 and 2.
				Assert.Equal(Sample(list, 1, 2), Played(2));

				list.Items[0].Checked = true;
				list.Items[2].Checked = true;
				list.Items[1].Focused = true;
				Press(f, "toolBarButtonPlaySel");
				// PlaySel plays the checked items 0 and 2 regardless of focus, and the next check
				// repeats this with no item focused at all.
				Assert.Equal(Sample(list, 0, 2), Played(2));
				list.Items[1].Focused = true;
				list.Items[1].Focused = false;
				Assert.Null(list.FocusedItem);
				Press(f, "toolBarButtonPlaySel");
				Assert.Equal(Sample(list, 0, 2), Played(2));

				// The second click waits in the queue until the loop lets it through.
				list.Items[0].Focused = true;
				f.BeginInvoke(new MethodInvoker(delegate { Press(f, "toolBarButtonPlayAll"); }));
				Press(f, "toolBarButtonPlayAll");
				// Only item 0 is heard: the queued PlayAll stops the run before items 1 and 2.
				Assert.Equal(Sample(list, 0), Played(1));
			});
		}

		[Fact]
		public void SelectAllNoneAndInvert()
		{
			OpenAlpha(delegate(Form f)
			{
				Press(f, "toolBarButtonSelAll");
				Assert.Equal("111", Checked(f));
				Sounds(f).Items[0].Checked = false;
				// Invert flips each box, so after unchecking item 0 the state 011 becomes 100.
				Press(f, "toolBarButtonSelInv");
				Assert.Equal("100", Checked(f));
				Press(f, "toolBarButtonSelNone");
				Assert.Equal("000", Checked(f));
			});
		}

		[Fact]
		public void OptionsShowFromTheToolbarAsRadioPairs()
		{
			OpenAlpha(delegate(Form f)
			{
				ContextMenu options = Get<ContextMenu>(f, "contextMenu1");
				string ticks = "";
				// Mono's menu holds the toolbar click until it is closed, so the choices wait
				// in the queue for the menu to open.
				f.BeginInvoke(new MethodInvoker(delegate
				{
					Click(options, "Kijelölt hang másolása");
					Click(options, "Minden régi hang törölése");
					ticks = Ticks(options);
					Click(options, "Minden hang másolása");
					Click(options, "Régi hang felülírása");
					ticks += " " + Ticks(options);
					// Hide is non-public, so it is invoked by reflection to close the menu and let
					// Press return.
					typeof(ContextMenu).GetMethod("Hide", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(options, null);
				}));
				Press(f, "toolBarButtonOptions");
				// Each pair behaves like radio items, the later choice clearing its partner. In
				// Ticks order the first two clicks give 0101 and the last two give 1010.
				Assert.Equal("0101 1010", ticks);
			});
		}

		/// <summary>Copy all, copy checked, overwrite, delete first: 1 where ticked.</summary>
		private static string Ticks(ContextMenu options)
		{
			string s = "";
			foreach (string text in new string[] { "Minden hang másolása", "Kijelölt hang másolása", "Régi hang felülírása", "Minden régi hang törölése" })
				s += Item(options, text).Checked ? "1" : "0";
			return s;
		}

		private static string[] Snd()
		{
			// File names in the snd folder, sorted so the order on disk does not matter.
			return Sorted(Array.ConvertAll(Directory.GetFiles(AM.AMPath + "snd"), Path.GetFileName));
		}

		[Fact]
		public void ApplyCopiesAllSoundsOverTheOldOnes()
		{
			OpenAlpha(delegate(Form f)
			{
				File.WriteAllText(AM.AMPath + "snd/old.wav", "");
				File.WriteAllText(AM.AMPath + "snd/a.wav", "");
				// The main menu's options are the same choices as the toolbar's.
				MainMenu menu = Get<MainMenu>(f, "mainMenu1");
				// Each pair's second click wins, so Mindent másol and Csak felülír end up ticked.
				foreach (string option in new string[] { "Csak a kiválasztottat másolja", "Mindent töröl", "Mindent másol", "Csak felülír" })
					Click(menu, option);
				Assert.True(Item(menu, "Mindent másol").Checked && Item(menu, "Csak felülír").Checked);
				Assert.False(Item(menu, "Csak a kiválasztottat másolja").Checked || Item(menu, "Mindent töröl").Checked);
				Press(f, "toolBarButtonApply");
			});
			// Copy all brings in a, b and c. old.wav stays because the old sounds are overwritten,
			// not deleted.
			Assert.Equal(new string[] { "a.wav", "b.wav", "c.wav", "old.wav" }, Snd());
			// 4044 = 44-byte header + 4000 samples, so Alpha's a.wav replaced the empty one.
			Assert.Equal(4044, new FileInfo(AM.AMPath + "snd/a.wav").Length);
			Assert.Equal(new string[] { "Kész!" }, messages);
		}

		[Fact]
		public void CopyCheckedAfterDeletingTheOldOnesAndAFailureShowsHiba()
		{
			OpenAlpha(delegate(Form f)
			{
				File.WriteAllText(AM.AMPath + "snd/old.wav", "");
				ContextMenu options = Get<ContextMenu>(f, "contextMenu1");
				// Copying only checked sounds after deleting the old ones leaves b.wav alone in
				// snd.
				Click(options, "Kijelölt hang másolása");
				Click(options, "Minden régi hang törölése");
				foreach (ListViewItem item in Sounds(f).Items)
					item.Checked = item.Text == "b.wav";
				Press(f, "toolBarButtonApply");
				Assert.Equal(new string[] { "b.wav" }, Snd());

				// With snd removed, the next apply fails, so Hiba! follows the first Kész!.
				Directory.Delete(AM.AMPath + "snd", true);
				Press(f, "toolBarButtonApply");
			});
			Assert.Equal("Kész!", messages[0]);
			Assert.StartsWith("Hiba!\n<", messages[1]);
		}

		[Fact]
		public void CloseReturnsToTheMainWindow()
		{
			Open(delegate(Form f)
			{
				Press(f, "toolBarButtonExit");
				Assert.Equal(DialogResult.Cancel, f.DialogResult);
			});
			Assert.True(main.Visible);
		}

		[Fact]
		public void TheToolbarShowsUnderTheOtherControls()
		{
			Open(delegate(Form f)
			{
				ToolBar bar = Get<ToolBar>(f, "toolBar1");
				Assert.True(bar.Visible && bar.Height > 0);
				// The toolbar sits below the text box and ends at the bottom of the client area.
				Assert.True(bar.Top >= Get<TextBox>(f, "textBox1").Bottom);
				Assert.Equal(f.ClientSize.Height, bar.Bottom);
			});
		}
	}
}
