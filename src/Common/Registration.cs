/*
 * Handles product licensing and a trial counter, both stored under a registry key in the
 * local-machine hive; each value name is built from the assembly title plus the first two digits
 * of its version with the dots removed. Register checks a name and code against
 * Generate_LicenseCode2004 or InternalCode, then stores the name as plain text and the code
 * through Encrypt. IsRegistered and RegisteredName read those values back, and IsRegistered
 * repeats the check after Decrypt. TrialTimes reads or seeds a counter stored the same way, which
 * IncrementTrialTimes and DecrementTrialTimes rewrite.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using Microsoft.Win32;

namespace Common
{	
	// Summary description for Registration.
	internal class Registration
	{
		static private bool InternalCode(string Name , string Code)
		{
			if (Name.ToUpper() == "RENLANIX" && Code.ToUpper() == "INTERNAL-CODE-PLACEHOLDER")
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Adds each text character code to the matching key character code and subtracts Offset,
		/// ending every number with "|". The key is padded with '#' to the text length, so only its
		/// first Text.Length characters count. Example: Text "5", Key "AB", Offset 2 gives 53+65-2,
		/// so "116|". Empty text returns null, and an exception returns whatever was built so far.
		/// </summary>
		static private string Encrypt(string Text , int Offset , string Key)
		{
			string e = null;
			int c = 0;
			//
			Key = Key.PadRight(Text.Length , Convert.ToChar("#"));
			//
			try
			{
				for( int i=0; i<Text.Length; i++ )
				{
					c = Convert.ToInt32(Convert.ToChar(Text.Substring(i,1)));		// Pick one character.
					c = c + Convert.ToInt32(Convert.ToChar(Key.Substring(i,1)));	// Pick one character (Key).
					e = e + (c-Offset).ToString() + "|";							// Encrypt offseting and keycoding.
				}
			}
			catch{}
			return e;
		}
		/// <summary>
		/// Reverses Encrypt: 116 minus 'A' (65) plus 2 is 53, so "116|" gives back "5". The
		/// trailing "|" leaves an empty last element, which the loop skips.
		/// </summary>
		static private string Decrypt(string Text , int Offset , string Key)
		{
			string d = null;
			int c = 0;
			//
			string[] TextArray = Text.Split("|".ToCharArray());
			Key = Key.PadRight( TextArray.Length , Convert.ToChar("#") );
			//
			for( int i=0; i<TextArray.Length-1; i++ )
			{
				c = Convert.ToInt32(TextArray[i]);						// Pick one number.
				c = c - Convert.ToInt32(Convert.ToChar(Key.Substring(i,1)));	// Pick one character (Key). Keycoding.
				d = d + Convert.ToChar(Convert.ToInt32(c) + Offset);	// Decrypt offseting.
			}
			return d;
		}
		/// <summary>
		/// Builds the expected code from upper-cased, trimmed inputs. Example: Name "AB", AppName
		/// "XY", AppVersion "1000" gives 2+65 "67A-", "XY1-", the sum 131 as "131-", the sum 177 as
		/// "177-", then "10" plus "0": "67A-XY1-131-177-100". Sums are padded to three digits and
		/// cut to the first three, so 1234 becomes "123". An empty name or app name, or a version
		/// shorter than two characters, throws inside the try and returns null.
		/// </summary>
		static private string Generate_LicenseCode2004(string Name, string AppName , string AppVersion)
		{	
			string e = null;
			int Sum_Name    = 0;
			int Sum_AppName = 0;
			//
			try
			{
				Name       = Name.Trim().ToUpper();
				AppName    = AppName.Trim().ToUpper();
				AppVersion = AppVersion.Trim().ToUpper();
				//
				for( int i =0; i<Name.Length; i++ )
				{
					Sum_Name = Sum_Name + Convert.ToInt32(Convert.ToChar(Name.Substring(i ,1)));
				}
				for( int i =0; i<AppName.Length; i++ )
				{
					Sum_AppName = Sum_AppName + Convert.ToInt32(Convert.ToChar(AppName.Substring(i ,1)));
				}
				//
				e = (Name.Length + Convert.ToInt32(Convert.ToChar(Name.Substring(0 ,1)))).ToString() + 
					Name.Substring(0 ,1) + "-" +
					AppName.Substring(0 ,1) + AppName.Substring(AppName.Length-1 ,1) +
					AppVersion.Substring(0 ,1) + "-" +
					Sum_Name.ToString().PadLeft(3 ,Convert.ToChar("0")).Substring(0 ,3) + "-" +
					Sum_AppName.ToString().PadLeft(3 ,Convert.ToChar("0")).Substring(0 ,3) + "-" +
					AppVersion.Substring(0 ,2) + "0";
			}
			catch{}
			//
			return e;
		}
		static internal bool IsRegistered()
		{
			bool Status = false;

			try
			{
				RegistryKey LicensesRoot = Registry.LocalMachine.OpenSubKey("Software\\RenlaNix\\Licenses");
				if ( LicensesRoot != null )
				{
					AssemblyTitleAttribute AssemblyTitle = (AssemblyTitleAttribute) Attribute.GetCustomAttribute
						(Assembly.GetExecutingAssembly(), typeof(AssemblyTitleAttribute));
					string AppName = AssemblyTitle.Title;
					string AppVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString().Replace("." , "");

					// A missing value makes GetValue return null, and ToString then throws; the
					// catch logs this and the result stays false.
					string RegName = LicensesRoot.GetValue(AppName + " " + AppVersion.Substring(0 ,2) +" - Name").ToString();
					string RegCode = LicensesRoot.GetValue(AppName + " " + AppVersion.Substring(0 ,2) +" - Code").ToString();


					string DecryptedRegCode_2004 = Generate_LicenseCode2004(RegName , AppName , AppVersion);

					// The stored code is decrypted with the title length as offset and the title
					// as key, matching how Register encrypted it. It is upper-cased, because
					// Register stores the code as typed.
					if ( InternalCode(RegName, Decrypt(RegCode , AppName.Length , AppName).ToUpper()) ||
						DecryptedRegCode_2004 != null && DecryptedRegCode_2004.ToUpper() == Decrypt(RegCode , AppName.Length , AppName).ToUpper() )
					{ Status = true; }

				}
			}
			catch( Exception ex )
			{	
				EXELog.LogAppend( LogTypes.Error , ex.Message );
			}

			return Status;
		}
		static internal string RegisteredName()
		{
			string Name = null;
			//
			try
			{
				RegistryKey LicensesRoot = Registry.LocalMachine.OpenSubKey("Software\\RenlaNix\\Licenses");
				if ( LicensesRoot != null )
				{
					AssemblyTitleAttribute AssemblyTitle = (AssemblyTitleAttribute) Attribute.GetCustomAttribute
						(Assembly.GetExecutingAssembly(), typeof(AssemblyTitleAttribute));
					string AppName = AssemblyTitle.Title;
					string AppVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString().Replace("." , "");
					//
					Name = LicensesRoot.GetValue(AppName + " " + AppVersion.Substring(0 ,2) +" - Name").ToString();
				}
			}
			catch{}
			//
			return Name;
		}
		/// <summary>
		/// There is no try here, so a failure to open, create or write the key reaches the caller.
		/// Codes are compared without regard to case.
		/// </summary>
		static internal bool Register(string Name , string Code)
		{
			bool Status = false;

			AssemblyTitleAttribute AssemblyTitle = (AssemblyTitleAttribute) Attribute.GetCustomAttribute
						(Assembly.GetExecutingAssembly(), typeof(AssemblyTitleAttribute));
			string AppName = AssemblyTitle.Title;
			string AppVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString().Replace("." , "");
			
			string DecryptedCode_2004 = Generate_LicenseCode2004(Name , AppName , AppVersion);

			if ( InternalCode(Name,Code) || DecryptedCode_2004 != null && DecryptedCode_2004.ToUpper() == Code.ToUpper() )
			{ 
				Status = true; 

				RegistryKey LicensesRoot = Registry.LocalMachine.OpenSubKey("Software\\RenlaNix\\Licenses" , true);
				if ( LicensesRoot == null ){ LicensesRoot = Registry.LocalMachine.CreateSubKey("Software\\RenlaNix\\Licenses"); }
				LicensesRoot.SetValue( AppName + " " + AppVersion.Substring(0 ,2) +" - Name"	, Name					, RegistryValueKind.String );
				LicensesRoot.SetValue( AppName + " " + AppVersion.Substring(0 ,2) +" - Code"	, Encrypt(Code ,AppName.Length ,AppName) , RegistryValueKind.String );
			}

			return Status;
		}
		static internal int TrialTimes()
		{
			// Starts at 1, so a missing or unreadable counter is seeded as 1.
			int n = 1;
				
			try
			{
				RegistryKey TrialRoot = Registry.LocalMachine.OpenSubKey("Software\\RenlaNix\\Trials" , true);
				if (TrialRoot == null){ TrialRoot = Registry.LocalMachine.CreateSubKey("Software\\RenlaNix\\Trials"); }

				AssemblyTitleAttribute AssemblyTitle = (AssemblyTitleAttribute) Attribute.GetCustomAttribute
					(Assembly.GetExecutingAssembly(), typeof(AssemblyTitleAttribute));
				string AppName = AssemblyTitle.Title;
				string AppVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString().Replace("." , "");
				
				try
				{
					string TrialTimes = TrialRoot.GetValue(AppName + " " + AppVersion.Substring(0 ,2)).ToString();
					n = Convert.ToInt32(Decrypt(TrialTimes ,AppName.Length , AppName));
				}
				catch
				{
					TrialRoot.SetValue(AppName + " " + AppVersion.Substring(0 ,2) , Encrypt(n.ToString() ,AppName.Length , AppName) , RegistryValueKind.String );
				}
			}
			catch{ n=12; }

			return n;
		}
		static internal void IncrementTrialTimes()
		{
			// TrialTimes runs first and creates the key and value if they are missing, so the
			// writable open below normally finds them.
			int n = TrialTimes() + 1;
			
			try
			{
				RegistryKey TrialRoot = Registry.LocalMachine.OpenSubKey("Software\\RenlaNix\\Trials" , true);

				AssemblyTitleAttribute AssemblyTitle = (AssemblyTitleAttribute) Attribute.GetCustomAttribute
					(Assembly.GetExecutingAssembly(), typeof(AssemblyTitleAttribute));
				string AppName = AssemblyTitle.Title;
				string AppVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString().Replace("." , "");
				
				// If the key is still null, SetValue throws and the catch ignores it, so the count
				// stays unchanged.
				TrialRoot.SetValue( AppName + " " + AppVersion.Substring(0 ,2) , Encrypt(n.ToString() ,AppName.Length , AppName) , RegistryValueKind.String );
			}
			catch{ }
		}
		static internal void DecrementTrialTimes()
		{
			// Same sequence as IncrementTrialTimes, but it writes one less.
			int n = TrialTimes() - 1;
			
			try
			{
				RegistryKey TrialRoot = Registry.LocalMachine.OpenSubKey("Software\\RenlaNix\\Trials" , true);

				AssemblyTitleAttribute AssemblyTitle = (AssemblyTitleAttribute) Attribute.GetCustomAttribute
					(Assembly.GetExecutingAssembly(), typeof(AssemblyTitleAttribute));
				string AppName = AssemblyTitle.Title;
				string AppVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString().Replace("." , "");
				
				TrialRoot.SetValue( AppName + " " + AppVersion.Substring(0 ,2) , Encrypt(n.ToString() ,AppName.Length , AppName) , RegistryValueKind.String );
			}
			catch{ }
		}
	}
}
