using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;


namespace Common
{
	/// <summary>
	/// Numeric values are fixed explicitly.
	/// </summary>
	internal enum LogTypes
	{
		Information = 0,
		Warning = 1,
		Error = 2
	}

	internal enum LogCategories
	{
		Application = 0,
		Security = 1,
		System = 2,
		Database = 3,
	}
		
	internal enum ErrTypes
	{
		Generic = 0,
		Security = 1,
		System = 2,
		Back = 3,
	}

	/// <summary>
	/// Appends one line (time, type, message) to the log beside the program, named after it.
	/// Never throws: its callers call it from their catch blocks.
	/// </summary>
	internal class EXELog
	{
		[MethodImpl(MethodImplOptions.Synchronized)]
		static internal void LogAppend(LogTypes Type , string Message)
		{
			try
			{
				File.AppendAllText(Path.ChangeExtension(Application.ExecutablePath , ".log") ,
					DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\t" + Type.ToString() + "\t" + Message + Environment.NewLine);
			}
			catch{}
		}
	}
}
