using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace smtpsend.Tests
{
	/// <summary>
	/// A local aiosmtpd on a free port; what it prints is every message it received.
	/// </summary>
	internal class Smtpd : IDisposable
	{
		internal readonly int Port;
		private readonly Process Server;
		private readonly StringBuilder Printed = new StringBuilder();

		internal Smtpd()
		{
			TcpListener l = new TcpListener(IPAddress.Loopback , 0);
			l.Start();
			Port = ((IPEndPoint) l.LocalEndpoint).Port;
			l.Stop();
			ProcessStartInfo psi = new ProcessStartInfo("/usr/bin/python3" , "-u -m aiosmtpd -n -l 127.0.0.1:" + Port)
				{ UseShellExecute = false , RedirectStandardOutput = true };
			Server = Process.Start(psi);
			Server.OutputDataReceived += (s , e) => { lock (Printed) { Printed.AppendLine(e.Data); } };
			Server.BeginOutputReadLine();
			for (int i = 0; ; i++)
			{
				try { new TcpClient("127.0.0.1" , Port).Close(); break; }
				catch (SocketException) { if (i > 100) { throw; } Thread.Sleep(100); }
			}
		}

		/// <summary>What the server printed once it has received Count messages, or after ten seconds.</summary>
		internal string Received(int Count)
		{
			for (int i = 0; i < 100; i++)
			{
				lock (Printed)
				{
					string s = Printed.ToString();
					if (s.Split(new string[] {"END MESSAGE"} , StringSplitOptions.None).Length > Count) { return s; }
				}
				Thread.Sleep(100);
			}
			lock (Printed) { return Printed.ToString(); }
		}

		public void Dispose()
		{
			Server.Kill();
			Server.WaitForExit();
		}
	}

	/// <summary>
	/// A copy of the built program in a folder of its own, with its own registry, run as a user runs it.
	/// </summary>
	internal class Installed
	{
		internal readonly string Dir = Path.Combine(Path.GetTempPath() , Guid.NewGuid().ToString("N"));

		internal Installed(int Port)
		{
			string built = Path.GetDirectoryName(typeof(smtpsend.AutoSend).Assembly.Location);
			Directory.CreateDirectory(Dir);
			File.Copy(Path.Combine(built , "smtpsend.exe") , Path.Combine(Dir , "smtpsend.exe"));
			File.WriteAllText(Path.Combine(Dir , "smtpsend.exe.config") ,
				File.ReadAllText(Path.Combine(built , "smtpsend.exe.config")).Replace("<value>25</value>" , "<value>" + Port + "</value>"));
		}

		/// <summary>Runs smtpsend.exe with a command line and returns the log it wrote on this run.</summary>
		internal string Run(string CommandLine)
		{
			string log = Path.Combine(Dir , "smtpsend.log");
			File.Delete(log);
			ProcessStartInfo psi = new ProcessStartInfo("mono" , "smtpsend.exe " + CommandLine) { UseShellExecute = false , WorkingDirectory = Dir };
			psi.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(Dir , "registry");
			psi.EnvironmentVariables["MONO_IOMAP"] = "all";
			using (Process p = Process.Start(psi))
			{
				Assert.True(p.WaitForExit(60000));
			}
			return File.Exists(log) ? File.ReadAllText(log) : "";
		}
	}
}
