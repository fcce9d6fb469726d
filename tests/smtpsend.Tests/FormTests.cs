/*
 * Builds the windows directly in the test process, fills controls found by name, clicks buttons,
 * and checks the labels, the SMTP traffic the local server printed, and the registry. The static
 * constructor points Mono's registry at a new temporary folder, so registration state starts empty
 * and the About window reports an unregistered copy.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace smtpsend.Tests
{
	/// <summary>
	/// The windows as Program creates them, in this process, over a registry of its own.
	/// </summary>
	public class FormTests
	{
		static FormTests()
		{
			// Must run before any form reads the registry; a static constructor runs before the
			// first test instance is created.
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH" , Path.Combine(Path.GetTempPath() , Guid.NewGuid().ToString("N")));
		}

		private static T Find<T>(Form Window , string Name) where T : Control
		{
			// Searches nested controls too; the [0] throws when no control has the name, so the
			// names set in the forms must match these strings.
			return (T) Window.Controls.Find(Name , true)[0];
		}

		private static void Click(Form Window , string Name)
		{
			Find<Button>(Window , Name).PerformClick();
			// Lets messages queued by the click run before the test reads the results.
			Application.DoEvents();
		}

		[Fact]
		public void MailWindowSendsAndShowsTheOutcome()
		{
			using (Smtpd server = new Smtpd())
			using (Form window = new smtpsend.MailMessage())
			{
				window.Show();
				Find<TextBox>(window , "txtServer").Text = "127.0.0.1";
				Find<TextBox>(window , "txtPort").Text = server.Port.ToString();
				Find<TextBox>(window , "txtFrom").Text = "me@here.test";
				Find<TextBox>(window , "txtTo").Text = "a@x.test; b@y.test";
				Find<TextBox>(window , "txtCC").Text = "c@z.test";
				Find<TextBox>(window , "txtSubject").Text = "Minutes";
				Find<TextBox>(window , "txtBody").Text = "See you on Monday.";
				Click(window , "btnSend");

				Assert.StartsWith("Message sent" , Find<Label>(window , "lblStatus").Text);
				string mail = server.Received(1);
				Assert.Contains("To: a@x.test, b@y.test" , mail);
				Assert.Contains("Cc: c@z.test" , mail);
				Assert.Contains("Subject: Minutes" , mail);
				Assert.Contains("See you on Monday." , mail);

				// With To, Cc and Bcc all empty the send fails, and the subject must survive for
				// the next attempt.
				Find<TextBox>(window , "txtTo").Text = "";
				Find<TextBox>(window , "txtCC").Text = "";
				Click(window , "btnSend");

				Assert.StartsWith("Message not sent: " , Find<Label>(window , "lblStatus").Text);
				Assert.Equal("Minutes" , Find<TextBox>(window , "txtSubject").Text);
				// Received(2) waits up to ten seconds; splitting on the marker gives two parts, so
				// the server still holds only the first message.
				Assert.Equal(2 , server.Received(2).Split(new string[] {"END MESSAGE"} , StringSplitOptions.None).Length);
			}
		}

		[Fact]
		public void RegisterRefusesAWrongCodeAndAnEmptyName()
		{
			using (Form window = new Common.Forms.Register(FormStartPosition.CenterScreen))
			{
				window.Show();
				foreach (string name in new string[] {"Jane Doe" , ""})
				{
					Find<TextBox>(window , "txtName").Text = name;
					// The same code is tried with a name and with an empty one; neither attempt
					// may close the window.
					Find<TextBox>(window , "txtCode").Text = "75J-SM1-123-456-100";
					Click(window , "btnRegister");

					Assert.Equal("The registration code is not valid." , Find<Label>(window , "lblStatus").Text);
					Assert.True(window.Visible);
				}
			}
			// After both attempts the key must be missing or hold no values, so no registration
			// was stored.
			RegistryKey licenses = Registry.LocalMachine.OpenSubKey("Software\\RenlaNix\\Licenses");
			Assert.True(licenses == null || licenses.ValueCount == 0);
		}

		[Fact]
		public void AboutShowsTitleVersionAndAnUnregisteredTrial()
		{
			using (Form window = new Common.Forms.About(FormStartPosition.CenterScreen))
			{
				// The window is never shown; the constructor alone sets both labels.
				Assert.Equal("smtpsend 1.0.0.0" , Find<Label>(window , "lblTitle").Text);
				Assert.Equal("Unregistered copy" , Find<Label>(window , "lblRegistered").Text);
			}
		}
	}
}
