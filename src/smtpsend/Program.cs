/*
 * Starts the program either as a command-line mailer or with the mail form. A first argument of
 * /?, /R or /H opens the About form, the Register form or help.html. Any other arguments send a
 * message through AutoSend and then exit. Unregistered copies are limited by a trial counter: at
 * 12 or more uses nothing is sent, and the Register form is offered. Each allowed use raises the
 * counter before the work runs.
 */
using System;
using System.Windows.Forms;
using Common.Forms;

namespace smtpsend
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			if(args.Length > 0)
			{
				if(args[0].ToUpper() == "/?")
				{
					Application.Run(new Common.Forms.About(FormStartPosition.CenterScreen));
					return;
				}

				if(args[0].ToUpper() == "/R")
				{
					Application.Run(new Common.Forms.Register(FormStartPosition.CenterScreen));
					return;
				}

				if(args[0].ToUpper() == "/H")
				{
					try
					{
						// Process.Start opens the file with the program associated with its type.
						System.Diagnostics.Process.Start(Application.StartupPath + @"\help.html");
					}
					catch(Exception e)
					{
						MessageBox.Show("Cannot open help file, " + e.Message ,"Help File Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					return;
				}

				if(!Common.Registration.IsRegistered())
				{
					// In command-line mode no window is shown, so an expired trial is only logged.
					if(Common.Registration.TrialTimes() >= 12)
					{
						Common.EXELog.LogAppend(Common.LogTypes.Warning,"Trial period has expired, please register.");
						return;
					}
					Common.Registration.IncrementTrialTimes();
					AutoSend.SendMessage(args);
					Application.Exit();
					return;
				}

				AutoSend.SendMessage(args);
				Application.Exit();
				return;
			}

			if(!Common.Registration.IsRegistered())
			{
				if(Common.Registration.TrialTimes() >= 12)
				{
					MessageBox.Show("Trial period has expired, please register.","Trial Expired", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					Application.Run(new Common.Forms.Register(FormStartPosition.CenterScreen));
					// After a successful registration, Restart launches the program again so it
					// opens the mail form as registered; otherwise it just ends.
					if(Common.Registration.IsRegistered())
					{
						Application.Restart();
						return;
					}
					else
					{
						return;
					}

				}
				Common.Registration.IncrementTrialTimes();
				Application.Run(new smtpsend.MailMessage());
			}
			else
			{
				Application.Run(new smtpsend.MailMessage());
			}
        }
    }
}
