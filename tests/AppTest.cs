using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace AMT.Tests
{
	/// <summary>
	/// Each test starts from the navigation app stand-in's fresh keys and folders, no data files
	/// beside the program, and FormMain shown as Main shows it.
	/// </summary>
	public class AppTest : IDisposable
	{
		protected static readonly string AmtPath = Path.GetDirectoryName(typeof(FormMain).Assembly.Location) + "/";
		protected FormMain main;
		protected List<string> messages = new List<string>();

		public AppTest()
		{
			foreach (string version in new string[] { "AeroMapV2", "AeroMapVR3" })
				Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree("Software\\" + version, false);
			string nav = Environment.GetEnvironmentVariable("HOME") + "/navapp";
			if (Directory.Exists(nav))
				Directory.Delete(nav, true);
			NavApp.Main();
			File.Delete(AmtPath + "AMTweaker.xml");
			File.Delete(AmtPath + "AMTweaker.ini");
			if (Directory.Exists(AmtPath + "sounds"))
				Directory.Delete(AmtPath + "sounds", true);
			AM.MF = main = new FormMain();
			main.Show();
		}

		public void Dispose()
		{
			main.Dispose();
		}

		/// <summary>
		/// The chosen version's key, for seeding and reading values. Opened anew after each
		/// program action: under Mono, closing one handle on a key closes the others.
		/// </summary>
		protected static RegistryKey Key()
		{
			return Microsoft.Win32.Registry.CurrentUser.OpenSubKey(AM.AMRegPath, true);
		}

		protected static T Get<T>(object o, string field)
		{
			return (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);
		}

		protected static string[] Sorted(string[] names)
		{
			Array.Sort(names);
			return names;
		}

		protected static object[] All(System.Collections.IList list)
		{
			object[] items = new object[list.Count];
			list.CopyTo(items, 0);
			return items;
		}

		/// <summary>Raises a protected On... event method, as the control does on real input.</summary>
		protected static void Raise(object control, string method, EventArgs e)
		{
			control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
		}

		protected static void Click(Menu menu, string text)
		{
			Item(menu, text).PerformClick();
		}

		protected static MenuItem Item(Menu menu, string text)
		{
			foreach (MenuItem item in menu.MenuItems)
			{
				MenuItem found = item.Text == text ? item : Item(item, text);
				if (found != null)
					return found;
			}
			return null;
		}

		/// <summary>A tap on the main window's picture inside the named button's bounds.</summary>
		protected void Tap(string button)
		{
			Rectangle r = Get<Button>(main, button).Bounds;
			Raise(Get<PictureBox>(main, "pictureBox1"), "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0));
		}

		/// <summary>
		/// Runs open, which may show dialogs, and runs each step on the topmost dialog in turn.
		/// Message boxes are closed as they come and their texts kept in messages; a dialog left
		/// open when the steps are done is closed. Two timers, since Mono fires no timer again
		/// while its own Tick runs.
		/// </summary>
		protected void Drive(Action open, params Action<Form>[] steps)
		{
			Queue<Action<Form>> queue = new Queue<Action<Form>>(steps);
			Exception error = null;
			int ticks = 0;
			Timer closer = new Timer();
			closer.Interval = 20;
			closer.Tick += delegate
			{
				Form top = Application.OpenForms[Application.OpenForms.Count - 1];
				if (top.GetType().Name == "MessageBoxForm")
				{
					messages.Add(Get<string>(top, "msgbox_text"));
					top.Close();
				}
			};
			Timer stepper = new Timer();
			stepper.Interval = 50;
			stepper.Tick += delegate
			{
				Form top = Application.OpenForms[Application.OpenForms.Count - 1];
				if (top == main || top.GetType().Name == "MessageBoxForm")
					return;
				if (queue.Count == 0 || error != null || ++ticks > 200)
					top.Close();
				else
				{
					try
					{
						queue.Dequeue()(top);
					}
					catch (Exception e)
					{
						error = e;
					}
				}
			};
			closer.Start();
			stepper.Start();
			try
			{
				open();
			}
			finally
			{
				closer.Dispose();
				stepper.Dispose();
			}
			if (error != null)
				throw new TargetInvocationException(error);
			Assert.Empty(queue);
		}
	}
}
