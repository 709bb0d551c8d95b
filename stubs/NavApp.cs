// Stand-in for the navigation app, a host program that is not rebuilt here. It installs
// what the app leaves for AMT to edit: its two registry keys under HKEY_CURRENT_USER, each
// with a "homedir" value naming a home folder under $HOME (with a trailing separator) that
// holds res/ and snd/. It sets nothing else: every other value is AMT's to read and write.
using System;
using System.IO;
using Microsoft.Win32;

public class NavApp
{
	public static void Main()
	{
		Install("AeroMapV2");
		Install("AeroMapVR3");
	}

	private static void Install(string version)
	{
		string home = Environment.GetEnvironmentVariable("HOME") + "/navapp/" + version + "/";
		Directory.CreateDirectory(home + "res");
		Directory.CreateDirectory(home + "snd");
		RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\" + version);
		key.SetValue("homedir", home);
		key.Close();
		Console.WriteLine("HKEY_CURRENT_USER\\Software\\" + version + " homedir=" + home);
	}
}
