/*
 * Fills a fixed dialog from the executing assembly's title and version and from Registration's
 * state, all read once in the constructor; OK closes it and answers both Enter and Esc.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace Common.Forms
{
	/// <summary>
	/// Shows the program's title and version and whom the copy is registered to.
	/// </summary>
	internal class About : Form
	{
		private Label lblTitle;
		private Label lblRegistered;
		private Button btnOK;

		internal About(FormStartPosition Position)
		{
			InitializeComponent();
			this.StartPosition = Position;

			AssemblyTitleAttribute AssemblyTitle = (AssemblyTitleAttribute) Attribute.GetCustomAttribute
				(Assembly.GetExecutingAssembly(), typeof(AssemblyTitleAttribute));
			this.Text = "About " + AssemblyTitle.Title;
			lblTitle.Text = AssemblyTitle.Title + " " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
			lblRegistered.Text = Registration.IsRegistered() ? "Registered to " + Registration.RegisteredName() : "Unregistered copy";
		}

		private void InitializeComponent()
		{
			this.lblTitle = new Label();
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.SetBounds(12 , 12 , 260 , 20);
			//
			this.lblRegistered = new Label();
			this.lblRegistered.Name = "lblRegistered";
			this.lblRegistered.SetBounds(12 , 40 , 260 , 20);
			//
			this.btnOK = new Button();
			this.btnOK.Name = "btnOK";
			this.btnOK.Text = "OK";
			this.btnOK.SetBounds(197 , 70 , 75 , 23);
			this.btnOK.Click += delegate { this.Close(); };
			//
			this.Controls.AddRange(new Control[] {this.lblTitle , this.lblRegistered , this.btnOK});
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(284 , 105);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
		}
	}
}
