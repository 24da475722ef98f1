using System;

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
            // Always reports the network as available.
            return true;
        }

        public static string GetCurrentAppName()
        {
            return "AppName";
        }

		/// <summary>
		/// callBack is never invoked, so code waiting for a button result never continues.
		/// </summary>
		public static void messageBox(string message, string caption, string buttonTitle = "OK", ButtonListenerInDialog callBack = null)
        {

		}
		
		/// <summary>
		/// callBack is never invoked here either, so neither button result is ever delivered.
		/// </summary>
		public static void dialog(string message, string caption, string Button1Tag, string Button2Tag, ButtonListenerInDialog callBack)
		{

		}
		
		public static string GetCurrentLanguage()
		{
			return "CurrentLanguage";
		}
		
		public static string GetCurrentRegion()
        {
            return "";
        }

		public static void openURL(string URL, OpenURLResult callback)
		{

		}

		public static void rateIt()
		{

		}
		
		public static void showAppInTheStore()
		{
			
		}
		
		public static string getBuildVersion()
		{
			return "0.0";
		}
		
		public static void disableOrientationChange(bool orientation)
		{
			
		}

		public static void enableOrientationChange()
		{

		}
		
		public static void PreventScreenLock(bool prevent)
		{
			
		}
		
		/// <summary>
		/// Always true, yet the getter below returns an empty string. Code that checks the key and
		/// then reads it gets an empty string.
		/// </summary>
		public static bool isPreferencesContainsKey(string key)
		{
			return true;
		}
		
		public static string plugin_getStringPreferenceParameter(string keyName, string defaultValue)
		{
			// Returns String.Empty rather than defaultValue.
			return String.Empty;
		}
		
		public static void plugin_setStringPreferenceParameter(string keyName, string newValue)
		{
			
		}

		public static void plugin_removeStringParameter(string keyName)
		{

		}

        public static void plugin_clearStringParameters()
        {

        }
	}
}
