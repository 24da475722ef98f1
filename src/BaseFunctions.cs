using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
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
				var result = titles.Length - 1;
				var form = new Form { Text = caption, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
				var panel = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.TopDown };
				panel.Controls.Add(new Label { Text = message, AutoSize = true });
				for (var i = 0; i < titles.Length; i++)
				{
					var index = i;
					var button = new Button { Text = titles[i], AutoSize = true };
					button.Click += delegate { result = index; form.Close(); };
					panel.Controls.Add(button);
				}
				form.Controls.Add(panel);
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
			var handedOn = true;
			try
			{
				if (Environment.OSVersion.Platform != PlatformID.Unix)
					Process.Start(URL);
				else
				{
					var xdgOpen = Process.Start("xdg-open", "\"" + URL + "\"");
					xdgOpen.WaitForExit();
					handedOn = xdgOpen.ExitCode == 0;
				}
			}
			catch (System.ComponentModel.Win32Exception)
			{
				handedOn = false;
			}
			if (callback != null)
				callback(handedOn);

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
			string value;
			return readPreferences().TryGetValue(keyName, out value) ? value : defaultValue;
		}
		
		public static void plugin_setStringPreferenceParameter(string keyName, string newValue)
		{
			var preferences = readPreferences();
			preferences[keyName] = newValue;
			writePreferences(preferences);
			
		}

		public static void plugin_removeStringParameter(string keyName)
		{
			var preferences = readPreferences();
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
			Directory.CreateDirectory(folder);
			return Path.Combine(folder, "preferences");
		}

		static Dictionary<string, string> readPreferences()
		{
			var preferences = new Dictionary<string, string>();
			var path = preferencesPath();
			if (File.Exists(path))
				using (var reader = new BinaryReader(File.OpenRead(path)))
					while (reader.BaseStream.Position < reader.BaseStream.Length)
						preferences[reader.ReadString()] = reader.ReadString();
			return preferences;
		}

		static void writePreferences(Dictionary<string, string> preferences)
		{
			using (var writer = new BinaryWriter(File.Create(preferencesPath())))
				foreach (var preference in preferences)
				{
					writer.Write(preference.Key);
					writer.Write(preference.Value);
				}
		}
	}
}
