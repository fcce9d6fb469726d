/*
 * Sends one email from command-line arguments. The arguments are trimmed and joined into one
 * string, then split on a delimiter: a comma, or the characters read from delim.txt beside the
 * program. The pieces are then read by position as server, user, password, sender, subject, body,
 * attachment and recipients. A body that names an existing file is replaced by that file's text,
 * read through ReadFile. Progress and failures are written to the log instead of being thrown.
 */
using System;
using System.Windows.Forms;

namespace smtpsend
{
	class AutoSend
	{
		internal static void SendMessage(string[] args)
		{
			string s = "";
			string[] parms;
			try
			{
				foreach(string p in args)
				{
					// Arguments are joined with no separator, so the spaces between them are lost;
					// for example, "a," and "b" become "a,b".
					s += p.Trim();
				}
			
				string delim = ",";

				if(System.IO.File.Exists(Application.StartupPath + "\\delim.txt"))
				{
					// Each character of the file is a delimiter, and ReadFile adds a line break,
					// so line-break characters also split.
					delim = AutoSend.ReadFile(Application.StartupPath + "\\delim.txt");
				}

				parms = s.Split(delim.ToCharArray());
			}
			catch(Exception e)
			{
				Common.EXELog.LogAppend(Common.LogTypes.Error,"Cannot read command line arguments, " + e.Message);
				return;
			}
	
			// Seven fixed fields plus at least one recipient are needed, so there must be eight or
			// more pieces.
			if(parms.Length > 7)
			{
				try
				{
					string MailServer = parms[0];
					int Port = 25;
					try
					{
						// The port comes from the settings, not from the arguments; if the setting
						// cannot be converted, 25 stays.
						Port =	Convert.ToInt32(smtpsend.Properties.Settings.Default.Port);
					}		
					catch		
					{					
					}
					string userName = parms[1];
					string password = parms[2];
					string from = parms[3];
					string subject = parms[4];
					string body = parms[5];
					string[] attachment		= new string[1] {parms[6]};
					string To = "";
					// Each piece from index 7 on is a recipient; for example, x and y give "x; y;
					// ".
					for(int i=7; i<parms.Length; i++)
					{
						To += parms[i] + "; ";
					}

					if(System.IO.File.Exists(body))
					{
						body = AutoSend.ReadFile(body);
					}
					
					bool isHTML = false;
					// The body is treated as HTML when it contains "/>", "<br>" or "<BR>".
					if(body.Contains("/>") || body.Contains("<br>") || body.Contains("<BR>"))
					{
						isHTML = true;
					}

					Common.EXELog.LogAppend(Common.LogTypes.Information,"Sending Message...");
					Common.EXELog.LogAppend(Common.LogTypes.Information,"Mail Server: " + MailServer);
					Common.EXELog.LogAppend(Common.LogTypes.Information,"Port: "         + Port);
					Common.EXELog.LogAppend(Common.LogTypes.Information,"User: " + userName);
					// For the password and the body, only their lengths are logged.
					Common.EXELog.LogAppend(Common.LogTypes.Information,"Password (length): " + password.Length.ToString());
					Common.EXELog.LogAppend(Common.LogTypes.Information,"From: " + from);
					Common.EXELog.LogAppend(Common.LogTypes.Information,"Subject: " + subject);
					Common.EXELog.LogAppend(Common.LogTypes.Information,"Body (length): " + body.Length.ToString());
					Common.EXELog.LogAppend(Common.LogTypes.Information,"Body is HTML: " + isHTML.ToString());
					Common.EXELog.LogAppend(Common.LogTypes.Information,"Attachment: " + attachment[0]);
					Common.EXELog.LogAppend(Common.LogTypes.Information,"To: " + To);
					
					Common.SMTP.SMTPSendEmail(from, To, subject, body, MailServer, null, null, attachment, System.Net.Mail.MailPriority.Normal, isHTML, Port, userName, password );
					Common.EXELog.LogAppend(Common.LogTypes.Information,"Message Sent, Subject: " + subject + ", To: " + To);
				}
				catch(Exception e)
				{
					Common.EXELog.LogAppend(Common.LogTypes.Error,"Message Not Sent: " + e.Message);
				}
			}
			else
			{
				Common.EXELog.LogAppend(Common.LogTypes.Error,"Message Not Sent: Incorrect calling sequence");
			}
		}

		/// <summary>
		/// Callers wrap this in their try blocks, so a missing or unreadable file is reported
		/// through their catch and the log.
		/// </summary>
		internal static string ReadFile(string FileName)
		{
			string ReturnValue = "";
			System.IO.StreamReader myReader = System.IO.File.OpenText(FileName);
			// Every line keeps a line break at its end.
			while(myReader.Peek() != -1)
			{
				ReturnValue += myReader.ReadLine() + Environment.NewLine;
			}
			myReader.Close();
			return ReturnValue;
		}
	}
}
