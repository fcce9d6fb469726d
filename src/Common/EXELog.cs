using System.Runtime.CompilerServices;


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
}
