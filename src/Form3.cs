/*
 * Lets the user choose a sound profile (a subfolder of the sounds folder under AM.AMTPath),
 * preview its .wav files and copy them into the snd folder under AM.AMPath. Loading hides FormMain
 * and fills the profile box, and choosing a profile fills the checkbox list and the description
 * box. The bottom toolbar forwards to the same handlers as the menu. Two option pairs, kept in
 * step between the main menu and the options popup, decide whether apply copies all files or only
 * checked ones, and whether old .wav files are deleted first. Closing shows FormMain again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace AMT
{
	/// <summary>
	/// Summary description for Form3.
	/// </summary>
	public class Form3 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ComboBox comboBox1;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ToolBarButton toolBarButton3;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.MenuItem menuItem12;
		private System.Windows.Forms.MenuItem menuItemOn;
		private System.Windows.Forms.MenuItem menuItemOff;
		private System.Windows.Forms.ToolBarButton toolBarButton7;
		private System.Windows.Forms.ToolBarButton toolBarButtonPlay;
		private System.Windows.Forms.ToolBarButton toolBarButtonPlayAll;
		private System.Windows.Forms.ToolBarButton toolBarButtonSelAll;
		private System.Windows.Forms.MenuItem menuItemPlay;
		private System.Windows.Forms.ToolBarButton toolBarButtonSelNone;
		private System.Windows.Forms.ToolBarButton toolBarButtonOptions;
		private System.Windows.Forms.ToolBarButton toolBarButtonApply;
		private System.Windows.Forms.ToolBarButton toolBarButtonExit;
		private System.Windows.Forms.MenuItem menuItemApply;
		private System.Windows.Forms.MenuItem menuItemClose;
		private System.Windows.Forms.ToolBarButton toolBarButtonPlaySel;
		private System.Windows.Forms.ToolBarButton toolBarButtonSelInv;
		private System.Windows.Forms.MenuItem menuItemCopyAll2;
		private System.Windows.Forms.MenuItem menuItemCopySel2;
		private System.Windows.Forms.MenuItem menuItemOW2;
		private System.Windows.Forms.MenuItem menuItemDelAll2;
		private System.Windows.Forms.MenuItem menuItemCopyAll;
		private System.Windows.Forms.MenuItem menuItemCopySel;
		private System.Windows.Forms.MenuItem menuItemDelAll;
		private System.Windows.Forms.MenuItem menuItemOW;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MainMenu mainMenu1;

		/// <summary>
		/// Set once in Form3_Load. Every profile, preview and copy path is built from it as
		/// soundsPath\profile\file.
		/// </summary>
		private string soundsPath="";
		/// <summary>
		/// Playback state read by menuItemPlayAll_Click: 0 idle, 1 playing, 3 stop requested by a
		/// second click that arrives through DoEvents.
		/// </summary>
		private int demoPlay=0;

		public Form3()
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager( typeof( Form3 ) );
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItemPlay = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItemApply = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItemCopyAll2 = new System.Windows.Forms.MenuItem();
			this.menuItemCopySel2 = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.menuItemOW2 = new System.Windows.Forms.MenuItem();
			this.menuItemDelAll2 = new System.Windows.Forms.MenuItem();
			this.menuItem12 = new System.Windows.Forms.MenuItem();
			this.menuItemOn = new System.Windows.Forms.MenuItem();
			this.menuItemOff = new System.Windows.Forms.MenuItem();
			this.menuItemClose = new System.Windows.Forms.MenuItem();
			this.comboBox1 = new System.Windows.Forms.ComboBox();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.listView1 = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.toolBarButtonPlay = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonPlayAll = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonPlaySel = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSelAll = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSelNone = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSelInv = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonOptions = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton7 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonApply = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonExit = new System.Windows.Forms.ToolBarButton();
			this.imageList1 = new System.Windows.Forms.ImageList();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.menuItemCopyAll = new System.Windows.Forms.MenuItem();
			this.menuItemCopySel = new System.Windows.Forms.MenuItem();
			this.menuItemDelAll = new System.Windows.Forms.MenuItem();
			this.menuItemOW = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			//
			// mainMenu1
			//
			this.mainMenu1.MenuItems.Add( this.menuItem6 );
			//
			// menuItem6
			//
			this.menuItem6.MenuItems.Add( this.menuItemPlay );
			this.menuItem6.MenuItems.Add( this.menuItem4 );
			this.menuItem6.MenuItems.Add( this.menuItemApply );
			this.menuItem6.MenuItems.Add( this.menuItem5 );
			this.menuItem6.MenuItems.Add( this.menuItemClose );
			this.menuItem6.Text = "^";
			//
			// menuItemPlay
			//
			this.menuItemPlay.Text = ">";
			this.menuItemPlay.Click += new System.EventHandler( this.menuItemPlay_Click );
			//
			// menuItem4
			//
			this.menuItem4.Text = "*>";
			this.menuItem4.Click += new System.EventHandler( this.menuItemPlayAll_Click );
			//
			// menuItemApply
			//
			this.menuItemApply.Text = "Alkalmaz";
			this.menuItemApply.Click += new System.EventHandler( this.menuItemApply_Click );
			//
			// menuItem5
			//
			this.menuItem5.MenuItems.Add( this.menuItemCopyAll2 );
			this.menuItem5.MenuItems.Add( this.menuItemCopySel2 );
			this.menuItem5.MenuItems.Add( this.menuItem8 );
			this.menuItem5.MenuItems.Add( this.menuItemOW2 );
			this.menuItem5.MenuItems.Add( this.menuItemDelAll2 );
			this.menuItem5.MenuItems.Add( this.menuItem12 );
			this.menuItem5.MenuItems.Add( this.menuItemOn );
			this.menuItem5.MenuItems.Add( this.menuItemOff );
			this.menuItem5.Text = "Opció";
			//
			// menuItemCopyAll2
			//
			this.menuItemCopyAll2.Checked = true;
			this.menuItemCopyAll2.Text = "Mindent másol";
			this.menuItemCopyAll2.Click += new System.EventHandler( this.menuItemCopyAll_Click );
			//
			// menuItemCopySel2
			//
			this.menuItemCopySel2.Text = "Csak a kiválasztottat másolja";
			this.menuItemCopySel2.Click += new System.EventHandler( this.menuItemCopyAll_Click );
			//
			// menuItem8
			//
			this.menuItem8.Text = "-";
			//
			// menuItemOW2
			//
			this.menuItemOW2.Checked = true;
			this.menuItemOW2.Text = "Csak felülír";
			this.menuItemOW2.Click += new System.EventHandler( this.menuItemOW_Click );
			//
			// menuItemDelAll2
			//
			this.menuItemDelAll2.Text = "Mindent töröl";
			this.menuItemDelAll2.Click += new System.EventHandler( this.menuItemOW_Click );
			//
			// menuItem12
			//
			this.menuItem12.Text = "-";
			//
			// menuItemOn
			//
			this.menuItemOn.Text = "Mind be";
			this.menuItemOn.Click += new System.EventHandler( this.menuItemOn_Click );
			//
			// menuItemOff
			//
			this.menuItemOff.Text = "Mind ki";
			this.menuItemOff.Click += new System.EventHandler( this.menuItemOff_Click );
			//
			// menuItemClose
			//
			this.menuItemClose.Text = "Bezár";
			this.menuItemClose.Click += new System.EventHandler( this.menuItemClose_Click );
			//
			// comboBox1
			//
			this.comboBox1.Location = new System.Drawing.Point( 77, 3 );
			this.comboBox1.Size = new System.Drawing.Size( 160, 21 );
			this.comboBox1.SelectedValueChanged += new System.EventHandler( this.comboBox1_SelectedValueChanged );
			//
			// textBox1
			//
			this.textBox1.Font = new System.Drawing.Font( "Microsoft Sans Serif", 7.75F, System.Drawing.FontStyle.Regular );
			this.textBox1.Location = new System.Drawing.Point( 8, 195 );
			this.textBox1.Multiline = true;
			this.textBox1.ReadOnly = true;
			this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBox1.Size = new System.Drawing.Size( 224, 70 );
			this.textBox1.Text = "-";
			//
			// label1
			//
			this.label1.Font = new System.Drawing.Font( "Tahoma", 9F, System.Drawing.FontStyle.Bold );
			this.label1.Location = new System.Drawing.Point( 3, 6 );
			this.label1.Size = new System.Drawing.Size( 74, 16 );
			this.label1.Text = "Hangprofil:";
			//
			// listView1
			//
			this.listView1.CheckBoxes = true;
			this.listView1.Columns.Add( this.columnHeader1 );
			this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listView1.Location = new System.Drawing.Point( 8, 26 );
			this.listView1.Size = new System.Drawing.Size( 224, 166 );
			this.listView1.View = System.Windows.Forms.View.Details;
			//
			// columnHeader1
			//
			this.columnHeader1.Text = "ColumnHeader";
			this.columnHeader1.Width = 200;
			//
			// toolBar1
			//
			this.toolBar1.Buttons.Add( this.toolBarButtonPlay );
			this.toolBar1.Buttons.Add( this.toolBarButtonPlayAll );
			this.toolBar1.Buttons.Add( this.toolBarButtonPlaySel );
			this.toolBar1.Buttons.Add( this.toolBarButton3 );
			this.toolBar1.Buttons.Add( this.toolBarButtonSelAll );
			this.toolBar1.Buttons.Add( this.toolBarButtonSelNone );
			this.toolBar1.Buttons.Add( this.toolBarButtonSelInv );
			this.toolBar1.Buttons.Add( this.toolBarButtonOptions );
			this.toolBar1.Buttons.Add( this.toolBarButton7 );
			this.toolBar1.Buttons.Add( this.toolBarButtonApply );
			this.toolBar1.Buttons.Add( this.toolBarButtonExit );
			this.toolBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.toolBar1.ImageList = this.imageList1;
			this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler( this.toolBar1_ButtonClick );
			//
			// toolBarButtonPlay
			//
			this.toolBarButtonPlay.ImageIndex = 0;
			//
			// toolBarButtonPlayAll
			//
			this.toolBarButtonPlayAll.ImageIndex = 1;
			this.toolBarButtonPlayAll.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			//
			// toolBarButtonPlaySel
			//
			this.toolBarButtonPlaySel.ImageIndex = 3;
			//
			// toolBarButton3
			//
			this.toolBarButton3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			//
			// toolBarButtonSelAll
			//
			this.toolBarButtonSelAll.ImageIndex = 4;
			//
			// toolBarButtonSelNone
			//
			this.toolBarButtonSelNone.ImageIndex = 5;
			//
			// toolBarButtonSelInv
			//
			this.toolBarButtonSelInv.ImageIndex = 6;
			//
			// toolBarButtonOptions
			//
			this.toolBarButtonOptions.ImageIndex = 7;
			//
			// toolBarButton7
			//
			this.toolBarButton7.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			//
			// toolBarButtonApply
			//
			this.toolBarButtonApply.ImageIndex = 8;
			//
			// toolBarButtonExit
			//
			this.toolBarButtonExit.ImageIndex = 9;
			//
			// imageList1
			//
			this.imageList1.Images.Add( ( (System.Drawing.Image)( resources.GetObject( "resource" ) ) ) );
			this.imageList1.Images.Add( ( (System.Drawing.Image)( resources.GetObject( "resource1" ) ) ) );
			this.imageList1.Images.Add( ( (System.Drawing.Image)( resources.GetObject( "resource2" ) ) ) );
			this.imageList1.Images.Add( ( (System.Drawing.Image)( resources.GetObject( "resource3" ) ) ) );
			this.imageList1.Images.Add( ( (System.Drawing.Image)( resources.GetObject( "resource4" ) ) ) );
			this.imageList1.Images.Add( ( (System.Drawing.Image)( resources.GetObject( "resource5" ) ) ) );
			this.imageList1.Images.Add( ( (System.Drawing.Image)( resources.GetObject( "resource6" ) ) ) );
			this.imageList1.Images.Add( ( (System.Drawing.Image)( resources.GetObject( "resource7" ) ) ) );
			this.imageList1.Images.Add( ( (System.Drawing.Image)( resources.GetObject( "resource8" ) ) ) );
			this.imageList1.Images.Add( ( (System.Drawing.Image)( resources.GetObject( "resource9" ) ) ) );
			this.imageList1.ImageSize = new System.Drawing.Size( 16, 16 );
			//
			// contextMenu1
			//
			this.contextMenu1.MenuItems.Add( this.menuItemCopyAll );
			this.contextMenu1.MenuItems.Add( this.menuItemCopySel );
			this.contextMenu1.MenuItems.Add( this.menuItem7 );
			this.contextMenu1.MenuItems.Add( this.menuItemOW );
			this.contextMenu1.MenuItems.Add( this.menuItemDelAll );
			this.contextMenu1.Popup += new System.EventHandler(this.contextMenu1_Popup);
			//
			// menuItemCopyAll
			//
			this.menuItemCopyAll.Checked = true;
			this.menuItemCopyAll.Text = "Minden hang másolása";
			this.menuItemCopyAll.Click += new System.EventHandler( this.menuItemCopyAll_Click );
			//
			// menuItemCopySel
			//
			this.menuItemCopySel.Text = "Kijelölt hang másolása";
			this.menuItemCopySel.Click += new System.EventHandler( this.menuItemCopyAll_Click );
			//
			// menuItemDelAll
			//
			this.menuItemDelAll.Text = "Minden régi hang törölése";
			this.menuItemDelAll.Click += new System.EventHandler( this.menuItemOW_Click );
			//
			// menuItemOW
			//
			this.menuItemOW.Checked = true;
			this.menuItemOW.Text = "Régi hang felülírása";
			this.menuItemOW.Click += new System.EventHandler( this.menuItemOW_Click );
			//
			// menuItem7
			//
			this.menuItem7.Text = "-";
			//
			// Form3
			//
			this.ClientSize = new System.Drawing.Size( 240, 268 + this.toolBar1.Height );
			this.Controls.Add( this.listView1 );
			this.Controls.Add( this.label1 );
			this.Controls.Add( this.textBox1 );
			this.Controls.Add( this.comboBox1 );
			this.Controls.Add( this.toolBar1 );
			this.MinimizeBox = false;
			this.Text = "AMTweaker";
			this.Closing += new System.ComponentModel.CancelEventHandler( this.Form3_Closing );
			this.Load += new System.EventHandler( this.Form3_Load );

		}
		#endregion

		

		private void Form3_Load(object sender, System.EventArgs e)
		{
			this.Text="AMTweaker";
			this.Refresh();

			FormMain.SetVisible(false);

			soundsPath=AM.AMTPath+"sounds";

			comboBox1.Items.Clear();
			try
			{
				string[] dirs=Directory.GetDirectories(soundsPath,"*");
				foreach(string s in dirs)
					comboBox1.Items.Add(s.Remove(0,soundsPath.Length+1));

				// Raises SelectedValueChanged, which loads the first profile. If there are no
				// subfolders this throws, or GetDirectories already threw on a missing folder, and
				// the catch leaves the box empty.
				comboBox1.SelectedIndex=0;
			}
			catch(Exception){}

			comboBox1.DropDownStyle=ComboBoxStyle.DropDownList;
			Cursor.Current=Cursors.Default;
		}

		private void comboBox1_SelectedValueChanged(object sender, System.EventArgs e)
		{
			listView1.Items.Clear();
			try
			{
				string profilePath=soundsPath+"\\"+comboBox1.SelectedItem.ToString();
				string[] files=Directory.GetFiles(profilePath,"*.wav");
				foreach(string s in files)
				{
					// Only bare file names are stored. Play and apply rebuild the full path from
					// the current profile.
					listView1.Items.Add(new ListViewItem(s.Remove(0,profilePath.Length+1)));
				}

				if(0<listView1.Items.Count)
				{
					// Focusing the first item matters because menuItemPlay_Click and play-all read
					// FocusedItem.
					listView1.Items[0].Selected=true;
					listView1.Items[0].Focused=true;
					listView1.EnsureVisible(0);
				}

				files=Directory.GetFiles(profilePath,"*.txt");
				// Only the first .txt file is shown. With none, textBox1 keeps the previous
				// profile's text.
				if((0!=files.Length) && File.Exists(files[0]))
				{
					StreamReader sr=File.OpenText(files[0]);
					textBox1.Text=sr.ReadToEnd();
					sr.Close();
				}
			}
			catch(Exception){}
		}

		private void menuItemPlayAll_Click(object sender, System.EventArgs e)
		{
			// A click while playing only sets the stop flag. The running loop sees it after its
			// next DoEvents and falls through to the reset below.
			if(0!=demoPlay)
			{
				demoPlay=3;
			}
			else
			{
				demoPlay=1;
				menuItem4.Text="#";
				// A non-null sender plays every item from the focused one onward. A null sender,
				// passed only by the play-selected button, plays checked items from the top.
				if(null!=sender)
					toolBarButtonPlayAll.ImageIndex=2;
				else
					toolBarButtonPlaySel.ImageIndex=2;
		
				try
				{
					// A null FocusedItem throws here. The catch skips playback, and the state is
					// still reset below.
					int i=(null==sender) ? 0 : listView1.FocusedItem.Index;
					
					// Checked items play from the top, so the focus moves there first.
					if(null==sender)
						listView1.Items[i].Focused=true;

					while((i<listView1.Items.Count) && (1==demoPlay))
					{
						Application.DoEvents();

						// In checked-only mode, unchecked items are stepped over but still
						// selected in turn.
						if((null!=sender) || (listView1.Items[i].Checked))
							menuItemPlay_Click(sender,e);


						Application.DoEvents();

						// Re-checked after DoEvents so a stop request does not advance the
						// selection, and the last item stays selected.
						if((1==demoPlay) && (i+1<listView1.Items.Count))
						{
							listView1.Items[i].Selected=false;
							listView1.Items[i].Focused=false;
							i=i+1;
							listView1.Items[i].Selected=true;
							listView1.Items[i].Focused=true;
							listView1.EnsureVisible(i);
						}
						else
							break;
					}
				}
				catch(Exception){}

				// Reached on normal end, stop request or exception, so the menu text, button
				// images and pushed states always return to idle.
				demoPlay=0;
				menuItem4.Text="*>";
				toolBarButtonPlayAll.ImageIndex=1;
				toolBarButtonPlaySel.ImageIndex=3;
				toolBarButtonPlayAll.Pushed=false;
				toolBarButtonPlaySel.Pushed=false;
			}
		}

		private void menuItemClose_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult closes a form shown with ShowDialog, and Form3_Closing then
			// restores FormMain.
			DialogResult=DialogResult.Cancel;
		}

		private void menuItemApply_Click(object sender, System.EventArgs e)
		{
			Cursor.Current=Cursors.WaitCursor;

			try
			{
				string forras="";
				string cel="Error!";

				// Only the popup item is read. menuItemOW_Click keeps the main menu copy equal to
				// it.
				if(menuItemDelAll.Checked)
				{
					// Deletion runs before copying. If a later copy fails, the deleted files stay
					// deleted and the error box reports the exception message.
					cel=AM.AMPath+"snd";
					string[] files=Directory.GetFiles(cel,"*.wav");
					foreach(string s in files)
						File.Delete(s);
				}

				// Items come from the profile currently selected in comboBox1, which must not be
				// null or the loop throws into the error box.
				foreach(ListViewItem li in listView1.Items)
					if(menuItemCopyAll.Checked || li.Checked)
				{
					forras=soundsPath+"\\"+comboBox1.SelectedItem.ToString()+"\\"+li.Text;
					cel=AM.AMPath+"snd\\"+li.Text;
					// Missing sources are skipped silently. Existing targets are overwritten.
					if(File.Exists(forras))
						File.Copy(forras,cel,true);
				}

				MessageBox.Show("Kész!","AMTweaker");
			}
			catch(Exception ex)
			{
				MessageBox.Show("Hiba!\n<"+ex.Message+">","AMTweaker");
			}

			Cursor.Current=Cursors.Default;
		}

		private void Form3_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			FormMain.SetVisible(true);
		}

		private void menuItemOn_Click(object sender, System.EventArgs e)
		{
			foreach(ListViewItem li in listView1.Items)
				li.Checked=true;
		}

		private void menuItemOff_Click(object sender, System.EventArgs e)
		{
			foreach(ListViewItem li in listView1.Items)
				li.Checked=false;
		}

		private void menuItemInv_Click(object sender, System.EventArgs e)
		{
			foreach(ListViewItem li in listView1.Items)
				li.Checked=!li.Checked;
		}

		private void menuItemCopyAll_Click(object sender, System.EventArgs e)
		{
			// One handler serves both options of both menus as a radio pair: the clicked option
			// becomes checked and the other is cleared, in each menu.
			menuItemCopyAll.Checked=(sender==menuItemCopyAll) || (sender==menuItemCopyAll2);
			menuItemCopySel.Checked=!menuItemCopyAll.Checked;
			menuItemCopyAll2.Checked=menuItemCopyAll.Checked;
			menuItemCopySel2.Checked=menuItemCopySel.Checked;
		}

		private void menuItemOW_Click(object sender, System.EventArgs e)
		{
			// Same radio-pair scheme as menuItemCopyAll_Click, for overwrite only versus delete
			// all first.
			menuItemOW.Checked=(sender==menuItemOW) || (sender==menuItemOW2);
			menuItemDelAll.Checked=!menuItemOW.Checked;
			menuItemOW2.Checked=menuItemOW.Checked;
			menuItemDelAll2.Checked=menuItemDelAll.Checked;
		}

		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if(e.Button==this.toolBarButtonPlay)
			{
				menuItemPlay_Click(sender,e);
			}
			else
			if(e.Button==this.toolBarButtonPlayAll)
			{
				// Passes the toolbar as sender, which is non-null, so every item is played from
				// the focused one.
				menuItemPlayAll_Click(sender,e);
			}
			else
			if(e.Button==this.toolBarButtonPlaySel)
			{
				// The null sender is the flag that selects checked-only playback starting from the
				// first item.
				menuItemPlayAll_Click(null,e);
			}
			else
			if(e.Button==this.toolBarButtonSelAll)
			{
				menuItemOn_Click(sender,e);
			}
			else
			if(e.Button==this.toolBarButtonSelNone)
			{
				menuItemOff_Click(sender,e);
			}
			else
			if(e.Button==this.toolBarButtonSelInv)
			{
				menuItemInv_Click(sender,e);
			}
			else
			if(e.Button==this.toolBarButtonApply)
			{
				menuItemApply_Click(sender,e);
			}
			else
			if(e.Button==this.toolBarButtonExit)
			{
				menuItemClose_Click(sender,e);
			}
			else
			if(e.Button==this.toolBarButtonOptions)
			{
				// Opens the options popup at a point offset from the form's current width and
				// height, near the lower right.
				contextMenu1.Show(this,new Point(this.Width-180,this.Height-90));
			}
		}

		private void menuItemPlay_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Throws when no profile is selected or no item is focused. The catch makes this a
				// silent no-op, as is a missing file.
				string fwav=soundsPath+"\\"+comboBox1.SelectedItem.ToString()+"\\"+listView1.FocusedItem.Text;

				if(File.Exists(fwav))
					Sound.Play(fwav);
			}
			catch(Exception){}
		}

		private void contextMenu1_Popup(object sender, System.EventArgs e)
		{
		}
	}
}
