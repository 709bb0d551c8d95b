/*
 * A small launcher window whose Main stores the form in AM.MF and runs it. Each button opens one
 * of the editor dialogs (Form1 to Form5) modally and then shows the main window again. A full-size
 * picture box covers the buttons, so clicks on it are hit-tested against the button bounds and
 * sent to the same handlers. The combo box sets the shared AM.AMRegPath and reads AM.AMPath from
 * that key, and loading the form also fills AM.AMTPath. The picture box's context menu deletes
 * history values under AM.AMRegPath.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO;
using System.Reflection;

namespace AMT
{
	public class FormMain : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button3;
		private System.Windows.Forms.Button button4;
		private System.Windows.Forms.Button button2a;
		private System.Windows.Forms.Button button2b;
		private System.Windows.Forms.Button buttonExit;
		private System.Windows.Forms.Button buttonAbout;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.ComboBox comboBox1;
		private System.Windows.Forms.Button button5;
		private System.Windows.Forms.PictureBox pictureBox1;
		public FormMain()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormMain));
			this.button1 = new System.Windows.Forms.Button();
			this.button2a = new System.Windows.Forms.Button();
			this.button3 = new System.Windows.Forms.Button();
			this.button4 = new System.Windows.Forms.Button();
			this.button2b = new System.Windows.Forms.Button();
			this.buttonExit = new System.Windows.Forms.Button();
			this.buttonAbout = new System.Windows.Forms.Button();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.comboBox1 = new System.Windows.Forms.ComboBox();
			this.button5 = new System.Windows.Forms.Button();
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(88, 96);
			this.button1.Size = new System.Drawing.Size(88, 24);
			this.button1.Text = "Színprofil";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// button2a
			// 
			this.button2a.Location = new System.Drawing.Point(32, 168);
			this.button2a.Size = new System.Drawing.Size(136, 24);
			this.button2a.Text = "\"Keresés\" előzménylista";
			this.button2a.Click += new System.EventHandler(this.button2a_Click);
			// 
			// button3
			// 
			this.button3.Location = new System.Drawing.Point(80, 136);
			this.button3.Size = new System.Drawing.Size(96, 24);
			this.button3.Text = "Hangprofil";
			this.button3.Click += new System.EventHandler(this.button3_Click);
			// 
			// button4
			// 
			this.button4.Location = new System.Drawing.Point(192, 256);
			this.button4.Size = new System.Drawing.Size(40, 24);
			this.button4.Text = "Nyomvonal";
			this.button4.Click += new System.EventHandler(this.button4_Click);
			// 
			// button2b
			// 
			this.button2b.Location = new System.Drawing.Point(8, 88);
			this.button2b.Size = new System.Drawing.Size(56, 24);
			this.button2b.Text = "\"Cím - Város\" előzménylista";
			this.button2b.Click += new System.EventHandler(this.button2b_Click);
			// 
			// buttonExit
			// 
			this.buttonExit.Location = new System.Drawing.Point(80, 248);
			this.buttonExit.Size = new System.Drawing.Size(80, 32);
			this.buttonExit.Text = "Kilépés";
			this.buttonExit.Click += new System.EventHandler(this.buttonExit_Click);
			// 
			// buttonAbout
			// 
			this.buttonAbout.Location = new System.Drawing.Point(0, 224);
			this.buttonAbout.Size = new System.Drawing.Size(16, 64);
			this.buttonAbout.Text = "About";
			this.buttonAbout.Click += new System.EventHandler(this.buttonAbout_Click);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.ContextMenu = this.contextMenu1;
			this.pictureBox1.Size = new System.Drawing.Size(240, 324);
			this.pictureBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseUp);
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItem9,
																						 this.menuItem10,
																						 this.menuItem1,
																						 this.menuItem2,
																						 this.menuItem3,
																						 this.menuItem5,
																						 this.menuItem6,
																						 this.menuItem7,
																						 this.menuItem8});
			// 
			// menuItem9
			// 
			this.menuItem9.Text = "Tweak";
			// 
			// menuItem10
			// 
			this.menuItem10.Text = "-";
			// 
			// menuItem1
			// 
			this.menuItem1.Text = "Előzménylisták törlése";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Text = "-";
			// 
			// menuItem3
			// 
			this.menuItem3.Enabled = false;
			this.menuItem3.Text = "AM registry mentése";
			// 
			// menuItem5
			// 
			this.menuItem5.Enabled = false;
			this.menuItem5.Text = "AM registry visszatöltése";
			// 
			// menuItem6
			// 
			this.menuItem6.Text = "-";
			// 
			// menuItem7
			// 
			this.menuItem7.Enabled = false;
			this.menuItem7.Text = "Regisztráció mentése";
			// 
			// menuItem8
			// 
			this.menuItem8.Enabled = false;
			this.menuItem8.Text = "Regisztráció visszatöltése";
			// 
			// comboBox1
			// 
			this.comboBox1.Items.AddRange(new object[] {
														   "AeroMap V2",
														   "AeroMap VR3"});
			this.comboBox1.Location = new System.Drawing.Point(136, 40);
			this.comboBox1.Size = new System.Drawing.Size(96, 21);
			this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
			// 
			// button5
			// 
			this.button5.Location = new System.Drawing.Point(72, 200);
			this.button5.Size = new System.Drawing.Size(88, 24);
			this.button5.Text = "Tw";
			this.button5.Click += new System.EventHandler(this.button5_Click);
			// 
			// FormMain
			// 
			this.ClientSize = new System.Drawing.Size(240, 291);
			this.Controls.Add(this.comboBox1);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.button5);
			this.Controls.Add(this.buttonAbout);
			this.Controls.Add(this.buttonExit);
			this.Controls.Add(this.button2b);
			this.Controls.Add(this.button4);
			this.Controls.Add(this.button3);
			this.Controls.Add(this.button2a);
			this.Controls.Add(this.button1);
			this.MinimizeBox = false;
			this.Text = "AMTweaker";
			this.Load += new System.EventHandler(this.FormMain_Load);
		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		static void Main() 
		{
			// The instance goes into AM.MF before Run, so SetVisible and other code act on this
			// same running window.
			AM.MF = new FormMain();
			Application.Run(AM.MF);
		}

		/// <summary>
		/// Static, so code without a reference to this form can still hide or show it through
		/// AM.MF.
		/// </summary>
		public static void SetVisible(bool v)
		{
			AM.MF.Visible=v;
		}
		
		private void button1_Click(object sender, System.EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			// Form1 is opened as a modal dialog, and the wait cursor stays until ShowDialog
			// returns.
			Form1 frm1 = new Form1();
			if (frm1!=null)
			{
				try 
				{
					// An exception from the editor is shown, in which case Dispose is skipped.
					// The main form is shown again either way.
					frm1.ShowDialog();
					frm1.Dispose();
				}
				catch (Exception exc)
				{
					MessageBox.Show(
						"Hiba!\n<"+exc.Message+">",
						"AMTweaker");
				}
				// Visibility is restored after the dialog closes, in case the main form was hidden
				// while it was open.
				Visible = true;
			}
			Cursor.Current = Cursors.Default;
		}

		private void button2a_Click(object sender, System.EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			Form2 frm2 = new Form2();
			if (frm2!=null)
			{
				try 
				{
					frm2.ShowDialog();
					frm2.Dispose();
				}
				catch (Exception exc)
				{
					MessageBox.Show(
						"Hiba!\n<"+exc.Message+">",
						"AMTweaker");
				}
				Visible = true;
			}
			Cursor.Current = Cursors.Default;
		}

		private void button2b_Click(object sender, System.EventArgs e)
		{
			// Both history buttons open the same Form2 dialog.
			button2a_Click(sender, e);
		}

		private void button3_Click(object sender, System.EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			Form3 frm3 = new Form3();
			if (frm3!=null)
			{
				try 
				{
					frm3.ShowDialog();
					frm3.Dispose();
				}
				catch (Exception exc)
				{
					MessageBox.Show(
						"Hiba!\n<"+exc.Message+">",
						"AMTweaker");
				}
				Visible=true;
			}
			Cursor.Current = Cursors.Default;
		}

		private void button4_Click(object sender, System.EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			Form4 frm4 = new Form4();
			if (frm4!=null)
			{
				try 
				{
					frm4.ShowDialog();
					frm4.Dispose();
				}
				catch (Exception exc)
				{
					MessageBox.Show(
						"Hiba!\n<"+exc.Message+">",
						"AMTweaker");
				}
				Visible=true;
			}
			Cursor.Current = Cursors.Default;
		}

		private void buttonExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void buttonAbout_Click(object sender, System.EventArgs e)
		{
			MessageBox.Show(
				"AMTweaker\n"+
				"Version 0.51.107\n"+
				"(C) 2005 Sample Authors\n"+
				"\n"+
				"tweaker.example",
				"Névjegy");
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			int hKey;
			// Uses the key chosen in comboBox1, and a handle of 0 means the open failed, so
			// nothing is deleted.
			hKey = Registry.OpenKey(Registry.RootKey.HKEY_CURRENT_USER, AM.AMRegPath);
			if (hKey != 0)
			{
				try
				{
					// If any delete throws, the remaining deletes are skipped and the error is
					// shown instead of the done message.
					string keyname;
					// Keresési előzménylista
					keyname = "SEARCH1";
					Registry.DeleteValue(hKey,keyname);
					// Cím-város előzménylista
					// SI00 stb., ADRC00 stb.
					for (int i=0;i<30;i++)
					{
						// Numbers are padded to two digits, so i=7 gives SI07 and ADRC07 and i=12
						// gives SI12 and ADRC12, making 30 pairs from 00 to 29.
						keyname = "SI"+((i<10) ? "0"+i.ToString() : i.ToString());
						Registry.DeleteValue(hKey,keyname);
						keyname = "ADRC"+((i<10) ? "0"+i.ToString() : i.ToString());
						Registry.DeleteValue(hKey,keyname);
					}
					MessageBox.Show(
						"Kész!",
						"AMTweaker");
				}
				catch (Exception exc)
				{
					MessageBox.Show(
						"Hiba!\n<"+exc.Message+">",
						"AMTweaker");
				}
			}
			// Runs after the try/catch, so an opened handle is closed even when a delete failed.
			if (hKey != 0)
				Registry.CloseKey(ref hKey);
		}

		private void pictureBox1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// The picture box was added to Controls before the buttons, so it sits above them and
			// receives their clicks. The first button whose bounds hold the point wins.
			if (button1.Bounds.Contains(e.X,e.Y))
				button1_Click(sender,e);
			else if (button2a.Bounds.Contains(e.X,e.Y))
				button2a_Click(sender,e);
			else if (button2b.Bounds.Contains(e.X,e.Y))
				button2b_Click(sender,e);
			else if (button3.Bounds.Contains(e.X,e.Y))
				button3_Click(sender,e);
			else if (button4.Bounds.Contains(e.X,e.Y))
				button4_Click(sender,e);
			else if (button5.Bounds.Contains(e.X,e.Y))
				button5_Click(sender,e);
			else if (buttonAbout.Bounds.Contains(e.X,e.Y))
				buttonAbout_Click(sender,e);
			else if (buttonExit.Bounds.Contains(e.X,e.Y))
				buttonExit_Click(sender,e);
		}

		private void FormMain_Load(object sender, System.EventArgs e)
		{
			Text = "AMTweaker";
			// Changing the index from -1 to 0 raises SelectedIndexChanged, so AMRegPath and AMPath
			// are set before any button is used.
			comboBox1.SelectedIndex=0;
			// DropDownList stops free text, so the index can only be 0 or 1.
			comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
			Refresh();
			try 
			{
				// Location is a plain path, so the folder needs no prefix stripped. The separator is
				// the system's own, since new Bitmap gets paths built on it unmapped.
				AM.AMTPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + Path.DirectorySeparatorChar;
			}
			catch (Exception exc)
			{
				MessageBox.Show(
					"Hiba!\n<"+exc.Message+">",
					"AMTweaker");
			}
		}

		private void comboBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Index 0 selects the V2 key, and any other index selects the VR3 key.
			if (comboBox1.SelectedIndex==0)
				AM.AMRegPath = "Software\\AeroMapV2";
			else
				AM.AMRegPath = "Software\\AeroMapVR3";
			int hKey;
			hKey = Registry.OpenKey(Registry.RootKey.HKEY_CURRENT_USER, AM.AMRegPath);
			if (hKey != 0)
			{
				try
				{
					// AMPath changes only when the key opens. Otherwise the value from the earlier
					// selection stays.
					AM.AMPath = Registry.QueryValueString(hKey, "homedir");
				}
				catch (Exception  exc)
				{
					MessageBox.Show(
						"Hiba!\n<"+exc.Message+">",
						"AMTweaker");
				}
			}
			// The handle is closed after the try/catch, so it is also released when the read
			// fails.
			if (hKey != 0)
				Registry.CloseKey(ref hKey);
		}

		private void button5_Click(object sender, System.EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			// Same modal pattern as button1_Click, here for Form5.
			Form5 frm5 = new Form5();
			if (frm5!=null)
			{
				try 
				{
					frm5.ShowDialog();
					frm5.Dispose();
				}
				catch (Exception exc)
				{
					MessageBox.Show(
						"Hiba!\n<"+exc.Message+">",
						"AMTweaker");
				}
				Visible=true;
			}
			Cursor.Current = Cursors.Default;
		}
	}
}
