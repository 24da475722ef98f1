/*
 * Platform helpers for a WinForms host: network, culture and version queries, simple dialogs, URL
 * opening and a file-backed string preference store. Dialogs are built and shown through
 * WinApp.ExecuteOnUIThread and their callbacks go back through WinApp.ExecuteOnAppThread, so both
 * delegates must be assigned before messageBox or dialog is called. Preferences live in one file
 * in a folder named after the app under local application data; every get, set or remove reads the
 * whole file and every change rewrites it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Windows.Forms;

namespace WinPlugin
{
	public class BaseFunctions
	{
		public delegate void OpenURLResult(bool result);
		public enum MessageBoxButton {
			OK = 0,
			OKCancel = 1
		}
		public enum DialogResult
		{
			firstButton = 0,
			secondButton = 1
		}
		
		public delegate void ButtonListenerInDialog(DialogResult result);  

        public static bool isNetworkAvaliable()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }

        public static string GetCurrentAppName()
        {
            var entry = Assembly.GetEntryAssembly();
            // GetEntryAssembly can return null, as when the process was started from unmanaged
            // code; the process name then serves as the app name, which also names the preferences
            // folder and the store links.
            return entry == null ? Process.GetCurrentProcess().ProcessName : entry.GetName().Name;
        }

		/// <summary>
		/// callBack gets firstButton when the button is pressed or the window closed.
		/// </summary>
		public static void messageBox(string message, string caption, string buttonTitle = "OK", ButtonListenerInDialog callBack = null)
        {
			show(message, caption, callBack, buttonTitle);
		}
		
		/// <summary>
		/// callBack gets the button pressed, and secondButton when the window is closed.
		/// </summary>
		public static void dialog(string message, string caption, string Button1Tag, string Button2Tag, ButtonListenerInDialog callBack)
		{
			show(message, caption, callBack, Button1Tag, Button2Tag);

		}

		// Closing the window counts as its last button.
		static void show(string message, string caption, ButtonListenerInDialog callBack, params string[] titles)
		{
			WinApp.ExecuteOnUIThread(() =>
			{
				// Starting at the last index makes closing the window pick the last button: one
				// title gives 0 (firstButton), two titles give 1 (secondButton).
				var result = titles.Length - 1;
				var form = new Form { Text = caption, AutoSize = true };
				var panel = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.TopDown, Parent = form };
				panel.Controls.Add(new Label { Text = message, AutoSize = true });
				for (var i = 0; i < titles.Length; i++)
				{
					// Copying i gives each click handler its own index; otherwise every handler
					// would see i after the loop ended.
					var index = i;
					new Button { Text = titles[i], AutoSize = true, Parent = panel }.Click += delegate { result = index; form.Close(); };
				}
				// ShowDialog blocks until a button or the window's close box closes the form, so
				// result is final when the callback is queued.
				form.ShowDialog();
				if (callBack != null)
					WinApp.ExecuteOnAppThread(() => callBack((DialogResult)result), false);
			}, false);
		}
		
		public static string GetCurrentLanguage()
		{
			return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
		}
		
		public static string GetCurrentRegion()
        {
            return RegionInfo.CurrentRegion.TwoLetterISORegionName;
        }

		public static void openURL(string URL, OpenURLResult callback)
		{
			var unix = Environment.OSVersion.Platform == PlatformID.Unix;
			var handedOn = false;
			try
			{
				var process = unix ? Process.Start("xdg-open", "\"" + URL + "\"") : Process.Start(URL);
				// xdg-open is waited on and counts only with exit code 0; elsewhere success means
				// Process.Start returned without a Win32Exception.
				handedOn = !unix || process.WaitForExit(System.Threading.Timeout.Infinite) && process.ExitCode == 0;
			}
			catch (System.ComponentModel.Win32Exception)
			{
			}
			callback?.Invoke(handedOn);

		}

		public static void rateIt()
		{
			openURL("ms-windows-store://review/?PFN=" + GetCurrentAppName(), null);

		}
		
		public static void showAppInTheStore()
		{
			openURL("ms-windows-store://pdp/?PFN=" + GetCurrentAppName(), null);
			
		}
		
		public static string getBuildVersion()
		{
			var entry = Assembly.GetEntryAssembly();
			return entry == null ? Process.GetCurrentProcess().MainModule.FileVersionInfo.FileVersion : entry.GetName().Version.ToString();
		}
		
		public static void disableOrientationChange(bool orientation)
		{
			// true locks to portrait, false to landscape.
			Device.RotationLock = orientation ? Device.Rotation.Portrait : Device.Rotation.Landscape;
			
		}

		public static void enableOrientationChange()
		{
			Device.RotationLock = Device.Rotation.Free;

		}
		
		public static void PreventScreenLock(bool prevent)
		{
			Device.KeepScreenOn = prevent;
			
		}
		
		/// <summary>
		/// True only for a key that is stored.
		/// </summary>
		public static bool isPreferencesContainsKey(string key)
		{
			return readPreferences().ContainsKey(key);
		}
		
		public static string plugin_getStringPreferenceParameter(string keyName, string defaultValue)
		{
			return readPreferences().TryGetValue(keyName, out var value) ? value : defaultValue;
		}
		
		public static void plugin_setStringPreferenceParameter(string keyName, string newValue)
		{
			var preferences = readPreferences();
			// The indexer adds a new key or replaces an existing value, then the whole map is
			// written back.
			preferences[keyName] = newValue;
			writePreferences(preferences);
			
		}

		public static void plugin_removeStringParameter(string keyName)
		{
			var preferences = readPreferences();
			// Removing an absent key changes nothing, yet the file is still rewritten.
			preferences.Remove(keyName);
			writePreferences(preferences);

		}

        public static void plugin_clearStringParameters()
        {
            writePreferences(new Dictionary<string, string>());

        }

		static string preferencesPath()
		{
			var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), GetCurrentAppName());
			// CreateDirectory makes the per-app folder when absent and returns it, so the file
			// write cannot fail for a missing folder.
			return Path.Combine(Directory.CreateDirectory(folder).FullName, "preferences");
		}

		// One escaped key=value line a preference.
		static Dictionary<string, string> readPreferences()
		{
			var path = preferencesPath();
			// A missing file reads as no preferences, so getters return their defaults.
			var lines = File.Exists(path) ? File.ReadAllLines(path) : new string[0];
			return lines.Select(line => line.Split('=')).ToDictionary(pair => Uri.UnescapeDataString(pair[0]), pair => Uri.UnescapeDataString(pair[1]));
		}

		static void writePreferences(Dictionary<string, string> preferences)
		{
			// Escaping keeps line breaks inside a key or value from splitting an entry across
			// lines.
			File.WriteAllLines(preferencesPath(), preferences.Select(pair => Uri.EscapeDataString(pair.Key) + "=" + Uri.EscapeDataString(pair.Value)));
		}
	}
}
