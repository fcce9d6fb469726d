/*
 * Runs a fresh copy of smtpsend.exe with a command line and checks the log of that run and, where
 * a local SMTP server listens, the message that server received.
 */
using System.IO;
using Xunit;

namespace smtpsend.Tests
{
	public class CommandLineTests
	{
		[Fact]
		public void SendsOneMessageToEveryRecipient()
		{
			using (Smtpd server = new Smtpd())
			{
				Installed program = new Installed(server.Port);
				File.WriteAllText(Path.Combine(program.Dir , "body.txt") , "<b>Monthly</b><br>\nfigures");
				File.WriteAllText(Path.Combine(program.Dir , "figures.csv") , "a,b");

				// Nine fields, in the order server, user, password, from, subject, body file,
				// attachment and two recipients.
				string log = program.Run("127.0.0.1, me, secret, me@here.test, Report, body.txt, figures.csv, a@x.test, b@y.test");

				Assert.Contains("Body is HTML: True" , log);
				// The log lists each recipient followed by "; ", while the mail header joins them
				// with ", ".
				Assert.Contains("Message Sent, Subject: Report, To: a@x.test; b@y.test; " , log);
				string mail = server.Received(1);
				Assert.Contains("To: a@x.test, b@y.test" , mail);
				Assert.Contains("Subject: Report" , mail);
				Assert.Contains("text/html" , mail);
				Assert.Contains("<b>Monthly</b><br>\nfigures" , mail);
				Assert.Contains("filename=figures.csv" , mail);
			}
		}

		[Fact]
		public void FewerThanEightFieldsSendNothing()
		{
			// Seven fields, one short of the eight the program needs.
			string log = new Installed(25).Run("127.0.0.1, me, secret, me@here.test, Report, body, a@x.test");

			Assert.Contains("Message Not Sent: Incorrect calling sequence" , log);
			Assert.DoesNotContain("Sending Message" , log);
		}

		[Fact]
		public void EveryCharacterOfDelimTxtSeparates()
		{
			// Port 1, so no server could receive anything.
			Installed program = new Installed(1);
			File.WriteAllText(Path.Combine(program.Dir , "delim.txt") , "|;\n");

			string log = program.Run("127.0.0.1|me;secret|me@here.test|Q1,Q2|body||a@x.test;b@y.test");

			Assert.Contains("Mail Server: 127.0.0.1\n" , log);
			Assert.Contains("User: me\n" , log);
			Assert.Contains("Subject: Q1,Q2\n" , log);
			Assert.Contains("To: a@x.test; b@y.test; " , log);
		}

		[Fact]
		public void TwelfthStartOfTheTrialOnlyWarns()
		{
			Installed program = new Installed(1);
			string log = "";
			// Eleven starts that each fail the calling sequence.
			for (int i = 0; i < 11; i++)
			{
				log = program.Run("x");
			}
			Assert.Contains("Incorrect calling sequence" , log);

			// Eight fields, the attachment left empty.
			log = program.Run("127.0.0.1, me, secret, me@here.test, Report, body, , a@x.test");

			Assert.Contains("Warning\tTrial period has expired, please register." , log);
			Assert.DoesNotContain("Sending Message" , log);
		}
	}
}
