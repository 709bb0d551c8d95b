/*
 * Lets the user manage named color profiles stored in an XML DataSet, preview each profile's
 * image, and write a chosen profile into the registry and the resource folder. On load it reads
 * the XML file. If there is no "ColorProfiles" table yet, it first saves the current registry
 * colors as a "Backup" profile, then fills the combo box from that table. Choosing a profile loads
 * its preview into img (or draws a placeholder), sets the scroll ranges and renders the view;
 * dragging on the picture moves the scroll bars. Apply walks the profile's own Key/Value table,
 * writing "cfg" keys to the registry and copying or deleting .dat files, filtered by four check
 * menu items. The preview handlers share img, g and pictureBox1.Image, and each is disposed before
 * it is replaced.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.IO;

namespace AMT
{
	public class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Height of the preview area in normal mode, the height limit when fitting in stretch
		/// mode, and the height of the placeholder image.
		/// </summary>
		private const int picHight = 208;
		/// <summary>
		/// A bare file name until Form1_Load prefixes it once with AM.AMTPath; from then on it is a
		/// full path.
		/// </summary>
		private string AMTXml = "AMTweaker.xml";
		/// <summary>
		/// Holds the "ColorProfiles" table (Name, Comment, PreviewIMG) plus one Key/Value table per
		/// profile, named after that profile.
		/// </summary>
		private DataSet ds;
		/// <summary>
		/// Registry value names copied into the "Backup" profile by menuItemGetReg_Click.
		/// </summary>
		private string[] cfgCols = new string[]{"cfgColArrow", "cfgColNavArrow2", "cfgColNavArrowBorder", "cfgColNavArrowShadow", "cfgColNavBarDark", "cfgColNavBarLight", "cfgColNavBG1", "cfgColNavBG2", "cfgColNavBorder", "cfgColNavText", "cfgColNavTextOut", "cfgColRoute", "cfgColRouteBorder", "cfgColTrack"};
		private string[] cfgDats = new string[]{"navQVGA", "navVGA", "hudQVGA", "hudVGA", "poiQVGA", "poiVGA", "filler/pattern.dat", "iranytu/celestial2b.dat", "banner/bannerv2.dat"};
		private string[] cfgPaths = new string[]{"sndDir", "gpsDir"};
		private MenuItem menuItemApply;
		private ComboBox comboBox1;
		private Label label1;
		private TextBox textBox1;
		private MenuItem menuItemReload;
		private MenuItem menuItemGetReg;
		private Label label2;
		private VScrollBar vScrollBar1;
		private PictureBox pictureBox1;
		/// <summary>
		/// The unscaled source preview, loaded from file or drawn as a placeholder;
		/// pictureBox1.Image holds the panned copy that is shown.
		/// </summary>
		private Bitmap img = null;
		/// <summary>
		/// Graphics of the most recently drawn bitmap, kept so it can be disposed before the next
		/// drawing.
		/// </summary>
		private Graphics g = null;
		private HScrollBar hScrollBar1;
		private ContextMenu contextMenu1;
		private MenuItem menuItemNormalImg;
		private MenuItem menuItemStretchImg;
		private Button buttonZoom;
		/// <summary>
		/// Last mouse position during a drag; both zero means no drag is in progress, and MouseUp
		/// resets them to zero.
		/// </summary>
		private int prevX = 0;
		private int prevY = 0;
		/// <summary>
		/// Guards MouseMove against re-entry, because setting the scroll values triggers a redraw.
		/// </summary>
		private bool inMM = false;
		private MenuItem menuItem3;
		private MenuItem menuItem13;
		private MenuItem menuItem1;
		private MenuItem menuItem2;
		private MenuItem menuItemCOL;
		private MenuItem menuItemNAV;
		private MenuItem menuItemHUD;
		private MenuItem menuItemPOI;
		private MenuItem menuItemAllOn;
		private MenuItem menuItemAllOff;
		private MenuItem menuItem4;
		private MenuItem menuItem5;
		private MenuItem menuItem6;
		private MenuItem menuItem7;
		private MenuItem menuItemGetSkin;
		private MainMenu mainMenu1;
	
		public Form1()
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
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem13 = new System.Windows.Forms.MenuItem();
			this.menuItemCOL = new System.Windows.Forms.MenuItem();
			this.menuItemNAV = new System.Windows.Forms.MenuItem();
			this.menuItemHUD = new System.Windows.Forms.MenuItem();
			this.menuItemPOI = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuItemAllOn = new System.Windows.Forms.MenuItem();
			this.menuItemAllOff = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItemGetReg = new System.Windows.Forms.MenuItem();
			this.menuItemGetSkin = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItemReload = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItemApply = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.comboBox1 = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.vScrollBar1 = new System.Windows.Forms.VScrollBar();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.menuItemNormalImg = new System.Windows.Forms.MenuItem();
			this.menuItemStretchImg = new System.Windows.Forms.MenuItem();
			this.hScrollBar1 = new System.Windows.Forms.HScrollBar();
			this.buttonZoom = new System.Windows.Forms.Button();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItem13);
			this.mainMenu1.MenuItems.Add(this.menuItem2);
			this.mainMenu1.MenuItems.Add(this.menuItemApply);
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			// 
			// menuItem13
			// 
			this.menuItem13.MenuItems.Add(this.menuItemCOL);
			this.menuItem13.MenuItems.Add(this.menuItemNAV);
			this.menuItem13.MenuItems.Add(this.menuItemHUD);
			this.menuItem13.MenuItems.Add(this.menuItemPOI);
			this.menuItem13.MenuItems.Add(this.menuItem7);
			this.menuItem13.MenuItems.Add(this.menuItemAllOn);
			this.menuItem13.MenuItems.Add(this.menuItemAllOff);
			this.menuItem13.Text = "Másolás";
			// 
			// menuItemCOL
			// 
			this.menuItemCOL.Checked = true;
			this.menuItemCOL.Text = "Szín";
			this.menuItemCOL.Click += new System.EventHandler(this.menuItemCOL_Click);
			// 
			// menuItemNAV
			// 
			this.menuItemNAV.Checked = true;
			this.menuItemNAV.Text = "Navigációs panel";
			this.menuItemNAV.Click += new System.EventHandler(this.menuItemCOL_Click);
			// 
			// menuItemHUD
			// 
			this.menuItemHUD.Checked = true;
			this.menuItemHUD.Text = "HUD";
			this.menuItemHUD.Click += new System.EventHandler(this.menuItemCOL_Click);
			// 
			// menuItemPOI
			// 
			this.menuItemPOI.Checked = true;
			this.menuItemPOI.Text = "POI ikon";
			this.menuItemPOI.Click += new System.EventHandler(this.menuItemCOL_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Text = "-";
			// 
			// menuItemAllOn
			// 
			this.menuItemAllOn.Text = "Mind be";
			this.menuItemAllOn.Click += new System.EventHandler(this.menuItemAllOn_Click);
			// 
			// menuItemAllOff
			// 
			this.menuItemAllOff.Text = "Mind ki";
			this.menuItemAllOff.Click += new System.EventHandler(this.menuItemAllOn_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.MenuItems.Add(this.menuItemGetReg);
			this.menuItem2.MenuItems.Add(this.menuItemGetSkin);
			this.menuItem2.MenuItems.Add(this.menuItem3);
			this.menuItem2.MenuItems.Add(this.menuItemReload);
			this.menuItem2.MenuItems.Add(this.menuItem4);
			this.menuItem2.MenuItems.Add(this.menuItem5);
			this.menuItem2.MenuItems.Add(this.menuItem6);
			this.menuItem2.Text = "Egyéb";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// menuItemGetReg
			// 
			this.menuItemGetReg.Text = "Aktuális színek mentése (\"Backup\" színprofil)";
			this.menuItemGetReg.Click += new System.EventHandler(this.menuItemGetReg_Click);
			// 
			// menuItemGetSkin
			// 
			this.menuItemGetSkin.Text = "Aktuális színprofil mentése (\"Backup\" színprofil)";
			this.menuItemGetSkin.Click += new System.EventHandler(this.menuItemGetSkin_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Text = "-";
			// 
			// menuItemReload
			// 
			this.menuItemReload.Enabled = false;
			this.menuItemReload.Text = "Színprofilok (XML) újratöltése";
			this.menuItemReload.Click += new System.EventHandler(this.menuItemReload_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Text = "-";
			// 
			// menuItem5
			// 
			this.menuItem5.Enabled = false;
			this.menuItem5.Text = "NavBar törlése";
			// 
			// menuItem6
			// 
			this.menuItem6.Enabled = false;
			this.menuItem6.Text = "HUD törlése";
			// 
			// menuItemApply
			// 
			this.menuItemApply.Text = "Alkalmaz";
			this.menuItemApply.Click += new System.EventHandler(this.menuItemApply_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Text = "Bezár";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// comboBox1
			// 
			this.comboBox1.Location = new System.Drawing.Point(72, 3);
			this.comboBox1.Size = new System.Drawing.Size(138, 21);
			this.comboBox1.SelectedValueChanged += new System.EventHandler(this.comboBox1_SelectedValueChanged);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.label1.Location = new System.Drawing.Point(3, 6);
			this.label1.Size = new System.Drawing.Size(68, 15);
			this.label1.Text = "Színprofil:";
			// 
			// textBox1
			// 
			this.textBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.75F, System.Drawing.FontStyle.Regular);
			this.textBox1.Location = new System.Drawing.Point(8, 237);
			this.textBox1.Multiline = true;
			this.textBox1.ReadOnly = true;
			this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBox1.Size = new System.Drawing.Size(224, 28);
			this.textBox1.Text = "-";
			this.textBox1.LostFocus += new System.EventHandler(this.textBox1_LostFocus);
			this.textBox1.GotFocus += new System.EventHandler(this.textBox1_GotFocus);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(3, 30);
			this.label2.Size = new System.Drawing.Size(53, 14);
			this.label2.Text = "Előnézet:";
			// 
			// vScrollBar1
			// 
			this.vScrollBar1.LargeChange = 20;
			this.vScrollBar1.Location = new System.Drawing.Point(216, 56);
			this.vScrollBar1.Maximum = 91;
			this.vScrollBar1.Size = new System.Drawing.Size(13, 30);
			this.vScrollBar1.SmallChange = 10;
			this.vScrollBar1.Visible = false;
			this.vScrollBar1.ValueChanged += new System.EventHandler(this.vScrollBar1_ValueChanged);
			// 
			// pictureBox1
			// 
			this.pictureBox1.ContextMenu = this.contextMenu1;
			this.pictureBox1.Location = new System.Drawing.Point(0, 26);
			this.pictureBox1.Size = new System.Drawing.Size(240, picHight);
			this.pictureBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseUp);
			this.pictureBox1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseMove);
			this.pictureBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseDown);
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.Add(this.menuItemNormalImg);
			this.contextMenu1.MenuItems.Add(this.menuItemStretchImg);
			this.contextMenu1.Popup += new System.EventHandler(this.contextMenu1_Popup);
			// 
			// menuItemNormalImg
			// 
			this.menuItemNormalImg.Text = "Eredeti méret";
			this.menuItemNormalImg.Click += new System.EventHandler(this.menuItemNormalImg_Click);
			// 
			// menuItemStretchImg
			// 
			this.menuItemStretchImg.Text = "Teljes kép";
			this.menuItemStretchImg.Click += new System.EventHandler(this.menuItemStretchImg_Click);
			// 
			// hScrollBar1
			// 
			this.hScrollBar1.LargeChange = 20;
			this.hScrollBar1.Location = new System.Drawing.Point(184, 40);
			this.hScrollBar1.Maximum = 91;
			this.hScrollBar1.Size = new System.Drawing.Size(30, 13);
			this.hScrollBar1.SmallChange = 10;
			this.hScrollBar1.Visible = false;
			this.hScrollBar1.ValueChanged += new System.EventHandler(this.vScrollBar1_ValueChanged);
			// 
			// buttonZoom
			// 
			this.buttonZoom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.buttonZoom.Location = new System.Drawing.Point(215, 3);
			this.buttonZoom.Size = new System.Drawing.Size(20, 20);
			this.buttonZoom.Text = "+";
			this.buttonZoom.Click += new System.EventHandler(this.buttonZoom_Click);
			// 
			// Form1
			// 
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.buttonZoom);
			this.Controls.Add(this.hScrollBar1);
			this.Controls.Add(this.vScrollBar1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.comboBox1);
			this.Controls.Add(this.pictureBox1);
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Text = "AMTweaker";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Form1_Closing);
			this.Load += new System.EventHandler(this.Form1_Load);
		}
		#endregion

		private int Min(int a, int b)
		{
		  if (a < b)
		    return a;
		  else
		    return b;
		}

		private int Max(int a, int b)
		{
		  if (a < b)
		    return b;
		  else
		    return a;
		}

		private void menuItemApply_Click(object sender, System.EventArgs e)
		{
			// With no profile loaded there is nothing to apply.
			if (comboBox1.SelectedItem == null)
				return;
			string prof = comboBox1.SelectedItem.ToString();
			Cursor.Current = Cursors.WaitCursor;
			// The key is opened outside the try and closed after the catch, so it is released even
			// when a row fails.
			int iKey = Registry.OpenKey(Registry.RootKey.HKEY_CURRENT_USER, AM.AMRegPath);
			try 
			{
				// A profile's settings live in a table named after the profile; if that table is
				// missing, nothing is written but the done message still shows.
				DataTable dt = ds.Tables[prof];
				if (dt != null)
				{
					foreach (DataRow dr in dt.Rows)
					{
						string cfg = dr["Key"].ToString();
						string path = dr["Value"].ToString();
						if (cfg.StartsWith("cfg"))	// registry params
						{
							if (cfg.Length != 0 && menuItemCOL.Checked)
								Registry.SetValue(iKey, cfg, path);
						}
						else
						{
							// A value that is not an existing file as given is treated as relative
							// to AM.AMTPath; an empty value stays empty and means delete.
							if (path.Trim().Length != 0 && !System.IO.File.Exists(path))
								path = AM.AMTPath + path;
							// "X" marks rows that are not one of the six handled keys or whose
							// group is unchecked. For example, "poiVGA" with POI checked becomes
							// res\poi40.dat, while with POI unchecked it stays "X" and is skipped.
							string file = "X";
							if (cfg.Equals("navQVGA") && menuItemNAV.Checked)
								file = "nav24";
							else if (cfg.Equals("navVGA") && menuItemNAV.Checked)
								file = "nav48";
							else if (cfg.Equals("hudQVGA") && menuItemHUD.Checked)
								file = "hudicons32";
							else if (cfg.Equals("hudVGA") && menuItemHUD.Checked)
								file = "hudicons64";
							else if (cfg.Equals("poiQVGA") && menuItemPOI.Checked)
								file = "poi24";
							else if (cfg.Equals("poiVGA") && menuItemPOI.Checked)
								file = "poi40";
							if (file != "X")				// dat file
							{
								file = AM.AMPath + "res\\" + file + ".dat";
								// An empty value deletes the target file; a source that does not
								// exist leaves the target untouched.
								if (path.Trim().Length == 0)			// delete dat file to default
									System.IO.File.Delete(file);
								else if (System.IO.File.Exists(path))	// copy dat file to res
									System.IO.File.Copy(path, file, true);
							}
						}
					}
				}
        if (menuItemCOL.Checked && 
            menuItemNAV.Checked && 
            menuItemHUD.Checked &&
            menuItemPOI.Checked)
				  MessageBox.Show("Mind kész!", "AMTweaker");
        else
          MessageBox.Show("Választottak kész!", "AMTweaker");
			}
			catch (Exception ex) 
			{
				// An exception stops the remaining rows, and any writes already made stay in
				// place.
				MessageBox.Show("Hiba!\n<" + ex.Message + ">", "AMTweaker");
			}
			Registry.CloseKey(ref iKey);
			Cursor.Current = Cursors.Default;
		}

		private void comboBox1_SelectedValueChanged(object sender, System.EventArgs e)
		{
			// Only the first ColorProfiles row whose Name matches is used.
			string prof = comboBox1.SelectedItem.ToString();
			DataTable dt = ds.Tables["ColorProfiles"];
			if (dt == null)
				return;
			foreach (DataRow dr in dt.Rows)
			{
				if (dr["Name"].ToString() == prof)
				{
					textBox1.Text = dr["Comment"].ToString();
					// loading preview img
					if (img != null)
					{
						img.Dispose();
						img = null;
					}
					if (g != null)
					{
						g.Dispose();
						g = null;
					}
					if (pictureBox1.Image != null)
					{
						pictureBox1.Image.Dispose();
						pictureBox1.Image = null;
					}
					string file = dr["PreviewIMG"].ToString();
					string ms = "Az előnézeti kép\n(" + file + ")\nnem található!";
					// Resolves the preview path the same way Apply resolves file values.
					if (file.Trim().Length != 0)
					{
						if (!System.IO.File.Exists(file))
							file = AM.AMTPath + file;
						if (System.IO.File.Exists(file))
							img = new Bitmap(file);
					}
					else	
						ms = "Nincs előnézeti\nkép megadva!";
					if (img == null)
					{
						// The placeholder is form-wide and picHight tall, with a red frame and
						// diagonals, and the message centered in blue.
						Bitmap bmp = new Bitmap(Width, picHight);
						g = Graphics.FromImage(bmp);
						SolidBrush whiteBrush = new SolidBrush( Color.White );
						SolidBrush blueBrush = new SolidBrush( Color.Blue );
						Pen redPen = new Pen( Color.Red );
						g.FillRectangle( whiteBrush, 0, 0, bmp.Width, bmp.Height );
						g.DrawRectangle( redPen, 0, 0, bmp.Width-1, bmp.Height-1 );
						g.DrawLine(redPen, 0, 0, bmp.Width-1, bmp.Height-1);
						g.DrawLine(redPen, bmp.Width-1, 0, 0, bmp.Height-1);
						int sz = 12;
						Font drawFont = new Font(FontFamily.GenericSansSerif, sz, FontStyle.Italic);
						SizeF sMes = g.MeasureString(ms, drawFont);
						float stX = 0;
						float stY = 0;
						// Centering example: a message 100 wide on a 240-wide bitmap starts at x =
						// 70; a message wider than the bitmap starts at 0.
						if (sMes.Width < bmp.Width)
							stX = (bmp.Width - sMes.Width) / 2;
						if (sMes.Height < bmp.Height)
							stY = (bmp.Height - sMes.Height) / 2;
						g.DrawString(ms, drawFont, blueBrush, stX, stY);
						whiteBrush.Dispose();
						blueBrush.Dispose();
						redPen.Dispose();
						drawFont.Dispose();
						img = bmp;
					}
					// Both ranges let the image pan a third of its size past either edge. A
					// 300-high image in the 208 box gives -100..192; a 150-high image gives
					// -108..50. Either way 0 is inside the range.
					if (img.Height < pictureBox1.Height)
					{
						vScrollBar1.Minimum = img.Height - pictureBox1.Height - img.Height / 3;
						vScrollBar1.Maximum = img.Height / 3;
					}
					else
					{
						vScrollBar1.Minimum = - (img.Height / 3);
						vScrollBar1.Maximum = img.Height - pictureBox1.Height + img.Height / 3;
					}
					vScrollBar1.Value = 0;
					if (img.Width < pictureBox1.Width)
					{
						hScrollBar1.Minimum = img.Width - pictureBox1.Width - img.Width / 3;
						hScrollBar1.Maximum = img.Width / 3;
					}
					else
					{
						hScrollBar1.Minimum = - (img.Width / 3);
						hScrollBar1.Maximum = img.Width - pictureBox1.Width + img.Width / 3;
					}
					hScrollBar1.Value = 0;
					// Stretch state is captured first because menuItemNormalImg_Click clears it,
					// and the redraw only works in normal mode; stretch is then put back if it was
					// on.
					bool strtchd = (pictureBox1.SizeMode == PictureBoxSizeMode.StretchImage);
					menuItemNormalImg_Click(sender, e);
					vScrollBar1_ValueChanged(sender, e);
					if (strtchd)
						menuItemStretchImg_Click(sender, e);
					pictureBox1.Show();
					break;
				}
			}
		}

		/// <summary>
		/// Draws img onto a fresh bitmap at least as large as the box, shifted by the negative
		/// scroll values. A positive value pans the image left or up, and a negative value shows a
		/// BackColor margin.
		/// </summary>
		private void vScrollBar1_ValueChanged(object sender, System.EventArgs e)
		{
			if (pictureBox1.SizeMode == PictureBoxSizeMode.StretchImage)
				return;
			if (img == null) 
				return;
			// The last drawing's Graphics goes before the bitmap it drew on.
			if (g != null)
				g.Dispose();
			if (pictureBox1.Image != null)
				pictureBox1.Image.Dispose();
			// Sizes below the box are raised to the box size, so the background fills the whole
			// view.
			int w = img.Width < pictureBox1.Width ? pictureBox1.Width : img.Width;
			int h = img.Height < pictureBox1.Height ? pictureBox1.Height : img.Height;
			Bitmap bmp = new Bitmap(w, h);
			g = Graphics.FromImage(bmp);
			g.Clear(BackColor);
			g.DrawImage(img, - hScrollBar1.Value, - vScrollBar1.Value);
			pictureBox1.Image = bmp;
		}

		private void menuItemGetReg_Click(object sender, System.EventArgs e)
		{
			// step records the last step reached and is shown in the error message to locate the
			// failure.
			int step = 1;
			DataRow newRow = null;
			// If the key handle comes back 0, nothing is read or saved.
			int iKey = Registry.OpenKey(Registry.RootKey.HKEY_CURRENT_USER, AM.AMRegPath);
			if (iKey != 0) 
			{
				try 
				{
					step = 2;
					DataTable dtProf = ds.Tables["ColorProfiles"];
					if (dtProf == null)
					{
						step = 3;
						dtProf = new DataTable("ColorProfiles");
						dtProf.Columns.Add("Name", System.Type.GetType("System.String"));
						dtProf.Columns.Add("Comment", System.Type.GetType("System.String"));
						dtProf.Columns.Add("PreviewIMG", System.Type.GetType("System.String"));
						step = 4;
						ds.Tables.Add(dtProf);
					}
					else
					{
						step = 5;
						// An existing "Backup" row is reused, so repeated backups overwrite it; if
						// there are several, the last one is used.
						foreach (DataRow oR in dtProf.Rows)
							if (oR["Name"].ToString() == "Backup")
								newRow = oR;
					}
					if (newRow == null)
					{
						step = 6;
						newRow = dtProf.NewRow();
						dtProf.Rows.Add(newRow);
					}
					step = 7;
					newRow["Name"] = "Backup";
					newRow["Comment"] = "Backup - " + System.DateTime.Now.ToString();
					newRow["PreviewIMG"] = "";
					step = 8;
					dtProf = ds.Tables["Backup"];
					if (dtProf == null)
					{
						step = 9;
						dtProf = new DataTable("Backup");
						dtProf.Columns.Add("Key", System.Type.GetType("System.String"));
						dtProf.Columns.Add("Value", System.Type.GetType("System.String"));
						step = 10;
						ds.Tables.Add(dtProf);
					}
					step = 11;
					// Old values are cleared before the registry is read again, so the table holds
					// exactly one row per cfgCols name.
					dtProf.Clear();
					step = 12;
					foreach (string s in cfgCols)
					{
						step = 13;
						DataRow newRow2 = dtProf.NewRow();
						string v = Registry.QueryValueString(iKey, s);
						newRow2["Key"] = s;
						newRow2["Value"] = v;
						step = 14;
						dtProf.Rows.Add(newRow2);
					}
					step = 14;
          // Writes the whole DataSet, so all other profiles are saved along with the backup.
          ds.WriteXml(AMTXml );
					MessageBox.Show("\"Backup\" kész!", "AMTweaker");
					step = 15;
					// Refreshes the combo so the Backup profile shows up.
					menuItemReload_Click(sender, e);
				}
				catch (Exception ex) 
				{
					MessageBox.Show("Hiba!\n" + step.ToString() + "\n<" + ex.Message + ">", "AMTweaker");
				}
			}
			if (iKey != 0) 
				Registry.CloseKey(ref iKey);
		}

		private void Form1_Load(object sender, System.EventArgs e)
		{
			this.Text = "AMTweaker";
      this.Refresh(  );
      FormMain.SetVisible(false);
			// AMTXml is only a full path after this line, so it must not be used before Load.
			AMTXml = AM.AMTPath + AMTXml;
			DataTable dtProf = null;
			// This placeholder stays only if menuItemReload_Click does not replace the items, for
			// example when the XML file still does not exist.
			comboBox1.Items.Add("ERROR!");
			comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
			ds = new DataSet();
			ds.DataSetName = "AMTweaker";
			if (System.IO.File.Exists(AMTXml))
			{
				ds.ReadXml(AMTXml);
				dtProf = ds.Tables["ColorProfiles"];
			}
			if (dtProf == null)
				menuItemGetReg_Click(sender, e);
			menuItemReload_Click(sender, e);
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Rebuilds the combo from the in-memory DataSet rather than rereading the file; the file
		/// only has to exist. Selecting index 0 fires SelectedValueChanged, which loads that
		/// preview.
		/// </summary>
		private void menuItemReload_Click(object sender, System.EventArgs e)
		{
			if (System.IO.File.Exists(AMTXml))
			{
				try 
				{
					DataTable dt = ds.Tables["ColorProfiles"];
					if (dt == null)
						return;
					comboBox1.Items.Clear();
					foreach (DataRow dr in dt.Rows)
						comboBox1.Items.Add(dr["Name"]);
					comboBox1.SelectedIndex = comboBox1.Items.Count == 0 ? -1 : 0;
				}
				catch(Exception ex) 
				{
					throw new Exception("Exception: " + ex.Message);
				}
			}
		}

		private void pictureBox1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (pictureBox1.SizeMode == PictureBoxSizeMode.StretchImage)
				return;
			if (inMM)
				return;
			inMM = true;
			if (prevX != 0 || prevY != 0)
			{
				// The drag moves the image with the pointer: moving left by 5 raises the scroll
				// value by 5. Both results are clamped to the bar ranges before they are assigned.
				int h = hScrollBar1.Value + (prevX - e.X);
				h = h < hScrollBar1.Minimum ? hScrollBar1.Minimum : (hScrollBar1.Maximum < h ? hScrollBar1.Maximum : h);
				int v = vScrollBar1.Value + (prevY - e.Y);
				v = v < vScrollBar1.Minimum ? vScrollBar1.Minimum : (vScrollBar1.Maximum < v ? vScrollBar1.Maximum : v);
				prevX = e.X;
				prevY = e.Y;
				hScrollBar1.Value = h;
				vScrollBar1.Value = v;
			}
			inMM = false;
		}

		/// <summary>
		/// Starts a drag. Moving focus off the text box makes its LostFocus handler shrink it.
		/// </summary>
		private void pictureBox1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			prevX = e.X;
			prevY = e.Y;
			inMM = false;
			if (textBox1.Focused)
				comboBox1.Focus();
		}

		private void pictureBox1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			prevX = 0;
			prevY = 0;
		}

		private void contextMenu1_Popup(object sender, System.EventArgs e)
		{
			menuItemNormalImg.Checked = (pictureBox1.SizeMode != PictureBoxSizeMode.StretchImage);
			menuItemStretchImg.Checked = !menuItemNormalImg.Checked;
		}

		private void menuItemNormalImg_Click(object sender, System.EventArgs e)
		{
			// Restores the form-wide, picHight-tall view. Resetting the scroll values redraws
			// through vScrollBar1_ValueChanged when they change.
			buttonZoom.Text = "-";
			pictureBox1.SizeMode = PictureBoxSizeMode.Normal;
			pictureBox1.Left = 0;
			pictureBox1.Width = Width;
			pictureBox1.Height = picHight;
			hScrollBar1.Value = 0;
			vScrollBar1.Value = 0;
		}

		private void menuItemStretchImg_Click(object sender, System.EventArgs e)
		{
			// With no profile loaded there is no image to fit.
			if (img == null)
				return;
			// Fits an oversized image into textBox1's width by picHight, keeping its aspect ratio.
			// Example: a 448x300 image gives ratios 0.5 and about 0.69, so it shows at 224x150.
			// The fit is abandoned if either side would fall below 15.
			float w = textBox1.Width;
			float h = picHight;
			if (h < img.Height || w < img.Width)
			{
				if (w/img.Width < h/img.Height)
					h = img.Height * (w/img.Width);
				else
					w = img.Width * (h/img.Height);
				if (w < 15 || h < 15)
					return;
			}
			else
			{
				// An image that already fits uses the size of the rendered bitmap.
				h = pictureBox1.Image.Height;
				w = pictureBox1.Image.Width;
			}
			hScrollBar1.Value = 0;
			vScrollBar1.Value = 0;
			pictureBox1.Left = textBox1.Left;
			pictureBox1.Width = (int)w;
			pictureBox1.Height = (int)h;
			pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
			buttonZoom.Text = "+";
		}

		private void buttonZoom_Click(object sender, System.EventArgs e)
		{
			if (pictureBox1.SizeMode == PictureBoxSizeMode.StretchImage)
				menuItemNormalImg_Click(sender, e);
			else
				menuItemStretchImg_Click(sender, e);
		}

		private void menuItemSIADRCdel_Click(object sender, System.EventArgs e)
		{
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
      // Setting DialogResult closes a form shown with ShowDialog.
      this.DialogResult = DialogResult.Cancel;
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
		
		}

		private void menuItemAllOn_Click(object sender, System.EventArgs e)
		{
		  // Shared by "all on" and "all off"; the sender decides whether every group is checked or
		  // cleared.
		  bool ch = (sender == this.menuItemAllOn);
		  this.menuItemCOL.Checked = ch;
		  this.menuItemNAV.Checked = ch;
		  this.menuItemHUD.Checked = ch;
		  this.menuItemPOI.Checked = ch;
		}

		private void menuItemCOL_Click(object sender, System.EventArgs e)
		{
		  // One handler for the four check items; only the item that was clicked is toggled.
		  if (sender == this.menuItemCOL)
		    this.menuItemCOL.Checked = !this.menuItemCOL.Checked; 
		  if (sender == this.menuItemNAV)
		    this.menuItemNAV.Checked = !this.menuItemNAV.Checked; 
		  if (sender == this.menuItemHUD)
		    this.menuItemHUD.Checked = !this.menuItemHUD.Checked; 
		  if (sender == this.menuItemPOI)
		    this.menuItemPOI.Checked = !this.menuItemPOI.Checked; 
		}

    private void Form1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // Shows again the form that Form1_Load hid.
      FormMain.SetVisible(true);
    }

    private void textBox1_GotFocus(object sender, System.EventArgs e)
		{
		  // Grows the comment box upward, keeping its bottom edge at 265, and puts the caret at
		  // the end of the text.
		  this.textBox1.Height = 112;
		  this.textBox1.Top = 265 - this.textBox1.Height;
      this.textBox1.SelectionStart = this.textBox1.Text.Length;
		}

		private void textBox1_LostFocus(object sender, System.EventArgs e)
		{
		  this.textBox1.Height = 28;
		  this.textBox1.Top = 265 - this.textBox1.Height;
		}

    private void menuItemGetSkin_Click(object sender, System.EventArgs e)
    {
      this.menuItemGetReg_Click(sender, e);
    }
	}
}
