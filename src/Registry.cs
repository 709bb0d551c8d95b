using System;
using System.Collections;
using Microsoft.Win32;

namespace AMT
{
	/// <summary>
	/// Handle-based access to the registry, on Microsoft.Win32.Registry. A handle is 0 when no
	/// key is open.
	/// </summary>
	public class Registry
	{
		public enum RootKey
		{
			HKEY_CURRENT_USER
		}

		private static Hashtable keys = new Hashtable();
		private static int lastKey = 0;

		/// <summary>
		/// Opens an existing key for reading and writing; returns 0 when it can't.
		/// </summary>
		public static int OpenKey(RootKey root, string path)
		{
			RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(path, true);
			if (key == null)
				return 0;
			lastKey++;
			keys[lastKey] = key;
			return lastKey;
		}

		/// <summary>
		/// Gives "" for a missing value.
		/// </summary>
		public static string QueryValueString(int hKey, string name)
		{
			object v = Key(hKey).GetValue(name);
			return (v == null) ? "" : v.ToString();
		}

		public static void SetValue(int hKey, string name, string value)
		{
			Key(hKey).SetValue(name, value);
		}

		/// <summary>
		/// Quiet when the value is missing.
		/// </summary>
		public static void DeleteValue(int hKey, string name)
		{
			Key(hKey).DeleteValue(name, false);
		}

		/// <summary>
		/// Closes the key and sets the handle to 0; does nothing on 0.
		/// </summary>
		public static void CloseKey(ref int hKey)
		{
			if (hKey == 0)
				return;
			Key(hKey).Close();
			keys.Remove(hKey);
			hKey = 0;
		}

		private static RegistryKey Key(int hKey)
		{
			return (RegistryKey)keys[hKey];
		}
	}
}
