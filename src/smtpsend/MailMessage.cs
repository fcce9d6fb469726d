/*
 * Lays out labelled fields on a grid, fills the port from application settings and selects Normal
 * priority. Send passes every field to Common.SMTP.SMTPSendEmail and shows either success or the
 * exception's message in lblStatus, leaving all fields as they were.
 */
using System;
using System.Windows.Forms;

namespace smtpsend
{
	/// <summary>
	/// The mail window: sends one message at a time through Common.SMTP and shows the outcome;
	/// the fields stay for the next message.
	/// </summary>
	public class MailMessage : Form
	{
		private TextBox txtServer, txtPort, txtUser, txtPassword, txtFrom, txtTo, txtCC, txtBCC, txtSubject, txtAttachment, txtBody;
		private ComboBox cboPriority;
		private CheckBox chkHTML;
		private Button btnSend;
		private Label lblStatus;

		public MailMessage()
		{
			InitializeComponent();
			txtPort.Text = smtpsend.Properties.Settings.Default.Port;
			// Index 1 is "Normal"; the item texts must match MailPriority names because Send
			// parses them with Enum.Parse.
			cboPriority.SelectedIndex = 1;
		}

		private void InitializeComponent()
		{
			this.txtServer = AddField("txtServer" , "Mail server:" , 0);
			this.txtPort = AddField("txtPort" , "Port:" , 1);
			this.txtUser = AddField("txtUser" , "User name:" , 2);
			this.txtPassword = AddField("txtPassword" , "Password:" , 3);
			this.txtPassword.PasswordChar = '*';
			this.txtFrom = AddField("txtFrom" , "From:" , 4);
			this.txtTo = AddField("txtTo" , "To:" , 5);
			this.txtCC = AddField("txtCC" , "Cc:" , 6);
			this.txtBCC = AddField("txtBCC" , "Bcc:" , 7);
			this.txtSubject = AddField("txtSubject" , "Subject:" , 8);
			this.txtAttachment = AddField("txtAttachment" , "Attachment:" , 9);
			this.txtBody = AddField("txtBody" , "Body:" , 11);
			this.txtBody.Multiline = true;
			this.txtBody.ScrollBars = ScrollBars.Vertical;
			this.txtBody.Height = 150;
			//
			this.cboPriority = new ComboBox();
			this.cboPriority.Name = "cboPriority";
			this.cboPriority.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboPriority.Items.AddRange(new object[] {"Low" , "Normal" , "High"});
			this.cboPriority.SetBounds(100 , 270 , 120 , 21);
			this.Controls.Add(NewLabel("Priority:" , 10));
			this.Controls.Add(this.cboPriority);
			//
			this.chkHTML = new CheckBox();
			this.chkHTML.Name = "chkHTML";
			this.chkHTML.Text = "Body is HTML";
			this.chkHTML.SetBounds(240 , 270 , 140 , 21);
			this.Controls.Add(this.chkHTML);
			//
			this.btnSend = new Button();
			this.btnSend.Name = "btnSend";
			this.btnSend.Text = "Send";
			this.btnSend.SetBounds(405 , 460 , 75 , 23);
			this.btnSend.Click += new EventHandler(this.btnSend_Click);
			this.Controls.Add(this.btnSend);
			//
			this.lblStatus = new Label();
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.SetBounds(10 , 460 , 390 , 40);
			this.Controls.Add(this.lblStatus);
			//
			this.ClientSize = new System.Drawing.Size(490 , 505);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Text = "SMTP Send";
		}

		private Label NewLabel(string Caption , int Row)
		{
			Label l = new Label();
			l.Text = Caption;
			l.SetBounds(10 , 13 + Row * 26 , 90 , 20);
			return l;
		}

		private TextBox AddField(string Name , string Caption , int Row)
		{
			TextBox t = new TextBox();
			t.Name = Name;
			// Rows are 26 pixels apart, so row 3 puts its box at y 88 and its label at y 91.
			t.SetBounds(100 , 10 + Row * 26 , 380 , 20);
			this.Controls.Add(NewLabel(Caption , Row));
			this.Controls.Add(t);
			return t;
		}

		private void btnSend_Click(object sender , EventArgs e)
		{
			lblStatus.Text = "Sending...";
			// The send blocks the UI thread, so the label is repainted now or "Sending..." would
			// never appear.
			lblStatus.Refresh();
			try
			{
				// A port that is not a number makes Convert.ToInt32 throw here; the catch then
				// shows that message and nothing is sent.
				Common.SMTP.SMTPSendEmail(txtFrom.Text , txtTo.Text , txtSubject.Text , txtBody.Text , txtServer.Text , txtCC.Text , txtBCC.Text ,
					new string[1] {txtAttachment.Text} ,
					(System.Net.Mail.MailPriority) Enum.Parse(typeof(System.Net.Mail.MailPriority) , cboPriority.Text) ,
					chkHTML.Checked , Convert.ToInt32(txtPort.Text) , txtUser.Text , txtPassword.Text);
				lblStatus.Text = "Message sent, Subject: " + txtSubject.Text;
			}
			catch(Exception ex)
			{
				lblStatus.Text = "Message not sent: " + ex.Message;
			}
		}
	}
}
