/*
 * A Windows Forms dialog for editing two history lists kept as values under the AM.AMRegPath key
 * of HKEY_CURRENT_USER, chosen by the combo box: the "SI" list (which also carries the single
 * SEARCH1 value) and the "ADRC" list. Each list holds up to 30 entries, one per line of textBox1,
 * stored as prefix plus a two-digit index. Choosing a list loads it from the registry, and
 * Alkalmaz writes the edited lines back. The Sablon menu saves or loads the same data as key=value
 * lines in a template file. Opening the form hides the main form, and closing it shows the main
 * form again.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.IO;

namespace AMT
{
	/// <summary>
	/// Summary description for Form2.
	/// </summary>
	public class Form2 : System.Windows.Forms.Form

	{
			/// <summary>
			/// Value-name prefix of the list being edited, either "SI" or "ADRC". The combo box
			/// handler sets it, and every registry and template routine reads it.
			/// </summary>
			private string historyName = "";  //a változókhoz
			/// <summary>
			/// Template file name, joined to AM.AMTPath by both Sablon handlers.
			/// </summary>
			private string AMTIni="AMTweaker.ini";

		public System.Windows.Forms.TextBox textBox1;

		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.MenuItem menuItemApply;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.MenuItem menuItemClear;
		private System.Windows.Forms.MenuItem menuItemClose;
		private System.Windows.Forms.TextBox textBoxSeaReg;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox comboBox1;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MainMenu mainMenu1;

		/// <summary>
		/// Only builds the controls. The first registry read happens in Form2_Load.
		/// </summary>
		public Form2()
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
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.menuItemClear = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuItemApply = new System.Windows.Forms.MenuItem();
			this.menuItemClose = new System.Windows.Forms.MenuItem();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.textBoxSeaReg = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.comboBox1 = new System.Windows.Forms.ComboBox();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItem2);
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			this.mainMenu1.MenuItems.Add(this.menuItem6);
			this.mainMenu1.MenuItems.Add(this.menuItemApply);
			this.mainMenu1.MenuItems.Add(this.menuItemClose);
			// 
			// menuItem2
			// 
			this.menuItem2.MenuItems.Add(this.menuItem10);
			this.menuItem2.MenuItems.Add(this.menuItem8);
			this.menuItem2.MenuItems.Add(this.menuItemClear);
			this.menuItem2.Text = "Opció";
			// 
			// menuItem10
			// 
			this.menuItem10.Text = "Rendezés";
			this.menuItem10.Click += new System.EventHandler(this.menuItem10_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.Text = "-";
			// 
			// menuItemClear
			// 
			this.menuItemClear.Text = "Beviteli mezők törölése";
			this.menuItemClear.Click += new System.EventHandler(this.menuItemClear_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.MenuItems.Add(this.menuItem3);
			this.menuItem1.MenuItems.Add(this.menuItem5);
			this.menuItem1.MenuItems.Add(this.menuItem4);
			this.menuItem1.Text = "Sablon";
			// 
			// menuItem3
			// 
			this.menuItem3.Text = "Sablon betöltés";
			this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Text = "-";
			// 
			// menuItem4
			// 
			this.menuItem4.Text = "Mentés sablonként";
			this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.MenuItems.Add(this.menuItem7);
			this.menuItem6.Text = "Egyéb";
			// 
			// menuItem7
			// 
			this.menuItem7.Text = "Registry: Előzménylisták törlése";
			this.menuItem7.Click += new System.EventHandler(this.menuItem7_Click);
			// 
			// menuItemApply
			// 
			this.menuItemApply.Text = "Alkalmaz";
			this.menuItemApply.Click += new System.EventHandler(this.menuItemApply_Click);
			// 
			// menuItemClose
			// 
			this.menuItemClose.Text = "Bezár";
			this.menuItemClose.Click += new System.EventHandler(this.menuItemClose_Click);
			// 
			// textBox1
			// 
			this.textBox1.AcceptsReturn = true;
			this.textBox1.Location = new System.Drawing.Point(8, 64);
			this.textBox1.Multiline = true;
			this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBox1.Size = new System.Drawing.Size(224, 200);
			this.textBox1.Text = "textBox1";
			this.textBox1.WordWrap = false;
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Italic);
			this.label2.Location = new System.Drawing.Point(8, 48);
			this.label2.Size = new System.Drawing.Size(224, 15);
			this.label2.Text = "(Egy sor, egy keresési bejegyzés.)";
			this.label2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// textBoxSeaReg
			// 
			this.textBoxSeaReg.Location = new System.Drawing.Point(8, 26);
			this.textBoxSeaReg.Size = new System.Drawing.Size(224, 20);
			this.textBoxSeaReg.Text = "textBoxSeaReg";
			this.textBoxSeaReg.Visible = false;
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.label1.Location = new System.Drawing.Point(3, 6);
			this.label1.Size = new System.Drawing.Size(101, 16);
			this.label1.Text = "Előzménylista:";
			// 
			// comboBox1
			// 
			this.comboBox1.Items.Add("\"Keresés\"");
			this.comboBox1.Items.Add("\"Cím - Város\"");
			this.comboBox1.Location = new System.Drawing.Point(96, 3);
			this.comboBox1.Size = new System.Drawing.Size(141, 21);
			this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
			// 
			// Form2
			// 
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.textBoxSeaReg);
			this.Controls.Add(this.comboBox1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.textBox1);
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Text = "AMTweaker";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Form2_Closing);
			this.Load += new System.EventHandler(this.Form2_Load);
		}
		#endregion


		/// <summary>
		/// Setting historyName before SelectedIndex matters, because assigning SelectedIndex = 0
		/// raises comboBox1_SelectedIndexChanged, which loads the SI list from the registry.
		/// </summary>
		private void Form2_Load(object sender, System.EventArgs e)
		{
			this.Text="AMTweaker";
			this.Refresh();
			FormMain.SetVisible(false);
			historyName="SI";			
			comboBox1.SelectedIndex=0;
			comboBox1.DropDownStyle=ComboBoxStyle.DropDownList;

			System.Windows.Forms.Cursor.Current=Cursors.Default;			
		}

		private void menuItemClose_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult closes a modally shown form, and Form2_Closing then makes the
			// main form visible again.
			this.DialogResult=DialogResult.Cancel;				
		}

		/// <summary>
		/// Replaces the selected list in the registry with the non-blank lines of textBox1.
		/// </summary>
		private void menuItemApply_Click(object sender, System.EventArgs e)
		{
			Int32 Hkey=Registry.OpenKey(Registry.RootKey.HKEY_CURRENT_USER,AM.AMRegPath);
			if (Hkey !=0 )
			{
				try
				{
					string tmp="SEARCH1"; 
					// A blank SEARCH1 box is written as "\0" rather than as an empty string.
					string uzenet="\0";					

					if (this.textBoxSeaReg.Visible ==true)   //hátha nem láthatom mert nincs!
					{
						if (this.textBoxSeaReg.Text.Trim()!="")
							uzenet=this.textBoxSeaReg.Text;
						Registry.SetValue(Hkey, tmp, uzenet);
					}

					//előszőr kitörlöm mindent
					for (int i=0; i<30;i++)
					{
						// Deletes all 30 possible names first, so entries left over from a longer
						// list do not survive a shorter save.
						tmp=historyName+ (i<10 ?"0"+i.ToString():i.ToString());
						Registry.DeleteValue(Hkey,tmp);
					}
					//utána berakom a textboxból az új elemeket
					uzenet=(this.textBox1.Text+"\r\n").Replace("\r","");
					string[] st= uzenet.Split('\n');
					int n=0;  //azért hogy ne legyen lyuk a sorban, a textboxból csak az "igazi" értékek mennek
					for (int i=0; i<st.Length; i++)
					{

						uzenet=st[i].Trim();			
						if (uzenet.Length!=0 && n<30)
						{
							// Registry names use two digits (SI00, SI07, SI12); only 00 to 29 are
							// read back or deleted elsewhere, so lines past the thirtieth are not written.
							tmp=historyName+ (n<10 ?"0"+n.ToString():n.ToString());										
							Registry.SetValue(Hkey, tmp, uzenet);
							n++;
						}
					}				
					MessageBox.Show("Kész!","AMTweaker");
				}
				catch (Exception e2)  
				{
					MessageBox.Show("Hiba!\n<"+e2.Message+">","AMTweaker");
				}		
			}
			// Closing runs after the try block, so the key is released even when a write fails.
			if (Hkey != 0) Registry.CloseKey(ref Hkey);
		}

		private void menuItemClear_Click(object sender, System.EventArgs e)
		{
			this.textBox1.Text="";
			this.textBoxSeaReg.Text="";
		}

		private void Form2_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			FormMain.SetVisible(true);
		}


		/// <summary>
		/// Trims the lines, drops blank ones and sorts the rest with the default ArrayList
		/// comparer. It then rebuilds the text with CRLF after each line, which changes only the
		/// text box, not the registry.
		/// </summary>
		private void menuItem10_Click(object sender, System.EventArgs e)  // "ABC sorrendbe" gomb
		{
			string tmp=(this.textBox1.Text+"\r\n").Replace("\r","");
			string[] st= tmp.Split('\n');
			ArrayList lekerdez = new ArrayList(st.Length);  //tisztábban összegyűjt						
			foreach (string s in st)	//igaz milyen szép ,
				if (s.Trim().Length!=0) 					
					lekerdez.Add(s.Trim());
			lekerdez.Sort();
			this.textBox1.Text="";
			foreach (string s in lekerdez)
			{	
				this.textBox1.Text=this.textBox1.Text+s+"\r\n";
			}
			// az egészet átmásolom

		}

		/// <summary>
		/// Clears both boxes, switches the prefix, then fills textBox1 with each non-empty value
		/// from prefix00 to prefix29, one per line. SEARCH1 is shown and read only for the SI list.
		/// </summary>
		private void comboBox1_SelectedIndexChanged(object sender, System.EventArgs e)  //a lista alja
		{
			System.Windows.Forms.Cursor.Current=Cursors.WaitCursor;
			
			textBoxSeaReg.Text="";
			textBox1.Text="";
			//Ez lenne a lenyíló lista
			if (comboBox1.SelectedIndex==0)	historyName="SI";
			else historyName="ADRC";
			textBoxSeaReg.Visible =(historyName=="SI"); //csak a keresési kulcsnál látszik
			
			//innentől behúzom a registryből
			Int32 Hkey=Registry.OpenKey(Registry.RootKey.HKEY_CURRENT_USER,AM.AMRegPath);
			if (Hkey !=0 )
			{
				try
				{
					string tmp="SEARCH1"; 
					string uzenet="";
					if (textBoxSeaReg.Visible ==true) //hátha nem látom
						textBoxSeaReg.Text=Registry.QueryValueString(Hkey,tmp);
					for (int i=0; i<30;i++)
					{
						tmp=historyName+ (i<10 ?"0"+i.ToString():i.ToString());						
						uzenet=Registry.QueryValueString(Hkey,tmp);						
						if (uzenet.Length!=0)	
							textBox1.Text=textBox1.Text+uzenet+"\r\n";													
					}								
				}
				catch (Exception e2)  
				{
					MessageBox.Show("Hiba!\n<"+e2.Message+">","AMTweaker");
				}		
			}
			if (Hkey != 0) Registry.CloseKey(ref Hkey);

			System.Windows.Forms.Cursor.Current=Cursors.Default;							
		}

		/// <summary>
		/// Merges the current list into the template file. Each existing line must be key=value.
		/// Keys are compared without regard to case, and a repeated key makes Hashtable.Add throw.
		/// </summary>
		private void menuItem4_Click(object sender, System.EventArgs e)  //Mentés sablonként
		{			
			string fs=AM.AMTPath+AMTIni;						
			ArrayList elements = new ArrayList();
			Hashtable hashlist=new Hashtable(new CaseInsensitiveHashCodeProvider(),new CaseInsensitiveComparer()); //hash a betöltéshez

			if (File.Exists(fs))
			{
				string st=null; 
				TextReader tr=File.OpenText(fs);
				try
				{
					while (true)
					{
						st= tr.ReadLine();
						if (st==null)break;

						hashlist.Add(st.Substring(0,st.IndexOf("=")),st.Substring(st.IndexOf("=")+1));						
					}

				}
				finally 
				{
					tr.Close();
				}
			}
			//kitörlöm az adott elemeket
			for (int i=0; i<30; i++) hashlist.Remove(historyName+i.ToString());

			
			//utána berakom a textboxból az új elemeket
			string[] st2=(this.textBox1.Text+"\r\n").Replace("\r","").Split('\n');
			int n=0;  //azért hogy ne legyen lyuk a sorban, a textboxból csak az "igazi" értékek mennek
			foreach (string s in st2)			
			{			
				// Only 0 to 29 are removed above and loaded back, so lines past the thirtieth
				// are not written.
				if (s.Trim().Length!=0 && n<30)										 						
					hashlist.Add(historyName+n++.ToString(),s);
			}	

			//új hasheltek belépése
			if (this.textBoxSeaReg.Visible)
				hashlist["SEARCH1"]=this.textBoxSeaReg.Text;


			IDictionaryEnumerator enm= hashlist.GetEnumerator();
			enm.Reset();
			while (enm.MoveNext()) elements.Add(enm.Key+"="+enm.Value);

			// Hashtable order is unspecified, so the "key=value" strings are sorted to give the
			// file a stable order before it is rewritten in full.
			elements.Sort();
			TextWriter tw=File.CreateText(fs);
			foreach (string s in elements) tw.WriteLine(s);
			tw.Flush();
			tw.Close();			
			
		}

		/// <summary>
		/// Does nothing if the template file is absent. Otherwise it replaces textBox1 with the
		/// unpadded entries prefix0 to prefix29 found in the file, and sets SEARCH1 even when that
		/// box is hidden.
		/// </summary>
		private void menuItem3_Click(object sender, System.EventArgs e)  //Sablon betöltés
		{			
			string fs=AM.AMTPath+AMTIni;						
			ArrayList elements = new ArrayList();
			Hashtable hashlist=new Hashtable(new CaseInsensitiveHashCodeProvider(),new CaseInsensitiveComparer()); //hash a betöltéshez
			if (!File.Exists(fs)) return;

			string st=null; 
			TextReader tr=File.OpenText(fs);
			try
			{
				while (true)
				{
					st= tr.ReadLine();
					if (st==null)break;
					hashlist.Add(st.Substring(0,st.IndexOf("=")),st.Substring(st.IndexOf("=")+1));
				}
			}
			finally 
			{
				tr.Close();
			}
			
			textBox1.Text="";
			for (int i=0; i<30; i++)
			{
				if (hashlist.ContainsKey(historyName+i.ToString()))
							textBox1.Text=textBox1.Text+hashlist[historyName+i.ToString()]+"\r\n";
			}
			if (hashlist.ContainsKey("SEARCH1"))	textBoxSeaReg.Text=hashlist["SEARCH1"].ToString();
		}

		/// <summary>
		/// Deletes SEARCH1 and all 30 values of both the SI and ADRC lists, whichever list is
		/// selected. The text boxes are left unchanged.
		/// </summary>
		private void menuItem7_Click(object sender, System.EventArgs e)
		{
			Int32 Hkey=Registry.OpenKey(Registry.RootKey.HKEY_CURRENT_USER,AM.AMRegPath);
			if (Hkey !=0 )
			{
				try
				{
					string tmp="SEARCH1"; 
					//kitörlöm mindent a registryből
					Registry.DeleteValue(Hkey,tmp);
					for (int i=0; i<30;i++)
					{
						tmp="SI"+ (i<10 ?"0"+i.ToString():i.ToString());
						Registry.DeleteValue(Hkey,tmp);
						tmp="ADRC"+ (i<10 ?"0"+i.ToString():i.ToString());
						Registry.DeleteValue(Hkey,tmp);
					}
					MessageBox.Show("Kész!","AMTweaker");
				}
				catch (Exception e2)  
				{
					MessageBox.Show("Hiba!\n<"+e2.Message+">","AMTweaker");
				}		
			}
			if (Hkey != 0) Registry.CloseKey(ref Hkey);
			
		}

	}



}
