/*
 * Checks the history-list screen that button2a opens. The screen edits numbered registry values
 * (SI00 upward and ADRC00 upward) plus a single SEARCH1 value. Seed writes name/value pairs under
 * Key() before Open, and Lines strips carriage returns so the list text compares with plain
 * newlines. The template tests save to and load from AMTweaker.ini in AmtPath.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace AMT.Tests
{
	public class Form2Tests : AppTest
	{
		private void Open(params Action<Form>[] steps)
		{
			Drive(delegate { Tap("button2a"); }, steps);
		}

		private void Seed(params string[] nameValues)
		{
			// nameValues must have an even length: the name is read at i and its value at i+1.
			for (int i = 0; i < nameValues.Length; i += 2)
				Key().SetValue(nameValues[i], nameValues[i + 1]);
		}

		private static TextBox List(Form f)
		{
			return Get<TextBox>(f, "textBox1");
		}

		private static TextBox Search1(Form f)
		{
			return Get<TextBox>(f, "textBoxSeaReg");
		}

		/// <summary>The list box's text with its line breaks as plain \n.</summary>
		private static string Lines(Form f)
		{
			return List(f).Text.Replace("\r", "");
		}

		[Fact]
		public void OpenReadsTheSearchListSkippingEmptyValues()
		{
			// SI01 is empty and so is skipped, leaving b then a in number order, each line ending
			// in a newline.
			Seed("SEARCH1", "Pest", "SI00", "b", "SI01", "", "SI02", "a");
			Open(delegate(Form f)
			{
				Assert.Equal("b\na\n", Lines(f));
				Assert.Equal("Pest", Search1(f).Text);
			});
		}

		[Fact]
		public void TheAddressListHidesSearch1()
		{
			Seed("SEARCH1", "Pest", "SI00", "b", "ADRC00", "Szeged");
			Open(delegate(Form f)
			{
				ComboBox list = Get<ComboBox>(f, "comboBox1");
				// Index 1 switches to the ADRC list and hides the SEARCH1 box. Index 0 brings back
				// the SI list and the box.
				list.SelectedIndex = 1;
				Assert.Equal("Szeged\n", Lines(f));
				Assert.False(Search1(f).Visible);
				list.SelectedIndex = 0;
				Assert.Equal("b\n", Lines(f));
				Assert.True(Search1(f).Visible);
			});
		}

		[Fact]
		public void SortTrimsAndDropsBlanksAndClearEmptiesBoth()
		{
			Open(delegate(Form f)
			{
				// Sorting trims each line and drops the blank one, so " c", "", "b " and "a"
				// become a, b and c.
				List(f).Text = " c\r\n\r\nb \r\na";
				Search1(f).Text = "Pest";
				Click(f.Menu, "Rendezés");
				Assert.Equal("a\nb\nc\n", Lines(f));
				Click(f.Menu, "Beviteli mezők törölése");
				Assert.Equal("", List(f).Text + Search1(f).Text);
			});
		}

		[Fact]
		public void TemplateKeepsTheOtherListAndLoadsBack()
		{
			Seed("SEARCH1", "Pest", "SI00", "b", "ADRC00", "Szeged");
			Open(delegate(Form f)
			{
				Click(f.Menu, "Mentés sablonként");
				Get<ComboBox>(f, "comboBox1").SelectedIndex = 1;
				Click(f.Menu, "Mentés sablonként");
				// The ini holds both lists at once, numbered without zero padding (SI0, ADRC0),
				// and SEARCH1 goes with the search list.
				Assert.Equal(new string[] { "ADRC0=Szeged", "SEARCH1=Pest", "SI0=b" }, File.ReadAllLines(AmtPath + "AMTweaker.ini"));
				Click(f.Menu, "Beviteli mezők törölése");
				Click(f.Menu, "Sablon betöltés");
				Assert.Equal("Szeged\n", Lines(f));

				// Thirty lines are kept, and a second save of thirty-one replaces the first.
				string many = "";
				for (int i = 0; i < 31; i++)
					many += "s" + i + "\r\n";
				List(f).Text = many;
				Click(f.Menu, "Mentés sablonként");
				Click(f.Menu, "Mentés sablonként");
				string[] lines = File.ReadAllLines(AmtPath + "AMTweaker.ini");
				// 32 lines = ADRC0 to ADRC29 (s30 is dropped) + SEARCH1 + SI0. The second save
				// replaced the first rather than adding to it.
				Assert.Equal(32, lines.Length);
				Assert.Contains("ADRC29=s29", lines);
			});
		}

		[Fact]
		public void NoTemplateChangesNothing()
		{
			Open(delegate(Form f)
			{
				List(f).Text = "x";
				// With no ini file, loading leaves the typed text as it was.
				Click(f.Menu, "Sablon betöltés");
				Assert.Equal("x", List(f).Text);
			});
		}

		[Fact]
		public void ApplyRenumbersWithoutGapsAndWritesSearch1OnlyForSearches()
		{
			Seed("SEARCH1", "Pest", "SI00", "old", "SI01", "old", "SI02", "old");
			Open(delegate(Form f)
			{
				// Blank lines are dropped and padded ones trimmed before numbering, so x and y
				// become SI00 and SI01 and the old SI02 is removed. Only the search apply writes
				// SEARCH1, so Buda survives the later ADRC apply.
				List(f).Text = "x\r\n\r\n y \r\n";
				Search1(f).Text = "Buda";
				Click(f.Menu, "Alkalmaz");
				Get<ComboBox>(f, "comboBox1").SelectedIndex = 1;
				List(f).Text = "z";
				Click(f.Menu, "Alkalmaz");
			});
			Assert.Equal(new object[] { "x", "y", null, "Buda", "z" }, new object[] { Key().GetValue("SI00"), Key().GetValue("SI01"), Key().GetValue("SI02"), Key().GetValue("SEARCH1"), Key().GetValue("ADRC00") });
			Assert.Equal(new string[] { "Kész!", "Kész!" }, messages);
		}

		[Fact]
		public void DeleteAllHistoriesKeepsOtherValues()
		{
			Seed("SEARCH1", "Pest", "SI29", "b", "ADRC00", "Szeged", "cfgColArrow", "1");
			Open(delegate(Form f) { Click(f.Menu, "Registry: Előzménylisták törlése"); });
			// homedir, which this test never seeded, stays alongside cfgColArrow, while SEARCH1
			// and both numbered lists go.
			Assert.Equal(new string[] { "cfgColArrow", "homedir" }, Sorted(Key().GetValueNames()));
			Assert.Equal(new string[] { "Kész!" }, messages);
		}

		[Fact]
		public void CloseReturnsToTheMainWindow()
		{
			Open(delegate(Form f)
			{
				Click(f.Menu, "Bezár");
				// Bezár ends the dialog with Cancel, and the main window becomes visible again.
				Assert.Equal(DialogResult.Cancel, f.DialogResult);
			});
			Assert.True(main.Visible);
		}
	}
}
