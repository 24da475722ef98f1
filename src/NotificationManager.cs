using System;

namespace WinPlugin {
	/// <summary>
	/// Every create or cancel call returns false, meaning nothing was scheduled or cancelled.
	/// pushChannelUri stays null, and RecieveWinPush never fires.
	/// </summary>
	public class NotificationManager {
		public delegate void WinPushRecieved (string pushMessage);
		
		public static string pushChannelUri;
		public static WinPushRecieved RecieveWinPush; 
		
        public static void Init() { }

        public static bool CreateNewAlarm(string message, DateTime showTime, string alarmName = "defaultAlarm", string soundFile = "")
		{
			return false;
		}
		
        public static bool CreateNewReminder(string title, string message, DateTime showTime, string remindermName = "defaultReminder")
		{
			return false;
		}
		
        public static bool CreateNewLocalToast(string message, string image, DateTime showTime, string toastName)
        {
            return false;
        }

        public static bool CanselLocalToast(string toastName)
        {
            return false;
        }

        public static bool CanselAlarm(string alarmName)
		{
			return false;
		}

        public static bool CandelReminder(string reminderName)
		{
			return false;
		}
	}
} 
