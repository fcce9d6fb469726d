/*
 * Collects a name and a code for Registration.Register; a true result thanks the user and closes
 * the window, while a false result or an exception leaves it open with the reason in lblStatus, so
 * the user can correct the fields and try again.
 */
using System;
using System.Windows.Forms;

namespace Common.Forms
{
	/// <summary>
	/// Takes a name and a registration code and hands them to Registration.Register.
	/// </summary>
	internal class Register : Form
	{
		private TextBox txtName;
		private TextBox txtCode;
		private Label lblStatus;
		private Button btnRegister;
		private Button btnCancel;

		internal Register(FormStartPosition Position)
		{
			InitializeComponent();
			this.StartPosition = Position;
		}

		private void InitializeComponent()
		{
			Label lblName = new Label();
			lblName.Text = "Name:";
			lblName.SetBounds(12 , 15 , 50 , 20);
			this.txtName = new TextBox();
			this.txtName.Name = "txtName";
			this.txtName.SetBounds(65 , 12 , 220 , 20);
			//
			Label lblCode = new Label();
			lblCode.Text = "Code:";
			lblCode.SetBounds(12 , 41 , 50 , 20);
			this.txtCode = new TextBox();
			this.txtCode.Name = "txtCode";
			this.txtCode.SetBounds(65 , 38 , 220 , 20);
			//
			this.lblStatus = new Label();
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.SetBounds(12 , 66 , 273 , 32);
			//
			this.btnRegister = new Button();
			this.btnRegister.Name = "btnRegister";
			this.btnRegister.Text = "Register";
			this.btnRegister.SetBounds(129 , 102 , 75 , 23);
			this.btnRegister.Click += new EventHandler(this.btnRegister_Click);
			//
			this.btnCancel = new Button();
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Text = "Cancel";
			this.btnCancel.SetBounds(210 , 102 , 75 , 23);
			this.btnCancel.Click += delegate { this.Close(); };
			//
			this.Controls.AddRange(new Control[] {lblName , this.txtName , lblCode , this.txtCode , this.lblStatus , this.btnRegister , this.btnCancel});
			this.AcceptButton = this.btnRegister;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(297 , 137);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Text = "Register";
		}

		private void btnRegister_Click(object sender , EventArgs e)
		{
			try
			{
				if (Registration.Register(txtName.Text , txtCode.Text))
				{
					MessageBox.Show("Thank you for registering." , "Registration" , MessageBoxButtons.OK , MessageBoxIcon.Information);
					this.Close();
					// Returning here skips writing the invalid-code message to a form that is
					// already closed.
					return;
				}
				lblStatus.Text = "The registration code is not valid.";
			}
			catch(Exception ex)
			{
				// A valid code whose registry write failed.
				lblStatus.Text = "Registration could not be saved, " + ex.Message;
			}
		}
	}
}
