using System;
using System.Windows.Forms;

namespace AMT
{
	/// <summary>
	/// Summary description for Form4.
	/// </summary>
	public class Form4 : System.Windows.Forms.Form
	{
		public Form4()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// Form4
			// 
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.MinimizeBox = false;
			this.Text = "AMTweaker";
		}
		#endregion
	}
}
