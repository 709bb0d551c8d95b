using System;

namespace AMT
{
	/// <summary>
	/// State shared by the forms: the main form, the navigation app's registry key and home
	/// folder, and this program's own folder.
	/// </summary>
	public class AM
	{
		// Set by Main before Run; FormMain.SetVisible hides and shows it.
		public static FormMain MF;
		// Registry key of the chosen navigation app version, under HKEY_CURRENT_USER.
		public static string AMRegPath = "";
		// The navigation app's home folder (its "homedir" value), with a trailing separator.
		public static string AMPath = "";
		// This program's folder, with a trailing separator.
		public static string AMTPath = "";
	}
}
