/*
 * Runs a loopback HTTP channel for pushes and one-shot local notifications. Init finds a free port
 * by binding a TcpListener to port 0 and releasing it, then listens there with HttpListener; each
 * request body goes to RecieveWinPush on the app thread. Alarms, reminders and toasts are timers
 * in pending keyed by a kind prefix plus name, so equal names of different kinds do not clash. The
 * lock on pending covers callers and timer callbacks alike.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace WinPlugin {
	/// <summary>
	/// Notifications show through BaseFunctions.messageBox; pushes posted to pushChannelUri reach RecieveWinPush.
	/// </summary>
	public class NotificationManager {
		public delegate void WinPushRecieved (string pushMessage);
		
		public static string pushChannelUri;
		public static WinPushRecieved RecieveWinPush; 
		static readonly Dictionary<string, Timer> pending = new Dictionary<string, Timer>();
		
		public static void Init() {
			var port = new TcpListener(IPAddress.Loopback, 0);
			port.Start();
			pushChannelUri = "http://localhost:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
			port.Stop();
			var channel = new HttpListener();
			channel.Prefixes.Add(pushChannelUri);
			channel.Start();
			channel.BeginGetContext(receive, channel);
		}

		static void receive(IAsyncResult result)
		{
			var channel = (HttpListener)result.AsyncState;
			var context = channel.EndGetContext(result);
			// Listening is re-armed before the body is read, so the next push can be accepted
			// while this one is handled.
			channel.BeginGetContext(receive, channel);
			var push = new StreamReader(context.Request.InputStream).ReadToEnd();
			if (RecieveWinPush != null)
				WinApp.ExecuteOnAppThread(() => RecieveWinPush(push), false);
			context.Response.Close();
		}

		static bool schedule(string name, DateTime showTime, string caption, string message)
		{
			var delay = showTime - DateTime.Now;
			lock (pending)
			{
				// A time not in the future, or a name already pending, schedules nothing and
				// returns false.
				if (delay <= TimeSpan.Zero || pending.ContainsKey(name))
					return false;
				// An infinite period makes the timer fire once; its callback cancels its own entry
				// first, so the name can be scheduled again, then shows the message box.
				pending[name] = new Timer(state => { cancel(name); BaseFunctions.messageBox(message, caption); }, null, delay, Timeout.InfiniteTimeSpan);
				return true;
			}
		}

		static bool cancel(string name)
		{
			lock (pending)
			{
				if (!pending.TryGetValue(name, out var timer))
					return false;
				timer.Dispose();
				return pending.Remove(name);
			}
		}

        public static bool CreateNewAlarm(string message, DateTime showTime, string alarmName = "defaultAlarm", string soundFile = "")
		{
			return schedule("alarm" + alarmName, showTime, BaseFunctions.GetCurrentAppName(), message);
		}
		
        public static bool CreateNewReminder(string title, string message, DateTime showTime, string remindermName = "defaultReminder")
		{
			return schedule("reminder" + remindermName, showTime, title, message);
		}
		
        public static bool CreateNewLocalToast(string message, string image, DateTime showTime, string toastName)
        {
            return schedule("toast" + toastName, showTime, BaseFunctions.GetCurrentAppName(), message);
        }

        public static bool CanselLocalToast(string toastName)
        {
            return cancel("toast" + toastName);
        }

        public static bool CanselAlarm(string alarmName)
		{
			return cancel("alarm" + alarmName);
		}

        public static bool CandelReminder(string reminderName)
		{
			return cancel("reminder" + reminderName);
		}
	}
} 
