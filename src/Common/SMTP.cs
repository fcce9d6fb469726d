using System;
using System.Net;
using System.Net.Mail;

namespace Common
{
	/// <summary>
	/// Sends one message through an SMTP server; failures reach the caller.
	/// </summary>
	internal class SMTP
	{
		static internal void SMTPSendEmail(string From , string To , string Subject , string Body , string Server , string CC , string BCC ,
			string[] Attachments , MailPriority Priority , bool IsHTML , int Port , string UserName , string Password)
		{
			using (MailMessage Message = new MailMessage())
			{
				Message.From = new MailAddress(From);
				AddAddresses(Message.To , To);
				AddAddresses(Message.CC , CC);
				AddAddresses(Message.Bcc , BCC);
				Message.Subject = Subject;
				Message.Body = Body;
				Message.IsBodyHtml = IsHTML;
				Message.Priority = Priority;
				// The command line always passes one entry, which may be empty.
				foreach (string a in Attachments ?? new string[0])
				{
					if (a != null && a.Trim() != "") { Message.Attachments.Add(new Attachment(a.Trim())); }
				}

				SmtpClient Client = new SmtpClient(Server , Port);
				if (UserName != null && UserName != "") { Client.Credentials = new NetworkCredential(UserName , Password); }
				Client.Send(Message);
			}
		}

		// Addresses come as "a@x; b@y; ": split on ';', blanks skipped.
		static private void AddAddresses(MailAddressCollection List , string Addresses)
		{
			foreach (string a in (Addresses ?? "").Split(';'))
			{
				if (a.Trim() != "") { List.Add(a.Trim()); }
			}
		}
	}
}
